/// <summary>
/// The platform bridge for a platform with no native side: nothing is shown and no reward video is
/// ready. iOSPlatformUtils overrides every member.
/// </summary>
public class BasePlatformUtils
{
	virtual public void ShowAlertDialog(string msg,string btText) {}

	virtual public void InitAD() {}

	virtual public void InitBannerAD() {}

	virtual public void ShowBannerAD(bool isBottom) {}

	virtual public void HideBannerAD() {}

	virtual public void LoadScreenAD() {}

	virtual public void LoadRewardAD() {}

	virtual public void ShowScreenAD() {}

	virtual public bool IsNetworkAvailable() { return false; }

	virtual public void LoadCBScreenAD(string adid,string appsign) {}

	virtual public void LoadVGScreenAD(string adid,string rewardPlacementid,string screenPlacementid) {}

	virtual public void ShowRewardAD() {}

	virtual public bool HasRewardAD() { return false; }

	virtual public void RateGame(string appid) {}

	virtual public void LoginGameCenter() {}

	virtual public void PostScore(int score, string leaderboardId) {}

	virtual public void ShowLeaderboard(string leaderboardId) {}

	virtual public void BuyItem(string itemId) {}

	virtual public void RestoreItems() {}

	virtual public void GetAllPurchasableItems(string items) {}

	virtual public void ShareGame(string msg,string url, string img) {}

	virtual public void ShowWebView(string url) {}

	virtual public void GameSartupFinished() {}
}
