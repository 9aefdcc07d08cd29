/*
 * Moves a fired guided missile on each physics step through three phases: a short straight burst,
 * then a homing phase, then deactivation. During the homing phase it asks the meteor manager for
 * one meteor near it and turns toward that meteor. SetState shows the tail only outside low
 * quality and drops the locked meteor on deactivation, so a reused missile looks for a fresh
 * target.
 */
using UnityEngine;

public class GuidedMissileObject : MissileObject
{
    protected MeteorObject guidedMeteor = null;
    MeteorManager meteorManager;

    public GameObject guideTail;

    void Start()
    {
        meteorManager = MeteorManager.Instance;
    }

    void FixedUpdate()
    {
        if(currentState == ObjectState.Inactive)
            return;

        _UpdateMoveMissile();
    }

    void _UpdateMoveMissile()
    {
        if(!isShoot)
            return;

        // The heading is the unit vector from the missile to the Direction transform, recomputed
        // every step as the missile turns.
        Vector3 dir = (Direction.position - this.cachedTransform.position).normalized;

        //moveSpeedUp
        if(Time.time - shootTime < 0.1f)
        {
            this.cachedTransform.localPosition += (dir * Time.deltaTime * 4.0f);
            return;
        }

        // With the default hideTime of 0.5, homing lasts until 1 second after the shot and the
        // missile is then deactivated. The lookup repeats each step until a meteor is found.
        if(Time.time - shootTime < this.hideTime * 2)
        {
            if(guidedMeteor == null)
                this.guidedMeteor = meteorManager.getMeteor(this.cachedTransform.position);

            this.cachedTransform.position += (dir * Time.deltaTime * 4.0f);

            if(guidedMeteor != null)
            {
                // Only x and y are kept, so Atan2 gives a heading angle in degrees in the 2D
                // plane. Lerp with deltaTime*10 turns the missile gradually instead of snapping
                // it.
                Vector2 targetDir = guidedMeteor.cachedTransform.position - this.cachedTransform.localPosition;
                float angle = Mathf.Atan2(targetDir.y, targetDir.x) * 180 / Mathf.PI;
                this.cachedTransform.localRotation = Quaternion.Lerp(this.cachedTransform.localRotation, Quaternion.Euler(0, 0, angle), Time.deltaTime * 10f);
            }
            return;
        }
        
        this.SetState(ObjectState.Inactive, PartData.WeaponType.Guided);
    }

    public override void SetState(ObjectBase.ObjectState state, PartData.WeaponType wType)
    {
        base.SetState(state, wType);

        if(state == ObjectState.Active)
            guideTail.SetActive(!IngameUIManager.isLowQuality);
        else
            this.guidedMeteor = null;
    }
}
