/*
 * Updates the option menu's visuals through Set(option, active). Option 0 switches between two
 * tabs; the second tab also fills in a play summary and saves the counters through
 * NS_GameCenterManager. Option 2 and option 12 use their own sprite sets. Every other option swaps
 * the button sprite from buttonState and colors its check mark.
 */
using UnityEngine;

public class UIOptionMenu : ObjectBase 
{
    private static UIOptionMenu m_instance;
    public static UIOptionMenu Instance
    {
        get
        {
            return m_instance;
        }
    }
    public bool settingTab = false;
    public Sprite[] buttonState;
    public Sprite[] speedState;
    public Sprite[] recordState;
    public Sprite[] recordButtonState;
    public SpriteRenderer[] optionButton;
    public SpriteRenderer[] checkButton;
    public TextMesh[] tabText;
    public GameObject[] tabObject;

    protected override void Awake()
    {
        base.Awake();
        m_instance = this;
    }
    /// <summary>
    /// For every option except 0, active indexes the sprite arrays, and option - 1 indexes
    /// optionButton and checkButton, so option 1 uses element 0.
    /// </summary>
    public void Set(int option, int active)
    {
        if (option == 0)
        {
            if (active == 0)
            {
                // Each tab shows its own pair of objects, 0 and 2 or 1 and 3, and its label turns
                // white while the other label takes the inactive color.
                tabText[0].color = Color.white;
                tabObject[0].SetActive(true);
                tabObject[1].SetActive(false);
                tabObject[2].SetActive(true);
                tabObject[3].SetActive(false);
                tabText[1].color = new Color(0.1843f, 0.596f, 0.8862f);
            }
            else
            {
                tabText[1].color = Color.white;
                tabObject[1].SetActive(true);
                tabObject[0].SetActive(false);
                tabObject[3].SetActive(true);
                tabObject[2].SetActive(false);
                tabText[0].color = new Color(0.1843f, 0.596f, 0.8862f);

                // Labels go in tabText[2] and values in tabText[3], one per line in the same
                // order, so the two texts line up row by row.
                tabText[2].text = (I18NTexts.Get("SUMMARY_PLAYTIME") + " : \n" + I18NTexts.Get("SUMMARY_LEVELCLEARED") + " : \n" + I18NTexts.Get("SUMMARY_GOLDEARNED") + " : \n" +
                                    I18NTexts.Get("SUMMARY_DESTROYED") + " : \n" + I18NTexts.Get("SUMMARY_CRASHED") + " : \n" + I18NTexts.Get("SUMMARY_CLICKED") + " : \n" +
                                    I18NTexts.Get("SUMMARY_PURCHASED") + " : \n" + I18NTexts.Get("SUMMARY_UPGRADED") + " : \n" + I18NTexts.Get("SUMMARY_SOLD") + " : \n");
                // This check writes to GameManager.playTime, so passing the limit resets the
                // stored play time itself, not only the text.
                if (GameManager.playTime > 3624390000000L)
                    GameManager.playTime = 0;

                // Hours come from the total time, cut to a whole number, and the DateTime format
                // adds minutes and seconds within the hour; for example, 1 h 30 min 5 s shows as
                // "1h 30m 5s". Levels cleared count 7 per cleared game plus the current level
                // minus one; for example, 2 cleared games at level 3 give 16.
                tabText[3].text = ((int)System.TimeSpan.FromTicks(GameManager.playTime).TotalHours) + "h " + new System.DateTime(GameManager.playTime).ToString("m'm' s's'") + "\n" +
                                   (GameManager.clearGame * 7 + (GameManager.level - 1)) + "\n" + GameManager.totalGold + " G\n" + GameManager.totalDestroyCount + "\n" +
                                   GameManager.crash + "\n" + GameManager.bonusClick + "\n" + GameManager.buyPart + "\n" + GameManager.upgradePart + "\n" + GameManager.sellPart + "\n";
                // Opening the summary also saves the counters, which in turn reports achievement
                // progress.
                NS_GameCenterManager.Instance.SaveAchievement();
            }
        }
        else if (option == 2)
        {
            optionButton[option - 1].sprite = speedState[active];
        }
        else if(option == 12)
        {
            optionButton[option - 1].sprite = recordState[active];
            checkButton[option - 1].sprite = recordButtonState[active];
        }
        else
        {
            optionButton[option - 1].sprite = buttonState[active];
            // An active value of 0 marks the check yellow; any other value marks it black.
            if (active == 0)
            {
                checkButton[option - 1].color = Color.yellow;
            }
            else
            {
                checkButton[option - 1].color = Color.black;
            }


        }
    }
}
