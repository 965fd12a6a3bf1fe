using SimpleJSON;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scissors-rock-paper round: the player on StartPosition against last week's featured player, who
/// stands on this object facing them.
/// </summary>
public class UIGamePool : MonoBehaviour
{
	public static UIGamePool instance = null;

	public bool isFinish = false;

	static readonly string[] srps = { "Scissors", "Rock", "Paper" };

	GameObject me;
	GameObject enemy;
	GameObject myPick;
	GameObject enemyPick;

	void Start()
	{
		instance = this;

		me = CharAttach.LoadUnit(null, DataManager.instance.avatar, DataManager.instance.equips(DataManager.instance.avatar, "skin"));
		CharAttach.ChangeFace(me, DataManager.instance.equips(DataManager.instance.avatar, "face"));
		CharAttach.Equip(me);
		CharAttach.Crown(me, DataManager.instance.prevRank);
		me.transform.parent = StartPosition.instance.transform;
		me.transform.localPosition = Vector3.zero;

		JSONObject today = DataManager.instance.today;
		if(today != null)
		{
			string avatar = today["main"]["avatar"].Value;
			enemy = CharAttach.LoadUnit(transform, avatar, today["equip"][avatar]["skin"].Value);
			CharAttach.ChangeFace(enemy, today["equip"][avatar]["face"].Value);
			CharAttach.Equip(enemy, today);
			CharAttach.Crown(enemy, today["ranking"].AsInt);
		}

		isFinish = true;
	}

	/// <summary>
	/// Scissors beat paper, paper beats rock, rock beats scissors.
	/// </summary>
	public static bool Beats(string srp, string other)
	{
		return (srp == "Scissors" && other == "Paper") || (srp == "Paper" && other == "Rock") || (srp == "Rock" && other == "Scissors");
	}

	/// <summary>
	/// The opponent picks at random; a draw waits for another pick, a win or a loss is sent and the
	/// main screen comes back.
	/// </summary>
	public void Action(string srp)
	{
		string enemySrp = srps[Random.RandomRange(0, srps.Length)];

		if(myPick)
		{
			Destroy(myPick);
		}
		myPick = CharAttach.AttachEmoji(me, srp);
		if(enemy)
		{
			if(enemyPick)
			{
				Destroy(enemyPick);
			}
			enemyPick = CharAttach.AttachEmoji(enemy, enemySrp);
		}

		if(srp == enemySrp)
		{
			return;
		}

		bool win = Beats(srp, enemySrp);

		JSONObject send = new JSONObject();
		send["id"] = "game";
		send["command"] = "battle";
		send["gold"] = "0";
		send["point"].AsInt = win && DataManager.instance.todayPoint(10) ? 10 : 0;
		send["win"].AsBool = win;

		DataManager.instance.Send(send, delegate(JSONNode recv) {
			DataManager.instance.UpdateLocalData(recv["result"].AsObject);
			SceneManager.LoadScene("01. Main");
		});
	}
}
