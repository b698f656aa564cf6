using UnityEngine;

public class TakeScreenShot : MonoBehaviour {

	/// <summary>
	/// Static, so the numbering goes on across scenes and later shots don't overwrite earlier
	/// files.
	/// </summary>
	private static int count = 0;
	// The one kept instance; a copy from a later load of its scene removes itself.
	private static TakeScreenShot instance;
	// Use this for initialization
	void Start () {
		if (instance) {
			Destroy (this.gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad (this.gameObject);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (Input.GetKeyDown (KeyCode.S)) 
		{
			count++;
			// A relative path, which the engine puts in the working folder.
			ScreenCapture.CaptureScreenshot ("screenshot" + count + ".png");
		}
	}
}
