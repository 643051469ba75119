/*
 * Starts the game from the Loading and Permission scenes and checks which riddle table ends up in
 * use. LoadGameThroughLoading waits in real time for the Game scene and its UI, runs one more
 * frame, and returns the first item's answer, which tells the tables apart. WEB_HOST decides the
 * source: a served folder yields the bundles table, while a free port with no server yields the
 * shipped one.
 */
using System;
using System.IO;
using System.Net;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    public StartTests()
    {
        Play.Reset();
    }

    static string LoadGameThroughLoading()
    {
        Play.Load("Loading");
        Play.Until(() => SceneManager.GetActiveScene().name == "Game" && UI_GAME.Instance != null);
        // The extra frame lets the Game scene's components start before the items are read.
        Play.Frames(1);
        return GameContentManager.Instance._items[0]._answer;
    }

    [Fact]
    public void LoaderTakesTheBundlesTableWhenTheHostServesIt()
    {
        int port = Play.FreePort();
        // The path climbs from the test output directory to the served folder.
        HttpListener host = WebServer.Start(port, Path.Combine(AppContext.BaseDirectory, "../../../../stubs/WebServer/www"));
        Environment.SetEnvironmentVariable("WEB_HOST", "http://127.0.0.1:" + port);
        try
        {
            Assert.Equal("GUNTING", LoadGameThroughLoading());
            Assert.Equal(6, GameContentManager.Instance._items.Count);
        }
        finally { host.Close(); }
    }

    [Fact]
    public void LoaderFallsBackToTheShippedTableWithoutTheManifest()
    {
        // Nothing listens on this port, so the manifest request fails and the loader falls back to
        // the shipped table.
        Environment.SetEnvironmentVariable("WEB_HOST", "http://127.0.0.1:" + Play.FreePort());

        Assert.Equal("SEPATU", LoadGameThroughLoading());
        Assert.Equal("RANDOM MODE", UI_GAME.Instance._tstage.text);
    }

    [Fact]
    public void PermissionGateAsksOnceThenGoesStraightToLoading()
    {
        Play.Load("Permission");
        var gate = (PermissionController)UnityEngine.Object.FindObjectOfType(typeof(PermissionController));
        Assert.True(gate._disclaimer.activeSelf);
        Assert.True(gate.goToSettingsBtn.activeSelf);

        gate.ButtonPressed();
        Assert.Equal(1, PlayerPrefs.GetInt("first"));
        // 60 frames, 1.2 s at the default step, are enough for the gate to move on to Loading.
        Play.Frames(60);
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        Assert.True(AndroidPermissionManager.CheckSelfPermission(AndroidPermission.RECORD_AUDIO));

        // With first set to 1, the gate skips the disclaimer and goes straight to Loading.
        Play.Load("Permission");
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
    }
}
