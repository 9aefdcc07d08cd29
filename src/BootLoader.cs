using UnityEngine;

/// <summary>
/// The boot scene (scene 0): loads the translation table, applies the saved language, starts
/// billing once per process, then loads the game scene. i18nTable holds the table's text (the
/// I18N.tsv shipped with the game).
/// </summary>
public class BootLoader : MonoBehaviour
{
    public string i18nTable;

    private static bool m_isBillingStarted = false;

    void Start()
    {
        // The table must be set before I18NCSVParser.Instance is first made, since its
        // constructor loads it.
        I18NCSVParser.SetCSV(i18nTable);
        I18NCSVParser.Instance.Load();

        // "Language" is written by the options; without it the game starts in English.
        I18NTexts.currentLanguage = (I18NLanguage)PlayerPrefs.GetInt("Language", (int)I18NLanguage.English);

        if (!m_isBillingStarted)
        {
            m_isBillingStarted = true;
            PaymentManager.init();
        }

        Application.LoadLevel(1);
    }
}
