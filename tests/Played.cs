using System;
using System.IO;
using UnityEngine;
using Xunit;

// The stand-in engine is global state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the example does, with fresh saved values, and plays into StartScene.</summary>
public abstract class Played : IDisposable
{
    protected Played()
    {
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "PlayerPrefs-tests.txt");
        PlayerPrefs.DeleteAll();
        TheGame.Instance.CurrentState = GameState.WaitForStart;
        TheGame.Instance.CurrentLevel = 1;
        TheGame.Instance.CurrentScores = 0;
        EngineHost.Reset();
        Scenes.Register();
        EngineHost.Start();
        Do("seed 1", "wait 1");
    }

    public void Dispose() => EngineHost.Reset();

    protected static string Do(params string[] lines)
    {
        string status = null;
        foreach (string line in lines)
            status = Player.Do(line);
        return status;
    }

    protected static GameLogic Logic => GameObject.Find("GameLogic").GetComponent<GameLogic>();

    protected static GameState State => TheGame.Instance.CurrentState;
}
