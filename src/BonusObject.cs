using UnityEngine;

/// <summary>
/// The bonus ship (BonusManager keeps two). Activated, it appears within 3 units of the ship, on
/// screen, with its looping sound; it leaves when the ship is more than 30 units away, as the fuel
/// pickup does. Touched, it pays bonusGold in coins and goes. The touch comes through the game's
/// touch sensor to a plain UIButton on the same object whose action is Touch. The code does not
/// settle the bonus; 10 gold is the number picked here (a ship comes back within seconds).
/// </summary>
public class BonusObject : ObjectBase
{
    public int bonusGold = 10;

    void Update()
    {
        if (currentState != ObjectState.Active || GameManager.isGamePause)
            return;

        float offset = Vector2.Distance(PlayerObject.Instance.spaceship.position, cachedTransform.position);
        if (offset > 30)
        {
            SetState(ObjectState.Inactive);
        }
    }

    public override void SetState(ObjectState state)
    {
        base.SetState(state);

        if (state == ObjectState.Active)
        {
            Vector2 lp = PlayerObject.Instance.spaceship.position;
            cachedTransform.position = new Vector3(lp.x + Util.RandFloat(-3, 3), lp.y + Util.RandFloat(-3, 3), 0);

            AudioManager.Instance.PlaySFX(AudioManager.SFXType.BonusShip);
            TutorialManager.Instance.TutorialStep(TutorialManager.TutorialType.WaitShip);
        }
        else
        {
            AudioManager.Instance.StopSFX(AudioManager.SFXType.BonusShip);
        }
    }

    /// <summary>
    /// The touch: only in play, or paused at the tutorial step that asks for it (Plunder).
    /// </summary>
    public void Touch()
    {
        if (currentState != ObjectState.Active)
            return;
        if (GameManager.isGamePause && GameManager.tutorial != (int)TutorialManager.TutorialType.Plunder)
            return;

        CoinManager.Instance.SetCoin(cachedTransform.position, bonusGold, false);
        GameManager.bonusClick++;
        QuestManager.Instance.ReportProgress(QuestManager.QuestType.TouchShip, 1);

        // The first touch is the Plunder step, the next MorePlunder; one touch counts one step.
        if (GameManager.tutorial == (int)TutorialManager.TutorialType.Plunder)
        {
            TutorialManager.Instance.TutorialStep(TutorialManager.TutorialType.Plunder);
        }
        else
        {
            TutorialManager.Instance.TutorialStep(TutorialManager.TutorialType.MorePlunder);
        }

        SetState(ObjectState.Inactive);
    }
}
