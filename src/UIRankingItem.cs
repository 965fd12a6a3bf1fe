/*
 * Fills one pooled ranking row from entry placement of the shared list: nick, a 1-based rank, the
 * score, and a flag sprite loaded from Resources/Flags by nation code.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using System.Collections.Generic;
using DTT.ScrollRectExtensions;

public class UIRankingItem : PooledScrollRectElement<JSONObject> {

	public Image nation;
	public Text nick;
	public Text ranking;
	public Text score;

	public override void Setup (int placement, List<JSONObject> allData) {
		nick.text = allData [placement] ["nick"].Value;
		ranking.text = string.Format("{0}", placement+1);
		score.text = allData [placement] ["score"].Value;
		nation.sprite = Resources.Load ("Flags/" + allData[placement]["nation"].Value, typeof(Sprite)) as Sprite;
	}
}
