// Stands in for the game's resource server, from which DownloadManager fetches asset bundles.
// Installed through StandIn.Web by the host and the tests: every bundle request under the server's
// address is answered with a blank placeholder bundle (some bytes); other URLs are not found (null).
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class ResourceServer
{
    /// <summary>The URLs asked for since Install, in order (found or not).</summary>
    public static List<string> Requests { get; } = new List<string>();

    /// <summary>Answers the requests under baseUrl (DownloadManager's server address) from now on.</summary>
    public static void Install(string baseUrl)
    {
        Requests.Clear();
        StandIn.Web = url =>
        {
            Requests.Add(url);
            return Answer(baseUrl, url);
        };
    }

    /// <summary>A blank bundle for a bundle URL under baseUrl (a name after it, not a folder); else null.</summary>
    public static byte[] Answer(string baseUrl, string url)
    {
        if (!url.StartsWith(baseUrl) || url.Length == baseUrl.Length || url.EndsWith("/")) return null;
        return Encoding.ASCII.GetBytes("UnityFS placeholder bundle " + url.Substring(url.LastIndexOf('/') + 1));
    }
}
