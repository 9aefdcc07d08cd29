/*
 * Controls the player's ship: it moves the ship from drag input, turns it toward the drag
 * direction, fires the mounted guns automatically and tracks energy and crashes. DragControl and
 * ControlPress store the drag vector, drag speed and move flag. FixedUpdate applies them while the
 * game is not paused and reports grid-cell changes to MapManager. The bodys and guns lists hold
 * the assembled parts. checkSpecialBodyWeapons, CalculateBodySpeed and CalculateEnergy derive
 * weapon stats, the speed factor and total energy from those lists, and Start runs all three.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PlayerObject : ObjectBase
{
    public float prevSpaceShipAngle;

    private static PlayerObject m_instance = null;
    public static PlayerObject Instance
    {
        get { return m_instance; }
    }

    public List<BodyObject> bodys = new List<BodyObject>();
    /// <summary>
    /// This is a speed multiplier set by CalculateBodySpeed, not the number of bodies.
    /// </summary>
    public float bodyCount = 1;
    public List<WeaponObject> guns = new List<WeaponObject>();
    public int gunCount = 1;

    public float currentAngle;
    public float addtionalAngle;
    public float prevAngle;

    public int currentSpaceX;
    public int currentSpaceY;
    public int prevSpaceX;
    public int prevSpaceY;

    public float maxSpeed = 0.001f;
    public float speed = 55;

    public Transform TargetObject;
    public Transform spaceship;
    public Transform spaceShipCenterPivot;

    public WeaponObject baseGun;
    public BodyObject baseBody;
    public PartManager partManager;
    public WeaponSkill WeaponSkill = new WeaponSkill();

    private float prevTargetAngle;
    private float targetAngle;

    public float currentEnergy;
    public float totalEnergy;
    /// <summary>
    /// This is the global auto-fire tick. No gun fires more often than this, whatever its own
    /// delay.
    /// </summary>
    private float shootDelayTime = 0.1f;
    private float shootTime = 0;

    public Animation blindAnimation;

    public bool isMove = false;
    public bool isTeleportOn = false;

    /// <summary>
    /// Set from outside. The next UI rotation consumes it to capture a reference angle.
    /// </summary>
    public static bool isFirstRotSet = false;
    public static float firstRotPrefix = 0;
    private float m_dragAngle = 0;

    private Vector3 targetMovePos;
    public Vector3 m_prevMovePos;

    private float dragSpeed;

    public bool isCrash = false;


    protected override void Awake()
    {
        base.Awake();
        // Start calls checkSpecialBodyWeapons through Instance, which this assignment points at
        // this object.
        m_instance = this;
    }

	void Start () {
        //도감의 파츠 유니크 체크
        IngameUIManager.Instance.refreshShipChild();
        // Weapon stats are recalculated first, then the speed factor, then total energy from the
        // current body list.
        Instance.checkSpecialBodyWeapons();
        CalculateBodySpeed();
        CalculateEnergy();
	}

    void FixedUpdate()
    {
        // These tutorial steps advance on every fixed tick, paused or not. Hello and Mission
        // advance only while the game runs.
        TutorialManager.Instance.TutorialStep(TutorialManager.TutorialType.Discover, Time.deltaTime);
        TutorialManager.Instance.TutorialStep(TutorialManager.TutorialType.FastMeteor2, Time.deltaTime);
        TutorialManager.Instance.TutorialStep(TutorialManager.TutorialType.FuelItem, Time.deltaTime);
        TutorialManager.Instance.TutorialStep(TutorialManager.TutorialType.Mission2, Time.deltaTime);
        TutorialManager.Instance.TutorialStep(TutorialManager.TutorialType.ClearMission, Time.deltaTime);
        TutorialManager.Instance.TutorialStep(TutorialManager.TutorialType.ClearMission2, Time.deltaTime);
        TutorialManager.Instance.TutorialStep(TutorialManager.TutorialType.Complete, Time.deltaTime);
        TutorialManager.Instance.TutorialStep(TutorialManager.TutorialType.Reward, Time.deltaTime);
        if (!GameManager.isGamePause)
        {
            _UpdateMove();
            _UpdateAutoShoot();
            TutorialManager.Instance.TutorialStep(TutorialManager.TutorialType.Hello, Time.deltaTime);
            TutorialManager.Instance.TutorialStep(TutorialManager.TutorialType.Mission, Time.deltaTime);
        }
        else
        {
            if (GameManager.isGamePause)
            {
                // While paused, the wrap check's reference is set to the displayed angle. The next
                // rotation then compares against where the ship visibly points.
                prevTargetAngle = plusCurrentAngle;
            }
        }
    }

    private void _UpdateMove()
    {
		// The direction is normalized, so drag length does not affect speed; only dragSpeed and the
		// body term do.
		Vector3 cNormalized = Vector3.Normalize(targetMovePos);
		Vector3 spaceShipCurPos = cachedTransform.localPosition;
		float curX = spaceShipCurPos.x;
		float curY = spaceShipCurPos.y;
		
		if( isMove ) {
            // Direction comes from the normalized drag vector, so drag length does not matter.
            // Distance per second is dragSpeed + bodyCount × maxSpeed × the artifact bonus.
            cachedTransform.position = cachedTransform.position + new Vector3(cNormalized.x * Time.deltaTime, cNormalized.y * Time.deltaTime, 0) * (dragSpeed + bodyCount * maxSpeed * ArtifactManager.m_bonusSpeed);
			// The cell uses the position read before this step's move. The int cast truncates
			// toward zero, so x = 25 with marginX 10 gives cell 2, and both −0.5 and 0.5 give cell
			// 0.
			currentSpaceX = (int)(curX / MapManager.Instance.marginX );
            currentSpaceY = (int)(curY / MapManager.Instance.marginY);
			
			// Passing both the current and the previous cell lets the map react to a cell change.
			// The previous cell is updated only afterwards.
			MapManager.Instance.CheckMap (currentSpaceX, currentSpaceY, prevSpaceX, prevSpaceY);
			
			prevSpaceX = currentSpaceX;
			prevSpaceY = currentSpaceY;
		}
    }

    public void Teleport(Transform playerTransform,Transform destinationTransform)
    {
        // Teleport works only after the mission is cleared. It places the player 5 units right of
        // the destination and recomputes the grid cell the same way movement does.
        if (GameManager.isMissionClear)
        {
            playerTransform.position = destinationTransform.position + Vector3.right * 5;
            currentSpaceX = (int)(playerTransform.localPosition.x / MapManager.Instance.marginX );
            currentSpaceY = (int)(playerTransform.localPosition.y / MapManager.Instance.marginY );
            MapManager.Instance.CheckMap(currentSpaceX, currentSpaceY, prevSpaceX, prevSpaceY);

            prevSpaceX = currentSpaceX;
            prevSpaceY = currentSpaceY;
        }
    }

    public enum AngleDir
    {
        CW,
        CCW
    }

    public enum AngleType
    {
        CWRight, // 오른쪽으로 빙글빙글
        CWLeft,
        CCWRight,
        CCWLeft,
        None
    }

    /// <summary>
    /// For each body, every attached weapon is first reset to its origin damage and delay, so
    /// repeated calls never stack boosts. A level-8 body of type None then raises damage and lowers
    /// delay by the body's percentages. WeaponDamageUp and WeaponDelayDown bodies change only one
    /// stat.
    /// </summary>
    public void checkSpecialBodyWeapons()
    {
        for (int i = 0; i < bodys.Count; i++)
        {
            AttachPointObject ap = null;
            PartObject p = null;
            WeaponObject w = null;
            

            BodyObject body = bodys[i];
            if (body == null) continue;
            
            p = body.GetComponent<PartObject>();

            for (int j = 0; j < p.attachPoint.Count; j++)
            {
                ap = p.attachPoint[j];
                if (ap.attachedPart != null)
                {
                    w = ap.attachedPart.GetComponent<WeaponObject>();
                    if (w != null)
                    {
                        w.damage = w.originDamage;
                        w.delay = w.originDelay;
                    }
                }
            }

            if(body.type == PartData.BodyType.None && body.level == 8)
            {
                p = body.GetComponent<PartObject>();
                
                for (int j = 0; j < p.attachPoint.Count; j++)
                {
                    ap = p.attachPoint[j];
                    if (ap.attachedPart != null)
                    {
                        w = ap.attachedPart.GetComponent<WeaponObject>();
                        if (w != null)
                        {
                            // With originDamage 50 and body damage 20, the weapon gets 50 + 0.5 ×
                            // 20 = 60. With originDelay 1.0 and body delay 10, the delay becomes
                            // 0.9.
                            w.damage = w.originDamage + (w.originDamage/100.0f) * bodys[i].damage;
                            w.delay = w.originDelay - (w.originDelay / 100.0f) * bodys[i].delay;
                        }
                    }
                }
            }





            // This is computed from origin, so it overwrites any level-8 plain body damage instead of adding
            // to it.
            if(body.type == PartData.BodyType.WeaponDamageUp)
            {
                p = body.GetComponent<PartObject>();

                for (int j = 0; j < p.attachPoint.Count; j++)
                {
                    ap = p.attachPoint[j];
                    if (ap.attachedPart != null)
                    {
                        w = ap.attachedPart.GetComponent<WeaponObject>();
                        if (w != null)
                        {
                            w.damage = w.originDamage + (w.originDamage / 100.0f) * bodys[i].damage;
                        }
                    }
                }
            }
            else if (body.type == PartData.BodyType.WeaponDelayDown)
            {
                // Only delay changes here, so damage keeps the origin value from the reset above.
                p = body.gameObject.GetComponent<PartObject>();

                for (int j = 0; j < p.attachPoint.Count; j++)
                {
                    ap = p.attachPoint[j];
                    if (ap.attachedPart != null)
                    {
                        w = ap.attachedPart.GetComponent<WeaponObject>();
                        if (w != null)
                        {
                            w.delay = w.originDelay - (w.originDelay / 100.0f) * bodys[i].delay;
                        }
                    }
                }
            }
        }
        // Runs after the loop so the speed factor reflects the current body count.
        CalculateBodySpeed();
    }

    private void _UpdateRotate()
    {
        Vector2 targetv2= (Vector2)targetMovePos;
        // The angle is normalized to [0, 360). A zero angle, which includes a zero drag vector,
        // leaves the rotation untouched.
        targetAngle = (Mathf.Atan2(targetv2.y, targetv2.x) * Mathf.Rad2Deg + 360f) % 360f;

        if (targetAngle != 0)
        {
            // The angle is unwrapped so currentAngle stays continuous. For example, going from 350
            // to 10 gives a difference of 340, so addtionalAngle gains 360 and currentAngle
            // becomes 370.
            if (prevTargetAngle - targetAngle > 180)
            {
                addtionalAngle += 360;
            }
            else if (prevTargetAngle - targetAngle < -180)
            {
                addtionalAngle -= 360;
            }

            prevTargetAngle = targetAngle;
            currentAngle = addtionalAngle + targetAngle;
            // Slerp at 7 × deltaTime eases toward the target over several ticks instead of
            // snapping.
            spaceship.localRotation = Quaternion.Slerp(spaceship.localRotation, Quaternion.Euler(Vector3.forward * currentAngle), Time.deltaTime * 7.0f);
        }
    }

    /// <summary>
    /// Used in the inventory-type screens. A touch moves TargetObject, and the ship turns by the
    /// touch angle measured relative to firstRotPrefix, offset by prevSpaceShipAngle. The rotation
    /// is set directly, without smoothing.
    /// </summary>
    private void _UpdateUIRotate()
    {
        if (Input.touchCount > 0)
        {
            TargetObject.position = PlayerCamera.Instance.GetComponent<Camera>().ScreenToWorldPoint(Input.GetTouch(0).position);
        }
        
        float dx = TargetObject.position.x - spaceship.position.x;
        float dy = TargetObject.position.y - spaceship.position.y;
        targetAngle = Mathf.Atan2(dy, dx) * Mathf.Rad2Deg;

        if (isFirstRotSet)
        {
            isFirstRotSet = false;
            // The first touch after the flag is set becomes the zero reference, so only later
            // finger movement turns the ship.
            firstRotPrefix = targetAngle;
            m_dragAngle = targetAngle;
        }
        else if (m_prevMovePos.x == targetMovePos.x && m_prevMovePos.y == targetMovePos.y)
        {
            m_dragAngle = targetAngle;
        }

        targetAngle -= firstRotPrefix;


        if (prevTargetAngle - targetAngle > 180)
        {
            addtionalAngle += 360;
        }
        else if (prevTargetAngle - targetAngle < -180)
        {
            addtionalAngle -= 360;
        }

        currentAngle = addtionalAngle + targetAngle;

        // This sum is what FixedUpdate copies into prevTargetAngle while paused.
        plusCurrentAngle = currentAngle + prevSpaceShipAngle;

        spaceship.rotation = Quaternion.Euler(Vector3.forward * plusCurrentAngle);
    }

    private float plusCurrentAngle;


    public void ShootMissile()
    {
        // Guns stay silent until the tutorial reaches step 6.
        if (GameManager.tutorial < 6) return;
        for(int i=0; i<guns.Count;i++)
        {
            WeaponObject g = guns[i];
            // Each gun keeps its own shotTime, so guns with different delays fire independently
            // within the same tick.
            if (Time.time - g.shotTime > g.delay)
            {
                MissileManager.Instance.ShootMissile(g);
                g.shotTime = Time.time;
            }
        }
    }

    private void _UpdateAutoShoot()
    {
        if (GameManager.isGamePause || IngameUIManager.Instance == null )
        {
            return;
        }

        // Throttles ShootMissile to one call per 0.1 seconds of game time.
        if (Time.time - shootTime > shootDelayTime)
        {
            shootTime = Time.time;
            ShootMissile();
        }
    }

    public void DragControl(Vector3 delta,float dSpeed)
    {
        // The vector and speed are stored for _UpdateMove to apply on the next fixed tick.
        targetMovePos = delta;
        dragSpeed = dSpeed;

        

        if (!GameManager.isGamePause)
        {
            _UpdateRotate();
        }
        else
        {
            // While paused, drags rotate the ship only on the Inventory, Shop and UniqueStore
            // screens. Other paused screens ignore them.
            if (IngameUIManager.Instance.currentType == IngameUIManager.UIType.Inventory ||
                IngameUIManager.Instance.currentType == IngameUIManager.UIType.Shop ||
                IngameUIManager.Instance.currentType == IngameUIManager.UIType.UniqueStore)
            {
                _UpdateUIRotate();

                return;
            }
        }
    }

    public void ControlPress(bool press)
    {
        // The net effect is that isMove equals press after every call.
        if (!isMove)
        {
            isMove = true;
        }

        if (!press)
        {
            isMove = false;
        }
    }

    public void CalculateBodySpeed()
    {
        // Bodies add 0.3 each on top of 0.5, with a floor of 1.5. One to three bodies give 1.5,
        // and four give 1.7.
        bodyCount = Mathf.Max((bodys.Count * 0.3f) + 0.5f, 1.5f);
    }

    public void CalculateEnergy()
    {
        // Only the maximum is rebuilt here, as the sum of each body's energy plus 100 when
        // BonusFuelOn is 1. currentEnergy is left unchanged.
        totalEnergy = 0;
        
        for (int i = 0; i < bodys.Count; i++)
        {
            BodyObject b = bodys[i];
            totalEnergy += b.totalEnergy;
        }

        if (PlayerPrefs.GetInt("BonusFuelOn") == 1)
        {
            totalEnergy += 100;
        }
    }

    private IEnumerator BodyColorChange()
    {
        // Tints every part red for 0.3 seconds, then back to white.
        for (int i = 0; i < partManager.parts.Count; i++)
        {
            partManager.parts[i].bodySprite.color = Color.red;
        }
        yield return new WaitForSeconds(0.3f);
        for (int i = 0; i < partManager.parts.Count; i++)
        {
            partManager.parts[i].bodySprite.color = Color.white;
        }
    }

    public void Crash(MeteorManager.MeteorType type, bool isSpikeCrash = false,float minusHealth = 0)
    {
        // isCrash is set for both kinds of crash.
        isCrash = true;
        if (!isSpikeCrash)
        {
            // Vibration runs only when the stored vibration setting is 0.
            if (PlayerPrefs.GetInt("vibration") == 0)
            {
                Handheld.Vibrate();
            }
            StartCoroutine(BodyColorChange());
            // The cost grows with clears: 20 plus 10 per clear, so two clears cost 40 energy.
            currentEnergy -= 20 + PlayerPrefs.GetInt("GameClearCount") * 10;
            Instance.blindAnimation.Stop();
            Instance.blindAnimation.Play();
            IngameUIManager.Instance.SetEnergy(currentEnergy, totalEnergy);
            GameManager.crash++;
        }
        else
        {
            // A spike crash only subtracts the given amount. There is no flash, UI refresh or
            // crash count.
            currentEnergy -= minusHealth;
        }
        
    }
}
