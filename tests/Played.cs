/*
 * Shared base for the play tests. The constructor boots a fresh game and lets it run for a second,
 * and static helpers script input, step frames until a condition holds and read the scene. Boot
 * clears the saved values at a temporary path and resets the game singleton's state, level and
 * score before restarting the engine and seeding it, so each test begins on level 1 with no score.
 * NextRing and Meet together pilot the head into a chosen element of the next ring, and Dispose
 * resets the engine after each test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

// The stand-in engine is global state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the example does, with fresh saved values, and plays into StartScene.</summary>
public abstract class Played : IDisposable
{
    protected Played()
    {
        Boot();
        Do("wait 1");
    }

    protected static void Boot()
    {
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "PlayerPrefs-tests.txt");
        PlayerPrefs.DeleteAll();
        TheGame.Instance.CurrentState = GameState.WaitForStart;
        TheGame.Instance.CurrentLevel = 1;
        TheGame.Instance.CurrentScores = 0;
        EngineHost.Reset();
        Scenes.Register();
        EngineHost.Start();
        Do("seed 1");
    }

    public void Dispose() => EngineHost.Reset();

    protected static string Do(params string[] lines)
    {
        string status = null;
        // Lines go to Player.Do in order; only the last status is returned, or null when no lines
        // are given.
        foreach (string line in lines)
            status = Player.Do(line);
        return status;
    }

    protected static void Until(Func<bool> done)
    {
        for (int i = 0; !done(); i++)
        {
            // After 20000 frames a condition that never holds fails the test instead of looping
            // forever.
            Assert.True(i < 20000, "never happened");
            EngineHost.Frame();
        }
    }

    protected static GameLogic Logic => GameObject.Find("GameLogic").GetComponent<GameLogic>();

    protected static GameObject Head => Logic.getSnakehead();

    protected static GameState State => TheGame.Instance.CurrentState;

    protected static bool Shows(string name) => GameObject.Find(name);

    /// <summary>
    /// Index of the head ball's first material name in Scenes.Colours, or -1 if it is not listed;
    /// tests compare it with ColourOf, which parses the number shown on a block.
    /// </summary>
    protected static int SnakeColour => Array.IndexOf(Scenes.Colours, Head.transform.Find("ball").GetComponent<MeshRenderer>().materials[0].name);

    protected static int ColourOf(Transform element) => int.Parse(element.Find("block/CountText").GetComponent<TextMeshPro>().text);

    protected static List<Transform> Children(string parent)
    {
        Transform t = GameObject.Find(parent).transform;
        // Destroyed children compare false and are dropped.
        return Enumerable.Range(0, t.childCount).Select(t.GetChild).Where(c => c).ToList();
    }

    protected static List<Transform> NextRing()
    {
        var ahead = Children("Spawner").Where(c => c.position.z > Head.transform.position.z + 1).ToList();
        // All spawned children at the smallest z that lies more than 1 ahead of the head, which is
        // the whole next ring.
        return ahead.Where(c => c.position.z == ahead.Min(a => a.position.z)).ToList();
    }

    /// <summary>The snake runs through rings untouched until the next ring has an element that fits, then meets it straight on.</summary>
    protected static Transform Meet(Func<Transform, bool> fits, float angleOffset = 0, float within = 40)
    {
        // Turn speed 0 keeps the head's angle fixed while it travels up to the target.
        Do("down", "up");
        Logic.roateSpeed = 0;
        var collider = Head.GetComponent<SphereCollider>();
        collider.enabled = false;
        Transform target = null;
        // Within 40 by default; the collider stays off until then, so earlier rings pass through
        // the head.
        Until(() => (target = NextRing().FirstOrDefault(fits)) && target.position.z - Head.transform.position.z < within);
        collider.enabled = true;
        // Rolled to the target's angle plus the offset, so the head meets the element straight on.
        Head.transform.eulerAngles = new Vector3(0, 0, target.eulerAngles.z + angleOffset);
        return target;
    }

    protected static bool IsBlock(Transform t) => t.Find("block");

    protected static bool Named(Transform t, string prefab) => t.name == prefab + "(Clone)";

    /// <summary>
    /// Signed shortest turn in -180..180: from 350 to 10 gives ((-340 % 360) + 540) % 360 - 180 =
    /// 200 - 180 = 20.
    /// </summary>
    protected static float Turned(float from, float to) => ((to - from) % 360 + 540) % 360 - 180;
}
