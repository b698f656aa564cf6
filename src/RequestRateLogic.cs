/*
 * Counts startups until the player rates and shows the rating panel under the given canvas at a
 * growing interval; showRateDialog shows it on demand. The object destroys itself after Start
 * either way.
 */
using UnityEngine;

public class RequestRateLogic : MonoBehaviour {

	public Transform canvas;
	public const string KEY_HAS_RATED = "KEY_HAS_RATED";

	// Use this for initialization
	void Start () {
		if (GamePlayerPrefs.GetInt (KEY_HAS_RATED) == 0) {
			int nStartupCount = GamePlayerPrefs.GetInt ("startup_count_for_rate") + 1;
			GamePlayerPrefs.SetInt ("startup_count_for_rate", nStartupCount);
			// A stored 0 means unset, so the first interval is 3.
			if (GamePlayerPrefs.GetInt ("wait_count_for_rate") == 0) {
				GamePlayerPrefs.SetInt ("wait_count_for_rate", 3);
			}
			int waitCount = GamePlayerPrefs.GetInt("wait_count_for_rate");
			Debug.Log ("waitCount = " + waitCount);
			// Example: with an interval of 3 the panel opens on the third startup, the count
			// resets and the interval becomes 6, then 9, where it stays.
			if (nStartupCount % waitCount == 0) {
				GamePlayerPrefs.SetInt ("startup_count_for_rate", 0);
				if (waitCount < 9) {
					GamePlayerPrefs.SetInt ("wait_count_for_rate", waitCount + 3);
				}
				GameObject requestPanel = Resources.Load ("RequesRatePanel", typeof(GameObject)) as GameObject;
				Instantiate<GameObject> (requestPanel, canvas);
			}
		}
		Destroy (this.gameObject);
	}

	public static void showRateDialog(Transform mainCanvas)
	{
		if (GamePlayerPrefs.GetInt (KEY_HAS_RATED) == 0) {
			GameObject requestPanel = Resources.Load ("RequesRatePanel", typeof(GameObject)) as GameObject;
			Instantiate<GameObject> (requestPanel, mainCanvas);
		}
	}
}
