/*
 * Shows a hold notice that replays its animation and, after one second, hides it through the
 * SpriteFade on the same object. The last instance to run Awake is exposed through a static field.
 */
using UnityEngine;
using System.Collections;

public class HoldInformation : ObjectBase
{
    public static HoldInformation instance;

    private SpriteFade m_cachedSpriteFade;
    protected override void Awake()
    {
        base.Awake();

        instance = this;
        m_cachedSpriteFade = GetComponent<SpriteFade>();
    }

    public void openHoldInformation()
    {
        cachedGameObject.SetActive(true);
        cachedAnimation.Stop();
        cachedAnimation.Play();
        
            // Stopping earlier coroutines restarts the one-second timer when the notice is opened
            // again while still showing.
            StopAllCoroutines();
        StartCoroutine("disableUpdate");
    }

    public void closeHoldInformation() {
        // On SpriteFade, fadeIn fades the targets to transparent and then deactivates the object.
        StopAllCoroutines();
    m_cachedSpriteFade.fadeIn();

    }

    IEnumerator disableUpdate()
    {
        float lifeTimer = 0;

        while(true)
        {
            lifeTimer += Time.deltaTime;

            if(lifeTimer >= 1f)
            {
            closeHoldInformation();
            break;
            }

            yield return null;
        }
    }
}
