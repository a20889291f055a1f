// Loads the scene through the example's own loader and drives it with the example's commands.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
    readonly string data = Path.Combine(Path.GetTempPath(), "flyer-test-" + Guid.NewGuid().ToString("N"));

    protected Play()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", data);
        Time.timeScale = 1;
        UnityEngine.Random.InitState(7);
    }

    /// <summary>Starts the game; a player who has seen the tutorials has init 2 stored. Set is what the
    /// designer changes in the loaded scene before its first frame.</summary>
    protected static void Start(bool played = false, Action set = null)
    {
        if (played) ES3.Save("init", 2);
        Game.Load();
        set?.Invoke();
        Run("frames 1");
    }

    /// <summary>Carries out the command lines and gives what they printed.</summary>
    protected static string Run(params string[] lines)
    {
        var output = new StringWriter();
        foreach (string line in lines) Game.Execute(line, output);
        return output.ToString();
    }

    protected static string[] Tap => new[] { "press 500 500", "frames 1", "release", "frames 1" };

    protected static GameObject Obj(string name) => Engine.Objects.Where(o => o.name == name).OrderByDescending(o => o.activeInHierarchy).First();
    protected static T Get<T>(string name) => Obj(name).GetComponent<T>();
    protected static bool Active(string name) => Obj(name).activeInHierarchy;
    protected static globalBehaviour G => Get<globalBehaviour>("CameraRig");
    protected static flyBehaviour Fly => Get<flyBehaviour>("Player");
    protected static string Banner => Get<Text>("BannerText").text;

    /// <summary>Presses Play and launches with a pull of the given pixels.</summary>
    protected static void Launch(int pull)
    {
        Run("click CameraRig StartGame", "frames 1", "press 540 900", "frames 1", $"move 540 {900 - pull}", "frames 1", "release", "frames 1");
    }

    protected static void RunFrames(int frames) => Run("frames " + frames);

    public void Dispose()
    {
        Run("release", "frames 1", "axis Vertical 0", "axis Horizontal 0");
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
        if (Directory.Exists(data)) Directory.Delete(data, true);
    }
}

/// <summary>The game server stand-in on a free loopback port, with the proxy pointed at it.</summary>
public static class Server
{
    static readonly Lazy<string> url = new Lazy<string>(() =>
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string u = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        GameServer.Build(new[] { "--urls", u }).StartAsync().Wait();
        Environment.SetEnvironmentVariable("HTTP_PROXY", u);
        HttpClient.DefaultProxy = new WebProxy(u);
        return u;
    });

    public static string Url => url.Value;

    public static string Get(string script) => new HttpClient().GetStringAsync("http://www.game-server.example/api/PHP/" + script).Result;
}
