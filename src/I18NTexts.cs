/*
 * Looks up localized text by id in the table loaded by I18NCSVParser, reading the column for the
 * shared currentLanguage, and can format it with arguments. The TextMesh overloads first store
 * those arguments on an attached UII18NLabel, if there is one, then format the result of Get(id).
 */
using UnityEngine;
using System;

public class I18NTexts
{
    /// <summary>
    /// This must be set to a value other than None before any lookup, or Get(id) throws; every
    /// caller shares it.
    /// </summary>
    public static I18NLanguage currentLanguage;

    public static string Get(TextMesh text, string id, object arg)
    {
        if (text.GetComponent<UII18NLabel>() != null)
        {
            UII18NLabel i18n = text.GetComponent<UII18NLabel>();
            i18n.arg0 = arg;
        }
        return string.Format(Get(id), arg);
    }

    public static string Get(TextMesh text, string id, params object[] args)
    {
        if (text.GetComponent<UII18NLabel>() != null)
        {
            UII18NLabel i18n = text.GetComponent<UII18NLabel>();
            i18n.args = args;
        }
        return string.Format(Get(id), args);
    }

    public static string Get(string id)
    {
        if (!I18NCSVParser.IsLoad)
        {            
            // With no table loaded, scene index 0 is loaded and an empty string is returned, so
            // the formatting overloads also yield empty text.
            Application.LoadLevel(0);
            return string.Empty;
        }

        if (string.IsNullOrEmpty(id))
        {
            throw new Exception("[I18NLabel] id(" + id + ")가 없음");
        }

        if (currentLanguage == I18NLanguage.None)
        {
            throw new Exception("[I18NLabel] 언어설정이 안되어있음");
        }
        string ret = string.Empty;
        // An id missing from the table returns an empty string rather than throwing.
        if (I18NCSVParser.LanguageBag.ContainsKey(id))
        {
            switch (currentLanguage)
            {
                case I18NLanguage.Korean: ret = I18NCSVParser.LanguageBag[id].korean; break;
                case I18NLanguage.English: ret = I18NCSVParser.LanguageBag[id].english; break;
                case I18NLanguage.Chinese: ret = I18NCSVParser.LanguageBag[id].chinese; break;
                case I18NLanguage.Turkish: ret = I18NCSVParser.LanguageBag[id].turkish; break;
                case I18NLanguage.French: ret = I18NCSVParser.LanguageBag[id].french; break;
                case I18NLanguage.Spanish: ret = I18NCSVParser.LanguageBag[id].spanish; break;
                case I18NLanguage.German: ret = I18NCSVParser.LanguageBag[id].german; break;
                case I18NLanguage.Portuguese: ret = I18NCSVParser.LanguageBag[id].portuguese; break;
                case I18NLanguage.Russian: ret = I18NCSVParser.LanguageBag[id].russian; break;
                case I18NLanguage.Polish: ret = I18NCSVParser.LanguageBag[id].polish; break;
                case I18NLanguage.Japanese: ret = I18NCSVParser.LanguageBag[id].japanese; break;
                // Any other language value falls back to the English column.
                default: ret = I18NCSVParser.LanguageBag[id].english; break;
            }
        }        
        return ret;
    }
}
