/*
 * Picks the font for the current language from a prefab loaded from Resources and kept in a static
 * field. OnDestroy clears that field, so the next access loads the prefab again.
 */
using UnityEngine;

public class FontHelper : MonoBehaviour
{
    private static FontHelper m_instance;

    public Font fontKorean;
    public Font fontKoreanTitle;
		public Font fontEnglish;

    void OnDestroy()
    {
        m_instance = null;
    }

    public static FontHelper Instance
    {
        get
        {
            if (m_instance == null)
                m_instance = (Resources.Load("FontHelper") as GameObject).GetComponent<FontHelper>();

            return m_instance;
        }
    }

    public static Font Get(bool title=false)
    {
        switch (I18NTexts.currentLanguage)
        {
            case I18NLanguage.Korean:
                // Only Korean uses the title flag. English and any other language get the English
                // font.
                return title?Instance.fontKoreanTitle:Instance.fontKorean;
				case I18NLanguage.English:
					return Instance.fontEnglish;
        }

				return Instance.fontEnglish;
    }

}
