using UnityEngine;

/// <summary>
/// Shakes its transform (the game camera, or a parent of it) around where it stood, for shakeTime
/// seconds by up to shakeAmount on each axis, when a meteor hits the ship.
/// </summary>
public class ShakeCamera : MonoBehaviour
{
    private static ShakeCamera m_instance;
    public static ShakeCamera Instance
    {
        get { return m_instance; }
    }

    public float shakeTime = 0.3f;
    public float shakeAmount = 0.1f;

    private Transform m_cachedTransform;
    private Vector3 m_originPos;
    private float m_shakeTimer;
    private bool m_isShake;

    void Awake()
    {
        m_instance = this;
        m_cachedTransform = transform;
    }

    /// <summary>
    /// true starts a shake (again from the start if one is running); false stops it.
    /// </summary>
    public void shake(bool isShake)
    {
        if (m_isShake)
        {
            m_cachedTransform.localPosition = m_originPos;
        }

        m_isShake = isShake;
        m_shakeTimer = 0;
        m_originPos = m_cachedTransform.localPosition;
    }

    void LateUpdate()
    {
        if (!m_isShake)
            return;

        m_shakeTimer += Time.deltaTime;
        if (m_shakeTimer >= shakeTime)
        {
            m_isShake = false;
            m_cachedTransform.localPosition = m_originPos;
            return;
        }

        m_cachedTransform.localPosition = m_originPos
            + new Vector3(Util.RandFloat(-shakeAmount, shakeAmount), Util.RandFloat(-shakeAmount, shakeAmount), 0);
    }
}
