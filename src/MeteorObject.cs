/*
 * Drives one pooled meteor. SetState(Active) sets its heading, speed, energy, collider radius,
 * sprite, bar position and coin reward from its type, GameManager.level and clearGame, and
 * FixedUpdate then moves and spins it until it drifts too far from the player. Trigger contacts
 * route the hits: touching the player crashes it, laser, guided and splash weapons hand it to
 * their MissileTrigger, and a spike empties its energy. All destruction through energy runs
 * through decreaseHP, which counts the kill, reports quests, may open the unique store, shows the
 * tinted crash effect, drops coins and splits Division meteors before deactivating.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MeteorObject : ObjectBase
{
    /// <summary>
    /// Tag strings compared against the colliding object in OnTriggerEnter2D.
    /// </summary>
    public const string tag_Player = "Player";
    public const string tag_Laser = "LaserGun";
    public const string tag_Guide = "GuidedGun";
    public const string tag_Splash = "SplashGun";
    public const string tag_Lightning = "Lighting";
    public const string tag_Spike = "Spike";

    public CircleCollider2D cachedCircleCollider2D;

    public ObjectBase meteorImage;

    PlayerObject player;

    public MeteorManager.MeteorType meteorType;

    

    /// <summary>
    /// isMove is set on activation and cleared on deactivation. While isLaser is true,
    /// _UpdateCurrentEnergy drains laserPower each physics step, and leaving a laser's collider
    /// clears it.
    /// </summary>
    bool isMove = false;
    bool isLaser = false;

    float moveSpeed = 1.0f;
    /// <summary>
    /// currentEnergy is the meteor's remaining hit points. totalEnergy keeps the value it had at
    /// activation, so the bar shows currentEnergy / totalEnergy.
    /// </summary>
    public float currentEnergy = 0;
    public float totalEnergy = 1;

    /// <summary>
    /// A unit vector toward the player for targeted meteors. Otherwise it is an unnormalized random
    /// vector with each axis in -2 to 2, so untargeted meteors vary in speed as well as direction.
    /// </summary>
    Vector3 targetDir = Vector3.zero;

    public int coinQuantity = 1;

    float meteorSize = 0.1f;
    float laserPower = 0.1f;

    public ParticleSystem moveParticle;

    public EnergyBarObject energyBar;

    protected override void Awake()
    {
        base.Awake();

        this.cachedCircleCollider2D = this.GetComponent<CircleCollider2D>();
        player = PlayerObject.Instance;
    }

    void FixedUpdate()
    {
        if(currentState == ObjectState.Inactive)
            return;

        // While paused, meteors neither move nor lose laser energy.
        if(GameManager.isGamePause)
            return;

        _UpdateCurrentPosition();
        _UpdateCurrentEnergy();
    }

    void _UpdateCurrentPosition()
    {
        if(!isMove)
            return;

        // Example: a Normal meteor at level 2 has moveSpeed 1.2, so with a unit targetDir it moves
        // 0.6 units per second.
        this.cachedTransform.localPosition
                += ( targetDir * Time.deltaTime * moveSpeed  * 0.5f );


        // Measured in x and y only, between the meteor's local position and the player's world
        // position, and taken before the tutorial repositioning below.
        float distance = Vector2.Distance ((Vector2)this.cachedTransform.localPosition, (Vector2)player.cachedTransform.position);


        // While tutorial is below 12, a Fast meteor is pinned to the player's y and moves an extra
        // 2*moveSpeed per second along x. Every step it stays within 3 units, it advances the
        // FastMeteor tutorial step.
        if (GameManager.tutorial < 12 && this.meteorType == MeteorManager.MeteorType.Fast)
        {
            this.cachedTransform.localPosition
                    = new Vector2 (this.cachedTransform.localPosition.x + (targetDir.x * Time.deltaTime * moveSpeed * 2.0f),
                        player.cachedTransform.position.y);

            if (distance < 3.0f)
            {
                TutorialManager.Instance.TutorialStep (TutorialManager.TutorialType.FastMeteor, 1.0f);
               }
        }

        // Spins only the meteorImage transform, by moveSpeed degrees each physics step.
        meteorImage.cachedTransform.Rotate (0, 0, moveSpeed);

        // The despawn distance grows with expendApply: 15 units at 0 and 20 units at 2.
        // Deactivating here goes around decreaseHP, so no kill or coins are counted.
        if(distance > 15.0f + (IngameUIManager.Instance.expendApply * 2.5f))
        {
            SetState (ObjectState.Inactive);
        }
    }

    /// <summary>
    /// The base call runs first, then activation picks the heading and all type-dependent stats.
    /// Deactivation only stops movement and laser drain.
    /// </summary>
    public override void SetState (ObjectState state, bool isTarget = false)
    {
        

        base.SetState (state, isTarget);

        if(state == ObjectState.Active)
        {
            // With isTarget, this offset scatters the aim point up to 2 units on each axis around
            // the spaceship. Without it, the offset is the heading itself.
            Vector3 dirSurround = new Vector3 (Util.RandFloat (-2f, 2f), Util.RandFloat (-2f, 2f), 0);

            if(isTarget)
            {
                Vector3 targetPos = player.spaceship.position;

                Vector3 dir = targetPos + dirSurround;

                // Normalized, so a targeted meteor's speed does not depend on how far away it
                // spawned.
                targetDir = Vector3.Normalize (dir - cachedTransform.localPosition);
            }
            else
            {
                targetDir = dirSurround;
            }

            // The quadratic level factor for Big, Fast and Division, lowered while clearGame is 0.
            float energyPower;

            switch(meteorType)
            {
                case MeteorManager.MeteorType.Small :
                {
                    moveSpeed = 1.5f + (GameManager.level * 0.1f);

                    // At level 0 with clearGame 0 a Small meteor starts with zero energy, so any
                    // decreaseHP call with non-negative power destroys it.
                    this.currentEnergy = (GameManager.level * 0.07f * GameManager.level) + (GameManager.clearGame * 2.0f);
                    this.meteorSize = 0.5f +  ( GameManager.level * 0.1f);
                    // meteorSprite is indexed by the type's enum value, so the sprite array order
                    // must follow MeteorType.
                    this.meteorImage.cachedSpriteRenderer.sprite = MeteorManager.Instance.meteorSprite[(int)meteorType];

                    this.cachedCircleCollider2D.radius = 0.25f ;

                    energyBar.cachedTransform.localPosition = new Vector3( -0.27f, 0.3f, 0);

                    coinQuantity = 1;

                    break;
                }

                case MeteorManager.MeteorType.Normal :
                {
                    moveSpeed = 1.0f + (GameManager.level * 0.1f);

                    this.currentEnergy = 0.05f + ( GameManager.level * 0.2f * GameManager.level ) + (GameManager.clearGame * 6.0f);
                    this.meteorSize = 1.0f +  ( GameManager.level * 0.1f);
                    // Normal is the only type that resets the sprite color here.
                    this.meteorImage.cachedSpriteRenderer.color = Color.white;
                    this.meteorImage.cachedSpriteRenderer.sprite = MeteorManager.Instance.meteorSprite[(int)meteorType];

                    this.cachedCircleCollider2D.radius = 0.3f;

                    energyBar.cachedTransform.localPosition = new Vector3( -0.27f, 0.35f, 0);

                    coinQuantity = 2;

                    break;
                }
                case MeteorManager.MeteorType.Big :
                {
                    moveSpeed = 0.7f + (GameManager.level * 0.05f);

                    energyPower = 0.5f;

                    if (GameManager.clearGame == 0)
                    {
                        energyPower = 0.4f;
                    }
                    // Example at level 3: with clearGame 0 the energy is 0.1 + 3*0.4*3 = 3.7, and
                    // with clearGame 1 it is 0.1 + 3*0.5*3 + 12 = 16.6.
                    this.currentEnergy = 0.1f + ( GameManager.level * energyPower * GameManager.level ) + (GameManager.clearGame * 12.0f);

                    this.meteorSize = 1.3f +  ( GameManager.level * 0.3f);
                    this.meteorImage.cachedSpriteRenderer.sprite = MeteorManager.Instance.meteorSprite[(int)meteorType];

                    this.cachedCircleCollider2D.radius = 0.5f;

                    energyBar.cachedTransform.localPosition = new Vector3( -0.27f, 0.55f , 0);

                    coinQuantity = 4;

                    break;
                }
                case MeteorManager.MeteorType.Fast :
                {
                    moveSpeed = 2.5f + ( GameManager.level * 0.3f);

                    energyPower = 0.3f;
                    if (GameManager.clearGame == 0)
                    {
                        energyPower = 0.2f;
                    }

                    this.currentEnergy =  0.8f +( GameManager.level * energyPower * GameManager.level ) + (GameManager.clearGame * 4.5f);
                    this.meteorSize = 0.8f + (GameManager.level * 0.1f);
                    this.meteorImage.cachedSpriteRenderer.sprite = MeteorManager.Instance.meteorSprite[(int)meteorType];

                    this.cachedCircleCollider2D.radius = 0.35f;

                    energyBar.cachedTransform.localPosition = new Vector3( -0.27f, 0.4f , 0);

                    coinQuantity = 3;

                    break;
                }
                case MeteorManager.MeteorType.Division :
                {
                    moveSpeed = 0.5f + ( GameManager.level * 0.2f);

                    energyPower = 0.4f;
                    if (GameManager.clearGame == 0)
                    {
                        energyPower = 0.3f;
                    }
                    this.currentEnergy =  3.0f+( GameManager.level * energyPower * GameManager.level ) + (GameManager.clearGame * 10);
                    this.meteorSize = 1.3f + (GameManager.level * 0.1f);
                    this.meteorImage.cachedSpriteRenderer.sprite = MeteorManager.Instance.meteorSprite[(int)meteorType];

                    this.cachedCircleCollider2D.radius = 0.4f;

                    energyBar.cachedTransform.localPosition = new Vector3( -0.27f, 0.4f , 0);

                    coinQuantity = 2;

                    break;
                }
            }
            

            // The starting energy becomes the bar's full value, and the bar starts full.
            totalEnergy = currentEnergy;

            isMove = true;

        
            energyBar.Set (1);
        }
        else
        {
            isLaser = false;
            isMove = false;
        }
    }



    void	OnTriggerEnter2D(Collider2D missile)
    {

        if(currentState == ObjectState.Inactive)
            return;

        if(GameManager.isGamePause)
            return;

        // A player collision deactivates the meteor directly, so it counts no kill and drops no
        // coins.
        if(missile.CompareTag(tag_Player))
        {

            SetState(ObjectState.Inactive);
            ShakeCamera.Instance.shake (true);

            player.Crash(meteorType, false, 0);
            AudioManager.Instance.PlaySFX( AudioManager.SFXType.BodyCollision, true);

            if( meteorType == MeteorManager.MeteorType.Fast )
                TutorialManager.Instance.TutorialStep( TutorialManager.TutorialType.FastMeteor3, 1.0f );
        }
        else if (missile.CompareTag(tag_Laser))
        {
            // Laser, guided and splash hits are resolved by the weapon's MissileTrigger, which
            // receives this meteor and the matching tag.
            MissileTrigger m = missile.GetComponent<MissileTrigger>();
            m.CalMissile(this, tag_Laser);
        }
        else if (missile.CompareTag(tag_Guide))
        {
            MissileTrigger m = missile.GetComponent<MissileTrigger>();
            m.CalMissile(this, tag_Guide);
        }
        else if (missile.CompareTag(tag_Splash))
        {
            MissileTrigger m = missile.GetComponent<MissileTrigger>();
            m.CalMissile(this, tag_Splash);


        }
        else if (missile.CompareTag(tag_Spike))
        {
            WeaponObject m = missile.GetComponent<WeaponObject>();
            // Emptying the energy lets decreaseHP(0) destroy the meteor with full kill credit. The
            // player is then told of the crash along with the spike's minusHealth.
            currentEnergy = 0;


            decreaseHP(0, false);

            player.Crash(meteorType, true, m.minusHealth);
        }
    }

    /// <summary>
    /// Leaving a laser's collider stops the per-step laser drain.
    /// </summary>
    void	OnTriggerExit2D(Collider2D c)
    {
        if(c.CompareTag(tag_Laser))
        {
            isLaser = false;
        }
    }

    /// <summary>
    /// Drains laserPower (0.1) per physics step, not per second, while isLaser is true. Energy
    /// landing exactly on zero is not caught here; the next step subtracts again and destroys the
    /// meteor.
    /// </summary>
    void _UpdateCurrentEnergy()
    {
        if(isLaser)
        {
            if(currentEnergy < 0)
            {
            
                isLaser = false;
                decreaseHP(0, false);
            }
            else
            {
                currentEnergy -= laserPower;

                if(currentEnergy < 0)
                {
                    decreaseHP(0, false);
                    return;
                }


                energyBar.Set (currentEnergy / totalEnergy);
            }
        }

    }

    /// <summary>
    /// Subtracts power and, at zero or below, runs destruction. isGiveup skips the kill counters,
    /// quest reports, store roll and coins, but the sound, tutorial step, ManageLevel call, effect
    /// and deactivation still happen.
    /// </summary>
    public void decreaseHP(float power, bool isGiveup)
    {
        // Keeps a meteor that is already deactivated from being counted or rewarded again.
        if(currentState == ObjectState.Inactive)
            return;

        currentEnergy -= power;
    
        if(currentEnergy <= 0)
        {
            AudioManager.Instance.PlaySFX (AudioManager.SFXType.DestroyMeteor, true);
            TutorialManager.Instance.TutorialStep( TutorialManager.TutorialType.MeteorDest, 1.0f );

            if(!isGiveup)
            {
                GameManager.destroyCount ++;
                GameManager.totalDestroyCount ++;

                QuestManager.Instance.ReportProgress(QuestManager.QuestType.DestMeteor, 1);

                if(GameManager.missionMeteorType == meteorType)
                {
                    QuestManager.Instance.ReportProgress(QuestManager.QuestType.DestMeteorType, 1);
                }

                // The store opens when RandFloat(0, 300) is below 0.5, about 1 kill in 600 if the
                // roll is uniform.
                if(Util.RandFloat (0, 300f) < 0.5f)
                {
                    // The store is placed only when none is enabled yet, at a random point within
                    // 20 units on each axis of the spaceship, and its timer animation starts.
                    if(!IngameUIManager.Instance.isEnableStore)
                    {
                        Vector2 pPos = PlayerObject.Instance.spaceship.position;

                        float randX = pPos.x + Util.RandFloat (-20f, 20f);
                        float randY = pPos.y + Util.RandFloat (-20f, 20f);

                        IngameUIManager.Instance.UniqueStoreObject.transform.localPosition = new Vector3(randX, randY, 0);
                        IngameUIManager.Instance.uniqueStoreMenu.SetUniqueStoreList();

                        IngameUIManager.Instance.uniqueStoreTimer.GetComponent<Animation>().Play("OpenTimer");
                    }

                    // Set even when the store was already enabled, so a later roll does nothing
                    // until something else clears the flag.
                    IngameUIManager.Instance.isEnableStore = true;
                }
            }
            GameManager.ManageLevel();

            // Color channels from 0 to 1 for the crash effect. They stay white unless the type
            // sets its own.
            float meteorColorR = 1;
            float meteorColorG = 1;
            float meteorColorB = 1;

            switch(meteorType)
            {
            case MeteorManager.MeteorType.Small :
                meteorColorR = 86f / 255f;
                meteorColorG = 157f / 255f;
                meteorColorB = 1;
                break;
            case MeteorManager.MeteorType.Normal :
                meteorColorR = 1;
                meteorColorG = 1;
                meteorColorB = 1;
                break;
            case MeteorManager.MeteorType.Big :
                meteorColorR = 1;
                meteorColorG = 103f / 255f;
                meteorColorB =  103f / 255f;
                break;
            case MeteorManager.MeteorType.Fast :
                meteorColorR = 1;
                meteorColorG = 232f / 255f;
                meteorColorB = 103f / 255f;
                break;
            case MeteorManager.MeteorType.Division :
                meteorColorR = 159f / 255f;
                meteorColorG = 81f / 255f;
                meteorColorB = 1;
                break;
            }

            EffectManager.Instance.SetEffect(EffectManager.EffectType.crash, 
                                             cachedTransform.localPosition, 
                                             meteorColorR, 
                                             meteorColorG, 
                                             meteorColorB);

            // Coins drop first unless isGiveup. A Division meteor then asks the manager to create
            // its split at this position before deactivating.
            if(meteorType == MeteorManager.MeteorType.Division)
            {
                //코인 드랍
                if(!isGiveup)
                {
                    CoinManager.Instance.SetCoin (cachedTransform.position, coinQuantity, false);
                }


                MeteorManager.Instance.CreateDivision (cachedTransform.position);
                SetState(ObjectState.Inactive);



            }
            else
            {
                //코인 드랍
                if(!isGiveup)
                {
                    CoinManager.Instance.SetCoin (cachedTransform.position, coinQuantity, false);
                }

                SetState (ObjectState.Inactive);
            }
        }
        else
        {
            energyBar.Set (currentEnergy / totalEnergy);
        }
    }

    /// <summary>
    /// Waits time seconds, then empties the energy and destroys the meteor through decreaseHP,
    /// passing isGiveup along. If the meteor was deactivated meanwhile, nothing happens.
    /// </summary>
    public IEnumerator DestroyMeteor(float time , bool isGiveup)
    {

        yield return new WaitForSeconds(time);

        this.currentEnergy = 0;
        decreaseHP(0, isGiveup);
    }
}
