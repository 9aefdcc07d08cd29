// Stand-in for the phone's push notifications and the Java class com.calnotix.AN_PushFixer that caches the
// last one (reached through AndroidJavaObject), headless, for the host. The host's `push` command calls
// PushService.Receive; GetPrevPush hands over the last payload received once, else "".
using System;

public static class PushService
{
    private static string prevPush = string.Empty;

    /// <summary>The phone receives a push with this payload.</summary>
    public static void Receive(string json)
    {
        prevPush = json;
        Console.WriteLine("[Push] " + json);
    }

    /// <summary>com.calnotix.AN_PushFixer's static methods.</summary>
    internal static object AN_PushFixer(string methodName, object[] args)
    {
        switch (methodName)
        {
            case "Fix":
                Console.WriteLine("[Push] AN_PushFixer.Fix");
                return null;
            case "GetPrevPush":
                string push = prevPush;
                prevPush = string.Empty;
                return push;
        }
        throw new Exception("java.lang.NoSuchMethodError: com.calnotix.AN_PushFixer." + methodName);
    }
}
