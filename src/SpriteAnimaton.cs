/*
 * Cycles a SpriteRenderer through Sprites, advancing one frame each time more than AnimationTerm
 * seconds have passed while playing. AutoAnim starts playback in Awake, PlaySpriteAnim and
 * StopSpriteAnim switch it on and off, and stopping shows DefaultSprite again.
 */
using UnityEngine;

public class SpriteAnimaton : MonoBehaviour
{
    public Sprite DefaultSprite;
    public Sprite[] Sprites;

    public float AnimationTerm;
    public bool AutoAnim;
    public bool isClamp;

    private SpriteRenderer m_spriteRenderer;
    private float m_animTimer;
    private int m_currentSpriteNum;

    private bool m_playAnim;

    void Awake()
    {
        if (GetComponent<SpriteRenderer>() != null)
        {
            m_spriteRenderer = GetComponent<SpriteRenderer>();
            m_spriteRenderer.sprite = DefaultSprite;
        }

        if (AutoAnim)
        {
            m_playAnim = true;
        }
    }

    void Update()
    {
        // The timer keeps running while stopped, so the first frame after PlaySpriteAnim can
        // advance at once.
        m_animTimer += Time.deltaTime;
        if (m_playAnim)
        {
            if (m_animTimer > AnimationTerm)
            {
                m_animTimer = 0;

                // Wraps to 0 after the last frame; with three sprites the shown order is 1, 2, 0,
                // 1. With isClamp, the wrap stops playback instead and the last sprite stays
                // shown.
                m_currentSpriteNum = m_currentSpriteNum < Sprites.Length - 1 ? ++m_currentSpriteNum : 0;
                if (m_currentSpriteNum == 0 && isClamp)
                {
                    m_playAnim = false;
                }
                else
                {
                    m_spriteRenderer.sprite = Sprites[m_currentSpriteNum];
                }
            }
        }
    }

    public void PlaySpriteAnim()
    {
        m_playAnim = true; ;
    }

    /// <summary>
    /// The frame index is not reset, so playing again continues from the frame after the last one
    /// shown.
    /// </summary>
    public void StopSpriteAnim()
    {
        m_animTimer = 0;

        m_playAnim = false; ;
        m_spriteRenderer.sprite = DefaultSprite;
    }
}
