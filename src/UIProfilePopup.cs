/*
 * Shows the player's profile (nickname, device id, win and loss record, gold, avatar picture) from
 * DataManager, and lets the player pick a new avatar picture. The picker panel fades in, and each
 * of its buttons, when clicked, sets the profile index from the button's name and fades the panel
 * out.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class UIProfilePopup : MonoBehaviour {
	public static UIProfilePopup instance = null;

	public Text nick;
	public Text uuid;
	public Text recode;
	public Text gold;

	public Image avater;
	public GameObject selectAavatar;
	public Sprite[] allSprite;

	void Start () {
		instance = null;

		gold.text = DataManager.instance.gold.ToString();
		nick.text = DataManager.instance.nick;
		uuid.text = SystemInfo.deviceUniqueIdentifier;
		// Counts are padded to three digits: 7 wins and 12 losses show as "WIN : 007  /  LOSE:
		// 012".
		recode.text = string.Format("WIN : {0:000}  /  LOSE: {1:000}", DataManager.instance.win, DataManager.instance.lose);
		 
		// The profile number indexes allSprite, so it must be within the array's range.
		avater.sprite = allSprite[DataManager.instance.profile];
	}
	void OnDestroy()
	{
		instance = null;
	}

	public void OpenSelectAvatar()
	{
		selectAavatar.SetActive(true);
		var bs = selectAavatar.GetComponentsInChildren<Graphic>();
		for(int i = 0; i < bs.Length; i++)
		{
			// Every graphic is set clear first so that all of them fade in together from zero.
			bs[i].DOFade(0,0);

		}
		for(int i = 0; i < bs.Length; i++)
		{
			bs[i].DOFade(1,0.5f);
		}
		
		var buttons = selectAavatar.GetComponentsInChildren<Button>();
		foreach(var button in buttons)
		{
			SelectAvatar(button);
		}
	}

	void SelectAvatar(Button bt)
	{
		// Removing old listeners keeps reopening the picker from adding a second handler to each
		// button.
		bt.onClick.RemoveAllListeners();
		bt.onClick.AddListener(()=>{
			// Button names must be whole numbers that index allSprite.
			DataManager.instance.profile = int.Parse(bt.name);
			avater.sprite = allSprite[DataManager.instance.profile];

			var bs = selectAavatar.GetComponentsInChildren<Graphic>();

			for(int i = 1; i < bs.Length; i++)
			{
				bs[i].DOFade(0,0.5f);
			}
			// The panel is turned off only once the first graphic's fade-out completes.
			bs[0].DOFade(0,0.5f).OnComplete(()=>{
				selectAavatar.SetActive(false);
			});
		});
	}
}
