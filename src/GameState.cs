public enum GameState
{
	WaitForStart,
	Playing,
	Pause,
	WaitForContinue,
	GameOver,
	LevelComplete
}
