/*
 * Shows or hides the check mark image that marks this character as selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISelectChar : MonoBehaviour {

	public Image check;

	// Use this for initialization
	void Start () {
	
	}
	
	public void Select() {
		check.gameObject.SetActive (true);
	}

	public void UnSelect() {
		check.gameObject.SetActive (false);
	}
}
