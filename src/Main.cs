/*
 * Runs the main menu. On start it creates a DataManager if none exists and waits until it is
 * registered and logged in. It then opens this object's popup when the nickname is empty, or
 * builds the avatar model under unitPosition. Left and Right move one step through the avatars
 * list and send the choice through Select. The reply rebuilds the model, and both arrow buttons
 * stay disabled until it arrives. SingleGame loads the single scene. BattleGame opens the battle
 * popup and sets the battle scene without loading it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using SimpleJSON;
using Ricimi;

public class Main : MonoBehaviour {
	
	public GameObject unitPosition;
	
	GameObject me;

	public static Main instance = null;

	public Button leftButton;
	public Button rightButton;

	public PopupOpener battleButton;

	IEnumerator Start () {
		Application.runInBackground = false;

		instance = this;

		// The first wait below ends only once DataManager.instance is set, so a manager object
		// must exist first.
		if (DataManager.instance == null) {
			new GameObject ("DataManager", typeof(DataManager));
		}

		yield return new WaitUntil (() => {
			return DataManager.instance;
		});

		yield return new WaitUntil (() => {
			return DataManager.instance.isLogin;
		});

		if (string.IsNullOrEmpty (DataManager.instance.nick)) {
			GetComponent<PopupOpener> ().OpenPopup ();
		} else {
			Loading ();
		}
	}

	public void Loading() {
		// Destroy takes effect at the end of the frame, so the old model is detached at once to
		// keep it from sitting under unitPosition beside the new one.
		if (me != null) {
			Destroy (me);
			unitPosition.transform.DetachChildren ();
		}

		me = CharAttach.LoadUnit(null, DataManager.instance.avatar, DataManager.instance.equips (DataManager.instance.avatar, "skin"));
		CharAttach.ChangeFace (me, DataManager.instance.equips (DataManager.instance.avatar, "face"));
		CharAttach.Equip (me);
		CharAttach.Crown (me, DataManager.instance.prevRank);
		me.transform.parent = unitPosition.transform;
		me.transform.localPosition = Vector3.zero;
		me.transform.localRotation = Quaternion.identity;
		me.transform.localScale = Vector3.one;
	}

	public void Left() {
		int index = GetIndex ();

		// Index 0 is the first avatar, so there is nothing further left.
		if (index == 0) {
			return;
		}

		leftButton.interactable = false;
		rightButton.interactable = false;

		Select (DataManager.instance.avatars [index - 1].Value);
	}

	int GetIndex() {
		for (int i = 0; i < DataManager.instance.avatars.Count; i++) {
			Debug.Log (DataManager.instance.avatars [i].Value);
			if (DataManager.instance.avatar == DataManager.instance.avatars [i].Value) {
				return i;
			}
		}

		// An avatar not found in the list is treated as the first one.
		return 0;
	}

	public void Right() {
		int index = GetIndex ();

		// Index 2 is treated as the last avatar, so Right does nothing there.
		if (index == 2) {
			return;
		}

		leftButton.interactable = false;
		rightButton.interactable = false;

		Select (DataManager.instance.avatars [index+1].Value);
	}

	public void Select(string kind) {
		JSONObject send = new JSONObject ();
		send ["id"] = "user";
		send ["command"] = "avatar";
		send ["avatar"] = kind;

		DataManager.instance.Send (send, delegate(JSONNode recv) {
			DataManager.instance.UpdateLocalData (recv ["result"].AsObject);
			Loading();

			leftButton.interactable = true;
			rightButton.interactable = true;
		});
	}

	public void SingleGame() {
		GetComponent<UIChangeScene> ().sceneName = "02. Single";
		GetComponent<UIChangeScene> ().LoadScene ();
	}

	public void BattleGame() {
		battleButton.OpenPopup ();
		GetComponent<UIChangeScene> ().sceneName = "03. Battle";
	}
}
