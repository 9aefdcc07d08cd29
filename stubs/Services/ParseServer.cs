// Stand-in for the Parse server's REST endpoint api.parse.com/1/installations (the game's push backend),
// in process, reached only through the WWW stand-in. A POST makes an installation and answers its new
// objectId; a repost for the same deviceToken answers the same installation (the game's second post
// carries the saved id). Installations live for the process.
using System;
using System.Collections.Generic;
using System.Text.Json;

internal static class ParseServer
{
    internal const string Host = "api.parse.com";

    // deviceToken -> reply for its installation.
    private static readonly Dictionary<string, string> installations = new Dictionary<string, string>();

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

        string reply;
        if (!string.IsNullOrEmpty(deviceToken) && installations.TryGetValue(deviceToken, out reply))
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
            installations[deviceToken] = reply;
        }
        Console.WriteLine("[Parse] installation created " + reply + " for device " + deviceToken);
        return (201, reply);
    }
}
