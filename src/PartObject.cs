/*
 * Controls a ship part's sprite ordering and its two animated moves. SetDetach starts a
 * world-space drift away from a point, and Set starts a local-space move to a target that can end
 * in the object's destruction. Update advances both every frame. Each move lerps by a per-frame
 * fraction, so it slows as it closes in and stops at a distance threshold rather than arriving
 * exactly.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PartObject : ObjectBase {
    
    private PartData m_partData = new PartData();
    public PartData.PartType partType = PartData.PartType.Body;
    public List<AttachPointObject> attachPoint = new List<AttachPointObject>();
    public List<PartPoint> point = new List<PartPoint>();
    public float partdist = 1f;

    public PartObject parentPart;
    public ParentData parentData;

    public BasePointObject basePoint;
    
    public Transform BodyObject;
	public Transform bodySpriteObject;

	public SpriteRenderer bodySprite;
	public UIDragForPartObject cachedDrag;

    public bool isDetach = false;
	public bool isOn = false;
	bool isBreak = false;
	bool isDestroy = false;

    public int objectNumber;
	public AttachPointObject prevApo;
    

    public PartObject GetPartObject()
    {
        return this;
    }

    public PartData partData
    {
        get { return m_partData; }
        set { m_partData = value; }
    }
    
	protected override void Awake()
	{
		base.Awake ();

		cachedDrag = GetComponent<UIDragForPartObject>();
        // Expects a child named Body that has its own child named Body with the SpriteRenderer; if
        // either is missing, Awake fails with a null reference.
        BodyObject = cachedTransform.FindChild("Body");
		bodySpriteObject = BodyObject.FindChild ("Body");
		bodySprite = bodySpriteObject.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
		
		partData.type = partType;
		partData.partVersion = GameManager.partNewVersion;

        prevApo = null;
    }

    void Update()
    {
		// Setting isOn puts this sprite above everything sorted so far by taking the next value of
		// the shared counter, once per request.
		if(isOn == true) {
			IngameUIManager.sortingOnLayer++; 
			bodySprite.sortingOrder = IngameUIManager.sortingOnLayer;
			isOn = false;
		}

        _UpdateDetach();
        _UpdateNewObject();
    }

    void _UpdateDetach()
    { 
        if (!isDetach)
            return;

        float length = Vector2.Distance(cachedTransform.position, targetPosForDetach);

        // Within 0.01 units the drift stops; otherwise the part covers a Time.deltaTime fraction
        // of the remaining distance each frame.
        if (length <0.01f)
        {
           isDetach = false;
        } else
        {
            cachedTransform.position = Vector2.Lerp(cachedTransform.position, targetPosForDetach, Time.deltaTime);
        }
    }

    Vector2 targetPosForDetach;

    public void SetDetach(Vector2 reversePos, bool isBreak = false)
    {
        isDetach = true;

        // The target lies on the line from reversePos through the part, three offsets further out.
        // At (2,0) with reversePos (1,0), it is (2,0) + 3·(1,0) = (5,0).
        targetPosForDetach = (Vector2)cachedTransform.position - reversePos;

        targetPosForDetach = (Vector2)cachedTransform.position + targetPosForDetach * 3.0f;		
	}

    Vector3 targetPosForNew;

    public bool isNew;
    float targetDist;
    float moveSpeed;

   
    
    void _UpdateNewObject()
    {
        if (!isNew)
            return;

        float length = Vector2.Distance(cachedTransform.localPosition, targetPosForNew);

        if (length < targetDist) {
			isNew = false;
			
			if(isDestroy == true) {				
				Destroy(gameObject);  
			}
        }
        else
        {            
            cachedTransform.localPosition = Vector3.Lerp(cachedTransform.localPosition, targetPosForNew, Time.deltaTime * moveSpeed);
        }
    }

    public void Set(Vector2 pos, bool destroy = false)
    {		
        targetPosForNew = pos;
        isNew = true;
		isDestroy = destroy;

		// Destroy mode moves fast to within 0.01 units, cancels any detach drift and unparents the
		// part so localPosition is in world space; the object is destroyed when it arrives.
		// Otherwise the move is slower and stops within 0.1 units.
		if(destroy == true) {			
			targetDist = 0.01f;
			moveSpeed = 20.0f;
			isDetach = false;			
			cachedTransform.parent = null;
		} else {
			targetDist = 0.1f;
			moveSpeed = 4.0f;
		}
    }
}
