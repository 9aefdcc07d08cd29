// Stand-in for the Crittercism crash-reporting plug-in (CrittercismAndroid), headless, for the host: it prints
// what it is told.
using System;

public static class CrittercismAndroid
{
    public static void SetUsername(string username)
    {
        Console.WriteLine("[Crittercism] username " + username);
    }
}
