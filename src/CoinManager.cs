using UnityEngine;
using System.Collections;

/// <summary>
/// Coins that fly from a point in the game world to the gold counter. Coins of a kill pay their
/// count in gold (one gold a coin) as they are dropped; the ad and quest rewards pay separately,
/// so their coins only show, and refresh the counter to the balance as they land.
/// </summary>
public class CoinManager : ObjectBase
{
    private static CoinManager m_instance;
    public static CoinManager Instance
    {
        get { return m_instance; }
    }

    // Coin prefab.
    public GameObject coinGameObject;
    public float flyTime = 0.5f;

    protected override void Awake()
    {
        base.Awake();
        m_instance = this;
    }

    /// <summary>
    /// pos is in the player camera's world. With isDisplayOnly false the count is added to the
    /// gold now.
    /// </summary>
    public void SetCoin(Vector3 pos, int count, bool isDisplayOnly = true)
    {
        if (!isDisplayOnly)
        {
            IngameUIManager.Instance.DisplayGold(count);
        }

        for (int i = 0; i < count; i++)
        {
            Vector3 start = new Vector3(pos.x + Util.RandFloat(-0.3f, 0.3f), pos.y + Util.RandFloat(-0.3f, 0.3f), 0);
            GameObject coin = Instantiate(coinGameObject, start, Quaternion.identity) as GameObject;
            coin.name = "Coin";
            coin.transform.parent = cachedTransform;
            coin.transform.position = start;
            StartCoroutine(FlyCoin(coin, start, isDisplayOnly && i == count - 1));
        }
    }

    IEnumerator FlyCoin(GameObject coin, Vector3 start, bool isShowGold)
    {
        float time = 0;
        while (time < flyTime)
        {
            time += Time.deltaTime;
            coin.transform.position = Vector3.Lerp(start, GoldCounterPosition(), time / flyTime);
            yield return null;
        }

        Destroy(coin);

        if (isShowGold)
        {
            IngameUIManager.Instance.displayGoldOnlyText((int)GameManager.currentGold);
        }
    }

    /// <summary>
    /// The gold counter, seen by the UI camera, as a point in the player camera's world.
    /// </summary>
    Vector3 GoldCounterPosition()
    {
        Vector3 screen = ObjectManager.Instance.uiCamera.WorldToScreenPoint(IngameUIManager.Instance.goldText.transform.position);
        Vector3 target = ObjectManager.Instance.playerCamera.ScreenToWorldPoint(screen);
        target.z = 0;
        return target;
    }
}
