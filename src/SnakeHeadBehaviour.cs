/*
 * Routes the head's trigger contacts to GameLogic by the other collider's tag, and only while the
 * state is Playing. Awake finds GameLogic by the object name "GameLogic" and hides the head's
 * CountText child.
 */
using UnityEngine;
using TMPro;

public class SnakeHeadBehaviour : MonoBehaviour
{
	private GameLogic mGamelogic;
	TextMeshPro mCountText;

	void Awake ()
	{
		mGamelogic = GameObject.Find ("GameLogic").GetComponent <GameLogic> ();
		Transform countText = transform.Find ("CountText");
		mCountText = countText.GetComponent<TextMeshPro> ();
		mCountText.gameObject.SetActive (false);
	}

	void Update ()
	{	
	
	}

	/// <summary>
	/// The tags are checked in order: Ball recolours the snake, MidPoint and Block go to the block
	/// handler as a perfect or normal hit, SpeedUp starts a boost, and LevelEndPoint finishes the
	/// level.
	/// </summary>
	void OnTriggerEnter (Collider other)
	{
		if (TheGame.Instance.CurrentState == GameState.Playing) {			
			if (other.gameObject.CompareTag ("Ball")) {
				mGamelogic.HandleCollectBall (other.gameObject);
			} else if(other.gameObject.CompareTag ("MidPoint")) {
				mGamelogic.HandleCollisionBlock (other.gameObject,true);
			}else if (other.gameObject.CompareTag ("Block")) {
				mGamelogic.HandleCollisionBlock (other.gameObject,false);
			} else if (other.gameObject.CompareTag ("SpeedUp")) {
				mGamelogic.HandleSpeedUp (other.gameObject);
			}else if (other.gameObject.CompareTag ("LevelEndPoint")) {
				mGamelogic.HandleLevelEnd (other.gameObject);
			}
		}
	}

	public void setBallCount (int count)
	{
	}

}
