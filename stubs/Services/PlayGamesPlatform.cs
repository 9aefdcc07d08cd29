// Stand-in for the Google Play Games plug-in (GooglePlayGames.PlayGamesPlatform), headless, for the host.
// Activate only prints: the Social stand-in already is the sign-in service.
using System;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static void Activate()
        {
            Console.WriteLine("[PlayGames] activated");
        }
    }
}
