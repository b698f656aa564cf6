/*
 * Ensures one copy each of three persistent objects. Each prefab's name is searched for in the
 * scene, and only when nothing is found is the prefab created, renamed and kept across scene
 * loads, so running Awake again in a later scene adds no duplicates.
 */
using UnityEngine;

public class InitGlobalObject : MonoBehaviour {
	public GameObject audioManagerPrefab;
	public GameObject crossPlatformPrefab;
	public GameObject leanLocalizationPrefab;

	void Awake()
	{
		GameObject audioManager = GameObject.Find (audioManagerPrefab.name);
		if (audioManager == null) {
			audioManager = Instantiate(audioManagerPrefab, Vector3.zero, Quaternion.identity);
			// Instantiate appends "(Clone)" to the name, so without this rename the Find above
			// would miss it next time.
			audioManager.name = audioManagerPrefab.name;
			DontDestroyOnLoad (audioManager);
		}

		GameObject crossPlatform = GameObject.Find (crossPlatformPrefab.name);
		if (crossPlatform == null) {
			crossPlatform = Instantiate(crossPlatformPrefab, Vector3.zero, Quaternion.identity);
			crossPlatform.name = crossPlatformPrefab.name;
			DontDestroyOnLoad (crossPlatform);
		}

		GameObject leanLocalization = GameObject.Find (leanLocalizationPrefab.name);
		if (leanLocalization == null) {
			leanLocalization = Instantiate(leanLocalizationPrefab, Vector3.zero, Quaternion.identity);
			leanLocalization.name = leanLocalizationPrefab.name;
			DontDestroyOnLoad (leanLocalization);
		}
	}
}
