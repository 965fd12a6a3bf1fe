/*
 * Popup before a battle that shows gold and attack items, sells an attack item, and starts the
 * battle scene. The buy button is enabled only with at least 300 gold and no item in hand. Buying
 * locks both buttons until the server replies; a reply with user data replaces the local data and
 * counts the shown gold down to the new amount.
 */
using UnityEngine;
using UnityEngine.UI;

using Ricimi;
using DG.Tweening;
using SimpleJSON;

public class UIStartGamePopup : MonoBehaviour
{
    public Button buyItem;
    public Button startButton;

    public Text coinText;
    public Text itemText;

    void Start()
    {
        buyItem.interactable = DataManager.instance.gold >= 300;
        if(DataManager.instance.attackItemCount > 0)
        {
            buyItem.interactable = false;
        }
        coinText.text = string.Format("{0:#,##0}", DataManager.instance.gold);
        itemText.text = DataManager.instance.attackItemCount.ToString();
    }

    public void BattleGame()
    {
        // The scene name is set before closing so the scene change uses the battle scene.
        GetComponent<UIChangeScene>().sceneName = "03. Battle";
        GetComponent<Popup>().Close();
        GetComponent<UIChangeScene>().LoadScene();
    }

    public void BuyItem()
    {
        buyItem.interactable = false;
        startButton.interactable = false;

        JSONObject message = new JSONObject();
        message["id"] = "user";
        message["command"] = "buyItem";
        // Gold before the purchase, the start value of the count-down.
        int currentValue = DataManager.instance.gold;
        DataManager.instance.Send(message, (JSONNode recv) =>
        {
            // A reply with no user data unlocks only the start button; buying stays disabled.
            if (recv["result"]["user"] == null)
            {
                startButton.interactable = true;
                return;
            }

            DataManager.instance.UpdateLocalData(recv["result"]["user"].AsObject);
            // The shown gold runs from the old to the new amount over 0.5 seconds, for example
            // 1,200 to 900, formatted with thousands separators.
            DOTween.To(x =>
            {
                currentValue = (int)x;
                coinText.text = string.Format("{0:#,##0}", currentValue);
            }, currentValue, DataManager.instance.gold, 0.5f);

            itemText.text = DataManager.instance.attackItemCount.ToString();
            buyItem.interactable = false;
            startButton.interactable = true;
        });
    }
}
