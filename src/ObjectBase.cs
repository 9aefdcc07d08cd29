/*
 * Base for pooled game objects. It caches commonly used components once in Awake and switches
 * objects between Active and Inactive. Deactivating moves the object far to the right, to a fresh
 * inactivePos, before disabling its GameObject. Subclasses that override Awake must call
 * base.Awake, or the cached properties stay null.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectBase : MonoBehaviour
{

    public enum ObjectState
    {
        Active = 0,
        Inactive,
    }

    private TextMesh m_cachedTextMesh;
    private SpriteRenderer m_cachedSpriteRenderer;
    private Transform m_cachedTransform;
    private Collider2D m_cachedCollider2D;
    private Animation m_cachedAnimation;
    private GameObject m_cachedGameObject;
    /// <summary>
    /// Per-instance counter behind inactivePos; it only ever grows.
    /// </summary>
    private int parkCount = 0;


    public ObjectState currentState = ObjectState.Inactive;

    protected virtual void Awake()
    {
        m_cachedTextMesh = GetComponent<TextMesh>();
        m_cachedSpriteRenderer = GetComponent<SpriteRenderer>();
        m_cachedTransform = transform;
        // A BoxCollider2D takes priority. A CircleCollider2D is cached only when there is no box,
        // and cachedCollider2D stays null if neither exists.
        if (GetComponent<BoxCollider2D>() != null)
        {
            m_cachedCollider2D = GetComponent<BoxCollider2D>();
        }
        else if (GetComponent<CircleCollider2D>() != null)
        {
            m_cachedCollider2D = GetComponent<CircleCollider2D>();
        }
        m_cachedAnimation = GetComponent<Animation>();
        m_cachedGameObject = gameObject;
    }

    public TextMesh cachedTextMesh { get { return m_cachedTextMesh; } set { m_cachedTextMesh = value; } }
    public SpriteRenderer cachedSpriteRenderer { get { return m_cachedSpriteRenderer; } set { m_cachedSpriteRenderer = value; } }
    public Transform cachedTransform { get { return m_cachedTransform; } set { m_cachedTransform = value; } }
    public Collider2D cachedCollider2D { get { return m_cachedCollider2D; } set { m_cachedCollider2D = value; } }
    public Animation cachedAnimation { get { return m_cachedAnimation; } set { m_cachedAnimation = value; } }
    public GameObject cachedGameObject { get { return m_cachedGameObject; } set { m_cachedGameObject = value; } }

    /// <summary>
    /// Each read increments parkCount, so successive reads on one instance return x = 10009, 10019,
    /// 10029, and so on, always with y 0. Objects parked by the same caller therefore do not
    /// overlap.
    /// </summary>
    protected Vector3 inactivePos
    {
        get
        {
            parkCount++;
            return new Vector2(9999 + parkCount * 10, 0);
        }
    }

    /// <summary>
    /// All three overloads behave the same at this level; the weapon type and isTarget arguments
    /// are ignored here and matter only in overrides.
    /// </summary>
    public virtual void SetState(ObjectState state)
    {
        currentState = state;

        if (state == ObjectState.Active)
            cachedGameObject.SetActive(true);
        else
        {
            // Moves the object to a fresh parked position before hiding it.
            cachedTransform.localPosition = inactivePos;

            cachedGameObject.SetActive(false);
        }
    }

    public virtual void SetState(ObjectState state, PartData.WeaponType weaponType)
    {
        currentState = state;       

        if (state == ObjectState.Active)
            cachedGameObject.SetActive(true);
        else
        {
			cachedTransform.localPosition = inactivePos;

            cachedGameObject.SetActive(false);
        }
    }

    public virtual void SetState(ObjectState state, bool isTarget)
    {
        currentState = state;

        if (state == ObjectState.Active)
            cachedGameObject.SetActive(true);
        else
        {            
			cachedTransform.localPosition = inactivePos;			
            cachedGameObject.SetActive(false);
        }
    }
}
