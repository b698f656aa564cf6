/*
 * Drives the snake into a block of another colour, then checks what follows the lost run: the
 * continue panel's countdown, skipping it, a rewarded-video continue that is granted or not, going
 * straight to game over when the platform offers no video, the game over panel's figures and
 * restart, and the home button. Each test starts with Lose, which records where the head was and
 * how it was rolled just before the state left Playing. The video test compares the rebuilt snake
 * against those values.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using Xunit;

public class LostRunTests : Played
{
    /// <summary>
    /// Called with 0 before the continue click so that the next video ends without a reward, and
    /// the test then expects the game over panel.
    /// </summary>
    [DllImport("__Internal")]
    static extern void StubRewardNextVideo(int granted);

    /// <summary>
    /// The head's z position and z rotation, sampled every frame until the state leaves Playing.
    /// </summary>
    float lostAtZ, lostAngle;

    void Lose()
    {
        Meet(t => IsBlock(t) && ColourOf(t) != SnakeColour);
        Until(() =>
        {
            // Head turns false once its object is destroyed, so sampling stops then and the last
            // values seen are kept.
            if (Head)
                (lostAtZ, lostAngle) = (Head.transform.position.z, Head.transform.eulerAngles.z);
            return State != GameState.Playing;
        });
    }

    [Fact]
    public void ContinuePanelCountsDown5To1ThenTheGameOverPanel()
    {
        Lose();
        var shown = new List<string>();
        Until(() =>
        {
            // The text is sampled every frame, so each number is added once, on the first frame it
            // appears, in the order it appears.
            if (Logic.gameContinuePanel.activeSelf && !shown.Contains(Logic.timeCountDownText.text))
                shown.Add(Logic.timeCountDownText.text);
            return Logic.gameOverPanel.activeSelf;
        });
        Assert.Equal(new[] { "5", "4", "3", "2", "1" }, shown);
    }

    [Theory]
    [InlineData("click SkipButton TapToSkip")]
    [InlineData("tap")]
    public void SkipButtonOrTapEndsTheCountdown(string skip)
    {
        Lose();
        Do("up", "wait 1");
        Assert.True(Logic.gameContinuePanel.activeSelf);
        Do(skip, "wait 0.3");
        Assert.True(Logic.gameOverPanel.activeSelf);
    }

    [Fact]
    public void WatchedVideoRebuildsTheSnakeWhereItHitThenPlayGoesOn()
    {
        Lose();
        Do("up", "wait 1", "click ContinueButton WatchVideoContinueGame", "wait 0.2");
        Assert.Equal(GameState.WaitForContinue, State);
        Assert.False(Logic.gameContinuePanel.activeSelf);
        // Within 0.5 along z and 3 degrees of roll of the values sampled in Lose.
        Assert.Equal(lostAtZ, Head.transform.position.z, 0.5f);
        Assert.Equal(lostAngle, Head.transform.eulerAngles.z, 3f);
        Do("down", "wait 0.5");
        Assert.Equal(GameState.Playing, State);
        // Being more than 5 beyond the loss point shows the run really moved on after the rebuild.
        Assert.True(Head.transform.position.z > lostAtZ + 5);
    }

    [Fact]
    public void VideoClosedWithNoRewardEndsTheRun()
    {
        Lose();
        StubRewardNextVideo(0);
        Do("up", "wait 1");
        Assert.True(Logic.gameContinuePanel.activeSelf);
        Do("click ContinueButton WatchVideoContinueGame", "wait 1");
        Assert.True(Logic.gameOverPanel.activeSelf);
    }

    [Fact]
    public void WithNoVideoReadyALostRunGoesStraightToTheGameOverPanel()
    {
        Boot();
        // Set after Boot and before the loss, so the check below runs on this platform.
        Application.platform = RuntimePlatform.LinuxPlayer;
        Do("wait 1");
        Lose();
        var continued = false;
        // The |= holds on to any single frame of the continue panel, so a panel shown only briefly
        // before game over still fails the test.
        Until(() => (continued |= Logic.gameContinuePanel.activeSelf) || Logic.gameOverPanel.activeSelf);
        Assert.False(continued);
    }

    [Fact]
    public void GameOverPanelShowsTheRunThenATouchStartsAgain()
    {
        GamePlayerPrefs.SetInt("KEY_BEST_SCORE", 5);
        Do("down");
        Logic.AddScore(7);
        Lose();
        // Read right after the loss, before the panel opens, and expected both on the slider and
        // as text formatted with 0%, so that 0.25 reads 25%.
        float progress = TheGame.Instance.CurrentProgess;
        Until(() => Logic.gameOverPanel.activeSelf);
        // Score 7 beats the stored 5: the best score text still shows 5 while the saved value
        // becomes 7.
        Assert.Equal(("7", "5", 7), (Logic.gameOverScoreText.text, Logic.bestScoreText.text, GamePlayerPrefs.GetInt("KEY_BEST_SCORE")));
        Assert.Equal(("1", "2", progress.ToString("0%")), (Logic.startlevelText.text, Logic.endlevelText.text, Logic.levelProgressText.text));
        Assert.Equal(progress, Logic.slider.value);
        Assert.Equal(GameState.Pause, State);
        Do("wait 0.2", "down");
        Assert.Equal(GameState.Playing, State);
        Assert.False(Logic.gameOverPanel.activeSelf);
    }

    [Fact]
    public void HomeButtonGoesBackToTheStartScreen()
    {
        Lose();
        Until(() => Logic.gameOverPanel.activeSelf);
        Do("wait 0.3", "click HomeButton BackToStartScene");
        Assert.True(Logic.gameStartPanel.activeSelf && !Logic.gameOverPanel.activeSelf);
        Assert.Equal(GameState.WaitForStart, State);
    }
}
