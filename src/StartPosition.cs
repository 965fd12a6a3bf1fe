using UnityEngine;

/// <summary>
/// Where the player's avatar stands in the battle.
/// </summary>
public class StartPosition : MonoBehaviour
{
	public static StartPosition instance = null;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		instance = null;
	}
}
