// Stand-in for the Android native plug-in's dialog and rating page (AndroidMessage, AndroidNativeUtility),
// headless, for the host: the dialog prints as it opens; the rating page prints its address.
using System;

public class AndroidMessage
{
    public static AndroidMessage Create(string title, string message)
    {
        Console.WriteLine("[Dialog] " + title + ": " + message);
        return new AndroidMessage();
    }
}

public class AndroidNativeUtility
{
    public static void OpenAppRatingPage(string url)
    {
        Console.WriteLine("[Store] open rating page " + url);
    }
}
