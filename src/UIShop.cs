using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

/// <summary>
/// Shop popup: previews the chosen item on the player's avatar, buys it and wears it.
/// </summary>
public class UIShop : MonoBehaviour {

	public static UIShop instance = null;

	public GameObject model;
	public Button buyButton;
	public UIFaceShop faceShop;

	public string itemName;
	public string itemKind;
	public string faceResName;
	public Text itemSelectText;

	void Start () {
		instance = this;
		buyButton.interactable = false;

		GameObject me = CharAttach.LoadUnit (model.transform, DataManager.instance.avatar, DataManager.instance.equips (DataManager.instance.avatar, "skin"));
		CharAttach.ChangeFace (me, DataManager.instance.equips (DataManager.instance.avatar, "face"));
		CharAttach.Equip (me);
		CharAttach.Crown (me, DataManager.instance.prevRank);
	}

	void OnDestroy () {
		instance = null;
	}

	/// <summary>
	/// Buying is offered only when the label is a price that the player's gold covers.
	/// </summary>
	public void SetBuyButton (string item, string label) {
		int price;
		buyButton.interactable = int.TryParse (label, out price) && DataManager.instance.gold >= price;
	}

	public void Buy () {
		buyButton.interactable = false;

		JSONObject send = new JSONObject ();
		send ["id"] = "user";
		send ["command"] = "buy";
		send ["item"] = itemName;
		send ["price"].AsInt = int.Parse (itemSelectText.text);
		DataManager.instance.Send (send, delegate(JSONNode recv) {
			DataManager.instance.UpdateLocalData (recv ["result"].AsObject);
			Equip (itemName);
		});
	}

	/// <summary>
	/// Wears the item on the current avatar, then refreshes both lists and the main screen's avatar.
	/// </summary>
	public void Equip (string item) {
		JSONObject send = new JSONObject ();
		send ["id"] = "user";
		send ["command"] = "equip";
		send ["avatar"] = DataManager.instance.avatar;
		send ["kind"] = item == faceResName ? "face" : itemKind;
		send ["item"] = item;
		DataManager.instance.Send (send, delegate(JSONNode recv) {
			DataManager.instance.UpdateLocalData (recv ["result"].AsObject);
			UIAccShop.instance.SetData ();
			faceShop.SetData ();
			Main.instance.Loading ();
		});
	}

	public void ChangeFace (string name) {
		CharAttach.ChangeFace (model.transform.GetChild (0).gameObject, name);
	}
}
