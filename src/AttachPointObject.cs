/*
 * Detaches the part on this attach point and, unless isBreak is set, every part hanging below it.
 * It releases the point's grid cells and pushes the part away. DetachPart recurses through the
 * child part's own attach points, so a whole subtree comes off in one call.
 */
using UnityEngine;

public class AttachPointObject : ObjectBase {

	public int pointId;
	public PartObject attachedPart;
	public AttachPointObject prevApo;
    public PartPoint pointInfo;
    
    public void DetachPart(Vector3 reversePos, AttachPointObject getApo, bool isBreak = false)
    {        
        prevApo = getApo;

        ObjectManager.Instance.DetachObject();

		PartManager.Instance.parts.Remove(attachedPart);

		if(attachedPart != null) {
            // Empties the parent's slot at attachedId before dropping the back-reference, so the
            // parent's data no longer lists this part.
            attachedPart.parentData.partData.attachedPart[attachedPart.parentData.attachedId] = null;
            attachedPart.parentData = null;

            if (attachedPart.GetComponent<WeaponObject>() != null)
            {
				attachedPart.GetComponent<WeaponObject>().glowEffect.gameObject.SetActive(false);
                attachedPart.GetComponent<WeaponObject>().glowEffect.color = Color.white;
            }

            // A part without attach points passes false to SetPointArray for only the first cell
            // of pointInfo; other parts do it for the second cell as well.
            if ( attachedPart.attachPoint.Count == 0)
            {
                PartManager.Instance.SetPointArray(pointInfo.firstX, pointInfo.firstY, false);
            }
            else
            {
                PartManager.Instance.SetPointArray(pointInfo.firstX, pointInfo.firstY, false);
				PartManager.Instance.SetPointArray(pointInfo.secondX, pointInfo.secondY, false);
				
				// With isBreak the children stay attached; otherwise each occupied child point
				// detaches recursively, with this point as its prevApo.
				if(isBreak == false) {
					for(int i = 0; i < attachedPart.attachPoint.Count; i++) {
						AttachPointObject attachPoint = attachedPart.attachPoint[i];
						
						if(attachPoint.attachedPart != null)
							attachPoint.DetachPart(attachPoint.cachedTransform.position, this);
						
					}
				}
			}

			// The part is moved under ObjectManager and pushed away from this point's position;
			// broken parts stay where they are.
			if( isBreak == false ) {
				attachedPart.cachedTransform.parent = ObjectManager.Instance.cachedTransform;
				attachedPart.SetDetach(cachedTransform.position);
			}

			attachedPart = null;
		}
            
       
    }
    
    public void SetPoint(int parentRot, int baseX, int baseY)
    {
        pointInfo.Set((int)cachedTransform.localEulerAngles.z, parentRot, baseX, baseY);
    }
}
