/*
 * End-of-game popup that counts the gold text up from 0 to Jump's gamePoint over half a second.
 * Exit reports the game to the server as a loss with the points. After the reply it closes and
 * loads the main scene. Restart shows a rewarded video if one is ready and closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SimpleJSON;
using Ricimi;
using UnityEngine.Advertisements;

public class UIJumpEndPopup : MonoBehaviour {
	public Text goldText;
	public Button okButton;
	public Button cancelButton;

	// Use this for initialization
	void Start () {
		// Exit and Restart disable both buttons, so each start turns them back on.
		okButton.interactable = true;
		cancelButton.interactable = true;
		goldText.text = "0";

		int currentValue = 0;
		DOTween.To (delegate (float x) { 
			currentValue = (int)x;
			goldText.text = currentValue.ToString();
		}, currentValue, Jump.instance.gamePoint, 0.5f);
	}

	public void Exit() {
		okButton.interactable = false;
		cancelButton.interactable = false;

		JSONObject send = new JSONObject ();
		send ["id"] = "game";
		send ["command"] = "battle";
		send ["gold"] = "0";
		// The point total goes out as a number, while gold is sent as the string "0" and win as
		// false.
		send ["point"].AsInt = Jump.instance.gamePoint;
		send ["win"].AsBool = false;

		DataManager.instance.Send (send, delegate (JSONNode recv) {
			DataManager.instance.UpdateLocalData(recv["result"].AsObject);
			GetComponent<Popup>().Close();
			GetComponent<UIChangeScene>().sceneName = "01. Main";
			GetComponent<UIChangeScene> ().LoadScene ();
		});
	}

	public void Restart() {
		okButton.interactable = false;
		cancelButton.interactable = false;

		// When no ad is ready nothing is shown and both buttons come back on.
		if (Advertisement.IsReady ("rewardedVideo")) {
			ShowOptions option = new ShowOptions ();
			option.resultCallback = Jump.HandleShowResult;
			Advertisement.Show ("rewardedVideo", option);
			GetComponent<Popup>().Close();
		} else {
			okButton.interactable = true;
			cancelButton.interactable = true;
		}
	}
}
