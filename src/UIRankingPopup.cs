/*
 * Builds the weekly ranking popup. Start requests last week's list only when its cache is null,
 * and this week's top list every time. The server returns each list flat as account, score pairs.
 * Each account's user record is then fetched and the score is attached to it. This week's records
 * are also cached in PlayerPrefs under the account. Once maxSize records have arrived, the list is
 * sorted by descending score, set as DataManager.ranks, and the list view and exit button are
 * enabled.
 */
using UnityEngine;
using SimpleJSON;
using UnityEngine.UI;
using System.Collections.Generic;
using DTT.ScrollRectExtensions;

public class UIRankingPopup : MonoBehaviour {

	public Text ranking;
	public Text score;
	public Text nick;
	public GameObject rankingList;
	public GameObject prevRankingList;
	public Button exit;

	public static UIRankingPopup instance = null;

	private int maxSize;

	// Use this for initialization
	void Start () {
		instance = this;

		exit.interactable = false;

		// The empty list is assigned before the request, so later openings skip this fetch even
		// while it is still pending.
		if (DataManager.instance.prevWeekRankList == null) {
			DataManager.instance.prevWeekRankList = new List<JSONObject> ();

			JSONObject send = new JSONObject ();
			send ["id"] = "rank";
			send ["command"] = "prev";
			DataManager.instance.Send (send, delegate(JSONNode recv) {
				if (recv ["result"] ["list"] == null) {
					return;
				}

				Debug.Log (recv.ToString ());
				JSONArray list = recv ["result"] ["list"].AsArray;
				if (list.Count == 0) {
					return;
				}

				// Entries alternate account and score, so the step is 2; [a, 10, b, 7] gives two
				// lookups.
				for (int i = 0; i < list.Count; i += 2) {
					RequestPrevWeekUser (list [i], int.Parse(list [i + 1]));
				}
			});
		}

		DataManager.instance.thisWeekRankList = new List<JSONObject> ();

		JSONObject send2 = new JSONObject ();
		send2 ["id"] = "rank";
		send2 ["command"] = "list";
		send2 ["start"].AsInt = 0;
		send2 ["count"].AsInt = 99;
		DataManager.instance.Send (send2, delegate(JSONNode recv) {
			JSONArray list = recv ["result"] ["list"].AsArray;
			if (list.Count == 0) {
				exit.interactable = true;
				DataManager.instance.ranks = DataManager.instance.thisWeekRankList;
				rankingList.SetActive (true);
			} else {
				// Half the array length is the number of users to wait for before the list is
				// published.
				maxSize = list.Count / 2;
				for (int i = 0; i < list.Count; i += 2) {
					RequestUser (list [i], int.Parse(list [i + 1]));
				}
			}
		});

		MyRanking ();
	}

	void OnDestroy () {
		instance = null;
	}

	void RequestPrevWeekUser (string account, int score) {
		JSONObject send = new JSONObject ();
		send ["id"] = "user";
		send ["command"] = "get";
		send ["account"] = account;

		StartCoroutine(DataManager.instance.SendAndRecv (send, delegate(JSONNode recv) {
			JSONObject item = recv ["result"].AsObject;
			item ["score"].AsInt = score;
			DataManager.instance.prevWeekRankList.Add (item);
			// Re-sorted after every arrival so the list stays in descending score order.
			DataManager.instance.prevWeekRankList.Sort (delegate(JSONObject x, JSONObject y) {
				return x ["score"].AsInt > y ["score"].AsInt ? -1 : 1;
			});
		}));
	}

	void RequestUser (string account, int score) {
		// A cached record skips the server request, but its score still comes from the fresh
		// ranking.
		string text = PlayerPrefs.GetString (account, string.Empty);
		if (text == string.Empty) {

			JSONObject send = new JSONObject ();
			send ["id"] = "user";
			send ["command"] = "get";
			send ["account"] = account;

			StartCoroutine(DataManager.instance.SendAndRecv (send, delegate(JSONNode recv) {
				JSONObject item = recv ["result"].AsObject;
				PlayerPrefs.SetString (account, item.ToString());

				item ["score"].AsInt = score;
				DataManager.instance.thisWeekRankList.Add (item);

				// Only the arrival that completes the set sorts and publishes the list.
				if (DataManager.instance.thisWeekRankList.Count == maxSize) {
					DataManager.instance.thisWeekRankList.Sort (delegate(JSONObject x, JSONObject y) {
						return x ["score"].AsInt > y ["score"].AsInt ? -1 : 1;
					});

					DataManager.instance.ranks = DataManager.instance.thisWeekRankList;
					exit.interactable = true;
					rankingList.SetActive (true);
				}
			}));
		} else {
			JSONObject item = SimpleJSON.JSONNode.Parse (text).AsObject;
			item ["score"].AsInt = score;
			DataManager.instance.thisWeekRankList.Add (item);
			if (DataManager.instance.thisWeekRankList.Count == maxSize) {
				DataManager.instance.thisWeekRankList.Sort (delegate(JSONObject x, JSONObject y) {
					return x ["score"].AsInt > y ["score"].AsInt ? -1 : 1;
				});

				DataManager.instance.ranks = DataManager.instance.thisWeekRankList;
				exit.interactable = true;
				rankingList.SetActive (true);
			}
		}
	}

	void MyRanking() {
		JSONObject send = new JSONObject ();
		send ["id"] = "rank";
		send ["command"] = "my";

		DataManager.instance.Send (send, delegate (JSONNode recv) {
			// A score of 0 shows "none"; otherwise the 0-based rank is shown 1-based, so 4 becomes
			// "5.".
			ranking.text = recv ["result"] ["score"].AsInt == 0 ? "none" : string.Format("{0}.", recv ["result"] ["rank"].AsInt + 1);
			score.text = recv ["result"] ["score"].Value;
			nick.text = DataManager.instance.nick;
		});
	}

	public void thisWeek () {
		// Switching tabs swaps DataManager.ranks, which the scroll list reads, and toggles the two
		// list objects.
		DataManager.instance.ranks = DataManager.instance.thisWeekRankList;
		rankingList.SetActive (true);
		prevRankingList.SetActive (false);
	}

	public void prevWeek() {
		DataManager.instance.ranks = DataManager.instance.prevWeekRankList;
		rankingList.SetActive (false);
		prevRankingList.SetActive (true);
	}
}
