/*
 * Handles the in-game choice buttons. When there is no StartPosition, the buttons stay disabled
 * until UIGamePool is finished; a click then goes to the pool, and with a StartPosition it goes to
 * the countdown instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UISelect : MonoBehaviour
{
	IEnumerator Start()
	{
		// Waits one frame so other objects can set their instances before StartPosition is
		// checked.
		yield return null;
		if(StartPosition.instance == null)
		{
			Button[] buttons = GetComponentsInChildren<Button>();
			for(int i = 0; i < buttons.Length; i++)
			{
				buttons[i].interactable = false;
			}

			yield return new WaitUntil(()=> UIGamePool.instance != null);
			yield return new WaitUntil(()=> UIGamePool.instance.isFinish == true);

			for(int i = 0; i < buttons.Length; i++)
			{
				buttons[i].interactable = true;
			}
		}
	}

	public void Click(string srp)
	{
		if(StartPosition.instance == null)
		{
			UIGamePool.instance.Action(srp);
		}
		else
		{
			// Runs as a coroutine on this object, so it stops if this object is destroyed.
			StartCoroutine(UICountDown.instance.Click(srp));
		}
	}
}
