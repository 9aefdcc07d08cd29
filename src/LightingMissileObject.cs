/*
 * Moves a chain-lightning missile on each physics step while it is active. Until it has a target,
 * it flies toward Direction with a decaying push and deactivates after 2 seconds. It switches to
 * homing once a meteor outside ignoreList is within 4 units. Each hit runs through the sibling
 * MissileTrigger, which clears guidedMeteor, so on the next step resetTarget jumps to another
 * meteor until chainCount is spent or no meteor is in range.
 */
using UnityEngine;
using System.Collections.Generic;

public class LightingMissileObject : MissileObject
{

    public MeteorObject guidedMeteor = null;
    public ParticleSystem particleTail;
    public ParticleSystem lightningTail;
    private MissileTrigger m_cachedMissileTrigger;
    public bool isHasTarget = false;
    public float lifeTime = 0;
    public List<MeteorObject> ignoreList = new List<MeteorObject>();

    private float m_drivingForce = 0;

    protected override void Awake()
    {
        base.Awake();
        m_cachedMissileTrigger = GetComponent<MissileTrigger>();
    }

    void FixedUpdate()
    {
        if (currentState == ObjectState.Inactive)
            return;

        _UpdateMoveMissile();
    }

    public void resetTarget(){
        guidedMeteor = MeteorManager.Instance.getMeteoriteInRange(cachedTransform.position, 4, ignoreList);
        if (guidedMeteor == null){
            SetState(ObjectState.Inactive, PartData.WeaponType.Lightning);
            return;
        }

    }

    void _UpdateMoveMissile()
    {
        if (isShoot == false)
            return;

        if (isHasTarget){
            if(guidedMeteor == null){
                resetTarget();

            }
            if (chainCount > 0){
                if (guidedMeteor != null){
                    // Closes 16 × deltaTime of the remaining gap on each step, for example 32%
                    // with a 0.02 s step, so the missile eases in rather than snapping.
                    cachedTransform.position = Vector3.Lerp(cachedTransform.position, guidedMeteor.cachedTransform.position, Time.deltaTime * 16);
                    float dist = Vector2.Distance(cachedTransform.position, guidedMeteor.cachedTransform.position);
                    // A hit is counted once the missile is within 0.5 units, and also when the
                    // target has pulled 5 or more units away.
                    if (dist >= 5){
                         m_cachedMissileTrigger.CalMissile(guidedMeteor,"Lighting");
                    }
                    if (dist <= 0.5f){
                         m_cachedMissileTrigger.CalMissile(guidedMeteor,"Lighting");
                    }
                }


            }else if (chainCount <= 0){
                SetState(ObjectState.Inactive,PartData.WeaponType.Lightning);
                return;
            }
        }
        else
        {
            Vector3 dir = (Direction.position - cachedTransform.position).normalized;
            cachedTransform.position = cachedTransform.position + dir * Time.deltaTime * 2 * m_drivingForce;
            // With a 0.02 s step the push falls by 0.48 per step, so from 6 it reaches the floor
            // of 1 after about 11 steps; the first step moves 0.02 × 2 × 6 = 0.24 units.
            m_drivingForce -= Time.deltaTime * 24;
            m_drivingForce = Mathf.Max(m_drivingForce, 1);

            lifeTime += Time.deltaTime;
            if (lifeTime >= 2)
                SetState(ObjectState.Inactive,PartData.WeaponType.Lightning);

            // The found meteor is not stored here; guidedMeteor stays null, so on the next step
            // resetTarget repeats the search and picks it.
            if (MeteorManager.Instance.getMeteoriteInRange(cachedTransform.position, 4, ignoreList) != null){
                lifeTime = 0;
                isHasTarget = true;
            }

        }

    }

    public override void SetState(ObjectState state, PartData.WeaponType wType)
    {
        base.SetState(state, wType);
        if (state == ObjectState.Active)
        {
            m_drivingForce = 6;
            // Clearing ignoreList on activation lets a reused missile strike meteors it hit on an
            // earlier flight.
            ignoreList.Clear();
            if (IngameUIManager.isLowQuality)
                lightningTail.emissionRate = 3;
            else
                lightningTail.emissionRate = 20;
            particleTail.Play();
        }

        else
        {
            guidedMeteor = null;
        }
    }
}
