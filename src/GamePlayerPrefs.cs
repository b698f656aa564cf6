using UnityEngine;

/// <summary>
/// The game's saved values; each is written out as soon as it is set.
/// </summary>
public class GamePlayerPrefs
{
	public static int GetInt (string key)
	{
		return PlayerPrefs.GetInt (key);
	}

	public static void SetInt (string key, int value)
	{
		PlayerPrefs.SetInt (key, value);
		PlayerPrefs.Save ();
	}
}
