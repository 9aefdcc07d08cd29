using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 보너스 연료(Fuel) 아이템 생성 및 풀(pool) 관리 클래스
/// Start 시 보너스 아이템 2개를 비활성 상태로 생성하여 리스트에 저장
/// Update 때 게임 일시정지 및 튜토리얼 진행 시 보너스 아이템 생성을 중지한다.
/// 비활성 상태에 있는 보너스 아이템을 찾아 활성화 상태로 전환 (풀링 기법)
/// </summary>
public class BonusFuelManager : ObjectBase
{
    private static BonusFuelManager  m_instance;

    public static BonusFuelManager   Instance => m_instance;

    public GameObject           bonusGameObject;
    public List<BonusFuelObject> bonusObjects = new List<BonusFuelObject>();

    /// <summary>
    /// 오브젝트의 싱글톤 인스턴스를 초기화한다.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        m_instance = this;
    }

    /// <summary>
    /// 초기화 시 보너스 연료 오브젝트 2개를 비활성 위치에 생성하여 관리 리스트에 추가
    /// </summary>
    /// <returns></returns>
    IEnumerator Start()
    {
        // Waiting one frame lets other objects run their Awake and Start before the clones are
        // made.
        yield return null;
        
        // The pool has exactly two items, so at most two fuel pickups are active at once.
        for (int i=0; i<2; i++)
        {
            GameObject clone = Instantiate(bonusGameObject, inactivePos, Quaternion.identity) as GameObject;
            
            clone.transform.parent = transform;
            clone.name = "BonusFuel"+(i+1);
            bonusObjects.Add(clone.GetComponent<BonusFuelObject>());
        }
        
        yield return null;
    }
    
    void Update()
    {
        // Tutorial steps below 10 keep pickups from appearing before the fuel tutorial.
        if(GameManager.isGamePause || GameManager.tutorial < 10)
            // 1. 게임 정지 상태이면    or
            // 2. 튜토리얼이 10 part 아래면 return! 
            return;
        
        for(int i=0; i<bonusObjects.Count; i++)
        {
            // Only one pickup becomes active per frame, so an inactive item comes back at once and
            // soon after its pickup.
            if (bonusObjects[i].currentState == ObjectState.Inactive)
            {
                bonusObjects[i].SetState(ObjectState.Active);
                break;
            }
        }        
    }
}
