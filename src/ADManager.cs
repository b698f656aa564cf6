/// <summary>
/// The game's ad calls, passed to the platform bridge that CrossPlatform holds.
/// </summary>
public class ADManager
{
	public static void HideBannerAd ()
	{
		CrossPlatform.Instance.PlatformUtils.HideBannerAD ();
	}

	public static void showBannerAD (bool isBottom)
	{
		CrossPlatform.Instance.PlatformUtils.ShowBannerAD (isBottom);
	}

	public static void ShowScreenAD ()
	{
		CrossPlatform.Instance.PlatformUtils.ShowScreenAD ();
	}

	public static bool HasRewardAD ()
	{
		return CrossPlatform.Instance.PlatformUtils.HasRewardAD ();
	}

	public static void ShowRewardAD ()
	{
		CrossPlatform.Instance.PlatformUtils.ShowRewardAD ();
	}
}
