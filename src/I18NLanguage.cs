/// <summary>
/// None means "not set". Korean to Japanese must stay contiguous: the options step through them
/// with += 1 and -= 1, and "Language" stores the number.
/// </summary>
public enum I18NLanguage
{
    None,
    Korean,
    English,
    Chinese,
    Turkish,
    French,
    Spanish,
    German,
    Portuguese,
    Russian,
    Polish,
    Japanese
}
