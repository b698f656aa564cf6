using UnityEngine;

public class InitGlobalObject : MonoBehaviour {
	public GameObject audioManagerPrefab;
	public GameObject crossPlatformPrefab;
	public GameObject leanLocalizationPrefab;

	/// <summary>
	/// Finds each shared object by the prefab's name, so an instance must keep that exact name or a
	/// duplicate is created on every scene load.
	/// </summary>
	void Awake()
	{
		GameObject obj1 = GameObject.Find (audioManagerPrefab.name);
		if (obj1 == null) {
			obj1 = Instantiate(audioManagerPrefab, Vector3.zero, Quaternion.identity);
			// Renaming drops the "(Clone)" suffix that Instantiate adds, which lets the Find above
			// match on later loads.
			obj1.name = audioManagerPrefab.name;
			DontDestroyOnLoad (obj1);
		}

		GameObject obj2 = GameObject.Find (crossPlatformPrefab.name);
		if (obj2 == null) {
			obj2 = Instantiate(crossPlatformPrefab, Vector3.zero, Quaternion.identity);
			obj2.name = crossPlatformPrefab.name;
			DontDestroyOnLoad (obj2);
		}

		GameObject obj3 = GameObject.Find (leanLocalizationPrefab.name);
		if (obj3 == null) {
			obj3 = Instantiate(leanLocalizationPrefab, Vector3.zero, Quaternion.identity);
			obj3.name = leanLocalizationPrefab.name;
			DontDestroyOnLoad (obj3);
		}
	}
}
