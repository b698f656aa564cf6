/*
 * Plays StartScene levels and checks steering, level generation, the camera, scoring, speed,
 * colour balls, speed-up pads and the level end. RunThrough loads a level with the head's collider
 * off and records, for each z, the names of the spawned elements there. It adds "spins" whenever
 * one of them changes its z rotation between frames, and the generation tests assert on that map.
 * The other tests use Meet to steer the head into a chosen element and read the outcome from the
 * state, the score text or the head's rigidbody.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PlayTests : Played
{
    /// <summary>
    /// Roll in degrees as Unity reports it, 0 to 360; differences go through Turned to keep them in
    /// -180..180.
    /// </summary>
    float Angle => Head.transform.eulerAngles.z;

    [Fact]
    public void HoldTurnsOneWayReleaseTurnsBack()
    {
        Do("down");
        float angle = Angle;
        Do("wait 0.2");
        // 20 degrees in 0.2 s one way while held, then the same back after release, each within 1
        // degree.
        Assert.Equal(20, Turned(angle, Angle), 1);
        Do("up");
        angle = Angle;
        Do("wait 0.2");
        Assert.Equal(-20, Turned(angle, Angle), 1);
    }

    [Fact]
    public void DragTurnsByRotateSpeedZTimesTheDrag()
    {
        Do("down");
        // With the hold turn set to 0 only the drag turns the head: 480 / 1080 * 108 = 48 degrees
        // for a move of 108.
        Logic.roateSpeed = 0;
        float angle = Angle;
        Do("move 108");
        Assert.Equal(480f / 1080 * 108, Turned(angle, Angle), 1);
    }

    // Runs a level with the snake passing through everything; gives the layouts made at each z.
    static SortedDictionary<float, List<string>> RunThrough(int level, System.Action eachFrame = null)
    {
        TheGame.Instance.CurrentLevel = level;
        SceneManager.LoadScene("StartScene");
        Do("wait 0.1", "down", "up");
        // With the collider off nothing is hit, so the head passes every ring and the map reflects
        // generation alone.
        Head.GetComponent<SphereCollider>().enabled = false;
        var made = new SortedDictionary<float, List<string>>();
        var angles = new Dictionary<Transform, float>();
        Until(() =>
        {
            foreach (Transform c in Children("Spawner"))
            {
                // The first child seen at a z fixes that z's list to the names there on that
                // frame; later arrivals at the same z are not added.
                if (!made.ContainsKey(c.position.z))
                    made[c.position.z] = Children("Spawner").Where(o => o.position.z == c.position.z).Select(o => o.name.Replace("(Clone)", "")).ToList();
                // Compared with the same transform's rotation on the previous frame; each z gets
                // at most one spins marker.
                if (angles.TryGetValue(c, out float a) && a != c.eulerAngles.z && !made[c.position.z].Contains("spins"))
                    made[c.position.z].Add("spins");
                angles[c] = c.eulerAngles.z;
            }
            eachFrame?.Invoke();
            // Stops 60 past the level length, far enough for the end block to be made and passed.
            return Head.transform.position.z > TheGame.Instance.CurrentLevelLenght + 60;
        });
        return made;
    }

    [Theory]
    [InlineData(1, "BlockLong Ball", "Block BlockBox BlockCross SpeedUp spins")]
    [InlineData(3, "BlockLong Block SpeedUp", "BlockBox BlockCross spins")]
    [InlineData(6, "BlockLong Block BlockBox spins", "BlockCross")]
    [InlineData(15, "BlockLong Block BlockBox BlockCross", "")]
    public void EachLevelBandMakesItsLayoutsThenOneEndBlockAfterTheCount(int level, string made, string notMade)
    {
        var layouts = RunThrough(level, BallsSitHalfASlotPastAFreeSlot);
        // Layouts holding only a SpeedUp pad are not rings and are left out of the count.
        var rings = layouts.Where(p => !p.Value.SequenceEqual(new[] { "SpeedUp" })).ToList();
        Assert.Equal(TheGame.Instance.ObstacleCounts + 1, rings.Count);
        Assert.Equal(new[] { "EndBlock" }, rings.Last().Value);
        // Rings are 48 apart, starting at 48; with ObstacleCounts 10 there are 11 rings and the
        // EndBlock sits at 528.
        Assert.Equal(48f * (rings.Count), rings.Last().Key);
        Assert.DoesNotContain(rings.SkipLast(1), p => p.Value.Contains("EndBlock"));
        var all = layouts.SelectMany(p => p.Value).ToHashSet();
        // Every name in made, including spins, must appear somewhere in the level, and no name in
        // notMade may.
        Assert.Subset(all, made.Split(' ').ToHashSet());
        Assert.Empty(all.Intersect(notMade.Split(' ')));
    }

    static void BallsSitHalfASlotPastAFreeSlot()
    {
        foreach (Transform ball in Children("Spawner").Where(c => Named(c, "Ball")))
        {
            var blocks = Children("Spawner").Where(c => c.position.z == ball.position.z && IsBlock(c)).ToList();
            // Half a slot is 22.5 degrees where a Block shares the ball's z and 45 otherwise. The
            // angle half a slot behind the ball must hold no block, checked within 1 degree.
            float half = blocks.Exists(c => Named(c, "Block")) ? 22.5f : 45;
            Assert.DoesNotContain(blocks, b => System.Math.Abs(Turned(b.eulerAngles.z, ball.eulerAngles.z - half)) < 1);
        }
    }

    [Fact]
    public void RingsAndTunnelSegmentsAreMadeAheadAndClearedBehind()
    {
        RunThrough(1, () =>
        {
            // Checked every frame, with 1 unit of slack: nothing lies more than 18 behind
            // GameLogic, tunnel reaches at least 36 ahead, segments sit on multiples of 12, and
            // each uses the tunnel material.
            float z = Logic.transform.position.z;
            List<Transform> segments = Children("Tunnel");
            Assert.All(Children("Spawner").Concat(segments), c => Assert.True(c.position.z - z >= -18 - 1));
            Assert.True(segments.Max(s => s.position.z) - z >= 36 - 1);
            Assert.All(segments, s => Assert.Equal(0, s.position.z % 12));
            Assert.All(segments, s => Assert.Equal("tunnel", s.Find("cylinder_1").GetComponent<MeshRenderer>().material.name));
        });
    }

    [Fact]
    public void CameraFollowsInDepthOnlyWhilePlaying()
    {
        Transform camera = GameObject.Find("Main Camera").transform;
        Do("wait 0.5");
        Assert.Equal(-8, camera.position.z);
        Meet(t => IsBlock(t) && ColourOf(t) != SnakeColour);
        Do("wait 0.5");
        // While playing, the camera sits at x 0 and y 0, 8 behind GameLogic along z.
        Assert.Equal((0, 0, -8), (camera.position.x, camera.position.y, camera.position.z - Logic.transform.position.z));
        Until(() => State != GameState.Playing);
        float z = camera.position.z;
        Do("wait 0.3");
        // After the loss the camera stays where it stopped.
        Assert.Equal((0, 0, z), (camera.position.x, camera.position.y, camera.position.z));
    }

    [Fact]
    public void SameColourBlockScoresOneAndItsMidpointTwoWithPerfect()
    {
        // A same-colour block without an active midpoint must score 1; one with its midpoint
        // forced on must add 2 and show the perfect text, giving 1 + 2 = 3.
        Meet(t => IsBlock(t) && ColourOf(t) == SnakeColour && !t.Find("midpoint").gameObject.activeSelf);
        Until(() => Logic.scoreText.text != "0");
        Assert.Equal("1", Logic.scoreText.text);
        Transform block = Meet(t => IsBlock(t) && ColourOf(t) == SnakeColour);
        block.Find("midpoint").gameObject.SetActive(true);
        Until(() => Logic.scoreText.text != "1");
        Assert.Equal("3", Logic.scoreText.text);
        Assert.True(Logic.perfectText.gameObject.activeSelf);
        Assert.Equal(GameState.Playing, State);
    }

    [Fact]
    public void SpeedRisesWithScoreUpTo36More()
    {
        Do("down");
        Logic.AddScore(250);
        Do("wait 0.02");
        // Within 3: 24 after a score of 250 and 51 after 2250. These are 9 and 36 above the 15
        // expected after the speed-up pad.
        Assert.Equal(24, Head.GetComponent<Rigidbody>().velocity.z, 3);
        Logic.AddScore(2000);
        Do("wait 0.02");
        Assert.Equal(51, Head.GetComponent<Rigidbody>().velocity.z, 3);
    }

    [Fact]
    public void BlockOfAnotherColourLosesTheRun()
    {
        Meet(t => IsBlock(t) && ColourOf(t) != SnakeColour);
        Until(() => State != GameState.Playing);
        Do("wait 0.02");
        Assert.Equal(GameState.Pause, State);
        // Head turns false once its object is destroyed.
        Assert.False(Head);
    }

    [Fact]
    public void BallGivesTheSnakeAnotherColour()
    {
        int colour = SnakeColour;
        // The head is rolled 5 degrees short of the ball's angle before they meet.
        Transform ball = Meet(t => Named(t, "Ball"), -5);
        Until(() => !ball);
        Assert.NotEqual(colour, SnakeColour);
        Assert.Equal(GameState.Playing, State);
    }

    [Fact]
    public void SpeedUpPadRuns268StraightAtSpeed96ThenSpeedComesBack()
    {
        TheGame.Instance.CurrentLevel = 3;
        SceneManager.LoadScene("StartScene");
        Do("seed 9", "wait 0.1");
        Meet(t => Named(t, "SpeedUp"), 0, 20);
        Transform fire = Head.transform.Find("fire");
        Until(() => fire.gameObject.activeSelf);
        // A nonzero turn speed with a held touch must still leave the angle unchanged while the
        // fire effect is on.
        Logic.roateSpeed = 2;
        float z = Head.transform.position.z, angle = Angle;
        Do("down", "wait 0.1");
        Assert.Equal((96, angle), (Head.GetComponent<Rigidbody>().velocity.z, Angle));
        Until(() => !fire.gameObject.activeSelf);
        // The flag is only seen once per frame, so up to two 0.02 s frames at 96 may pass beyond
        // 268, giving a range of 268 to 271.84.
        Assert.InRange(Head.transform.position.z - z, 268, 268 + 2 * 96 * 0.02f);
        Do("wait 0.02");
        Assert.Equal(15, Head.GetComponent<Rigidbody>().velocity.z);
        Assert.Equal(GameState.Playing, State);
    }

    [Fact]
    public void LevelEndKeepsTheBestScoreAndOpensTheNextLevel()
    {
        GamePlayerPrefs.SetInt("KEY_BEST_SCORE", 3);
        Meet(t => Named(t, "EndBlock"));
        Logic.AddScore(5);
        Until(() => State == GameState.LevelComplete);
        Assert.Equal(2, TheGame.Instance.CurrentLevel);
        Assert.Equal(5, GamePlayerPrefs.GetInt("KEY_BEST_SCORE"));
        Assert.True(Logic.completeText.gameObject.activeSelf);
        GameLogic logic = Logic;
        // GameLogic must still exist 2.9 s after completion and be gone by 3.1 s.
        Do("wait 2.9");
        Assert.True(logic);
        Do("wait 0.2");
        Assert.False(logic);
        Assert.Equal(GameState.WaitForStart, State);
        Assert.True(Shows("LikePanel"));
        // Do returns the last line's status; the start level text is compared only when that
        // status mentions level 2, otherwise "2" is compared with an empty string.
        Assert.Equal("2", Do("down").Contains("level 2") ? Logic.startlevelText.text : "");
    }
}
