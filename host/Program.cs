// The start: stands in for Unity's player loop and the phone app around the game's Launch.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: plays Unity and the phone app around the game's Launch.
/// Usage: Host &lt;cate_id&gt; | --route &lt;cate_id&gt; &lt;item_id&gt;  [--time &lt;seconds&gt;]
/// Prints each message between the game and the phone app, each scene loaded, each panel opened
/// under the Canvas, each bundle fetched from the resource server and the download tip's text,
/// until the game asks to quit or the time (game seconds, default 30) runs out.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        PhoneApp app = new PhoneApp { Out = Console.Out };
        float time = 30f;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--route" && i + 2 < args.Length)
            {
                app.EnterCate = args[++i];
                app.RouteItem = args[++i];
            }
            else if (args[i] == "--time" && i + 1 < args.Length)
            {
                time = float.Parse(args[++i]);
            }
            else
            {
                app.EnterCate = args[i];
            }
        }
        if (app.EnterCate == null)
        {
            Console.Error.WriteLine("usage: dotnet run --project host -- <cate_id> | --route <cate_id> <item_id> [--time <seconds>]");
            return 2;
        }
        Console.OutputEncoding = Encoding.UTF8;

        StandIn.Reset();
        app.Install();
        ResourceServer.Install(DownloadManager.serverUrl);
        Func<string, byte[]> server = StandIn.Web;
        StandIn.Web = url =>
        {
            byte[] bytes = server(url);
            Console.WriteLine("server: " + url + (bytes == null ? " not found" : " " + bytes.Length + " bytes"));
            return bytes;
        };
        HashSet<string> panels = new HashSet<string>();
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            Console.WriteLine("scene: " + scene.name);
            panels.Clear();
        };
        StartScene.Register();
        SceneManager.LoadScene(StartScene.Name);

        string tip = null;
        while (!app.QuitAsked && Time.time < time)
        {
            StandIn.Step();
            GameObject canvas = GameObject.FindWithTag("Canvas");
            if (canvas != null)
            {
                foreach (Transform child in canvas.transform)
                {
                    if (panels.Add(child.name)) Console.WriteLine("panel: " + child.name);
                }
            }
            ResLoadingManager loading = UnityEngine.Object.FindObjectOfType(typeof(ResLoadingManager)) as ResLoadingManager;
            if (loading != null && loading.promptText != null && loading.promptText.text != tip)
            {
                tip = loading.promptText.text;
                if (!string.IsNullOrEmpty(tip)) Console.WriteLine("tip: " + tip);
            }
            app.Deliver();
        }
        Console.WriteLine(app.QuitAsked ? "quit at " + Time.time.ToString("0.00") + " s" : "no quit within " + time + " s");
        return 0;
    }
}
