using System;
using UnityEngine;

/// <summary>
/// 부모 파츠의 연결 정보를 담는 클래스입니다.
/// </summary>
public class ParentData
{
    /// <summary>부모 파츠에서 자신이 연결된 인덱스</summary>
    public int attachedId;

    /// <summary>부모 파츠의 데이터</summary>
    public PartData partData = new PartData();

    /// <summary>
    /// The parameterless constructor still allocates a fresh PartData, so partData is never null
    /// unless a caller passes null to the other constructor.
    /// </summary>
    public ParentData() { }
    public ParentData(PartData data, int Id)
    {
        this.partData = data;
        this.attachedId = Id;
    }
}

[Serializable]
public class PartData
{
    /// <summary>
    /// 무기(Weapon) 타입 – Laser, Guided, Normal, Splash, Lightning, Spike.
    /// </summary>
    public WeaponType weaponType;

    /// <summary>
    /// 몸체(Body) 타입 – None, Teleport, WeaponDamageUp, WeaponDelayDown, BodyFuelUp.
    /// </summary>
    public BodyType bodyType;

    /// <summary>
    /// 파츠 종류 – Weapon, Body, Engine 구분.
    /// </summary>
    public PartType type;

    /// <summary>파츠 레벨(1~8)</summary>
    public int level;

    /// <summary>버전 정보용</summary>
    public int partVersion;

    /// <summary>최대 5개의 하위 파츠 연결 배열</summary>
    public PartData[] attachedPart;
    
    /// <summary>
    /// 무기(Weapon) 타입 정의
    /// </summary>
    public enum WeaponType
    {
        /// <summary>
        /// Values are explicit and not in declaration order, so saved data holds these numbers;
        /// reordering the members does not change them, but renumbering does.
        /// </summary>
        Laser = 2,
        Guided = 1,
        Normal = 0,
        Splash = 3,
        Lightning = 5,
        Spike = 4
    }
    
    /// <summary>
    /// 몸체(Body) 타입 정의
    /// </summary>
    public enum BodyType
    {
        /// <summary>
        /// As with WeaponType, the numeric values are what gets stored, so keep each member's
        /// number fixed.
        /// </summary>
        None = 0,
        Teleport = 4,
        WeaponDamageUp = 2,
        WeaponDelayDown = 3,
        BodyFuelUp = 1
    }
    
    [SerializeField]
    public enum PartType
    {
        Weapon,
        Body,
        Engine
    }
    
    /// <summary>
    /// These declare the same names with implicit numbering from 0, so a name maps to a different
    /// number here than in WeaponType or BodyType.
    /// </summary>
    public enum PrevWeaponType { Laser, Guided, Normal, Splash, Lightning, Spike }
    public enum PrevBodyType { None, Teleport, WeaponDamageUp, WeaponDelayDown, BodyFuelUp }
    
    /// <summary>
    /// 파츠 데이터 초기화
    /// 기본 무기 타입은 Normal, 몸체는 None, 파츠 타입은 Body, 레벨 1, 하위 파츠 배열 크기 5
    /// </summary>
    public PartData()
    {
        weaponType = WeaponType.Normal;
        bodyType = BodyType.None;
        type = PartType.Body;
        level = 1;
        // Always five child slots; a parent's attachedId indexes this array, so it must stay in 0
        // to 4.
        attachedPart = new PartData[5];
    }
}
