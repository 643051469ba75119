using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game's scenes as the player does. The engine's state is static, so every test starts with Reset.
/// </summary>
public static class Play
{
    static Play()
    {
        Scenes.Register();
    }

    public static void Reset()
    {
        Host.Reset();
        PlayerPrefs.DeleteAll();
        AssetBundleJSONLoader.QuizData = null;
        GameController._puzzleSelectId = 1;
        Environment.SetEnvironmentVariable("WEB_HOST", null);
        GoogleMobileAds.Api.MobileAds.noFillForTests = YouAPPiSDK.Api.YouAppi.noFillForTests = false;
        GoogleMobileAds.Api.RewardBasedVideoAd.closedEarlyForTests = false;
        UnityEngine.Purchasing.UnityPurchasing.storePaysForTests = false;
    }

    /// <summary>
    /// The active GameObject so named.
    /// </summary>
    public static GameObject Find(string name)
    {
        return UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Select(t => t.gameObject).FirstOrDefault(go => go.name == name);
    }

    /// <summary>
    /// Loads the scene and runs the frame in which its components start.
    /// </summary>
    public static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Frames(2);
    }

    public static void Frames(int count, float deltaTime = 0.02f)
    {
        for (int i = 0; i < count; i++) Host.Frame(deltaTime);
    }

    /// <summary>
    /// Runs frames in real time until the condition holds, for work that waits on the network.
    /// </summary>
    public static void Until(Func<bool> condition, double seconds = 10)
    {
        DateTime end = DateTime.Now.AddSeconds(seconds);
        while (!condition() && DateTime.Now < end)
        {
            Thread.Sleep(10);
            Host.Frame(0.01f);
        }
        Assert.True(condition(), "timed out");
    }

    /// <summary>
    /// What the action writes to the log.
    /// </summary>
    public static string Log(Action action)
    {
        TextWriter error = Console.Error;
        var log = new StringWriter();
        Console.SetError(log);
        try { action(); }
        finally { Console.SetError(error); }
        return log.ToString();
    }

    public static int FreePort()
    {
        var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        listener.Start();
        int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }
}
