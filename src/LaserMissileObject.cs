/*
 * Each physics step, a fired missile that is not Inactive moves toward Direction and spins its
 * missile child, while its speed decays from 6 to a floor of 1. After twice hideTime it splashes
 * damage on nearby meteors and deactivates itself.
 */
using UnityEngine;

public class LaserMissileObject : MissileObject
{
    public Transform missile;

    float m_drivingForce;

	void FixedUpdate () {

        if (currentState == ObjectState.Inactive)
            return;

        _UpdateMoveMissile();

	}

    void _UpdateMoveMissile()
    {
        if (!isShoot)
            return;

        if (Time.time - shootTime < hideTime*2)
        {
            var dir = (Direction.position - cachedTransform.position).normalized;
            cachedTransform.position = cachedTransform.position + dir * Time.deltaTime * 2f * m_drivingForce;
            // Speed drops 12 per second, so a fresh missile starting at 6 reaches the floor after
            // about 0.42 s.
            m_drivingForce -= Time.deltaTime * 12f;
            m_drivingForce = Mathf.Max(m_drivingForce, 1.0f);

            missile.Rotate(Vector3.forward * 4);
        }
        else
        {
            MeteorManager.Instance.SplashNearMeteor(cachedTransform.position, damage);
            SetState(ObjectState.Inactive, type);
        }
    }

    public override void SetState(ObjectState state, PartData.WeaponType wType)
    {
        base.SetState(state, wType);

        if (state == ObjectState.Active)
        {
            m_drivingForce = 6f;
        }
    }
}
