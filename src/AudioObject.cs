using UnityEngine;

/// <summary>
/// 개별 오디오 객체(음악 및 SFX 재생기)
/// AudioManager 의 자식 객체로 생성되며 AudioSource를 통해 오디오 클립 재생을 관리
/// </summary>
public class AudioObject : MonoBehaviour
{
    /// <summary>
    /// 오디오 재생기, 음원 출력 컴포넌트
    /// </summary>
    public AudioSource  source;

    /// <summary>
    /// 새 AudioObject 생성
    /// </summary>
    public static AudioObject Create()
    {
        GameObject obj      = new GameObject("AudioObject");
        // AudioManager.Instance must be set first, which is why AudioManager assigns its instance
        // before creating any objects.
        obj.transform.parent = AudioManager.Instance.transform;
        AudioObject output  = obj.AddComponent<AudioObject>();

        output.source       = obj.AddComponent<AudioSource>();      // AudioSource 컴포넌트를 게임 오브젝트에 동적으로 추가.
        output.source.playOnAwake = false;                          // 자동 재생 비활성화.

        return output;
    }
    
    /// <summary>
    /// 현재 오디오가 재생 중인지 여부
    /// </summary>
    public bool IsPlaying
    {
        get
        {
            return source.isPlaying;
        }
    }
    
    /// <summary>
    /// 오디오 재생 속도 설정
    /// </summary>
    public float pitch
    {
        get
        {
            return source.pitch;
        }
        set
        {
            // The pitch property clamps to 0.5 to 3, but Set writes source.pitch directly and
            // skips this clamp.
            source.pitch = Mathf.Clamp(value, 0.5f, 3f);
        }
    }
    
    /// <summary>
    /// 오디오 볼륨 설정
    /// </summary>
    public float volume
    {
        get
        {
            return source.volume;
        }
        set
        {
            source.volume   = value;
        }
    }
    
    /// <summary>
    /// 재생
    /// 반복 재생 중인 클립이 아니라면 재생을 시작
    /// </summary>
    public AudioObject Play()
    {
        // 순환 재생
        if (source.isPlaying == false && source.loop == true || source.loop == false) 
        {
            source.Play();
        }
        
        return this;
    }

    /// <summary>
    /// 오디오 우선순위 설정
    /// </summary>
    /// <param name="priority"></param>
    /// <returns></returns>
    public AudioObject SetPriority(int priority)
    {
        // AudioSource priority runs from 0, the highest, to 255, so values outside that range are
        // clamped.
        source.priority = Mathf.Clamp(priority, 0, 255);
        return this;
    }

    /// <summary>
    /// Set() -> [파라미터 값] Play() [재생]
    /// </summary>
    /// <param name="clip">The clip to apply right now to the AudioSource.</param>
    /// <param name="loop">Is the audio clip looping?</param>
    /// <param name="volume">Playback volume.</param>
    /// <param name="pitch">Amount by which the signal will be played faster or slower.</param>
    /// <param name="OnAwake">If set to true, the sound will start playing the moment the scene launches. If set to false you need to call Play() to start playing.</param>
    /// <returns>AudioObject class to properly set, stop, and play.</returns>
    public AudioObject Play(AudioClip clip, bool loop, float volume, float pitch, bool OnAwake)
    {
        Set(clip, loop, volume, pitch, OnAwake);
        // Priority 0 is set after Set so this sound outranks the SFX objects at priority 10.
        source.priority = 0;
        Play();
        return this;
    }
    
    /// <summary>
    /// 파라미터 값 Set
    /// </summary>
    public AudioObject Set(AudioClip clip, bool loop, float volume, float pitch, bool OnAwake)
    {
        source.clip = clip;
        source.loop = loop;
        source.volume = volume;
        source.pitch = pitch;
        source.playOnAwake = OnAwake;
        return this;
    }
    
    /// <summary>
    /// 재생 중지
    /// </summary>
    public AudioObject Stop()
    {
        source.Stop();
        return this;
    }
}
