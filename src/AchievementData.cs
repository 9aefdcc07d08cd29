using System;

/// <summary>
/// The counters NS_GameCenterManager saves (serialized, Base64) under "achievementData".
/// </summary>
[Serializable]
public class AchievementData
{
    public int detroyCount;
    public int clearGame;
    public int bonusClick;
    public int buyPart;
    public int upgradePart;
    public int sellPart;
    public int crash;
    public long playTime;
    public long totalGold;
}
