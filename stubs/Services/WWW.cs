// Stand-in for UnityEngine's WWW (headless, for the host): a request never leaves this machine. It completes
// in the constructor against the in-process server stand-ins registered below by host name; any other host
// gets the error "no network".
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace UnityEngine
{
    public class WWW
    {
        // Host name -> server stand-in (method, path, body -> HTTP status, reply text).
        private static readonly Dictionary<string, Func<string, string, byte[], (int status, string reply)>> servers =
            new Dictionary<string, Func<string, string, byte[], (int status, string reply)>>
            {
                { ParseServer.Host, ParseServer.Answer },
            };

        public string error { get; private set; }
        public byte[] bytes { get; private set; }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            Uri uri;
            Func<string, string, byte[], (int status, string reply)> server;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || !servers.TryGetValue(uri.Host, out server))
            {
                error = "no network";
                bytes = new byte[0];
                return;
            }

            var answer = server(postData != null ? "POST" : "GET", uri.AbsolutePath, postData);
            bytes = Encoding.UTF8.GetBytes(answer.reply);
            if (answer.status >= 400)
            {
                error = answer.status + " " + (HttpStatusCode)answer.status;
            }
        }

        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
        }
    }
}
