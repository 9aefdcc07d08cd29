/*
 * Fades a set of sprite renderers and text meshes between their recorded colors and full
 * transparency. init records each target and its color once, taking the serialized arrays or, when
 * one is empty, every matching component under the transform, inactive ones included. playFade
 * restarts the single alphaUpdate coroutine. playFade(true) activates the object, drops alpha to
 * zero and eases back to the recorded colors. playFade(false) starts from the recorded colors,
 * eases toward transparent and after 0.6 seconds calls fadeOutEvent, which deactivates the object
 * by default. Because fadeOut and fadeIn call these two in that order, fadeOut makes the targets
 * appear and fadeIn makes them vanish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpriteFade : MonoBehaviour
{
    /// <summary>
    /// autoFadeInOnAwake runs the vanishing fade once at Awake. isOnEnable runs the appearing fade
    /// each time the object is enabled.
    /// </summary>
    public bool autoFadeInOnAwake;
    public bool isOnEnable;

    protected GameObject m_cachedGameObject;

    /// <summary>
    /// One entry per target, holding either a sprite renderer or a text mesh together with its
    /// color at init time.
    /// </summary>
    protected List<SpriteRendererColorData> m_spriteRendererDataList;

    public SpriteRenderer[] spritedataList;
    public TextMesh[] textdataList;

    protected virtual void Awake()
    {
        m_cachedGameObject = gameObject;

        // Recording here captures the colors the object has at Awake, before any fade alters them.
        init();

        if (autoFadeInOnAwake)
            playFade(false);
    }

    /// <summary>
    /// Unity calls Awake before OnEnable on the same component, so init and m_cachedGameObject are
    /// ready here.
    /// </summary>
    void OnEnable()
    {
        if(isOnEnable)
            playFade(true);
    }

    /// <summary>
    /// Snaps every target back to its recorded color. A running fade coroutine is not stopped and
    /// keeps changing colors on later frames.
    /// </summary>
    public void resetColor()
    {
        init();

        for (int i = 0; i < m_spriteRendererDataList.Count; i++)
        {
            // An entry holds only one kind of target, so the renderer is checked first and the
            // text mesh otherwise. Entries whose target has been destroyed compare equal to null
            // and are skipped.
            if(m_spriteRendererDataList[i].spriteRenderer != null)
            {
                 m_spriteRendererDataList[i].spriteRenderer.color
                        = new Color(m_spriteRendererDataList[i].originColor.r,
                            m_spriteRendererDataList[i].originColor.g, m_spriteRendererDataList[i].originColor.b,
                            m_spriteRendererDataList[i].originColor.a);
            }
            else if (m_spriteRendererDataList[i].textMesh != null)
            {
                 m_spriteRendererDataList[i].textMesh.color
                        = new Color(m_spriteRendererDataList[i].originColor.r,
                            m_spriteRendererDataList[i].originColor.g, m_spriteRendererDataList[i].originColor.b,
                            m_spriteRendererDataList[i].originColor.a);
            }
        }
    }

    void init()
    {
        // Runs only once, so targets added or recolored later are never picked up.
        if(m_spriteRendererDataList != null)
            return;

        m_spriteRendererDataList = new List<SpriteRendererColorData>();

        SpriteRenderer[] _spriteRenderers = null ;
        TextMesh[] _textMeshs = null;


        // An empty serialized array means the search also covers components on this object itself
        // and on inactive children.
        if(spritedataList.Length == 0)
        {
            _spriteRenderers = transform.GetComponentsInChildren<SpriteRenderer>(true);
        }
        else
        {
            _spriteRenderers = spritedataList;
        }

        if(textdataList.Length == 0)
        {
            _textMeshs = transform.GetComponentsInChildren<TextMesh>(true);
        }
        else
        {
            _textMeshs = textdataList;
        }

        for (int i = 0; i < _spriteRenderers.Length; i++) {
            m_spriteRendererDataList
                .Add(new SpriteRendererColorData(_spriteRenderers[i], null, _spriteRenderers[i].color));

        }


        for (int i = 0; i < _textMeshs.Length; i++) {
            m_spriteRendererDataList
                .Add(new SpriteRendererColorData(null, _textMeshs[i], _textMeshs[i].color));

        }

    }

    public void fadeIn()
    {
        playFade(false);
    }

    public void fadeOut()
    {
        playFade(true);
    }

    public void playFade(bool isFadeOut)
    {
        init();

        // StartCoroutine cannot run on an inactive object, so the appearing fade activates it
        // first. The vanishing fade leaves the object's active state as it is.
        if(isFadeOut && !m_cachedGameObject.activeSelf)
            m_cachedGameObject.SetActive(true);

        // The string form lets a new fade stop the running one, so two fades never fight over the
        // colors.
        StopCoroutine("alphaUpdate");
        StartCoroutine("alphaUpdate", isFadeOut);
    }

    IEnumerator alphaUpdate(bool isFadeOut)
    {
        float timer = 0;

        // The start point is snapped first, alpha 0 for appearing and the recorded colors for
        // vanishing, so each fade begins the same way whatever state the targets are in.
        if (isFadeOut)
        {

            for (var i = 0; i < m_spriteRendererDataList.Count; i++)
            {
                if (m_spriteRendererDataList[i].spriteRenderer != null) {
                    m_spriteRendererDataList[i].spriteRenderer.color
                        = new Color(m_spriteRendererDataList[i].originColor.r,
                            m_spriteRendererDataList[i].originColor.g, m_spriteRendererDataList[i].originColor.b, 0);
                } else if (m_spriteRendererDataList[i].textMesh != null) {
                    m_spriteRendererDataList[i].textMesh.color
                        = new Color(m_spriteRendererDataList[i].originColor.r,
                            m_spriteRendererDataList[i].originColor.g, m_spriteRendererDataList[i].originColor.b, 0);
                }
            }
        }
        else
        {
            for (var i = 0; i < m_spriteRendererDataList.Count; i++)
            {
                if (m_spriteRendererDataList[i].spriteRenderer != null) {
                    m_spriteRendererDataList[i].spriteRenderer.color = m_spriteRendererDataList[i].originColor;
                } else if (m_spriteRendererDataList[i].textMesh != null) {
                    m_spriteRendererDataList[i].textMesh.color = m_spriteRendererDataList[i].originColor;
                }
            }
        }

        while (true)
        {
            if (isFadeOut)
            {
                for (var i = 0; i < m_spriteRendererDataList.Count; i++)
                {
                    if (m_spriteRendererDataList[i].spriteRenderer != null) {
                        // Lerping from the current color with t = deltaTime*7 eases exponentially.
                        // At 60 fps each frame closes about 12% of the gap, so after 0.6 s about
                        // 1% remains and the loop ends without snapping to the target.
                        m_spriteRendererDataList[i].spriteRenderer.color = Color.Lerp(m_spriteRendererDataList[i].spriteRenderer.color, m_spriteRendererDataList[i].originColor, Time.deltaTime * 7f);
                    } else if (m_spriteRendererDataList[i].textMesh != null) {
                        m_spriteRendererDataList[i].textMesh.color = Color.Lerp(m_spriteRendererDataList[i].textMesh.color, m_spriteRendererDataList[i].originColor, Time.deltaTime * 7f);
                    }
                }

            }
            else
            {
                for (var i = 0; i < m_spriteRendererDataList.Count; i++)
                {
                    if (m_spriteRendererDataList[i].spriteRenderer != null) {
                        // Vanishing uses the faster rate deltaTime*11, about 18% of the remaining
                        // gap per frame at 60 fps.
                        m_spriteRendererDataList[i].spriteRenderer.color = Color.Lerp(m_spriteRendererDataList[i].spriteRenderer.color, new Color(m_spriteRendererDataList[i].originColor.r, m_spriteRendererDataList[i].originColor.g, m_spriteRendererDataList[i].originColor.b, 0), Time.deltaTime * 11f);
                    } else if (m_spriteRendererDataList[i].textMesh != null) {
                        m_spriteRendererDataList[i].textMesh.color = Color.Lerp(m_spriteRendererDataList[i].textMesh.color, new Color(m_spriteRendererDataList[i].originColor.r, m_spriteRendererDataList[i].originColor.g, m_spriteRendererDataList[i].originColor.b, 0), Time.deltaTime * 11f);
                    }
                }
            }

            timer += Time.deltaTime;

            // Both fades stop after about 0.6 s of scaled time. Only the vanishing fade then calls
            // fadeOutEvent.
            if (timer >= 0.6f){

                if(!isFadeOut)
                    fadeOutEvent();


                break;

            }

            yield return null;
        }

    }

    /// <summary>
    /// Subclasses may override this to run something else when a vanishing fade ends.
    /// </summary>
    protected virtual void fadeOutEvent()
    {
        gameObject.SetActive(false);
    }

}
