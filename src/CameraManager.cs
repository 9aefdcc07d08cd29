using UnityEngine;

/// <summary>
/// The camera that sees the ship (zoomed in the hangar) and the touch sensor on it. It sits on
/// that camera's object, next to its Camera and UI2DTouchSensor.
/// </summary>
public class CameraManager : MonoBehaviour
{
    private static CameraManager m_instance;
    public static CameraManager Instance
    {
        get { return m_instance; }
    }

    public Camera cachedCamera;
    public UI2DTouchSensor cachedTouchSensor;

    void Awake()
    {
        m_instance = this;
        cachedCamera = GetComponent<Camera>();
        cachedTouchSensor = GetComponent<UI2DTouchSensor>();
    }
}
