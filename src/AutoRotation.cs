using UnityEngine;

/// <summary>
/// 일정한 간격으로 오브젝트를 자동으로 회전 시키는 컴포넌트
/// time 초 마다 rot 값만큼 회전한다.
/// </summary>
public class AutoRotation : MonoBehaviour
{
    /// <summary>
    /// 회전까지 시간
    /// </summary>
    public                  float time = default;

    /// <summary>
    /// 경과 시간
    /// </summary>
    private                 float timer = default;

    /// <summary>
    /// 회전 값
    /// Euler angles
    /// </summary>
    public                  Vector3 rot = default;

    void LateUpdate(){
        timer += Time.deltaTime;
        // The timer resets to zero, not by subtracting time, so leftover time is lost; with time 0
        // the object rotates every frame after the first.
        if(time < timer){
            timer = 0;
            transform.Rotate(rot);
        }
    }
}
