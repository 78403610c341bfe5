using System;
using System.IO;
using Rewired;
using Scenes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty engine, a fresh save folder and the game's scenes registered, and drives
/// frames through the same loop as the host.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string SaveFolder;

    protected GameTest()
    {
        EngineLoop.Reset();
        SaveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", SaveFolder);
        UnityEngine.Random.InitState(1);
        ReInput.Configure(1);
        GameScenes.RegisterAll();
    }

    protected static void Frames(int count = 1)
    {
        EngineLoop.RunFrames(count);
    }

    protected static void Load(string scene, int frames = 1)
    {
        SceneManager.LoadScene(scene);
        Frames(frames);
    }

    /// <summary>Runs the action and returns what it logged.</summary>
    protected static string Logged(Action action)
    {
        var old = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(old);
        }
        return log.ToString();
    }

    public virtual void Dispose()
    {
        EngineLoop.Reset();
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", null);
        if (Directory.Exists(SaveFolder))
        {
            Directory.Delete(SaveFolder, true);
        }
    }
}
