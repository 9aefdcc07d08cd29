/*
 * Holds a body part's level-driven stats (fuel capacity, damage, attack delay and upgrade price)
 * and keeps them in step with the sibling PartObject's data. Set fixes the type and level together
 * and picks the glow colour. Upgrade raises the level by one and reruns the same GameManager
 * lookups. Both methods write through the PartObject cached in Awake, so Awake must run before
 * either one. Both also index bodySprite with level - 1, so that array needs one entry for each
 * level that can be reached.
 */
using UnityEngine;

/// <summary>
/// 몸체(Body) 오브젝트의 동작 및 스탯 관리 클래스
/// </summary>
public class BodyObject : ObjectBase
{
    /// <summary>
    /// Sibling PartObject whose partData is kept matching this body's type and level whenever Set
    /// or Upgrade runs.
    /// </summary>
    private PartObject cachedPartObject;
    /// <summary>
    /// Fuel capacity. Set and Upgrade both refill currentEnergy to this value, so any level change
    /// also tops the body up.
    /// </summary>
    public int          totalEnergy         = 10;
    public int          currentEnergy       = 10;
    public float        delay;
    public float        damage;
    public int          upgradePrice        = 500;
    public int          level               = 1;
    public int          optionFuel          = 2;
    public SpriteRenderer body;
    public PartData.BodyType type;
    public SpriteRenderer growEffect;
    
    /// <summary>
    /// 오브젝트 초기화 및 PartObject 컴포넌트 캐싱
    /// </summary>
    protected override void Awake ()
    {
        base.Awake();
        cachedPartObject = GetComponent<PartObject>();
    }
    
    /// <summary>
    /// 몸체의 레벨을 상승시키며 관련 스탯(연료, 대미지, 공격속도, 업그레이드 비용 등)을 갱신
    /// </summary>
    public void Upgrade()
    {
        level ++;
        // Copied into partData so the part's data reports the new level as well.
        cachedPartObject.partData.level = level;
        
        // Only BodyFuelUp bodies use the boosted fuel table; every other type passes false.
        if (type == PartData.BodyType.BodyFuelUp)
        {
            totalEnergy = GameManager.getBodyFuel(level, true);
        }
        else
        {
            totalEnergy = GameManager.getBodyFuel(level, false);
        }

        damage = GameManager.getBodyDamage(level);
        delay = GameManager.getBodyAttackSpeed(level);
        // The refill happens after the new capacity has been computed, so it uses the new level's
        // value.
        currentEnergy = totalEnergy;

        upgradePrice = GameManager.getBodyUpgradePrice(level);

        // The sprite index is level - 1, so a body that has just reached level 3 shows
        // bodySprite[2].
        body.sprite = UpgradeManager.Instance.bodySprite[(level - 1)];
    }

    /// <summary>
    /// 몸체 타입과 레벨 설정
    /// 몸체 타입에 따라 특수 효과(색상) 설정 및 레벨, 연료, 대미지, 공격 속도, 업그레이드 가격 조정
    /// </summary>
    /// <param name="setType">몸체 타입을 정의하는 PartData.BodyType 값.</param>
    /// <param name="getLevel">설정할 몸체 레벨.</param>
    public void Set(PartData.BodyType setType, int getLevel)
    {
        cachedPartObject.partData.bodyType = setType;
        // Each typed body gets a fixed glow colour. An untyped body glows purple only at level 8;
        // otherwise the glow is hidden and its colour is reset to white.
        switch (setType)
        {
            case PartData.BodyType.Teleport:
                growEffect.color = new Color(198f / 255f, 1f, 250f / 255f);
                growEffect.gameObject.SetActive(true);
                break;
            case PartData.BodyType.WeaponDamageUp:
                growEffect.color = new Color(240f / 255f, 19f / 255f, 19f / 255f);
                growEffect.gameObject.SetActive(true);
                break;
            case PartData.BodyType.WeaponDelayDown:
                growEffect.color = new Color(228f / 255f, 1f, 58f / 255f);
                growEffect.gameObject.SetActive(true);
                break;
            case PartData.BodyType.BodyFuelUp:
                growEffect.color = new Color(117f / 255f, 240f / 255f, 113f / 255f);
                growEffect.gameObject.SetActive(true);
                break;
            default:
                if (getLevel == 8)
                {
                    growEffect.color = new Color(130f / 255f, 70f / 255f, 240f / 255f);
                    growEffect.gameObject.SetActive(true);
                }
                else
                {
                    growEffect.gameObject.SetActive(false);
                    growEffect.color = Color.white;
                }
                
                break;
        }

        type        = setType;
        level       = getLevel;
        cachedPartObject.partData.level = level;

        if (type == PartData.BodyType.BodyFuelUp)
        {
            totalEnergy = GameManager.getBodyFuel(level, true);
        }
        else
        {
            totalEnergy = GameManager.getBodyFuel(level, false);
        }

        // An untyped level-8 body keeps level-1 damage and attack speed, while its fuel and
        // upgrade price still come from level 8.
        if (setType == PartData.BodyType.None && level == 8)
        {
            damage      = GameManager.getBodyDamage(1);
            delay       = GameManager.getBodyAttackSpeed(1);
        }
        else
        {
            damage      = GameManager.getBodyDamage(level);
            delay       = GameManager.getBodyAttackSpeed(level);
        }
        
        currentEnergy   = totalEnergy;

        upgradePrice    = GameManager.getBodyUpgradePrice(level);
        
        body.sprite = UpgradeManager.Instance.bodySprite[(level - 1)];
    }
}
