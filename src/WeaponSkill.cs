/// <summary>
/// The ship's weapon skill (PlayerObject.WeaponSkill), cast from the two skill buttons. A cast
/// fires every attached gun now through PlayerObject.ShootMissile, as the Space key does; each gun
/// still keeps its own delay.
/// </summary>
public class WeaponSkill
{
    public void Cast()
    {
        PlayerObject.Instance.ShootMissile();
    }

    public void CastManual()
    {
        PlayerObject.Instance.ShootMissile();
    }
}
