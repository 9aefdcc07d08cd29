/*
 * Holds the game's shared state in static fields and acts as the scene's singleton entry point.
 * Awake starts platform sign-in, resets the per-run counters and loads the saved level and
 * tutorial step. Start then runs as a coroutine: it initializes analytics and either registers the
 * device for push messages or restores the stored ObjectId. A successful registration posts an
 * installation record to the Parse REST endpoint, and the reply supplies the ObjectId shown in the
 * UI. The static methods drive level progression and turn part levels into prices, damage, delays,
 * ranges, fuel and body stats.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
    public enum GameMode
    {
        Main,
        Play,
        UI,
        Block
    }

    private const string I18NURL = "https://docs.google.com/a/calnotix.com/spreadsheets/d/YOUR_SPREADSHEET_ID/export?format=tsv&id=YOUR_SPREADSHEET_ID&gid=0";

    private const string UnityAdsID = "YOUR_UNITY_ADS_ID";

    /// <summary>
    /// Awake assigns this, so Instance stays null until this component's Awake has run.
    /// </summary>
    private static GameManager m_instance = null;
    public static GameManager Instance
    {
        get { return m_instance; }
    }

    public IngameUIManager ingameUIManager;
    public MeteorManager meteorManager;
    public static GameMode gameMode;
    /// <summary>
    /// The game starts paused. PlayerObject skips movement and auto-fire while this is true.
    /// </summary>
    public static bool isGamePause = true;
    public static long currentGold;
    public static int destroyCount;
    public static int totalDestroyCount;
    public static int clearGame = 0;
    public static int bonusClick = 0;
    public static int buyPart = 0;
    public static int upgradePart = 0;
    public static int sellPart = 0;
    public static int crash = 0;
    public static int playCount = 0;
    public static int partNewVersion = 1;
    public static long playTime = 0;
    public static long totalGold = 0;
    public static int level = 1;
    /// <summary>
    /// ManageLevel does nothing once level reaches this value.
    /// </summary>
    public static int maxLevel = 8;
    private static int m_tutorial = 0;
    /// <summary>
    /// The setter writes straight to PlayerPrefs, so the step survives restarts. Awake loads into
    /// the backing field instead, which avoids writing the value back.
    /// </summary>
    public static int tutorial
    {
        get { return m_tutorial; }
        set
        {
            m_tutorial = value;
            PlayerPrefs.SetInt("tutorial", value);

        }
    }
    public static bool isMissionClear = false;
    public static bool isNextPoint = false;
    public static MeteorManager.MeteorType missionMeteorType = MeteorManager.MeteorType.Normal;
    public static bool isDestinationUnLock = false;
    /// <summary>
    /// Start treats an empty value as "not yet registered in this process". Because the field is
    /// static, it keeps its value across scene reloads.
    /// </summary>
    public static  string ObjectId = string.Empty;


    void Awake()
    {
        // The callback tints the achievement and leaderboard buttons white only on success. Each
        // reference is checked, so a missing UI manager or button is skipped rather than
        // dereferenced.
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                if (IngameUIManager.Instance != null)
                {
                    if (IngameUIManager.Instance.achievementButton != null)
                    {
                        IngameUIManager.Instance.achievementButton.color = Color.white;
                    }

                    if (IngameUIManager.Instance.leaderboardButton != null)
                    {
                        IngameUIManager.Instance.leaderboardButton.color = Color.white;
                    }
                }
            }
            else
            {
                Debug.Log("Authentication failed");
            }
        });
        // These counters reset every time the scene loads. level and the tutorial step come from
        // PlayerPrefs, with defaults of 1 and 0.
        destroyCount = 0;
        isMissionClear = false;
        m_instance = this;
        level = PlayerPrefs.GetInt("level",1);
        m_tutorial = PlayerPrefs.GetInt("tutorial", 0);
    }

    // Use this for initialization
    IEnumerator Start()
    {
        // Each yield defers to the next frame, so analytics init and the registration branch run
        // on later frames than the one where Start began.
        yield return null;
        AnalyzeManager.init();
        yield return null;

        // The first run in a process registers for push messages and waits for
        // OnRegistrationResult. Later runs reload the id from PlayerPrefs and show it in the ID
        // label.
        if (string.IsNullOrEmpty(ObjectId))
        {
            GoogleCloudMessageService.instance.RgisterDevice();
            GoogleCloudMessageService.instance.InitPushNotifications();
            GoogleCloudMessageService.instance.InitParsePushNotifications();
            GoogleCloudMessageService.ActionCMDRegistrationResult += OnRegistrationResult;

            //AndroidPushFixer 때문에 잠시 동안 푸시 토큰이 안나오던 문제!
            AndroidJavaObject pushFixer = new AndroidJavaObject("com.calnotix.AN_PushFixer");
            // This calls the static Java method Fix through JNI. Dispose releases the Java
            // reference right after the call.
            pushFixer.CallStatic("Fix");
            pushFixer.Dispose();
            
        }
        else
        {
            ObjectId = PlayerPrefs.GetString("ObjectId");
            ingameUIManager.IdText.text = "ID : " + ObjectId;
            CrittercismAndroid.SetUsername(ObjectId);
        }

        // OnDestroy removes this handler, along with the registration handler.
        Everyplay.ReadyForRecording += OnReadyForRecording;
    }

    void OnRegistrationResult(GCMRegistrationResult result)
    {
        // The token travels to the coroutine, which posts it and can post it a second time (see
        // handleResponse).
        StartCoroutine (regParsePush(result.RegistrationDeviceId));
    }

    // The static events outlive this scene: a reloaded scene's manager subscribes anew.
    void OnDestroy()
    {
        GoogleCloudMessageService.ActionCMDRegistrationResult -= OnRegistrationResult;
        Everyplay.ReadyForRecording -= OnReadyForRecording;
    }

    /// <summary>
    /// Builds the installation JSON by string concatenation. It carries the system language, the
    /// stored ObjectId as deviceId, the push token and the localized VERSION text. WWW with a body
    /// and headers issues a POST, and the coroutine waits for it to finish before handing off.
    /// </summary>
    private IEnumerator regParsePush (string deviceToken){
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("X-Parse-Application-Id", "YOUR_PARSE_APPLICATION_ID");
        headers.Add("X-Parse-REST-API-Key", "YOUR_PARSE_REST_API_KEY");
        headers.Add("Content-Type", "application/json");
        
        
        string json = "{\"deviceType\": \"android\",\r\n" +
                    "            \"pushType\": \"gcm\",\r\n" +
                    "            \"GCMSenderId\": \"YOUR_GCM_SENDER_ID\",\"language\": \"" + Application.systemLanguage + "\",\r\n" +
                    "            \"deviceId\": \"" + PlayerPrefs.GetString("ObjectId") + "\",\r\n" +
                    "            \"deviceToken\": \"" + deviceToken + "\",\r\n" +
                    "            \"channels\": [ \"SpaceshipV\" ],\r\n" +
                    "            \"appIdentifier\": \"com.calnotix.spaceshipv\",\r\n" +
                    "            \"appName\":\"Spaceship V\",\r\n" +
                    "            \"appVersion\":\"" + I18NTexts.Get("VERSION") + "\"\r\n" +
                    "        }";
        byte[] data = System.Text.Encoding.UTF8.GetBytes(json); 
        
        WWW www = new WWW("https://api.parse.com/1/installations", data, headers);
        
        yield return www;

        handleResponse(www, deviceToken);
    }
    /// <summary>
    /// A transport error is only logged. Otherwise the body is decoded as UTF-8 and parsed. If the
    /// top level is an object with objectId, that value becomes ObjectId, the ID label and the
    /// crash-reporting username.
    /// </summary>
    void handleResponse(WWW www, string deviceToken) {
        if(!string.IsNullOrEmpty(www.error)) {
            Debug.LogError ("Parse Update error: Failed to contact server");
        }
        else {
            string responseString = System.Text.Encoding.UTF8.GetString(www.bytes, 0, www.bytes.Length);
            bool success=false;
            var responseObject = Calnotix.MiniJSON.Json.Deserialize(responseString);
            if(responseObject is Dictionary<string, object>) {

                Dictionary<string, object> dict = (Dictionary<string, object>) responseObject;
                if(dict.ContainsKey("objectId")) {
                    ObjectId = dict["objectId"].ToString();
                    ingameUIManager.IdText.text = "ID : " + ObjectId;
                    CrittercismAndroid.SetUsername(ObjectId);
                    success = true;

                    // The first success stores the id and posts again, so the second request
                    // carries deviceId filled from PlayerPrefs. The stored value is no longer
                    // empty on that second reply, so the chain stops after two requests.
                    if(string.IsNullOrEmpty(PlayerPrefs.GetString("ObjectId"))){
                        PlayerPrefs.SetString("ObjectId",ObjectId);
                        StartCoroutine(regParsePush(deviceToken));    
                    }   
                }
                else {
                    Debug.LogError ("Parse Update error: JSON response does not have status field: " + responseString);
                }
            }
            else {
                Debug.LogError("Parse Update error: unable to parse JSON: " + responseString);
            }

            // Only a reply that yielded an objectId returns here. Replies that were not objects or
            // lacked the key also log this general error after their specific one.
            if(success) return;
            Debug.LogError("Parse Update error: Failed to fetch campaigns");
        }

    }

    /// <summary>
    /// Compares destroyCount against a threshold of level × 200. For example, at level 2 with 401
    /// kills, isMissionClear becomes true. If the destination is also unlocked, the elapsed ticks
    /// go into playTime, both flags reset and a reward is granted. With 400 kills or fewer, the
    /// count is just displayed.
    /// </summary>
    public static void ManageLevel()
    {
        if (level < maxLevel)
        {
            if (destroyCount > level * 200)
            {
                isMissionClear = true;
            }

            if (destroyCount > level * 200 && isMissionClear && isDestinationUnLock == true)
            {
                playTime += System.DateTime.Now.Ticks - IngameUIManager.Instance.gameStartTime;
                IngameUIManager.Instance.gameStartTime = System.DateTime.Now.Ticks;
                isMissionClear = false;
                isDestinationUnLock = false;
                // With maxLevel 8, levels 7 and above get the ending reward instead of the normal
                // one.
                if (level >= maxLevel-1)
                {
                    RewardManager.Instance.GetEndingReward();
                }
                else
                {
                    RewardManager.Instance.GetReward();
                }
                IngameUIManager.Instance.SetDestroyCount(destroyCount, false);
            }
            else if (level * 200 >= destroyCount)
            {
                IngameUIManager.Instance.SetDestroyCount(destroyCount, false);
            }
            else
            {
                // Reached when kills passed the threshold but the destination is still locked. The
                // next point is flagged and the UI gets 0 with its flag set.
                isNextPoint = true;
                IngameUIManager.Instance.SetDestroyCount(0, true);
            }
        }
    }

    public static void SetLevel()
    {
        // The integer addition happens before the string joins. With GameClearCount 0 and level 3,
        // the argument is "1-3".
        IngameUIManager.Instance.levelText.text = I18NTexts.Get(IngameUIManager.Instance.levelText
            , "UI_LEVEL", PlayerPrefs.GetInt("GameClearCount")+1 + "-" + level);
    }

    public void SetNextLevel()
    {
        // The new level is saved at once, so Awake restores it after a restart. Resetting
        // destroyCount starts the next threshold count from zero.
        isNextPoint = false;
        level++;
        PlayerPrefs.SetInt("level",level);
        SetLevel();
        destroyCount = 0;
    }

    public void SetMission()
    {
        // Switches mission panels by moving the single-mission panel far off-screen rather than
        // disabling it.
        IngameUIManager.Instance.totalMission.localPosition = Vector3.zero;
        IngameUIManager.Instance.oneMission.localPosition = new Vector3(9999,9999,9999);
    }

    /// <summary>
    /// Cost grows with the square of (level − 1). Level 1 costs basePrice, and level 3 costs
    /// basePrice + 4 × changePrice. A weapon type outside the switch returns 0.
    /// </summary>
    public static int getWeaponUpgradePrice(PartData.WeaponType weaponType, int level)
    {
        int cost = 0;

        switch (weaponType)
        {
            case PartData.WeaponType.Laser:
                cost = WeaponObject.laserWeaponAttribute.basePrice + WeaponObject.laserWeaponAttribute.changePrice * (level - 1) * (level - 1);
                break;

            case PartData.WeaponType.Guided:
                cost = WeaponObject.guideWeaponAttribute.basePrice + WeaponObject.guideWeaponAttribute.changePrice * (level - 1) * (level - 1);
                break;

            case PartData.WeaponType.Splash:
                cost = WeaponObject.splashWeaponAttribute.basePrice + WeaponObject.splashWeaponAttribute.changePrice * (level - 1) * (level - 1);
                break;

            case PartData.WeaponType.Lightning:
                cost = WeaponObject.lightningWeaponAttribute.basePrice + WeaponObject.lightningWeaponAttribute.changePrice * (level - 1) * (level - 1);
                break;

            case PartData.WeaponType.Spike:
                cost = WeaponObject.spikeWeaponAttribute.basePrice + WeaponObject.spikeWeaponAttribute.changePrice * (level - 1) * (level - 1);
                break;
        }
        return cost;
    }

    public static int getSellPrice(int upgradePrice, int level)
    {
        int cost = 0;
        // Integer math truncates. A price of 1000 at level 3 sells for 300, and a price of 15 at
        // level 1 sells for 1.
        cost = upgradePrice * level / 10;
        return cost;
    }

    public static int getBodyUpgradePrice(int level)
    {
        int cost = 0;
        // Level 2 costs 500 × 4 = 2000.
        cost = 500 * level * level;
        return cost;
    }

    public static float getWeaponDamage(PartData.WeaponType weaponType, int level)
    {
        float damage = 0;

        // Level 8 is computed as level 10, so the square term is 81 rather than 49.
        if (level == 8)
        {
            level = 10;
        }

        switch (weaponType)
        {
            case PartData.WeaponType.Guided:
                damage = WeaponObject.guideWeaponAttribute.basePower + WeaponObject.guideWeaponAttribute.changePower * (level - 1) * (level - 1);
                break;

            case PartData.WeaponType.Laser:
                damage = WeaponObject.laserWeaponAttribute.basePower + WeaponObject.laserWeaponAttribute.changePower * (level - 1) * (level - 1);
                break;

            case PartData.WeaponType.Splash:
                damage = WeaponObject.splashWeaponAttribute.basePower + WeaponObject.splashWeaponAttribute.changePower * (level - 1) * (level - 1);
                break;

            case PartData.WeaponType.Lightning:
                damage = WeaponObject.lightningWeaponAttribute.basePower + WeaponObject.lightningWeaponAttribute.changePower * (level - 1) * (level - 1);
                break;

            case PartData.WeaponType.Spike:
                // Spike damage is a fixed value at every level.
                damage = 10000;
                break;
        }

        if (PlayerPrefs.GetInt("GalaxyStrike", 0) == 1)
        {
            // The GalaxyStrike flag adds 20%, so 100 damage becomes 120.
            damage += (damage / 100) * 20;
        }
        return damage;
    }

    /// <summary>
    /// Delay falls linearly by changeDelay per level above 1, with level 8 computed as 10. Spike
    /// has no case and returns 0. The FullThrottle flag then removes 20%, so a delay of 1.0 becomes
    /// 0.8.
    /// </summary>
    public static float getWeaponDelay(PartData.WeaponType weaponType, int level)
    {
        float delay = 0;

        if (level == 8)
        {
            level = 10;
        }
        switch (weaponType)
        {
            case PartData.WeaponType.Guided:
                delay = WeaponObject.guideWeaponAttribute.baseDelay - WeaponObject.guideWeaponAttribute.changeDelay * (level - 1);
                break;

            case PartData.WeaponType.Laser:
                delay = WeaponObject.laserWeaponAttribute.baseDelay - WeaponObject.laserWeaponAttribute.changeDelay * (level - 1);
                break;

            case PartData.WeaponType.Splash:
                delay = WeaponObject.splashWeaponAttribute.baseDelay - WeaponObject.splashWeaponAttribute.changeDelay * (level - 1);
                break;

            case PartData.WeaponType.Lightning:
                delay = WeaponObject.lightningWeaponAttribute.baseDelay - WeaponObject.lightningWeaponAttribute.changeDelay * (level - 1);
                break;
        }

        if (PlayerPrefs.GetInt("FullThrottle", 0) == 1)
        {
            delay -= (delay / 100) * 20;
        }
        return delay;
    }

    /// <summary>
    /// Range rises linearly per level, with level 8 computed as 10. Lightning and Spike have no
    /// case and return 0.
    /// </summary>
    public static float getWeaponRange(PartData.WeaponType weaponType, int level)
    {
        float range = 0;
        if (level == 8)
        {
            level = 10;
        }
        switch (weaponType)
        {
            case PartData.WeaponType.Guided:
                range = WeaponObject.guideWeaponAttribute.baseDistance + WeaponObject.guideWeaponAttribute.changeDistance * (level - 1);
                break;

            case PartData.WeaponType.Laser:
                range = WeaponObject.laserWeaponAttribute.baseDistance + WeaponObject.laserWeaponAttribute.changeDistance * (level - 1);
                break;

            case PartData.WeaponType.Splash:
                range = WeaponObject.splashWeaponAttribute.baseDistance + WeaponObject.splashWeaponAttribute.changeDistance * (level - 1);
                break;
        }
        return range;
    }

    public static float getSpikeMinusHealth(int level)
    {
        float damage = 0;
        if (level == 8)
        {
            level = 10;
        }
        // Level 8, computed as 10, subtracts 4.0 from baseMinusHealth. The next line rounds to one
        // decimal by scaling by 10, rounding and scaling back.
        damage = WeaponObject.spikeWeaponAttribute.baseMinusHealth - (level * 0.4f);
        damage = Mathf.Round(damage * 10) * 0.1f;
        return damage;
    }

    public static int getchainCount(int level)
    {
        int chain = 0;
        if (level == 8)
        {
            level = 10;
        }
        // Chain count rises by changeChainCount per level above 1, with level 8 computed as 10.
        chain = WeaponObject.lightningWeaponAttribute.baseChainCount + WeaponObject.lightningWeaponAttribute.changeChainCount * (level - 1);
        return chain;
    }

    public static int getBodyFuel(int level,bool fuelUp = false)
    {
        int fuel = 0;
        if (level == 8)
        {
            level = 10;
        }
        // Level 1 gives 10 and level 8 (treated as 10) gives 55. fuelUp doubles this, so 55
        // becomes 110.
        fuel = 10 + 5 * (level - 1);
        if (fuelUp)
        {
            fuel *= 2;
        }
        return fuel;
    }

    public static float getBodyAttackSpeed(int level)
    {
        float attackSpeed = 0;
        // The decrement runs before the check, so the special case applies to an input of 9, not
        // 8. Inputs 1 through 8 give 20 through 34, and an input of 9 gives 20.
        level--;
        attackSpeed = 20 + level * 2;

        if (level == 8)
        {
            attackSpeed = 20;
        }
        return attackSpeed;
    }

    public static float getBodyDamage(int level)
    {
        float damage = 0;

        // Same shape as getBodyAttackSpeed: input 1 gives 20, input 8 gives 34 and input 9 gives
        // 20.
        level--;
        damage = 20 + level * 2;

        if (level == 8)
        {
            damage = 20;
        }
        return damage;
    }


    public void OnReadyForRecording(bool enabled)
    {
        if (enabled && Everyplay.IsRecordingSupported())
        {
        }
    }
}
