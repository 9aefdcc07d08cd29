using UnityEngine;

/// <summary>
/// 무기 오브젝트의 동작 및 속성 제어 클래스
/// 무기 타입에 따른 스탯(사거리, 공격력, 딜레이 등) 설정 및 업그레이드 처리
/// 무기 레벨업 시 스프라이트 변경 및 특수 효과 활성화
/// Awake 시 기본 무기 스탯 초기화
/// </summary>
public class WeaponObject : ObjectBase
{
    /// <summary>
    /// Positional arguments; the lightning and spike rows use other constructor overloads, so
    /// column meanings differ between rows.
    /// </summary>
    public static PartUpgradeAttribute laserWeaponAttribute = new PartUpgradeAttribute(             0.4f,   0.2f,   0.3f,   0.05f,  0.6f,  0.02f,  250,    800  );
    public static PartUpgradeAttribute guideWeaponAttribute = new PartUpgradeAttribute(             0.08f,  0.1f,   0.5f,   0.05f,  0.8f,  0.05f,  200,    700  );
    public static PartUpgradeAttribute splashWeaponAttribute = new PartUpgradeAttribute(            0.2f,   0.4f,   1.0f,   0.1f,   1f,    0.02f,  300,    1000 );
    public static PartUpgradeAttribute lightningWeaponAttribute = new PartUpgradeAttribute(         0.3f,   0.2f,   2,     1,      0.3f,   0.05f,   2.5f,  0.08f,  1000,   1500 );
    public static PartUpgradeAttribute spikeWeaponAttribute = new PartUpgradeAttribute(             100f,   100f,   5f,    5f,     1000,    1000 );

     
    public GameObject           cachedGameObject;
    public PartObject           cachedPartObject;
    public TransformObject      point;
    public SpriteRenderer       mainBody;
    public float                minusHealth;
    public float                damage;
    public float                range;
    public float                delay;
    public float                shotTime;
    public float                originDamage;
    public float                originDelay;
    public int                  chainCount;
    public int                  upgradePrice;
    public int                  level = 1;
    public Collider2D           weaponCollider;
    public SpriteRenderer       glowEffect;
    public PartData.WeaponType  type;
    public bool                 isMotherWeapon;

    /// <summary>
    /// 오브젝트 초기화 및 PartObject 컴포넌트 캐싱,
    /// 모체 무기인 경우 플레이어 클리어 횟수에 따라 레벨, 범위, 딜레이, 데미지 설정
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        cachedPartObject    = GetComponent<PartObject>();
        cachedGameObject    = gameObject;
        
        if (isMotherWeapon)
        {
            // With no saved clear count the level starts at 1; each clear adds one, so two clears
            // give level 3.
            level = PlayerPrefs.GetInt("GameClearCount", 0) + 1;        // 클리어 횟수에 따라 레벨 결정
            // The clamp keeps level - 1 a valid index into eight-entry sprite arrays and stat
            // tables.
            level = Mathf.Clamp(level, 1, 8);                           // Max level 8. 
            
            range   = GameManager.getWeaponRange(type, level);
            delay   = GameManager.getWeaponDelay(type, level);
            damage  = GameManager.getWeaponDamage(type, level);
            
            originDamage = damage;
            originDelay = delay;
        }
    }

     
    /// <summary>
    /// 지정된 무기 타입과 레벨로 설정하며 해당 무기에 필요한 스탯과 스프라이트 업데이트
    /// 특수 무기의 경우 추가 효과(예: 체인 횟수, 스파이크 독, 충돌체 설정) 적용 
    /// </summary>
    /// <param name="setType"></param>
    /// <param name="getLevel"></param>
    public void SetType(PartData.WeaponType setType, int getLevel)
    {
        // PartData and this component both hold the level and type, so both are written to stay in
        // step.
        cachedPartObject.partData.level = getLevel;
        level = getLevel;

        cachedPartObject.partData.weaponType = setType;
        type = setType;
        
        switch (type)
        {
            case PartData.WeaponType.Laser:
                // Laser uses the normalSprite array; Normal has no case here and keeps its current
                // sprite.
                mainBody.sprite = UpgradeManager.Instance.normalSprite[(level - 1)];
                break;
            case PartData.WeaponType.Guided:
                mainBody.sprite = UpgradeManager.Instance.guidedSprite[(level - 1)];
                break;
            case PartData.WeaponType.Splash:
                mainBody.sprite = UpgradeManager.Instance.splashSprite[(level - 1)];
                break;
            case PartData.WeaponType.Lightning:
                chainCount = GameManager.getchainCount(level);
                mainBody.sprite = UpgradeManager.Instance.lightningSprite[(level - 1)];
                break;
            case PartData.WeaponType.Spike:
                // Only the Spike type changes the tag and turns its BoxCollider2D into a trigger;
                // switching away from Spike leaves both as they are.
                cachedGameObject.tag = "Spike";
                minusHealth = GameManager.getSpikeMinusHealth(level);
                mainBody.sprite = UpgradeManager.Instance.spikeSprite[(level - 1)];

                weaponCollider = GetComponent<BoxCollider2D>();
                weaponCollider.isTrigger = true;
                break;
        }
        range = GameManager.getWeaponRange(type, level);
        delay = GameManager.getWeaponDelay(type, level);
        damage = GameManager.getWeaponDamage(type, level);
        // Base values are refreshed with the current ones so later modifiers start from the stats
        // of this level.
        originDamage = damage;
        originDelay = delay;
        
        upgradePrice = GameManager.getWeaponUpgradePrice(type, level);
    }

    /// <summary>
    /// 무기 업그레이드 수행
    /// 스프라이트, 스탯, 업그레이드 가격 등을 갱신
    /// 레벨(1-8) 까지 업그레이드 가능
    /// 각 레벨은 다른 스탯과 스프라이트를 가짐
    /// </summary>
    public void Upgrade()
    {
        // Level is not bounded here; callers only call this below level 7, so the highest reached
        // is 8 and level - 1 stays within eight sprites.
        level ++;
        cachedPartObject.partData.level = level;

        switch (type)
        {
            case PartData.WeaponType.Laser:
                mainBody.sprite = UpgradeManager.Instance.normalSprite[(level - 1)];
                break;
            case PartData.WeaponType.Guided:
                mainBody.sprite = UpgradeManager.Instance.guidedSprite[(level - 1)];
                break;
            case PartData.WeaponType.Splash:
                mainBody.sprite = UpgradeManager.Instance.splashSprite[(level - 1)];
                break;
            case PartData.WeaponType.Lightning:
                chainCount = GameManager.getchainCount(level);
                mainBody.sprite = UpgradeManager.Instance.lightningSprite[(level - 1)];
                break;
            case PartData.WeaponType.Spike:
                minusHealth = GameManager.getSpikeMinusHealth(level);
                mainBody.sprite = UpgradeManager.Instance.spikeSprite[(level - 1)];
                break;
        }
        range = GameManager.getWeaponRange(type, level);
        delay = GameManager.getWeaponDelay(type, level);
        damage = GameManager.getWeaponDamage(type, level);
        originDamage = damage;
        originDelay = delay;
        
        // The upgrade price is read from the table for the new level, so it is the cost of the
        // next step.
        upgradePrice = GameManager.getWeaponUpgradePrice(type, level);
        
        upgradePrice = GameManager.getWeaponUpgradePrice(type, level);
    }
}
