public class MyUtils
{
	/// <summary>
	/// Reads a number written as text, such as the colour index in a block's CountText.
	/// </summary>
	public static int GetInt (string value)
	{
		return int.Parse (value);
	}
}
