/*
 * Feeds the pooled scroll list with DataManager's ranks list in Awake.
 */
using UnityEngine;
using SimpleJSON;
using DTT.ScrollRectExtensions;

public class UIRanking : PooledScrollRect<JSONObject, UIRankingItem> {
	
	void Awake () {
		_scrollListData = DataManager.instance.ranks;
	}
}
