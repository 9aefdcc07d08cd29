using UnityEngine;
using System;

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

        // "Language" is written by the options; without it the device language is used when the
        // table has it, else English.
        I18NLanguage systemLanguage;
        if (!Enum.TryParse(Application.systemLanguage.ToString(), out systemLanguage) || systemLanguage == I18NLanguage.None)
        {
            systemLanguage = I18NLanguage.English;
        }
        I18NTexts.currentLanguage = (I18NLanguage)PlayerPrefs.GetInt("Language", (int)systemLanguage);

        if (!m_isBillingStarted)
        {
            m_isBillingStarted = true;
            PaymentManager.init();
        }

        Application.LoadLevel(1);
    }
}
