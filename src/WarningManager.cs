/*
 * Blinks the energy gauge and its background as a warning. Each call to EnergyWarning moves both
 * colors one step, and WarningReset clears both.
 */
using UnityEngine;

public class WarningManager : MonoBehaviour 
{
    private static WarningManager m_instance;
    public static WarningManager Instance
    {
        get
        {
            return m_instance;
        }
    }
    public SpriteRenderer energyGauge;
    public SpriteRenderer backGround;
    private bool m_IsFadingOut = true;

    void Awake()
    {
        m_instance = this;
    }
    /// <summary>
    /// The direction flips once the gauge alpha reaches 0 or 1, and then one 0.1 step is taken.
    /// Fading out lowers all four channels, while fading in raises only red and alpha. Starting
    /// from clear, about ten calls bring alpha up to 1 and about ten more bring it back down.
    /// </summary>
    public void EnergyWarning()
    {

        if (m_IsFadingOut == true)
        {
            if (energyGauge.color.a <= 0)
            {
                m_IsFadingOut = false;
            }

        }
        else if (m_IsFadingOut == false)
        {
            if (energyGauge.color.a >= 1)
            {
                m_IsFadingOut = true;
            }
        }
        if (m_IsFadingOut == true)
        {
            energyGauge.color -= Color.white * 0.1f;
            backGround.color -= Color.white * 0.1f;
        }
        else if (m_IsFadingOut == false)
        {
            energyGauge.color += Color.red * 0.1f;
            backGround.color += Color.red * 0.1f;
        }
    }
    /// <summary>
    /// A reset leaves alpha at 0, so whichever way m_IsFadingOut points, the next EnergyWarning
    /// call fades in.
    /// </summary>
    public void WarningReset()
    {
        energyGauge.color = Color.clear;
        backGround.color = Color.clear;
        }
}
