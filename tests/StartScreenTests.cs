/*
 * Covers the loading screen and StartScene: the loading slider filling to 100 before the scene
 * opens, shared singletons and the LeanLocalization object surviving reloads, and when the rate
 * request appears over repeated starts. It also covers the rate panel's buttons, the spinning
 * decoration, numbered screenshots on the S key and the first touch. Each test inherits a game
 * that is booted and has run for a second; the loading test boots again so it can watch the slider
 * from the start.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartScreenTests : Played
{
    [Fact]
    public void LoadingBarFillsTo100ThenStartSceneOpens()
    {
        Boot();
        var values = new List<float>();
        Until(() =>
        {
            GameObject slider = GameObject.Find("Slider");
            if (slider)
                values.Add(slider.GetComponent<UnityEngine.UI.Slider>().value);
            return !slider;
        });
        // The slider is sampled every frame it exists, so the values must start at 0, end at 100
        // and never fall.
        Assert.Equal(0, values[0]);
        Assert.Equal(100, values[values.Count - 1]);
        Assert.Equal(values, values.OrderBy(v => v));
        Assert.Equal("StartScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SharedObjectsAreMadeOnceAndKeptAcrossLoads()
    {
        AudioManager audio = AudioManager.Instance;
        CrossPlatform platform = CrossPlatform.Instance;
        GameObject localization = GameObject.Find("LeanLocalization");
        SceneManager.LoadScene("StartScene");
        Do("wait 0.1");
        // The same instances and objects are found after the reload, so none of them was made a
        // second time.
        Assert.True(audio && audio == AudioManager.Instance && GameObject.Find("AudioManager") == audio.gameObject);
        Assert.True(platform && platform == CrossPlatform.Instance);
        Assert.True(localization && GameObject.Find("LeanLocalization") == localization);
    }

    [Fact]
    public void RateRequestComesOnThe3rdThen6ThenEvery9thStartUntilRated()
    {
        var shown = new List<int>();
        // Boot was start 1, so the loop covers starts 2 to 36. The expected 3, 9, 18 and 27 are
        // the 3rd start, 6 starts later, then every 9th; marking the game rated before start 28
        // suppresses the one due at 36.
        for (int start = 2; start <= 36; start++)
        {
            if (start == 28)
                GamePlayerPrefs.SetInt(RequestRateLogic.KEY_HAS_RATED, 1);
            SceneManager.LoadScene("StartScene");
            Do("wait 0.1");
            if (Shows("LikePanel"))
                shown.Add(start);
        }
        Assert.Equal(new[] { 3, 9, 18, 27 }, shown);
    }

    [Fact]
    public void RatePanelButtons()
    {
        // Opened directly on the Canvas each time, so every button path starts from a fresh
        // LikePanel.
        RequestRateLogic.showRateDialog(GameObject.Find("Canvas").transform);
        Do("click DontLikeButton dontLike");
        Assert.False(Shows("LikePanel"));
        RequestRateLogic.showRateDialog(GameObject.Find("Canvas").transform);
        Do("click LikeButton like");
        Assert.True(!Shows("LikePanel") && Shows("RatePanel"));
        Do("click NoThanksButton noThanks");
        Assert.False(Shows("RatePanel"));
        RequestRateLogic.showRateDialog(GameObject.Find("Canvas").transform);
        Do("click LikeButton like", "click RateButton rate");
        Assert.Equal(1, GamePlayerPrefs.GetInt(RequestRateLogic.KEY_HAS_RATED));
        // Once rated, a new request shows neither panel.
        RequestRateLogic.showRateDialog(GameObject.Find("Canvas").transform);
        Do("wait 0.1");
        Assert.False(Shows("RatePanel") || Shows("LikePanel"));
    }

    [Fact]
    public void DecorationSpinsOnTheStartScreen()
    {
        Transform decoration = GameObject.Find("Decoration").transform;
        Do("wait 1");
        float before = decoration.eulerAngles.z;
        Do("wait 1");
        // 90 degrees over one second, within 1 degree.
        Assert.Equal(90, decoration.eulerAngles.z - before, 1);
    }

    [Fact]
    public void KeySSavesNumberedScreenshots()
    {
        // The old files are removed first, so both must be written here, the second press getting
        // the next number.
        File.Delete("screenshot1.png");
        File.Delete("screenshot2.png");
        Do("key S", "key S");
        Assert.True(File.Exists("screenshot1.png") && File.Exists("screenshot2.png"));
    }

    [Fact]
    public void FirstTouchStartsTheRunWithAClick()
    {
        var output = new StringWriter();
        // Console output is captured to catch the click sound line, then standard output is
        // restored with AutoFlush.
        System.Console.SetOut(output);
        Do("down");
        System.Console.SetOut(new StreamWriter(System.Console.OpenStandardOutput()) { AutoFlush = true });
        Assert.Contains("[sound] click", output.ToString());
        Assert.Equal(GameState.Playing, State);
        Assert.False(Logic.gameStartPanel.activeSelf);
        Assert.True(Logic.scoreText.gameObject.activeSelf && Logic.levelProgress.activeSelf);
        Assert.Equal(("0", "1", "2"), (Logic.scoreText.text, Logic.startlevelText.text, Logic.endlevelText.text));
        float z = Head.transform.position.z;
        Do("wait 0.5");
        // More than 7 units in 0.5 s, which is faster than 14 per second.
        Assert.True(Head.transform.position.z > z + 7);
    }
}
