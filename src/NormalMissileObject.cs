/*
 * Flies the missile straight toward Direction at 10 units per second, re-aiming on every physics
 * step, until hideTime seconds after shootTime, then deactivates it with its own type; SetState
 * only forwards to the base.
 */
using UnityEngine;

public class NormalMissileObject : MissileObject
{

	void FixedUpdate()
	{
		if (currentState == ObjectState.Inactive)
			return;
		
		_UpdateMoveMissile();
	}
		
	void _UpdateMoveMissile()
	{
		if (isShoot == false)
			return;

        if (Time.time - shootTime < hideTime)
        {
            Vector3 dir = (Direction.position - cachedTransform.position).normalized;
            cachedTransform.position = cachedTransform.position + dir * Time.deltaTime * 10;
        }

        else
            SetState(ObjectState.Inactive, type);
	}

    public override void SetState(ObjectState state, PartData.WeaponType wType)
    {
        base.SetState(state, wType);
    }
}
