using UnityEngine;

/// <summary>
/// The level's destination and the pointer that turns toward it around the ship. Flying within
/// arriveDistance of it in play with the mission cleared unlocks it, which pays the level reward
/// through GameManager.ManageLevel. The code does not settle the distances; the destination is
/// placed destinationDistance (30) units from the ship in a random direction, and 2 units counts as
/// arrived (the teleport puts the ship 5 units beside it).
/// </summary>
public class DestinationManager : MonoBehaviour
{
    private static DestinationManager m_instance;
    public static DestinationManager Instance
    {
        get { return m_instance; }
    }

    public ObjectBase destinationObject;
    // Centred on the ship, turned so its x axis points at the destination; child 0 is the arrow.
    public Transform destinationPointer;

    public float destinationDistance = 30f;
    public float arriveDistance = 2f;

    private bool m_isPointing;

    void Awake()
    {
        m_instance = this;
    }

    void Start()
    {
        SetDestination();
        SetArrowForPoint(true);
    }

    void Update()
    {
        if (m_isPointing)
        {
            PointToDestination();
        }

        if (GameManager.isGamePause || !GameManager.isMissionClear || GameManager.isDestinationUnLock)
            return;

        float dist = Vector2.Distance(PlayerObject.Instance.cachedTransform.position, destinationObject.cachedTransform.position);
        if (dist < arriveDistance)
        {
            GameManager.isDestinationUnLock = true;
            GameManager.ManageLevel();
            TutorialManager.Instance.TutorialStep(TutorialManager.TutorialType.ClearMission3);
        }
    }

    /// <summary>
    /// Places the next destination destinationDistance units from the ship.
    /// </summary>
    public void SetDestination()
    {
        float angle = Util.RandFloat(0f, Mathf.PI * 2f);
        Vector2 dir = new Vector2((float)System.Math.Cos(angle), (float)System.Math.Sin(angle));
        Vector2 pos = (Vector2)PlayerObject.Instance.cachedTransform.position + dir * destinationDistance;

        destinationObject.cachedTransform.position = new Vector3(pos.x, pos.y, 0);
    }

    /// <summary>
    /// true keeps the pointer on the ship and turned toward the destination; false leaves it where
    /// it is.
    /// </summary>
    public void SetArrowForPoint(bool isPoint)
    {
        m_isPointing = isPoint;

        if (m_isPointing)
        {
            PointToDestination();
        }
    }

    void PointToDestination()
    {
        Vector3 playerPos = PlayerObject.Instance.cachedTransform.position;
        Vector2 dif = destinationObject.cachedTransform.position - playerPos;
        float atan = Mathf.Atan2(dif.y, dif.x) * Mathf.Rad2Deg;

        destinationPointer.position = new Vector3(playerPos.x, playerPos.y, destinationPointer.position.z);
        destinationPointer.rotation = Quaternion.Euler(new Vector3(0, 0, atan));
    }
}
