using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The shared platform object, made once by InitGlobalObject; its name is the one the native side
/// sends its messages to.
/// </summary>
public class CrossPlatform : MonoBehaviour
{
	public static CrossPlatform Instance;
	public UnityEvent OnRewardVideoCompleteEvent = new UnityEvent ();
	public UnityEvent OnWaittingTaskFinishedEvent = new UnityEvent ();

	public BasePlatformUtils PlatformUtils { get; private set; }

	void Awake ()
	{
		Instance = this;
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			PlatformUtils = new iOSPlatformUtils ();
		} else {
			PlatformUtils = new BasePlatformUtils ();
		}
	}

	public void PostScore (int score, string leaderboardId)
	{
		PlatformUtils.PostScore (score, leaderboardId);
	}

	public void RateGame (string appid)
	{
		PlatformUtils.RateGame (appid);
	}

	// Sent by the native side: the rewarded video has earned its reward.
	void OnRewardVideoComplete (string msg)
	{
		OnRewardVideoCompleteEvent.Invoke ();
	}

	// Sent by the native side: the video has closed.
	void OnWaittingTaskFinished (string msg)
	{
		OnWaittingTaskFinishedEvent.Invoke ();
	}
}
