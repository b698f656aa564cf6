/*
 * Implements the platform layer for iOS by handing every call to native code built into the app.
 * Each override forwards its arguments unchanged to the matching extern function, named with a
 * trailing underscore, and returns that function's result for the two bool queries; there is no
 * checking or state on the managed side, so behaviour, timing and any callbacks come from the
 * native part.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class iOSPlatformUtils : BasePlatformUtils
{
	/// <summary>
	/// __Internal binds to symbols linked statically into the app binary itself rather than to a
	/// separately loaded library.
	/// </summary>
	[DllImport("__Internal")]
	private static extern void ShowAlertDialog_(string msg,string bttext);

	[DllImport("__Internal")]
	private static extern void InitAD_();

	[DllImport("__Internal")]
	private static extern void InitBannerAD_();

	[DllImport("__Internal")]
	private static extern void ShowBannerAD_(bool isBottom);

	[DllImport("__Internal")]
	private static extern void HideBannerAD_();

	[DllImport("__Internal")]
	private static extern void LoadScreenAD_();

	[DllImport("__Internal")]
	private static extern void LoadRewardAD_();

	[DllImport("__Internal")]
	private static extern void ShowScreenAD_();

	/// <summary>
	/// Returns an answer within the same call, unlike the load and show functions, which return
	/// nothing.
	/// </summary>
	[DllImport("__Internal")]
	private static extern bool isNetworkAvailable_();

	/// <summary>
	/// Both string arguments are marshaled to native C strings for each call; their meaning is left
	/// to the native side.
	/// </summary>
	[DllImport("__Internal")]
	private static extern void LoadCBScreenAD_(string adid,string appsign);

	[DllImport("__Internal")]
	private static extern void LoadVGScreenAD_(string adid,string rewardPlacementid,string screenPlacementid);

	[DllImport("__Internal")]
	private static extern void ShowRewardAD_();

	[DllImport("__Internal")]
	private static extern bool HasRewardAD_();

	[DllImport("__Internal")]
	private static extern void RateGame_(string appid);

	[DllImport("__Internal")]
	private static extern void LoginGameCenter_();

	/// <summary>
	/// Score goes first, then the board id; the wrapper below keeps this order.
	/// </summary>
	[DllImport("__Internal")]
	private static extern void PostScore_(int score, string leaderboardId);

	[DllImport("__Internal")]
	private static extern void ShowLeaderboard_(string leaderboardId);

	[DllImport("__Internal")]
	private static extern void BuyItem_(string itemId);

	[DllImport("__Internal")]
	private static extern void RestoreItems_();

	/// <summary>
	/// The item list travels as one string, and nothing comes back through this call.
	/// </summary>
	[DllImport("__Internal")]
	private static extern void GetAllPurchasableItems_(string items);

	[DllImport("__Internal")]
	private static extern void ShareGame_(string msg,string url,string img);

	[DllImport("__Internal")]
	private static extern void ShowWebView_(string url);

	/// <summary>
	/// Spelled as the native symbol is; renaming either side alone breaks the binding.
	/// </summary>
	[DllImport("__Internal")]
	private static extern void GameSartupFinished_();

	override public void ShowAlertDialog(string msg,string btText)
	{
		ShowAlertDialog_(msg,btText);
	}

	override public void InitAD()
	{
		InitAD_();
	}

	override public void InitBannerAD()
	{
		InitBannerAD_();
	}

	override public void ShowBannerAD(bool isBottom)
	{
		ShowBannerAD_(isBottom);
	}

	override public void HideBannerAD()
	{
		HideBannerAD_();
	}
	override public void LoadScreenAD()
	{
		LoadScreenAD_();
	}

	override public void LoadRewardAD()
	{
		LoadRewardAD_();
	}

	override public void ShowScreenAD()
	{
		ShowScreenAD_();
	}

	override public bool IsNetworkAvailable()
	{
		return isNetworkAvailable_();
	}

	override  public void LoadCBScreenAD(string adid,string appsign)
	{
		LoadCBScreenAD_(adid,appsign);
	}

	override public void LoadVGScreenAD(string adid,string rewardPlacementid,string screenPlacementid)
	{
		LoadVGScreenAD_(adid,rewardPlacementid,screenPlacementid);
	}

	override public void ShowRewardAD()
	{
		ShowRewardAD_();
	}

	/// <summary>
	/// Lets callers check before ShowRewardAD; this wrapper itself does not enforce that order.
	/// </summary>
	override public bool HasRewardAD()
	{
		return HasRewardAD_();
	}

	override public void RateGame(string appid)
	{
		RateGame_(appid);
	}

	override public void LoginGameCenter()
	{
		LoginGameCenter_();
	}

	override public void PostScore(int score, string leaderboardId)
	{
		PostScore_(score,leaderboardId);
	}

	override public void ShowLeaderboard(string leaderboardId)
	{
		ShowLeaderboard_(leaderboardId);
	}

	override public void BuyItem(string itemId)
	{
		BuyItem_(itemId);
	}

	override public void RestoreItems()
	{
		RestoreItems_();
	}

	override public void GetAllPurchasableItems(string items)
	{
		GetAllPurchasableItems_(items);
	}

	override public void ShareGame(string msg,string url, string img)
	{
		ShareGame_(msg,url,img);
	}

	override public void ShowWebView(string url)
	{
		ShowWebView_(url);
	}

	/// <summary>
	/// Forwards the startup-finished signal; the managed side keeps no record that it was sent.
	/// </summary>
	override public void GameSartupFinished()
	{
		GameSartupFinished_();
	}
}
