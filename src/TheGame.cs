/// <summary>
/// The run's shared state; a plain object, so it lasts across scene loads.
/// </summary>
public class TheGame
{
	private static TheGame instance;

	public static TheGame Instance {
		get {
			if (instance == null) {
				instance = new TheGame ();
			}
			return instance;
		}
	}

	public GameState CurrentState = GameState.WaitForStart;
	public int CurrentLevel = 1;
	public int CurrentBalls;
	public int CurrentScores;
	public float CurrentProgess;
	public float CurrentLevelLenght;
	public float ObstacleDistance;

	/// <summary>
	/// Grows with the level: 10 rings on level 1 and two more on each level after.
	/// </summary>
	public int ObstacleCounts {
		get { return 8 + 2 * CurrentLevel; }
	}
}
