using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class RotateForevery : MonoBehaviour {

	[Header ("旋转角度")]
	public Vector3 angles;
	[Header ("旋转Angles度需要的时间")]
	public float speedTime;
	[Header ("延迟多少秒开始执行")]
	public float waitTime;

	IEnumerator Start () {
		// The wait staggers objects that share the same settings so they do not turn in step.
		yield return new WaitForSeconds(waitTime);
		Sequence mySequence = DOTween.Sequence ().SetLoops (-1, LoopType.Incremental);
		// Adding the angles relative to the current rotation on an endless incremental loop gives
		// a steady spin, with no snap back between loops.
		mySequence.Append (transform.DOLocalRotate (angles, speedTime, RotateMode.LocalAxisAdd).SetEase (Ease.Linear));
	}
}
