/*
 * Labels every child button of an accessory shop with a price, "own" or "wear", and wires each to
 * preview its item on UIShop's model. A click equips the item at once if it is already owned.
 * SetData is public and can run again to refresh the labels.
 */
using UnityEngine;
using UnityEngine.UI;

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

	void ChangeAcc(Button bt) {
		// The item id is the sprite name of the button's first child, used for the ownership, kind
		// and equip checks.
		Sprite itemSprite = bt.transform.GetChild (0).GetComponent<Image> ().sprite;
		Text value = bt.transform.Find ("Value").GetComponent<Text> ();
		value.text = "1500";
		// The checks run in order, so "wear" overrides "own", which overrides the price.
		if (DataManager.instance.haveItem (itemSprite.name)) {
			value.text = "own";
		}

		string kind = CharAttach.getAccKind (itemSprite.name);

		if (DataManager.instance.isEquip(DataManager.instance.avatar, kind, itemSprite.name)) {
			value.text = "wear";
		}

		// Old listeners are removed so repeated SetData calls do not stack handlers.
		bt.onClick.RemoveAllListeners ();
		bt.onClick.AddListener (delegate() {
			UIShop.instance.SetBuyButton (itemSprite.name, value.text);
			UIShop.instance.itemName = itemSprite.name;
			CharAttach.Attach (UIShop.instance.model.transform.GetChild (0).gameObject, itemSprite.name);
			UIShop.instance.itemSelectText = value;
			UIShop.instance.itemKind = kind;

			if(DataManager.instance.haveItem(itemSprite.name)) {
				UIShop.instance.Equip(itemSprite.name);
			}
		});
	}
}
