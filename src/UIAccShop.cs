using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Accessory shop list; each button's child sprite name is the item id.
/// </summary>
public class UIAccShop : MonoBehaviour {

	public static UIAccShop instance = null;

	// Use this for initialization
	void Start () {
		instance = this;
		SetData ();
	}

	void OnDestroy () {
		instance = null;
	}

	public void SetData() {
		Button[] buttons = GetComponentsInChildren<Button> ();

		foreach (Button bt in buttons) {
			ChangeAcc (bt);
		}
	}

	/// <summary>
	/// The label ends as price, "own" or "wear"; a worn item overrides owned.
	/// </summary>
	void ChangeAcc(Button bt) {
		Sprite itemName = bt.transform.GetChild (0).GetComponent<Image> ().sprite;
		Text value = bt.transform.Find ("Value").GetComponent<Text> ();
		value.text = "1500";
		if (DataManager.instance.haveItem (itemName.name)) {
			value.text = "own";
		}

		// The accessory kind comes from the item name and decides which slot isEquip checks.
		string kind = CharAttach.getAccKind (itemName.name);

		if (DataManager.instance.isEquip(DataManager.instance.avatar, kind, itemName.name)) {
			value.text = "wear";
		}

		// Old listeners are removed first so calling SetData again does not stack click handlers.
		bt.onClick.RemoveAllListeners ();
		bt.onClick.AddListener (delegate() {
			UIShop.instance.SetBuyButton (itemName.name, value.text);
			UIShop.instance.itemName = itemName.name;
			CharAttach.Attach (UIShop.instance.model.transform.GetChild (0).gameObject, itemName.name);
			UIShop.instance.itemSelectText = value;
			UIShop.instance.itemKind = kind;

			// Selecting an owned item equips it at once instead of offering a purchase.
			if(DataManager.instance.haveItem(itemName.name)) {
				UIShop.instance.Equip(itemName.name);
			}
		});
	}
}
