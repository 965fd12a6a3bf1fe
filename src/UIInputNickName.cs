/*
 * Lets the player choose a nickname. The send button is enabled only while the field has text;
 * sending locks both controls, and the reply closes the popup, starts Main's loading and saves the
 * nickname locally.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using Ricimi;

using SimpleJSON;

public class UIInputNickName : MonoBehaviour {

	public InputField input;
	public Button button;

	void Start () {
		button.interactable = false;
		input.onValueChanged.AddListener((text)=>{
			// Reset on every edit, so clearing the field disables the button again.
			button.interactable = input.text.Length != 0;
		});
	}

	public void SendNickName()
	{
		input.interactable = false;
		button.interactable = false;

		JSONObject message = new JSONObject();
		message["id"]  = "user";
		message["command"] = "nick";
		message["nick"] = input.text;
		// The reply's content is not checked; any answer that arrives counts as accepted.
		DataManager.instance.Send(message,(JSONNode recv)=>{
			GetComponent<Popup>().Close();
			Main.instance.Loading();
			DataManager.instance.nick = input.text;
		});
	}
}
