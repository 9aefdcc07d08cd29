using UnityEngine;

/// <summary>
/// 사운드 및 배경 음악 재생 및 제어 전담 클래스
/// 옵션에서 설정한 사운드 on/off 연동
/// 씬이 로드될 때 PlayerPrefs에 저장된 사운드 설정 확인, 복원
/// </summary>
public class AudioManager : MonoBehaviour
{
    public enum SFXType
    {
        /// <summary>
        /// Each member's position indexes sfxList in the inspector, so new members go before
        /// EndOfIndex and the clip array must grow with them.
        /// </summary>
        Coin,                      // 0 
        Shutter,                       
        Buy,
        
        SE_GuideGunShoot,            // 3
        SE_GuideBulletBomb,          // 4
        SE_LaserGunShoot,            // 5
        SE_LaserBulletHit,           // 6
        SE_SplashGunShoot,           // 7
        SE_SplashBulletBomb,         // 8
        SE_ChainbombShoot,           // 9    
        SE_ChainbombBounce,          // 10

        BodyCollision,                // 11
        ShockWave,                    // 12
        QuestAlert,                   // 13    
        QuestCoin,                    // 14            

        Breakdown,                    // 15  
        ButtonPressOn,
        Linker,                       // 17
        StartGame,
        

        SpaceShip,
        BonusShip,
        DestroyMeteor,
        FuelItem,

        Ending,
        FuelWarning,
        EndOfIndex
    }
    
    static AudioManager m_instance;

    /// <summary>
    /// AudioManager의 싱글톤 인스턴스를 반환한다.
    /// </summary>
    public static AudioManager Instance
    {
        get
        {
            return m_instance;
        }
    }

    public AudioClip ingameBgm;
    public AudioClip[] sfxList;

    public AudioObject bgmObject;
    public AudioObject[] sfxObjectList;

    /// <summary>
    /// 시작 시 싱글톤 인스턴스를 초기화하고 배경 음악 및 각각의 효과음 오브젝트를 생성
    /// </summary>
    void Awake()
    {
        m_instance = this;
        
        // Background Sounds
        bgmObject = AudioObject.Create().Set(ingameBgm, true, 1f, 1f, false).SetPriority(0);

        // Effect Sounds
        sfxObjectList = new AudioObject[(int)SFXType.EndOfIndex];
        
        for (int i=0; i<(int)SFXType.EndOfIndex; i++)
        {
            // A missing clip leaves its slot null; every later use checks for null before touching
            // it.
            if (sfxList[i] != null)
                switch ((SFXType)i)
                {
                    // These three clips loop, so they play until StopSFX is called.
                    case SFXType.Linker:
                    case SFXType.BonusShip:
                    case SFXType.FuelWarning:
                        sfxObjectList[i] = AudioObject.Create().Set(sfxList[i], true, 0.2f, 1f, false).SetPriority(10);
                        break;
                    default:
                        sfxObjectList[i] = AudioObject.Create().Set(sfxList[i], false, 0.2f, 1f, false).SetPriority(10);
                        break;
                }
            else
            {
                Debug.LogError("★Calnotix Error★ :: " + ((SFXType)i).ToString() + " Not Found!");
            }
        }
        
        // GetInt returns 0 for a missing key, so sound and music are on by default; 1 means muted.
        if (PlayerPrefs.GetInt("sound") == 1)
        {
            Mute();
        }
        
        else if (PlayerPrefs.GetInt("sound") == 0)
        {
            Play();
        }
        
        if (PlayerPrefs.GetInt("music") == 1)
        {
            MuteMusic();
        }

        else if (PlayerPrefs.GetInt("music") == 0)
        {
            PlayMusic();
        }
    }

    public void MuteMusic()
    {
        bgmObject.Stop();
    }

    /// <summary>
    /// 모든 효과음을 음소거 (0으로 설정)한다.
    /// </summary>
    public void Mute()
    {
        // Muting sets volume to 0 and does not stop playing sources.
        for(int i=0; i<(int)SFXType.EndOfIndex; i++)
        {
            if(sfxObjectList[i] != null)
                sfxObjectList[i]
                    .Set(sfxList[i], false, 0, 1.5f, false)
                    .SetPriority(0);
        }
    }

    public void PlayMusic()
    {
        bgmObject.Play();
    }
    
    /// <summary>
    /// 모든 효과음의 볼륨을 복원한다.
    /// </summary>
    public void Play()
    {
        for(int i=0; i<(int)SFXType.EndOfIndex; i++)
        {
            if(sfxObjectList[i] != null )
                switch (i)
                {
                    // Restoring volume uses 0.3 instead of the 0.2 set in Awake.
                    case (int)SFXType.Linker:
                    case (int)SFXType.BonusShip:
                    case (int)SFXType.FuelWarning:
                        sfxObjectList[i].Set(sfxList[i], true, 0.3f, 1f, false)
                    .SetPriority(10);
                        break;
                    default:
                        sfxObjectList[i].Set(sfxList[i], false, 0.3f, 1f, false)
                    .SetPriority(10);
                        break;
                }
            
        }
    }

    /// <summary>
    /// 지정한 효과음 중지
    /// </summary>
    /// <param name="type">중지 하고자하는 효과음 타입</param>
    public void StopSFX(SFXType type)
    {
        int index = (int)type;
        if (sfxObjectList[index] != null)
        {
            sfxObjectList[index].Stop();
        }
    }
    
    /// <summary>
    /// 지정한 효과음을 재생
    /// </summary>
    /// <param name="type">재생 하고자 하는 효과음 타입</param>
    /// <param name="force">강제 재생 여부</param>
    public void PlaySFX(SFXType type, bool force = true)
    {
        int index = (int)type;

        if (sfxObjectList[index] != null)
        {
            // With force false, a sound already playing is not restarted, so rapid calls do not
            // stack.
            if (force == false && sfxObjectList[index].IsPlaying == true)
                return;
            
            sfxObjectList[index].Play();
        }
    }
}
