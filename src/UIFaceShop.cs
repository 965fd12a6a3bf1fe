using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Face shop list; works like the accessory shop but always uses the face slot.
/// </summary>
public class UIFaceShop : MonoBehaviour {

	// Use this for initialization
	void Start () {
		SetData ();
	}

	public void SetData() {
		Button[] buttons = GetComponentsInChildren<Button> ();

		foreach (Button bt in buttons) {
			ChangeFace (bt);
		}
	}

	void ChangeFace(Button bt) {
		Text value = bt.transform.Find ("Value").GetComponent<Text> ();
		Sprite itemName = bt.transform.GetChild (0).GetComponent<Image> ().sprite;
		value.text = "500";
		if (DataManager.instance.haveItem (itemName.name)) {
			value.text = "own";
		}

		if (DataManager.instance.isEquip (DataManager.instance.avatar, "face", itemName.name)) {
			value.text = "wear";
		}

		// Cleared first so repeated SetData calls leave one handler per button.
		bt.onClick.RemoveAllListeners ();
		bt.onClick.AddListener (delegate() {
			UIShop.instance.faceResName = itemName.name;
			UIShop.instance.SetBuyButton (UIShop.instance.faceResName, value.text);
			UIShop.instance.ChangeFace (itemName.name);
			UIShop.instance.itemName = itemName.name;
			UIShop.instance.itemSelectText = value;

			if(DataManager.instance.haveItem(itemName.name)) {
				UIShop.instance.Equip(itemName.name);
			}
		});
	}
}
