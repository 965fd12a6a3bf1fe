/*
 * Keeps the player's account data from the game server and sends every request to it. Login first
 * looks up the device's country code with a web request, then sends a login message; a successful
 * reply replaces the local user data and triggers Ranking, whose reply sets isLogin. Send adds the
 * account to each message and SendAndRecv delivers the reply to a callback. The properties below
 * read and write only the local JSON copy, so changes reach the server only through separate
 * messages.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;

using UnityEngine.UI;
using UnityEngine.Networking;

using System.Collections.Generic;
using System.Security.Cryptography;
using System;

public class DataManager : MonoBehaviour
{
    public static DataManager instance = null;

    public List<JSONObject> ranks;
    public List<JSONObject> thisWeekRankList;
    public List<JSONObject> prevWeekRankList;
    public bool isLogin;
    public int myRanking;

    public GameObject networkError;

    private JSONObject data = new JSONObject();
    public JSONObject today = new JSONObject();

    private string myAccount = string.Empty;
    /// <summary>
    /// Requests are sent as GET, with the message JSON appended to this base after the message id.
    /// </summary>
    string URL = "http://game-server.example:9991/api/";
    void Start()
    {
        DontDestroyOnLoad(gameObject);

        // Needs an object named "Canvas" in the first scene; the error popup is parented there and
        // starts hidden.
        Canvas canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
        networkError = GameObject.Instantiate(Resources.Load("NetworkError")) as GameObject;
        networkError.transform.localScale = Vector3.one;
        networkError.transform.SetParent(canvas.transform, false);

        networkError.SetActive(false);

        instance = this;
    }

    public void Ranking()
    {
        JSONObject message = new JSONObject();
        message["id"] = "rank";
        message["command"] = "my";
        Send(message, (JSONNode recv) =>
        {
            myRanking = 0;
            if(recv["result"] != null)
            {
                // A score of 0 means unranked (0); otherwise the server rank is shifted by one, so
                // rank 0 shows as 1st.
                myRanking = recv["result"]["score"].AsInt == 0 ? 0 : recv["result"]["rank"].AsInt + 1;
            }
            // isLogin is set only here, after both the login and ranking replies have arrived.
            isLogin = true;
        });
    }

    public IEnumerator Login(string account)
    {        
        myAccount = account;
        WWW www = new WWW("https://api.myip.com");

        // Polls every 0.1 seconds until the lookup request finishes.
        while (www.isDone == false)
        {
            yield return new WaitForSeconds(0.1f);
        }

        JSONNode node = JSONNode.Parse(www.text);

        #region 아이디와 로그인
        JSONObject message = new JSONObject();
        message["id"] = "user";
        message["command"] = "login";
        // The lookup reply's "cc" field is sent as the player's nation.
        message["nation"] = node["cc"].Value;

        Send(message, (JSONNode recv) =>
        {
            Debug.Log(recv.ToString());

            // Any status other than "ok" leaves the old data in place and skips Ranking.
            if (recv["status"].Value != "ok")
            {
                return;
            }

            data = recv["result"]["user"].AsObject;
            today = recv["result"]["today"].AsObject;

            Ranking();
        });
        #endregion
    }

    public bool todayPoint(int point)
    {
        // Points are counted per calendar day under a key like 20240101 in PlayerPrefs, capped at
        // 300.
        int todayPoint = PlayerPrefs.GetInt(System.DateTime.Now.ToString("yyyyMMdd"), 0);

        if (todayPoint >= 300)
        {//이미 300포인트까지했으니까 셀 필요 없다
            return false;
        }
        else
        {
            // Clamped to the cap: with 280 stored and 50 earned, 300 is saved and true is
            // returned; the next call returns false.
            int uPoint = todayPoint + point;
            if (uPoint >= 300)
            {
                uPoint = 300;
            }
            PlayerPrefs.SetInt(System.DateTime.Now.ToString("yyyyMMdd"), uPoint);//일단 이건 사라지지 않게	

            return true;
        }
    }

    public void UpdateLocalData(JSONObject recvData)
    {
        data = recvData;
    }

    public void Send(JSONObject message, System.Action<JSONNode> recv)
    {
        // In the editor the device identifier stands in for the account, so testing needs no
        // login.
        message["account"] = (Application.isEditor ? SystemInfo.deviceUniqueIdentifier : myAccount);
        StartCoroutine(SendAndRecv(message, recv));
    }

    public IEnumerator SendAndRecv(JSONObject message, System.Action<JSONNode> recv)
    {
        WWW www = new WWW(URL + message["id"].Value + "/" + message.ToString());

        yield return www;

        // An empty reply shows the network error popup, and the callback is not called.
        if (string.IsNullOrEmpty(www.text))
        {
            networkError.SetActive(true);
            yield break;

        }
        recv(JSONNode.Parse(www.text));
    }

    public string equips(string unit, string kind)
    {
        return data["equip"][unit][kind].Value;
    }

    public bool haveItem(string itemName)
    {
        JSONArray inven = data["inventory"].AsArray;
        for (int i = 0; i < inven.Count; i++)
        {
            if (inven[i].Value == itemName) return true;
        }
        return false;
    }

    public bool isEquip(string unit, string kind, string itemName)
    {
        string equip = equips(unit, kind);

        // An unset slot gives no match.
        if (equip == null)
        {
            return false;
        }

        return (equip == itemName);
    }

    public bool hasAvatar(string avatarType)
    {
        for (int i = 0; i < avatars.Count; i++)
        {
            if (avatars[i].Value == avatarType)
            {
                return true;
            }
        }
        return false;
    }

    public JSONObject items(string unit)
    {
        return data["equip"][unit].AsObject;
    }

    public bool haveAttackItem()
    {
        return data["item"].AsInt >= 1;
    }

    //---------
    public string nick
    {
        get
        {
            return data["nick"].Value;
        }
        set
        {
            // Setters change only the local copy; nothing is sent to the server.
            data["nick"] = value;
        }
    }

    public int win
    {
        get
        {
            return data["record"]["win"].AsInt;
        }
        set
        {
            data["record"]["win"] = value;
        }
    }

    public int lose
    {
        get
        {
            return data["record"]["lose"].AsInt;
        }
        set
        {
            data["record"]["lose"] = value;
        }
    }

    public int profile
    {
        get
        {
            return data["profile"].AsInt;
        }
        set
        {
            data["profile"] = value;
        }
    }

    public int gold
    {
        get
        {
            return data["gold"].AsInt;
        }
        set
        {
            data["gold"] = value;
        }
    }

    public string avatar
    {
        get
        {
            return data["main"]["avatar"].Value;
        }
        set
        {
            data["main"]["avatar"] = value;
        }
    }

    public JSONArray avatars
    {
        get
        {
            return data["avatars"].AsArray;
        }
    }

    public int prevRank
    {
        get
        {
            // Last ranking as stored in the user data.
            return data["ranking"].AsInt;
        }
    }

    public int attackItemCount
    {
        get
        {
            return data["item"].AsInt;
        }
    }
}
