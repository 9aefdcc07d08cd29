// Stand-in for the Parse server's REST endpoint api.parse.com/1/installations (the game's push backend),
// in process, reached only through the WWW stand-in. A POST makes an installation and answers its new
// objectId; a repost for the same deviceToken answers the same installation (the game's second post
// carries the saved id). Installations are kept in a file beside the save (its name + ".parse"), so a
// later start finds them again.
using System;
using System.IO;
using System.Linq;
using System.Text.Json;

internal static class ParseServer
{
    internal const string Host = "api.parse.com";

    internal static (int status, string reply) Answer(string method, string path, byte[] body)
    {
        if (method != "POST" || path != "/1/installations")
        {
            return (404, "{\"code\":0,\"error\":\"not found\"}");
        }

        string deviceToken;
        try
        {
            using (JsonDocument doc = JsonDocument.Parse(body))
            {
                JsonElement token;
                deviceToken = doc.RootElement.TryGetProperty("deviceToken", out token) ? token.GetString() : null;
            }
        }
        catch (JsonException)
        {
            return (400, "{\"code\":107,\"error\":\"invalid JSON\"}");
        }

        // One installation a line: deviceToken, tab, reply.
        string file = UnityEngine.PlayerPrefs.FilePath + ".parse";
        string known = deviceToken + "\t";
        string reply = string.IsNullOrEmpty(deviceToken) || !File.Exists(file) ? null
            : File.ReadLines(file).FirstOrDefault(l => l.StartsWith(known))?.Substring(known.Length);
        if (reply != null)
        {
            Console.WriteLine("[Parse] installation updated " + reply);
            return (200, reply);
        }

        const string alnum = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
        char[] id = new char[10];
        for (int i = 0; i < id.Length; i++)
        {
            id[i] = alnum[Random.Shared.Next(alnum.Length)];
        }
        reply = "{\"objectId\":\"" + new string(id) + "\",\"createdAt\":\"" +
                DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'") + "\"}";
        if (!string.IsNullOrEmpty(deviceToken))
        {
            File.AppendAllText(file, deviceToken + "\t" + reply + "\n");
        }
        Console.WriteLine("[Parse] installation created " + reply + " for device " + deviceToken);
        return (201, reply);
    }
}
