/*
 * Keeps the lifetime play counters on GameManager, stores them between sessions, and reports them
 * to Google Play Games. Awake activates the Play Games platform, so the Social calls below go
 * through it, and then restores the counters from PlayerPrefs. SaveAchievement writes the counters
 * back and then reports progress for every counter-based achievement. achievementGoal and
 * achievementID are indexed by the AchievementType values, so those three lists must stay in the
 * same order.
 */
using UnityEngine;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;

public class NS_GameCenterManager : MonoBehaviour {
    private static NS_GameCenterManager m_instance;
    public static NS_GameCenterManager Instance
    {
        get
        {
            return m_instance;
        }
    }
    // 돌파괴  |  신사본  |  업그레이드  |  부품 구매
    public enum AchievementType
    {
        Crash100,
        ClickBonus5,
        ClickBonus50,
        ClickBonus500,
        GameClear,
        DestroyMeteor100,
        DestroyMeteor500,
        DestroyMeteor1000,
        DestroyMeteor5000,
        DestroyMeteor10000,
        UpgradePart10,
        UpgradePart100,
        UpgradePart500,
        PurchasePart10,
        VIP,
        VVIP,
        Rookie,
        EndofIndex,
    }
    public int[] achievementGoal = {100, 5, 50, 500, 1, 100,
                                    500, 1000, 5000, 10000,
                                    10, 100, 500,
                                    10, 1, 1,1
    };
    public string[] achievementID = {"YOUR_ACHIEVEMENT_ID_01", "YOUR_ACHIEVEMENT_ID_02", "YOUR_ACHIEVEMENT_ID_03", "YOUR_ACHIEVEMENT_ID_04", "YOUR_ACHIEVEMENT_ID_05", "YOUR_ACHIEVEMENT_ID_06", "YOUR_ACHIEVEMENT_ID_07",
                                    "YOUR_ACHIEVEMENT_ID_08", "YOUR_ACHIEVEMENT_ID_09", "YOUR_ACHIEVEMENT_ID_10", "YOUR_ACHIEVEMENT_ID_11", "YOUR_ACHIEVEMENT_ID_12", "YOUR_ACHIEVEMENT_ID_13", "YOUR_ACHIEVEMENT_ID_14",
                                    "YOUR_ACHIEVEMENT_ID_15", "YOUR_ACHIEVEMENT_ID_16", "YOUR_ACHIEVEMENT_ID_17"
    };


