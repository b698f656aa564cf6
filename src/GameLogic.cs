/*
 * Runs one level of a snake-ball run: it builds the head ball, moves it forward each physics step,
 * spins it from touch input, and reacts to the contacts that SnakeHeadBehaviour passes back by
 * tag. Progress follows the shared TheGame.Instance state: WaitForStart or WaitForContinue until a
 * touch calls StartGame, then Playing. A loss goes to Pause, then to the continue panel and its
 * countdown or straight to GameOver. Losing and finishing a level both reload the scene. Awake and
 * Start read the state that survived the reload to show the game-over panel or the rate dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Lean.Touch;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

public class GameLogic : MonoBehaviour
{
	[Header ("蛇头")]
	public GameObject SnakeHeadPrefabs;
	private GameObject mSnakehead;
	[Header ("每秒向前移动大小")]
	public float moveSpeed = 15.0f;
	[Header ("旋转速度")]
	public float roateSpeed = 15;
	public Material[] materials;
	public GameObject ExplodeEffect;
	public GameObject CheerEffect;
	/// <summary>
	/// Degrees of roll per pixel of horizontal drag, so the same swipe turns the ball by the same
	/// amount on any screen width; on a 1080-pixel screen each pixel turns it 480/1080 ≈ 0.44°.
	/// </summary>
	private float rotateSpeedZ;
	private Rigidbody body;
	private int currentScore;
	private float mSpeed;
	private List<GameObject> mSnakeBalls;
	private Transform mTrail;
	private Transform mFire;
	private GameObject mContactBlock;
	private float mContactPosZ;
	private float mContactAngleZ;
	/// <summary>
	/// Index into materials for the snake's current colour, compared with a block's CountText value
	/// to decide whether a hit scores or costs a ball.
	/// </summary>
	private int mColorType;
	/// <summary>
	/// Spin direction applied each physics step: 1 while a finger is down, -1 when released, 0
	/// during a speed-up.
	/// </summary>
	private int rotateDirection;
	private bool isSpeedUping;
	/// <summary>
	/// Distance along z that a speed-up lasts, measured from startPosZ.
	/// </summary>
	private const float SpeedUpDistance = 268;
	private float startPosZ;
	private float tempSpeed;
	private int mLeftTime=5;
	[Header ("分数")]
	public TextMeshProUGUI scoreText;
	public TextMeshProUGUI gameOverScoreText;
	public TextMeshProUGUI bestScoreText;
	public TextMeshProUGUI timeCountDownText;
	public TextMeshProUGUI perfectText;
	public TextMeshProUGUI startlevelText;
	public TextMeshProUGUI endlevelText;
	public TextMeshProUGUI levelProgressText;
	public TextMeshProUGUI completeText;
	public Slider slider;
	public GameObject levelProgress;
	public GameObject gameOverPanel;
	public GameObject gameStartPanel;
	public GameObject gameContinuePanel;
	public Transform continueBtnBg;
	public Transform gameCanvas;
	public AudioClip addCoinSound;
	public AudioClip addScoreSound;
	public AudioClip gameOverSound;
	public AudioClip gameCheerSound;

	void Awake ()
	{
		mSnakeBalls = new List<GameObject> ();
		// A full swipe across the screen therefore turns the ball 480° whatever the resolution.
		rotateSpeedZ = 480f / Screen.width;
		currentScore = 0;
		isSpeedUping = false;
		// Each reload starts with no spare balls, so the first wrong-colour hit takes CurrentBalls
		// to -1 and ends the run.
		TheGame.Instance.CurrentBalls = 0;
		mColorType = Random.Range (0,materials.Length);
		//最开始的蛇头
		SetSnakeHead (CreateSnakeBall (0, 0));
		rotateDirection = -1;
		// ShowGameOverPanel stores the state GameOver and reloads this scene, so seeing that state
		// here means the panel should be shown.
		if (TheGame.Instance.CurrentState == GameState.GameOver) {
			RestartGame ();
		}
	}

	void Start ()
	{
		
		 // HandleLevelEnd leaves the state at LevelComplete before the reload, so the rate dialog
		 // appears once between levels before play waits for a touch.
		 if (TheGame.Instance.CurrentState == GameState.LevelComplete) {
			RequestRateLogic.showRateDialog (gameCanvas);
			TheGame.Instance.CurrentState = GameState.WaitForStart;
		}
	}

	/// <summary>
	/// Called from the first touch in WaitForStart or WaitForContinue; it resets the speed to
	/// moveSpeed and sizes the progress bar for the current level.
	/// </summary>
	public void StartGame ()
	{
		ADManager.HideBannerAd ();
		mSpeed = moveSpeed;
		gameStartPanel.SetActive (false);
		gameOverPanel.SetActive (false);
		TheGame.Instance.CurrentState = GameState.Playing;
		scoreText.gameObject.SetActive (true);
		scoreText.text = "" + currentScore;
		setCurrentBalls (TheGame.Instance.CurrentBalls);
		AddSnakeBallToLast (TheGame.Instance.CurrentBalls);
		levelProgress.SetActive (true);
		levelProgressText.gameObject.SetActive (false);
		int startlevel=TheGame.Instance.CurrentLevel;
		// Level length is one gap more than the number of obstacles; with a distance of 20 and 9
		// obstacles it is 20 × 10 = 200 units.
		TheGame.Instance.CurrentLevelLenght=TheGame.Instance.ObstacleDistance*(TheGame.Instance.ObstacleCounts+1);
		startlevelText.text=""+startlevel;
		endlevelText.text=""+(startlevel+1);	
		slider.value = 0;
	}

	void SetSnakeHead (GameObject snakehead)
	{
		body = snakehead.transform.GetComponent<Rigidbody> ();
		snakehead.AddComponent<SnakeHeadBehaviour> ();
		SphereCollider sphereCollider = snakehead.GetComponent<SphereCollider> ();
		sphereCollider.enabled = true;
		snakehead.tag = "SnakeHead";
		mSnakehead = snakehead;
	}

	/// <summary>
	/// Every ball is spawned from the head prefab and appended to mSnakeBalls, so the list runs
	/// from the head to the newest tail ball.
	/// </summary>
	GameObject CreateSnakeBall (float posZ, float rotationZ)
	{
		GameObject snakeBall = Instantiate (SnakeHeadPrefabs, new Vector3 (0, 0, posZ), Quaternion.identity);
		snakeBall.transform.eulerAngles = new Vector3 (0, 0, rotationZ);
		snakeBall.tag = "SnakeHead";
		mSnakeBalls.Add (snakeBall);
		Transform ball = snakeBall.transform.Find ("ball");
		setBallColor (ball.gameObject);
		return snakeBall;
	}

	void setBallColor (GameObject ballobject)
	{
		MeshRenderer ballRenderer = ballobject.GetComponent<MeshRenderer> ();
		Material mat = materials [mColorType];
		// Both material slots get the same material so the whole mesh shows one colour; the trail
		// fades from 0.9 to 0.2 alpha in that colour.
		ballRenderer.materials = new Material[]{mat,mat};
		Color trailColor=mat.color;
		trailColor.a = 0.9f;
		// The trail is looked up on the ball's parent, so each call leaves mTrail pointing at the
		// last ball coloured.
		mTrail = ballobject.transform.parent.Find ("trail");
		mTrail.gameObject.GetComponent<TrailRenderer> ().startColor = trailColor;
		trailColor.a = 0.2f;
		mTrail.gameObject.GetComponent<TrailRenderer> ().endColor = trailColor;			
	}

	void AddExplodeEffect (float posZ, float rotationZ)
	{
		GameObject effect = Instantiate (ExplodeEffect, new Vector3 (0, 0, posZ), Quaternion.identity);
		effect.transform.eulerAngles = new Vector3 (0, 0, rotationZ);
	}

	//物理移动时调用
	void FixedUpdate ()
	{
		// While Playing, the head gets a constant forward velocity and is pinned to the z axis,
		// and this object follows it only forward. Each step also rolls the head by roateSpeed in
		// rotateDirection and ends a speed-up once it has gone far enough.
		if (TheGame.Instance.CurrentState == GameState.Playing && mSnakehead && body) {
			body.velocity = new Vector3 (0, 0, mSpeed);	
			mSnakehead.transform.position = new Vector3 (0, 0, mSnakehead.transform.position.z);
			if (mSnakehead.transform.position.z > transform.position.z)
				transform.position = mSnakehead.transform.position;
			if (isSpeedUping) {
				if ((mSnakehead.transform.position.z - startPosZ) >= SpeedUpDistance) {
					StopSpeedup ();
				}
			}
			//物理旋转
			mSnakehead.transform.eulerAngles = new Vector3 (0, 0, mSnakehead.transform.eulerAngles.z + roateSpeed * rotateDirection);

			//更新进度条
			if (Time.frameCount % 3 == 0) {
				// Updated only every third frame; the fraction is clamped so the bar stops at 1
				// past the level end, and it is kept in TheGame for the game-over panel.
				float percent = mSnakehead.transform.position.z / TheGame.Instance.CurrentLevelLenght;
				percent = percent > 1 ? 1 : percent;
				slider.value = percent;
				TheGame.Instance.CurrentProgess = percent;


			}
		}
	}
	void OnEnable(){
		LeanTouch.OnFingerDown += OnDown;
		LeanTouch.OnFingerUp += OnUp;
		LeanTouch.OnGesture += OnGesture;
		LeanTouch.OnFingerTap += OnTap;
		CrossPlatform.Instance.OnRewardVideoCompleteEvent.AddListener (OnVideoWatched);
		CrossPlatform.Instance.OnWaittingTaskFinishedEvent.AddListener(OnWaitingTaskFinished);
	}
	void OnDisable(){
		LeanTouch.OnFingerDown -= OnDown;
		LeanTouch.OnFingerUp -= OnUp;
		LeanTouch.OnGesture -= OnGesture;
		LeanTouch.OnFingerTap -= OnTap;
		CrossPlatform.Instance.OnRewardVideoCompleteEvent.RemoveListener (OnVideoWatched);
		CrossPlatform.Instance.OnWaittingTaskFinishedEvent.RemoveListener(OnWaitingTaskFinished);
	}

	/// <summary>
	/// A drag rolls the head by its horizontal screen delta while Playing; in a waiting state the
	/// same gesture starts the game instead.
	/// </summary>
	void OnGesture (List<LeanFinger> finger)
	{
		if (!LeanTouch.GuiInUse && mSnakehead){
			if (TheGame.Instance.CurrentState == GameState.Playing) {				
				mSnakehead.transform.Rotate (0, 0, rotateSpeedZ * finger [0].ScreenDelta.x);
			} else if (TheGame.Instance.CurrentState == GameState.WaitForStart || TheGame.Instance.CurrentState == GameState.WaitForContinue) {
				System.GC.Collect ();
				AudioManager.Instance.PlayClickSound ();
				StartGame ();
			}
		}
	}
	/// <summary>
	/// Touches are ignored during a speed-up so the spin stays at 0 until StopSpeedup restores it.
	/// </summary>
	void OnDown(LeanFinger finger){
		if (!LeanTouch.GuiInUse && mSnakehead && !isSpeedUping)
		{
			if (TheGame.Instance.CurrentState == GameState.Playing) {
				rotateDirection=1;
			} else if (TheGame.Instance.CurrentState == GameState.WaitForStart || TheGame.Instance.CurrentState == GameState.WaitForContinue) {
				System.GC.Collect ();
				AudioManager.Instance.PlayClickSound ();
				StartGame ();
				rotateDirection=1;
			}
		}
	}
	void OnUp(LeanFinger finger){
		if (!LeanTouch.GuiInUse && TheGame.Instance.CurrentState == GameState.Playing && !isSpeedUping) {
			rotateDirection=-1;
		}
	}

	void OnTap (LeanFinger finger)
	{
		if (!LeanTouch.GuiInUse && TheGame.Instance.CurrentState == GameState.Pause) {
			AudioManager.Instance.PlayClickSound ();
			CancelCountDown ();
		}
	}

	public void TapToSkip ()
	{
		if (TheGame.Instance.CurrentState == GameState.Pause) {
			AudioManager.Instance.PlayClickSound ();
			CancelCountDown ();
		}
	}

	/// <summary>
	/// Removes the collected pickup, then moves to a different random colour: the offset runs from
	/// 1 to Length - 1, so with 4 materials a type of 3 and an offset of 2 give (3 + 2) % 4 = 1.
	/// Every ball in the snake is recoloured to match.
	/// </summary>
	public void HandleCollectBall (GameObject ball)
	{
		Destroy (ball.transform.parent.gameObject);
		AudioManager.Instance.PlaySound (addCoinSound);
		int snakeballcount=mSnakeBalls.Count;
		mColorType=(mColorType+Random.Range (1, materials.Length))%materials.Length;
		for(int i=0;i<snakeballcount;i++){
			var ballMesh = mSnakeBalls[i].transform.Find("ball");
			setBallColor (ballMesh.gameObject);

		}
	}

	/// <summary>
	/// Only one speed-up runs at a time. It stores the current speed in tempSpeed, stops the spin,
	/// shows the head's fire child and sets a fixed speed of 96 until the head passes startPosZ +
	/// SpeedUpDistance.
	/// </summary>
	public void HandleSpeedUp (GameObject speedup)
	{
		if (!isSpeedUping) {
			Destroy (speedup);
			AudioManager.Instance.PlaySound (addCoinSound);
			rotateDirection=0;
			mFire = mSnakehead.transform.Find ("fire");
			mFire.gameObject.SetActive (true);
			tempSpeed = mSpeed;
			isSpeedUping = true;
			startPosZ = mSnakehead.transform.position.z;
			mSpeed = 8 * 12;
		}
	}

	/// <summary>
	/// Restores the speed saved when the speed-up started; AddScore skips speed changes while
	/// boosting, so that saved value is still the one in use.
	/// </summary>
	void StopSpeedup ()
	{
		isSpeedUping = false;
		rotateDirection=-1;
		mSpeed = tempSpeed;
		mFire.gameObject.SetActive (false);
	}

	/// <summary>
	/// Widens the text over 0.3 s, holds it for 0.5 s and fades it over 0.3 s, then hides it and
	/// resets its scale and alpha so the next call starts from the same look.
	/// </summary>
	void ShowPerfectText ()
	{
		perfectText.gameObject.SetActive (true);
		Sequence mySequence = DOTween.Sequence ();
		mySequence.Append (perfectText.transform.DOScaleX (1, 0.3f));
		mySequence.AppendInterval (0.5f);
		mySequence.Append (perfectText.DOFade (0, 0.3f));
		mySequence.AppendCallback (delegate() {
			perfectText.gameObject.SetActive (false);
			perfectText.transform.localScale = new Vector3 (0.5f, 1, 1);
			perfectText.DOFade (1, 0);
		});
	}

	/// <summary>
	/// An obstacle can trigger both its MidPoint (perfect) and its Block collider, so tagging the
	/// parent "Triggered" makes sure only the first contact is handled.
	/// </summary>
	public void HandleCollisionBlock (GameObject block,bool isPerfect)
	{
		if (TheGame.Instance.CurrentBalls >= 0) {
			Transform parent = block.transform.parent;
			if (parent.CompareTag ("Triggered"))
				return;
			parent.tag = "Triggered";
			//取颜色
			Transform block_Count = parent.Find ("block/CountText");
			TextMeshPro countText = block_Count.GetComponent<TextMeshPro> ();
			string colorValue=countText.text;
			int obstacleColor=MyUtils.GetInt(colorValue);
			AddExplodeEffect (mSnakehead.transform.position.z + 1, mSnakehead.transform.eulerAngles.z);
			// The head's z and roll at the first contact with this obstacle are kept so
			// ContinueGame can respawn the snake at that spot.
			if (mContactBlock != parent.gameObject) {
				mContactBlock = parent.gameObject;
				mContactPosZ = mSnakehead.transform.position.z;
				mContactAngleZ = mSnakehead.transform.eulerAngles.z;
			}
			// A matching colour, or any hit during a speed-up, scores 2 through the mid point or 1
			// otherwise; a mismatch costs one ball, and going below zero destroys the head and
			// ends the run.
			if (mColorType == obstacleColor||isSpeedUping) {
				if(isPerfect){
					AddScore (2);
					ShowPerfectText ();
				}
				else
					AddScore (1);
			} else {
				TheGame.Instance.CurrentBalls = TheGame.Instance.CurrentBalls - 1;
				if (TheGame.Instance.CurrentBalls < 0) {
					Destroy (mSnakehead);
					HandGameOver ();
					return;
				}
				if (mSnakeBalls.Count > 0) {
					GameObject lastBall = mSnakeBalls[mSnakeBalls.Count-1];
					mSnakeBalls.Remove (lastBall);
					Destroy (lastBall);
				}
				setCurrentBalls (TheGame.Instance.CurrentBalls);
				AudioManager.Instance.PlaySound (gameOverSound);
			}
			Destroy (parent.gameObject);
		} else {
			Destroy (mSnakehead);
			Destroy (block);
			HandGameOver ();
		}
	}

	/// <summary>
	/// Cheer effects are placed 12 units behind the head at 0°, 90°, 180° and 270°. The level
	/// number is advanced and the best score saved, and after 3 s the scene reloads in
	/// LevelComplete.
	/// </summary>
	public void HandleLevelEnd ( GameObject levelendblock)
	{
		AudioManager.Instance.PlaySound (gameCheerSound);
		TheGame.Instance.CurrentState = GameState.LevelComplete;
		for (int i = 0; i < 4; i++) {
			GameObject effect = Instantiate (CheerEffect, new Vector3 (0, 0, mSnakehead.transform.position.z-12), Quaternion.identity);
			effect.transform.eulerAngles = new Vector3 (0, 0, 90*i);
		}
		TheGame.Instance.CurrentLevel=TheGame.Instance.CurrentLevel+1;
		ShowCompleteText ();
		int bestScore = GamePlayerPrefs.GetInt ("KEY_BEST_SCORE");
		if (currentScore >= bestScore) {
			GamePlayerPrefs.SetInt ("KEY_BEST_SCORE", currentScore);
			CrossPlatform.Instance.PostScore (currentScore, "YOUR_LEADERBOARD_ID");
		}
		Invoke ("StartNextLevel", 3.0f);
	}

	void ShowCompleteText ()
	{
		completeText.gameObject.SetActive (true);
		Sequence mySequence = DOTween.Sequence ();
		mySequence.Append (completeText.transform.DOScaleX (1, 0.3f));
		mySequence.AppendInterval (3f);
		mySequence.AppendCallback (delegate() {
			completeText.gameObject.SetActive (false);
		});
	}

	void StartNextLevel ()
	{		
		BackToStartScene ();
	}

	/// <summary>
	/// Each new ball copies the position and roll of the ball that is last at that moment, so
	/// addcount balls stack at the tail.
	/// </summary>
	void AddSnakeBallToLast ( int addcount)
	{
		GameObject snakeball = null;
		for(int i=0;i<addcount;i++){
			snakeball=mSnakeBalls [mSnakeBalls.Count - 1];	
			CreateSnakeBall (snakeball.transform.position.z,snakeball.transform.eulerAngles.z);
		}
	}

	void setCurrentBalls (int count)
	{
		TheGame.Instance.CurrentBalls = count;
	}

	/// <summary>
	/// Speed grows linearly with score up to 1000 points and is clamped there; with moveSpeed 15 a
	/// score of 500 gives 15 + 36 × 0.5 = 33.
	/// </summary>
	public void AddScore (int addscore)
	{
		if (TheGame.Instance.CurrentState == GameState.Playing) {
			AudioManager.Instance.PlaySound (addScoreSound);
			currentScore += addscore;
			scoreText.text = "" + currentScore;
			if (!isSpeedUping) {
				float percent=(float)currentScore/1000;
				percent=percent>1?1:percent;
				mSpeed = moveSpeed+36f*percent;
			}
		}
	}

	/// <summary>
	/// Runs only from Playing, so a second call after the state has moved to Pause does nothing.
	/// </summary>
	public void HandGameOver ()
	{
		if (TheGame.Instance.CurrentState == GameState.Playing) {
			AudioManager.Instance.PlaySound (gameOverSound);
			TheGame.Instance.CurrentState = GameState.Pause;
			// With a reward ad available, the continue panel opens with a 5-second countdown;
			// otherwise the game-over panel follows after 0.5 s.
			if (ADManager.HasRewardAD ()) {
				mLeftTime = 5;
				timeCountDownText.text="" + mLeftTime;
				Invoke ("ShowContinuePanel", 0.5f);
			} else {
				Invoke ("ShowGameOverPanel", 0.5f);
			}
		}
	}

	void ShowContinuePanel ()
	{
		gameContinuePanel.SetActive (true);
		// The pulse stops when the panel hides, so a later continue starts a single new one.
		Sequence mySequence = DOTween.Sequence ().SetLoops (-1).SetLink (gameContinuePanel, LinkBehaviour.KillOnDisable);
		mySequence.Append (continueBtnBg.DOScale (1.1f, 0.5f).SetEase (Ease.Linear));
		mySequence.Append (continueBtnBg.DOScale (1.0f, 0.5f).SetEase (Ease.Linear));
		InvokeRepeating ("CountDown", 1.0f, 1.0f);
	}

	/// <summary>
	/// Ticks once a second from 5; reaching 0, like a tap during Pause, cancels the countdown and
	/// shows the game-over panel 0.2 s later.
	/// </summary>
	void CountDown ()
	{
		mLeftTime--;
		if (mLeftTime > 0) {
			timeCountDownText.text="" + mLeftTime;
		} else {
			CancelCountDown ();
		}
	}

	void CancelCountDown ()
	{
		CancelInvoke ("CountDown");
			Invoke ("ShowGameOverPanel", 0.2f);
	}

	/// <summary>
	/// Destroys the obstacle that was hit and rebuilds a bare head at the saved contact point, then
	/// waits for a touch in WaitForContinue.
	/// </summary>
	void ContinueGame ()
	{
		if (TheGame.Instance.CurrentState != GameState.Playing) {
			gameContinuePanel.SetActive (false);
			if (mContactBlock) {
				Destroy (mContactBlock);
			}
			mSnakeBalls.Clear ();
			TheGame.Instance.CurrentBalls = 0;
			SetSnakeHead (CreateSnakeBall (mContactPosZ, mContactAngleZ));
			setCurrentBalls (TheGame.Instance.CurrentBalls);
			AddSnakeBallToLast (TheGame.Instance.CurrentBalls);
			TheGame.Instance.CurrentState = GameState.WaitForContinue;

		}
	}


	/// <summary>
	/// Stores the score in TheGame and reloads the scene in GameOver, so the panel itself is built
	/// by Awake through RestartGame; DOTween.Clear stops every running tween before the reload.
	/// </summary>
	void ShowGameOverPanel ()
	{
		TheGame.Instance.CurrentState = GameState.GameOver;
		DOTween.Clear ();
		System.GC.Collect ();
		Resources.UnloadUnusedAssets ();
		TheGame.Instance.CurrentScores = currentScore;
		SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex);
	}

	public void BackToStartScene ()
	{
		AudioManager.Instance.PlayClickSound ();
		DOTween.Clear ();
		System.GC.Collect ();
		SceneManager.LoadScene (SceneManager.GetActiveScene ().name);
	}

	/// <summary>
	/// Fills the game-over panel from the values kept in TheGame across the reload, saves and posts
	/// a new best score, and returns to WaitForStart after 0.2 s.
	/// </summary>
	public void RestartGame ()
	{
		TheGame.Instance.CurrentState = GameState.Pause;
		gameStartPanel.SetActive (false);
		scoreText.gameObject.SetActive (false);
		gameContinuePanel.SetActive (false);
		gameOverPanel.SetActive (true);
		gameOverScoreText.text = "" + TheGame.Instance.CurrentScores;

		int bestScore = GamePlayerPrefs.GetInt ("KEY_BEST_SCORE");
		bestScoreText.text="" + bestScore;
		if (TheGame.Instance.CurrentScores > bestScore) {
			GamePlayerPrefs.SetInt ("KEY_BEST_SCORE", TheGame.Instance.CurrentScores);
			CrossPlatform.Instance.PostScore (TheGame.Instance.CurrentScores, "YOUR_LEADERBOARD_ID");
		}

		levelProgress.SetActive (true);
		levelProgressText.gameObject.SetActive (true);
		int startlevel=TheGame.Instance.CurrentLevel;
		startlevelText.text=""+startlevel;
		endlevelText.text=""+(startlevel+1);	
		slider.value = TheGame.Instance.CurrentProgess;
		levelProgressText.text=TheGame.Instance.CurrentProgess.ToString("0%");
		ADManager.showBannerAD (true);
		ADManager.ShowScreenAD ();
		Invoke ("ResetState", 0.2f);
	}

	void ResetState ()
	{
		TheGame.Instance.CurrentState = GameState.WaitForStart;
	}

	/// <summary>
	/// Stopping the countdown keeps it from reaching the game-over panel while the ad plays.
	/// </summary>
	public void WatchVideoContinueGame ()
	{
		AudioManager.Instance.PlayClickSound ();
		ADManager.ShowRewardAD ();
		CancelInvoke ("CountDown");
	}

	/// <summary>
	/// Continues only if the continue panel is still open when the reward callback arrives.
	/// </summary>
	void OnVideoWatched ()
	{
		if (gameContinuePanel.activeSelf) {
			Invoke ("ContinueGame", 0.1f);
		}
	}

	public void OnWaitingTaskFinished(){
		StartCoroutine (watchViedoContinueFailed ());
	}

	/// <summary>
	/// Half a second after the waiting task ends, a state still at Pause means no continue
	/// happened, so the run ends; WaitForContinue is switched straight to Playing.
	/// </summary>
	IEnumerator watchViedoContinueFailed(){
		yield return new WaitForSeconds (0.5f);
		if (TheGame.Instance.CurrentState == GameState.Pause) {
			ShowGameOverPanel ();
		} else if (TheGame.Instance.CurrentState == GameState.WaitForContinue) {
			TheGame.Instance.CurrentState = GameState.Playing;
		}
	}
	public GameObject getSnakehead(){
		return mSnakehead;
	}
}
