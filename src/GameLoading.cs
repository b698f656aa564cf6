/*
 * Loads StartScene in the background while a slider counts from 0 to 100, holding scene activation
 * back until the count reaches 100 so the bar always completes before the switch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameLoading : MonoBehaviour {

	public GameObject TitleGame;

	public Slider slider;
	private AsyncOperation mAsyncOperation;
	private int progress = 0;
	// Use this for initialization
	void Start () {
		StartCoroutine (LoadScene ());
	}

	IEnumerator LoadScene()
	{
		string scenename = "StartScene";
		mAsyncOperation = SceneManager.LoadSceneAsync(scenename);
		mAsyncOperation.allowSceneActivation = false;
		float count = 0;
		// With activation off, the load's progress stops near 0.9, so this loop exits once
		// progress passes 0.85.
		while (mAsyncOperation.progress <= 0.85f)
		{
			while (progress < (int)(mAsyncOperation.progress * 100f)) {
				progress++;
				slider.value = progress;
				count++;
				// Yields every third step, so the bar gains at most three units per frame.
				if (count % 3 == 0) {
					yield return new WaitForEndOfFrame ();
				}
			}
			yield return null;
		}
		while (progress < 100) {
			progress++;
			slider.value = progress;
			count++;
			if (count % 2 == 0) {
				yield return new WaitForEndOfFrame ();
			}
		}
		mAsyncOperation.allowSceneActivation = true;
	}


}
