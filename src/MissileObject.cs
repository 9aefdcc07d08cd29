/*
 * Serves as the base for fired missiles. Activation records the weapon type, activates the
 * attached MissileTrigger with it and stamps shootTime, which subclasses compare against Time.time
 * to time their flight. Deactivation clears isShoot and deactivates the trigger.
 */
using UnityEngine;

public class MissileObject : WeaponObject
{
    public MissileTrigger missileObj;
    public bool isShoot = false;

    protected float shootTime = 0;

    public SpriteRenderer missileSprite;
    public WeaponObject myWeapon;

    public Transform Direction;

    public float hideTime = 0.5f;
    public float missilePower = 0.5f;
    public override void SetState (ObjectState state, PartData.WeaponType wType)
    {
        base.SetState (state, wType);

        if(state == ObjectState.Active)
        {
            this.type = wType;
            missileObj.SetState (ObjectState.Active, type);
            this.shootTime = Time.time;
            isShoot = true;
        }
        else
        {
            this.isShoot = false;
            missileObj.SetState (ObjectState.Inactive, type);
        }
    }


}