    /// <summary>
    /// These callbacks are never assigned; the reports below pass inline lambdas
    /// instead.
    /// </summary>
    private static System.Action<bool> onReportAward = null;
    private static System.Action<bool> onReportGloryScore = null;
    private static System.Action<bool> onReportScore = null;
    private static System.Action<bool> onReportAchievement = null;
    void Awake()
    {
        // The instance is set before loading, so other scripts reached from here can already use
        // Instance.
        m_instance = this;
        PlayGamesPlatform.Activate();
        LoadAchieveMent();
    }
    /// <summary>
    /// The counters are kept as a serialized object encoded in Base64 under "achievementData"; an
    /// empty string means nothing was saved yet, so the GameManager counters keep their current
    /// values.
    /// </summary>
    public void LoadAchieveMent()
    {
        string tempAchieve = "";
        tempAchieve = PlayerPrefs.GetString("achievementData", string.Empty);
        if (tempAchieve != string.Empty)
        {
            AchievementData tempData = new AchievementData();
            var tempArray = System.Convert.FromBase64String(tempAchieve);
            tempData = (AchievementData)Util.DeserializeFromStream(new System.IO.MemoryStream(tempArray));
            LoadSetting(tempData);
        }


    }
    /// <summary>
    /// Copies each stored counter into its GameManager static, in the same pairs that
    /// SaveAchievement writes, such as detroyCount to totalDestroyCount.
    /// </summary>
    void LoadSetting(AchievementData data)
    {
        GameManager.totalDestroyCount = data.detroyCount;
        GameManager.clearGame = data.clearGame;
        GameManager.bonusClick = data.bonusClick;
        GameManager.buyPart = data.buyPart;
        GameManager.upgradePart = data.upgradePart;
        GameManager.sellPart = data.sellPart;
        GameManager.crash = data.crash;
        GameManager.playTime = data.playTime;
        GameManager.totalGold = data.totalGold;
    }
    /// <summary>
    /// Every save also reports progress for all thirteen tracked achievements, so each call makes
    /// thirteen Social.ReportProgress requests.
    /// </summary>
    public void SaveAchievement()
    {
        AchievementData tempData = new AchievementData();
        tempData.detroyCount = GameManager.totalDestroyCount;
        tempData.clearGame = GameManager.clearGame;
        tempData.bonusClick = GameManager.bonusClick;
        tempData.buyPart = GameManager.buyPart;
        tempData.upgradePart = GameManager.upgradePart;
        tempData.sellPart = GameManager.sellPart;
        tempData.crash = GameManager.crash;
        tempData.playTime = GameManager.playTime;
        tempData.totalGold = GameManager.totalGold;

        var encoding = Util.SerializeToStream(tempData);
        var bytesOfData = encoding.ToArray();

        string achieveData = System.Convert.ToBase64String(bytesOfData);
        PlayerPrefs.SetString("achievementData", achieveData);
        CheckAchieveMent();
    }
    public void CheckAchieveMent()
    {
        /*
         * 돌파괴  |  신사본  |  업그레이드  |  부품 구매
         */
        int tempNum = 13;
        // Entry i is the counter behind AchievementType i, so this list covers only the first
        // thirteen values, Crash100 through UpgradePart500, and tempNum must equal its length.
        int[] tempDataList = {GameManager.crash , GameManager.bonusClick , GameManager.bonusClick ,
                      GameManager.bonusClick , GameManager.clearGame , GameManager.totalDestroyCount ,
                      GameManager.totalDestroyCount , GameManager.totalDestroyCount , GameManager.totalDestroyCount,
                      GameManager.totalDestroyCount , GameManager.upgradePart , GameManager.upgradePart ,
                      GameManager.upgradePart };
        // Several entries share one counter; for example, 20 bonus clicks report 400 for
        // ClickBonus5, 40 for ClickBonus50 and 4 for ClickBonus500.
        for (int i = 0; i < tempNum; i++)
        {
            // Progress is a percent of the goal, e.g. 37 destroyed against 100 gives 37; values
            // past the goal go above 100.
            float temp = ((float)tempDataList[i] / (float)achievementGoal[i]) * 100f;

            Social.ReportProgress(achievementID[i], temp,
             (bool success) =>
             {
                 if (success)
                 {
                 }
                 else
                 {
                 }
             });
        }

    }
    /// <summary>
    /// The enum value is used directly as an array index, so only the first seventeen values are
    /// valid; EndofIndex equals the length of achievementID.
    /// </summary>
    public void ReportProgress(AchievementType name)
    {
        // Reports full completion (100 percent) for a single achievement.
        Social.ReportProgress(achievementID[((int)name)], 100f,
         (bool success) =>
         {
             if (success)
             {
             }
             else
             {
             }
         });
    }
    public void ReportLeaderBoard()
    {
        // playTime is read as TimeSpan ticks and sent in milliseconds; for example, 50,000,000
        // ticks are 5 seconds, which is reported as 5000.
        long reportTime = GameManager.playTime;
        reportTime = System.Convert.ToInt64(System.TimeSpan.FromTicks(reportTime).TotalMilliseconds);

        // Zero or negative totals are not reported to either leaderboard.
        if (reportTime > 0) 
        {
            Social.ReportScore(reportTime, "YOUR_LEADERBOARD_ID_PLAYTIME",
                   (bool success) =>
                   {
                       if (success)
                       {
                       }
                       else
                       {
                       }
                   });
        }

        if (GameManager.totalGold > 0)
        {
            Social.ReportScore(GameManager.totalGold, "YOUR_LEADERBOARD_ID_GOLD",
                                  (bool success) =>
                                  {
                                      if (success)
                                      {
                                      }
                                      else
                                      {
                                      }
                                  });
        }
    }
}
