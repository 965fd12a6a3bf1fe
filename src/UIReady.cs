/*
 * Runs a "ready, go" text cue at the start of a game. The text fades in, waits until UIGamePool
 * exists and reports it is finished, then shrinks to nothing, changes to "GO", grows to double
 * size and fades away.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using Ricimi;

public class UIReady : MonoBehaviour {

	Text ready;

	IEnumerator Start()
	{
		ready = GetComponent<Text>();
		ready.DOFade(1,0.2f);

		// Waiting for the pool instance first avoids reading isFinish before it exists.
		yield return new WaitUntil(()=> UIGamePool.instance != null);
		yield return new WaitUntil(()=> UIGamePool.instance.isFinish == true);

		ready.rectTransform.DOScale(Vector3.zero, 0.1f).OnComplete(()=>{
			ready.text = "GO";
			ready.rectTransform.DOScale(Vector3.one * 2, 0.3f).OnComplete(()=>{
				ready.DOFade(0,0.3f);
			});
			
		});
	}


}
