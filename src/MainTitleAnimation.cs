/*
 * Steps through the title sprites, one frame every delay seconds, wrapping to the first after the
 * last, until Stop freezes it.
 */
using UnityEngine;

public class MainTitleAnimation : ObjectBase
{
    public Sprite[] title;
    private int count = 0;
    public float delay;
    private float animStartTime = 0;
    private bool isAnim = true;

    void Update()
    {
        if (isAnim == false)
            return;

        // animStartTime starts at 0, so the first swap comes once Time.time passes delay and shows
        // title[1], not title[0].
        if(Time.time - animStartTime > delay)
        {
            animStartTime = Time.time;
            if(count < title.Length-1)
            {
                count++;
            }
            else
            {
                count = 0;
            }

            cachedSpriteRenderer.sprite = title[count];
        }
    }

    public void Stop()
    {
        isAnim = false;
    }
}
