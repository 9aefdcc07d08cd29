using UnityEngine;

public class BonusFuelObject : ObjectBase
{
    public ObjectBase       bonusFuelObject;
    private bool            isCheck;
    public ParticleSystem   bonusFuelParticle;
    private Vector3         targetPos;
    private Vector2         dir;
    private float           checkValue;

    /// <summary>
    /// 매 프레임마다 보너스 연료 오브젝트의 이동을 업데이트 처리합니다.
    /// </summary>
    void Update()
    {
        if (GameManager.isGamePause)
            return;

        _UpdateMovement();
    }

    /// <summary>
    /// 플레이어와의 거리를 계산하여
    /// 특정 거리 이상이면 비활성화, 아니면 지속적으로 회전하는 것을 수행한다.
    /// </summary>
    private void _UpdateMovement()
    {
        // Distance compares the ship's world position with this object's local position; the two
        // match only while the parent sits at the origin.
        float offset            = Vector3.Distance(PlayerObject.Instance.spaceship.position, cachedTransform.localPosition);
        
        // A pickup more than 30 units away is recycled and placed near the ship again on the next
        // frame.
        if (offset > 30)
        {
            SetState(ObjectState.Inactive);
        }
        else
        {
            bonusFuelObject.cachedTransform.Rotate(Vector3.forward * 0.5f);
        }
    }
    
    /// <summary>
    /// 보너스 연료 오브젝트의 상태에 따라 초기 위치와 파티클 재생을 관리
    /// Active 상태일 때 플레이어 주변 무작위 위치 설정, 파티클 재생
    /// Inactive 상태일 때 파티클 정지와 기본 상태 전환
    /// </summary>
    /// <param name="state"></param>
    public override void SetState(ObjectState state)
    {
        base.SetState(state);

        if (state == ObjectState.Active)
        {
            Vector2 lp          = PlayerObject.Instance.spaceship.position;
            float   lx          = lp.x;
            float   ly          = lp.y;
            
            // The spawn lands within ±10 on each axis of the ship, which is inside the 30-unit
            // despawn radius.
            lx                  += Util.RandFloat( -10, 10 ); 
            ly                  += Util.RandFloat( -10, 10 );
            
            cachedTransform.localPosition = new Vector3(lx, ly, 0);

            bonusFuelParticle.Play();
        }
        else
        {
            bonusFuelParticle.Stop();
            cachedTransform.localScale = new Vector3(1, 1, 1);
            isCheck = false;
        }
    }

    /// <summary>
    /// 트리거 충돌 처리 - 플레이어와의 충돌 시 연료 보너스 부여 및 다음 이벤트 트리거
    /// 플레이어에 연료 추가 -- > 파티클 & 사운드 출력 --> 비활성화 --> 다음 튜토리얼 진행
    /// </summary>
    void OnTriggerEnter2D(Collider2D c)
    {
        if (c.CompareTag("Player") && !GameManager.isGamePause)
        {
            // Energy is added without any cap.
            PlayerObject.Instance.currentEnergy += 20;

            EffectManager.Instance.SetEffect(EffectManager.EffectType.fuel, cachedTransform.localPosition, 1f, 1f, 1f);
            // Going inactive right away stops a second trigger from awarding fuel twice.
            SetState(ObjectState.Inactive);

            QuestManager.Instance.ReportProgress(QuestManager.QuestType.GetFuel, 1);
            
            AudioManager.Instance.PlaySFX(AudioManager.SFXType.FuelItem);

            TutorialManager.Instance.TutorialStep(TutorialManager.TutorialType.FuelItem2, 1f);
        }
    }
}
