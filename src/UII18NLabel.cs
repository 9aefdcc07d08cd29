 /*
  * Keeps a TextMesh showing the localized text for its id, in the font of the current language.
  * Enabled labels register in a static list and render at once. NotifyAll, only when the language
  * differs from the last one applied, re-renders every registered label and then invokes
  * changeLanguageNotification. Set swaps the font and copies the font's texture into the
  * renderer's material.
  */
 using System;
using UnityEngine;
using System.Collections.Generic;

public class UII18NLabel : MonoBehaviour
{
    public static List<UII18NLabel> labels = new List<UII18NLabel>();

    public static Action changeLanguageNotification = () => {};

    public TextMesh label;
    public bool isTitle;
    public string id;
    public object arg0;
    public object[] args;
    public bool isUseFontSizeSetter;

    /// <summary>
    /// Indexed by the applied language's enum value. A zero entry falls back to the label's
    /// original size and is filled with it.
    /// </summary>
    public int[] fontSize = new int[11];
    int defaultFontSize;

    private static I18NLanguage appliedLanguage = I18NLanguage.None;

    void OnEnable()
    {
        if (labels.Contains(this) == false)
        {
            labels.Add(this);
        }
        Notify();
    }
    void OnDisable()
    {
        if (labels.Contains(this))
        {
            labels.Remove(this);
        }
    }


    private void Notify()
    {
        // arg0 takes priority over args, and both forms pass the label, already set to the plain
        // font, to I18NTexts.Get.
        if (arg0 != null)
            Set(label).text = I18NTexts.Get(Set(label), id, arg0);
        else if (args != null)
            Set(label).text = I18NTexts.Get(Set(label), id, args);
        else
             Set(label).text = I18NTexts.Get(id);

        // Applies the title font when isTitle, after the text calls above have set the plain font.
        Set(label, isTitle);

        // The label's own size, read before any language overrides it.
        if (defaultFontSize == 0)
            defaultFontSize = label.fontSize;
        if (isUseFontSizeSetter)
        {
            if (fontSize[(int)appliedLanguage] == 0)
                fontSize[(int)appliedLanguage] = defaultFontSize;
            label.fontSize = fontSize[(int)appliedLanguage];
        }
    }
		public void ReNotify(string _id)
		{
			id = _id;
			Set(label).text = I18NTexts.Get(id);
			Set(label, isTitle);
		}


		public static TextMesh Set(TextMesh label, bool isTitle=false)
		{
        // Renderer.material returns this renderer's own material instance, so the texture change
        // affects only this label.
        Material m = label.GetComponent<Renderer>().material;
        label.font = FontHelper.Get(isTitle);
        m.mainTexture = label.font.material.mainTexture;
        label.GetComponent<Renderer>().material = m;

        return label;
		}
    public static void NotifyAll()
    {
        I18NLanguage language = I18NTexts.currentLanguage;
        // Labels are re-rendered only when the language actually changes. A label enabled later
        // still renders itself through OnEnable.
        if ( appliedLanguage != language)
        {
            appliedLanguage = language;
            for (int i = 0; i < labels.Count; i++)
            {
                labels[i].Notify();
            }

            changeLanguageNotification();
        }
    }
}
