using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh start of the game from the host, on its own saved-data folder, driven by the host's commands.
/// </summary>
public sealed class Play : IDisposable
{
    public readonly string Data;
    int seen;

    public Play(string data = null, int seed = 1)
    {
        Data = data ?? Directory.CreateTempSubdirectory("game-test").FullName;
        Engine.Output = null;
        Engine.Strict = true;
        UnityEngine.Random.InitState(seed);
        Host = Host.Start(Data);
    }

    public Host Host { get; }

    /// <summary>A run started on the given skin with effects on, control already handed to the player.</summary>
    public static Play Running(int skin = 0)
    {
        var play = new Play();
        if (skin != 0) play.Do("send PlayerSpawner SelectSkin " + skin + "\nreload");
        return play.Do("wait 1.1\nsend SoundManager UnMuteSFX\nsend Menu StartGame\nwait 0.5");
    }

    public Play Do(string commands)
    {
        seen = Engine.Printed.Count;
        foreach (string line in commands.Split('\n')) Host.Execute(line);
        return this;
    }

    /// <summary>Lines printed by the last Do that contain the text.</summary>
    public int Count(string text) => Engine.Printed.Skip(seen).Count(l => l.Contains(text));

    public bool Saw(string text) => Count(text) > 0;

    public GameObject this[string path] => Host.Find(path);

    public void Dispose()
    {
        try { Directory.Delete(Data, true); } catch (IOException) { }
    }
}
