/*
 * Parses tab-separated text, supplied through SetCSV, into a static dictionary that maps each key
 * to eleven language strings. The constructor of the lazily created instance calls Load. SetCSV
 * only clears the loaded flag, so the text is rebuilt only when Load is called again on the
 * instance. Every cell after the key has its ^ markers turned into line breaks.
 */
using UnityEngine;
using System.Collections.Generic;

public class I18NCSVParser
{
    public class LanguageData
    {
        public string korean;
        public string english;
        public string chinese;
        public string turkish;
        public string french;
        public string spanish;
        public string german;
        public string portuguese;
        public string russian;
        public string polish;
        public string japanese;

        public LanguageData(
            string kor,
            string eng,
            string chin,
            string turk,
            string fren,
            string span,
            string germ,
            string portug,
            string russian,
            string polish,
            string jap
        )
        {
            korean = kor;
            english = eng;
            chinese = chin;
            turkish = turk;
            french = fren;
            spanish = span;
            german = germ;
            portuguese = portug;
            this.russian = russian;
            this.polish = polish;
            japanese = jap;
        }
    }

    /// <summary>
    /// Must be set by SetCSV before the first Load, because splitting a null string throws.
    /// </summary>
    private static string m_csvText;

    private static I18NCSVParser m_instance;

    protected I18NCSVParser()
    {
        Load();
    }

    private static bool isLoad = false;

    public static Dictionary<string, LanguageData> LanguageBag = new Dictionary<string, LanguageData>();

    public static void SetCSV(string text)
    {
        m_csvText = text;
        isLoad = false;
    }

    public static I18NCSVParser Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new I18NCSVParser();
            }
            return m_instance;
        }
    }

    public static bool IsLoad
    {
        get
        {
            return isLoad;
        }
    }


    public void Load()
    {
        if (isLoad)
            return;
        // Clearing first lets a reload after SetCSV replace every entry instead of failing on keys
        // already present.
        LanguageBag.Clear();
        // Every line needs at least 12 columns and a unique key; a shorter line or repeated key
        // throws. Blank lines, such as the one after a final newline, are skipped.
        string[] lineArray = m_csvText.Split('\n');

        for (int i = 0; i < lineArray.Length; i++)
        {
            if (string.IsNullOrWhiteSpace(lineArray[i]))
                continue;
            // Column 0 is the key. Columns 1 to 11 are Korean, English, Chinese, Turkish, French,
            // Spanish, German, Portuguese, Russian, Polish and Japanese, in that order. Any extra
            // columns are converted but not stored.
            string[] tabArray = lineArray[i].Split('\t');

            // Starting at 1 leaves the key unconverted.
            for (int j = 1; j < tabArray.Length; j++)
            {
                tabArray[j] = CreateMultiLine(tabArray[j]);
            }

            LanguageBag.Add(tabArray[0], new LanguageData(tabArray[1], tabArray[2], tabArray[3], tabArray[4], tabArray[5], tabArray[6], tabArray[7], tabArray[8], tabArray[9], tabArray[10], tabArray[11]));
        }

        isLoad = true;
    }

    /// <summary>
    /// Example: "a^b^" splits into "a", "b" and "", which becomes "a\nb\n". A lone "^" becomes a
    /// single line break, and text without ^ is returned as it is.
    /// </summary>
    private string CreateMultiLine(string text)
    {
        string returnValue = null;
        if (text.Contains("^"))
        {
            string[] splitedStr = text.Split('^');
            for (int i = 0; i < splitedStr.Length; i++)
            {
                returnValue += splitedStr[i];
                if (i != splitedStr.Length - 1)
                {
                    returnValue += "\n";
                }
            }
        }
        else
        {
            returnValue = text;
        }
        return returnValue;
    }
}
