// Stand-in for UnityEngine's Application, PlayerPrefs, Resources, Debug, QualitySettings and Handheld (headless, for the host).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown,
    }

    public static class Application
    {
        /// <summary>
        /// This stub always reports English, unlike Unity, which gives the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

        // Done at the end of the current frame (EngineHost.Frame), as Unity.
        public static void LoadLevel(int index) { EngineHost.s_pendingLevel = index; }

        public static void Quit()
        {
            Console.Out.WriteLine("[App] Quit");
            // Unlike Unity, which ends the player, this stub only prints and raises a flag for the
            // host.
            EngineHost.QuitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Out.WriteLine("[Log] " + message); }
        public static void LogError(object message) { Console.Out.WriteLine("[Log] " + message); }
    }

    public static class Resources
    {
        // What the host registered with EngineHost.RegisterResource, else null.
        public static Object Load(string path) { return EngineHost.LoadResource(path); }
        /// <summary>
        /// This stub does nothing here, unlike Unity, which frees unreferenced assets.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public static class QualitySettings
    {
        /// <summary>
        /// This stub only prints the index, ignoring applyExpensiveChanges, unlike Unity, which
        /// switches the quality level.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
        {
            Console.Out.WriteLine("[Quality] " + index);
        }
    }

    public static class Handheld
    {
        /// <summary>
        /// This stub only prints, unlike Unity, which vibrates the device.
        /// </summary>
        public static void Vibrate() { Console.Out.WriteLine("[Vibrate]"); }
    }

    // A plain text file, one "key<TAB>int|string<TAB>value" a line (\ \t \n \r escaped in strings),
    // read on first use and written on every Set.
    public static class PlayerPrefs
    {
        public static string FilePath = "game.prefs.txt";

        static Dictionary<string, object> s_values;

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_values == null)
                {
                    s_values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            string[] parts = line.Split('\t');
                            if (parts.Length < 3)
                                continue;
                            int number;
                            if (parts[1] == "int" && int.TryParse(parts[2], out number))
                                s_values[parts[0]] = number;
                            else if (parts[1] == "string")
                                s_values[parts[0]] = Unescape(parts[2]);
                        }
                    }
                }
                return s_values;
            }
        }

        // Forget what was read (EngineHost.Reset); the next use reads FilePath again.
        internal static void Unload() { s_values = null; }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int i ? i : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string s ? s : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value ?? "";
            Save();
        }

        public static void Save()
        {
            var text = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in Values)
            {
                text.Append(pair.Key).Append('\t').Append(pair.Value is int ? "int" : "string").Append('\t');
                text.Append(pair.Value is int ? pair.Value.ToString() : Escape((string)pair.Value)).Append('\n');
            }
            File.WriteAllText(FilePath, text.ToString());
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

        static string Unescape(string s)
        {
            var text = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    text.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
                }
                else
                {
                    text.Append(s[i]);
                }
            }
            return text.ToString();
        }
    }
}
