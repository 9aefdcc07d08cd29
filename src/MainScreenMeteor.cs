/*
 * Loops a decorative meteor along a line. The NextFalling coroutine picks jittered start and end
 * points and a random speed, and Update slides the meteor along that line. Once it is more than 5
 * units from the local origin, the coroutine restarts; Stop breaks the loop.
 */
using UnityEngine;
using System.Collections;

public class MainScreenMeteor : ObjectBase
{

    private float speed;
    public float startX;
    public float startY;
    public float endX;
    public float endY;

    public ParticleSystem tail;
    private Vector2 basePos;
    private Vector2 targetPos;
    private float m_progress = 0;
    private bool isMove = false;

    protected override void Awake()
    {
        base.Awake();
        StartCoroutine("NextFalling");
	}

	void Update()
	{
        if(!isMove)
        {
            return;
        }

        Vector2 pos = cachedTransform.localPosition;

        float dist = Vector2.Distance(pos, new Vector2(0, 0));

        // The start point has to lie within 5 units of the local origin, or every run ends on its
        // first frame.
        if(dist > 5)
        {
            isMove = false;
            StartCoroutine("NextFalling");
        }
        else
        {
            m_progress += Time.deltaTime * speed;
        }

        // m_progress is not capped at 1, so the meteor carries on past targetPos until the
        // distance check ends the run; with speed 0.25 it reaches targetPos after 4 seconds.
        cachedTransform.localPosition = basePos - (basePos - targetPos) * m_progress;
	}

    IEnumerator NextFalling()
    {

        tail.Stop();
        yield return new WaitForSeconds(0.1f);
        float randX = Util.RandFloat(-0.5f, 0.5f);
        float randY = Util.RandFloat(-0.5f, 0.5f);
        cachedTransform.localPosition = new Vector2(startX + randX, startY + randY);
        basePos = cachedTransform.localPosition;
        randX = Util.RandFloat(-0.5f, 0.5f);
        randY = Util.RandFloat(-0.5f, 0.5f);
        targetPos = new Vector2(endX + randX, endY + randY);
        speed = Util.RandFloat(0.1f, 0.5f);

        tail.Play();
        m_progress = 0;
        isMove = true;
    }

    public void Stop()
    {
        StopCoroutine("NextFalling");
        isMove = false;
    }
}
