using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartScreenTests : Played
{
    static bool RatePanelShows() => GameObject.Find("LikePanel");

    [Fact]
    public void RateRequestComesOnThe3rdThen6ThenEvery9thStartUntilRated()
    {
        var shown = new System.Collections.Generic.List<int>();
        for (int start = 2; start <= 36; start++)
        {
            if (start == 28)
                GamePlayerPrefs.SetInt(RequestRateLogic.KEY_HAS_RATED, 1);
            SceneManager.LoadScene("StartScene");
            Do("wait 0.1");
            if (RatePanelShows())
                shown.Add(start);
        }
        Assert.Equal(new[] { 3, 9, 18, 27 }, shown);
    }
}
