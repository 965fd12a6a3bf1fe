using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts 3, 2, 1 before the round is played with the player's pick.
/// </summary>
public class UICountDown : MonoBehaviour
{
	public static UICountDown instance = null;

	public Text text;

	bool isCount = false;

	void Start()
	{
		instance = this;
	}

	void OnDestroy()
	{
		instance = null;
	}

	/// <summary>
	/// A click while the count runs is ignored.
	/// </summary>
	public IEnumerator Click(string srp)
	{
		if(isCount)
		{
			yield break;
		}

		isCount = true;
		for(int i = 3; i > 0; i--)
		{
			text.text = i.ToString();
			yield return new WaitForSeconds(1);
		}
		text.text = "";
		isCount = false;

		UIGamePool.instance.Action(srp);
	}
}
