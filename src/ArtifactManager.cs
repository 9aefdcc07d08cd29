using UnityEngine;

/// <summary>
/// Turns the artifacts the ending reward grants (PlayerPrefs keys set to 1) into their effects.
/// FullThrottle and GalaxyStrike are read by GameManager itself. The code does not settle the
/// amounts; the ones picked here follow those two (20 percent):
/// - ArtifactMoveSpeedUp: m_bonusSpeed 1.2 instead of 1 (the ship's body speed term, +20%).
/// - ArtifactFortuneCookie: m_UniqueStorePersentUp 20 (the unique store's 20% chance on a
///   breakdown becomes 40%).
/// - ArtifactDiscountUpgrade: "BonusDisCount" 1, so upgrades cost m_disCountUpgrade (20%) less.
/// - ArtifactAssistanceFuel: "BonusFuelOn" 1, so the tank holds 100 more fuel.
/// - ArtifactChargeFuel: in flight the tank refills by chargeFuel (0.2) fuel a second.
/// - ArtifactShockWave: in flight a shock wave blasts the meteors near the ship every
///   shockWaveTime (10) seconds.
/// </summary>
public class ArtifactManager : MonoBehaviour
{
    private static ArtifactManager m_instance;
    public static ArtifactManager Instance
    {
        get { return m_instance; }
    }

    public static float m_bonusSpeed = 1f;
    public static int m_UniqueStorePersentUp = 0;
    public static float m_disCountUpgrade = 0.2f;

    public float chargeFuel = 0.2f;
    public float shockWaveTime = 10f;

    private float m_shockWaveTimer = 0;

    void Awake()
    {
        m_instance = this;
    }

    void Start()
    {
        SetArtifactBonus();
    }

    /// <summary>
    /// Runs every frame of play (not while paused).
    /// </summary>
    public void ActiveArtifact()
    {
        SetArtifactBonus();

        if (IsOwned("ArtifactChargeFuel"))
        {
            PlayerObject.Instance.currentEnergy += chargeFuel * Time.deltaTime;
        }

        if (IsOwned("ArtifactShockWave"))
        {
            m_shockWaveTimer += Time.deltaTime;
            if (m_shockWaveTimer >= shockWaveTime)
            {
                m_shockWaveTimer = 0;
                MeteorManager.Instance.DestroyNearMeteor(false);
            }
        }
    }

    /// <summary>
    /// Sets the bonuses the other classes read from the artifacts owned now.
    /// </summary>
    void SetArtifactBonus()
    {
        m_bonusSpeed = IsOwned("ArtifactMoveSpeedUp") ? 1.2f : 1f;
        m_UniqueStorePersentUp = IsOwned("ArtifactFortuneCookie") ? 20 : 0;

        if (IsOwned("ArtifactDiscountUpgrade"))
        {
            TurnOnBonusKey("BonusDisCount");
        }

        if (IsOwned("ArtifactAssistanceFuel") && TurnOnBonusKey("BonusFuelOn"))
        {
            PlayerObject.Instance.CalculateEnergy();
        }
    }

    bool IsOwned(string artifactKey)
    {
        return PlayerPrefs.GetInt(artifactKey, 0) == 1;
    }

    /// <summary>
    /// Sets the key to 1 once (artifacts are kept for good; PlayerPrefs writes its file on every
    /// set); true if it was not set before.
    /// </summary>
    bool TurnOnBonusKey(string key)
    {
        if (PlayerPrefs.GetInt(key, 0) == 1)
            return false;

        PlayerPrefs.SetInt(key, 1);
        return true;
    }
}
