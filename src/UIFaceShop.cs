/*
 * Labels each child button of a face shop with 500, "own" or "wear" for the current avatar's face
 * slot. A click stores the face name in UIShop and previews it. It also equips the face right away
 * if it is already owned.
 */
using UnityEngine;
using UnityEngine.UI;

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
		Sprite itemSprite = bt.transform.GetChild (0).GetComponent<Image> ().sprite;
		value.text = "500";
		if (DataManager.instance.haveItem (itemSprite.name)) {
			value.text = "own";
		}

		if (DataManager.instance.isEquip (DataManager.instance.avatar, "face", itemSprite.name)) {
			value.text = "wear";
		}

		// Existing listeners are cleared first so calling SetData again does not add a second
		// handler per button.
		bt.onClick.RemoveAllListeners ();
		bt.onClick.AddListener (delegate() {
			UIShop.instance.faceResName = itemSprite.name;
			UIShop.instance.SetBuyButton (UIShop.instance.faceResName, value.text);
			UIShop.instance.ChangeFace (itemSprite.name);
			UIShop.instance.itemName = itemSprite.name;
			UIShop.instance.itemSelectText = value;

			if(DataManager.instance.haveItem(itemSprite.name)) {
				UIShop.instance.Equip(itemSprite.name);
			}
		});
	}
}
