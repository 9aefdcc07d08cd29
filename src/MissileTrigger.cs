/*
 * Applies a missile's hit to a meteor according to the weapon tag. It spawns an effect unless low
 * quality is on, deals the owning missile's damage and plays a sound; for guided, splash and spent
 * lightning missiles it also deactivates the missile. init must run first to find the owning
 * MissileObject on this object or its parent, and until then CalMissile does nothing, as it also
 * does while the game is paused.
 */
using UnityEngine;

public class MissileTrigger : ObjectBase{

    public ParticleSystem guideParticle;
    private MissileObject m_cachedMissileObject;

    public override void SetState(ObjectState state, PartData.WeaponType type)
    {
        base.SetState(state, type);

        // Only guided missiles have a guide trail to stop when they leave the Active state.
        if(state != ObjectState.Active)
        {
            if (type == PartData.WeaponType.Guided){
                guideParticle.Stop();
            }
        }
    }

    public void init(){
        if (cachedTransform.GetComponent<MissileObject>() != null){
            m_cachedMissileObject = cachedTransform.GetComponent<MissileObject>();
        }else{
            // Falls back to the parent when the trigger sits on a child of the missile.
            m_cachedMissileObject = cachedTransform.parent.GetComponent<MissileObject>();
        }
    }

    public void CalMissile(MeteorObject meteor, string tag){
        if(GameManager.isGamePause  || m_cachedMissileObject == null)
            return;
        LightingMissileObject tmpLighting = null;
        switch(tag){
            case "LaserGun":
                if (!IngameUIManager.isLowQuality)
                {
                        EffectManager.Instance.SetEffect(EffectManager.EffectType.normal,
                        m_cachedMissileObject.cachedTransform.position, 1, 1, 1);
                }
                
                    // This case does not deactivate the missile.
                    meteor.decreaseHP(m_cachedMissileObject.damage, false);

                    AudioManager.Instance.PlaySFX(AudioManager.SFXType.SE_LaserBulletHit, true);

                    break;
            case "GuidedGun":
                if (!IngameUIManager.isLowQuality)
                    {
                        EffectManager.Instance.SetEffect(EffectManager.EffectType.guide,
                            m_cachedMissileObject.cachedTransform.position, 1, 1, 1);
                    }

                        m_cachedMissileObject.SetState(ObjectBase.ObjectState.Inactive,PartData.WeaponType.Guided);
                        meteor.decreaseHP(m_cachedMissileObject.damage,false);

                        AudioManager.Instance.PlaySFX(AudioManager.SFXType.SE_GuideBulletBomb, true);


                        break;

            case "SplashGun":
                        // Damage goes to the meteors near the missile's position through
                        // MeteorManager; this case does not use the meteor argument itself.
                        MeteorManager.Instance.SplashNearMeteor(m_cachedMissileObject.cachedTransform.position, m_cachedMissileObject.damage);
                        m_cachedMissileObject.SetState(ObjectBase.ObjectState.Inactive, PartData.WeaponType.Splash);
                        break;

            case "Lighting":
                        // Looked up on this object, not on its parent, so the Lighting tag needs
                        // the trigger to sit on the LightingMissileObject itself.
                        tmpLighting = cachedTransform.GetComponent<LightingMissileObject>();
                        if (!IngameUIManager.isLowQuality)
                        {
                            EffectManager.Instance.SetEffect(EffectManager.EffectType.guide,
                    m_cachedMissileObject.cachedTransform.position, 1, 1, 1);
                        }
                        if (m_cachedMissileObject.chainCount > 0){
                            m_cachedMissileObject.chainCount--;
                            // Damage shrinks before it is dealt. With chainCount 3 and damage 10,
                            // the hits deal 9, 8.1 and 7.29, and the third hit deactivates the
                            // missile. At chainCount 0 the full damage lands with none of this
                            // bookkeeping.
                            m_cachedMissileObject.damage = m_cachedMissileObject.damage * 0.9f;
                            tmpLighting.ignoreList.Add(meteor);
                            // Clearing the target makes LightingMissileObject call resetTarget on
                            // its next step, and that search skips this meteor through ignoreList.
                            tmpLighting.guidedMeteor = null;
                            if(m_cachedMissileObject.chainCount == 0){
                                m_cachedMissileObject.SetState(ObjectBase.ObjectState.Inactive,PartData.WeaponType.Lightning);
                            }
                        }
                        meteor.decreaseHP(m_cachedMissileObject.damage,false);
                        AudioManager.Instance.PlaySFX(AudioManager.SFXType.SE_ChainbombBounce, true);


                        break;

        }

    }

}
