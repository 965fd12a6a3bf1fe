/*
 * Fades a UI object and all its Graphic children in when it appears, and out on request. Start
 * records each graphic's alpha, sets it to zero, waits for the end of the frame, then fades each
 * back to its recorded alpha after delayTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class UIFadeInOut : MonoBehaviour
{
	/// <summary>
	/// 페이드 인 아웃 시간
	/// </summary>
	public float fadeinTime = 2f;
	public float delayTime;

	IEnumerator Start()
	{
		Dictionary<Graphic, float> colors = new Dictionary<Graphic, float>();
		var uis = GetComponentsInChildren<Graphic>();

		//모든 자식 알파 0
		foreach(var ui in uis)
		{
			colors[ui] = ui.color.a;
			ui.DOFade(0, 0);
		}

		//자신도 알파값 0
		Graphic root = GetComponent<Graphic>();
		colors[root] = root.color.a;
		root.DOFade(0, 0);  

		yield return new WaitForEndOfFrame();

		//모든 자식들의 알파값을 원래 값으로 복귀
		foreach(var ui in uis)
		{
			// The fade in takes half of fadeinTime, so the default 2 gives one second.
			ui.DOFade(colors[ui], fadeinTime / 2).SetDelay(delayTime);
		}

		root.DOFade(colors[root], fadeinTime / 2).SetDelay(delayTime);
	}

	/// <summary>
	/// Fades every child graphic and this object's own graphic to fully clear over time seconds;
	/// nothing is disabled.
	/// </summary>
	public void FadeOut(float time)
	{
		var uis = GetComponentsInChildren<Graphic>();

		foreach(var ui in uis)
		{
			ui.DOFade(0, time);
		}

		GetComponent<Graphic>().DOFade(0,time);
	}

}
