/*
 * Runs the title screen. On a device it sets a 720x1280 fullscreen resolution and activates Google
 * Play Games. It then signs in, keeping the start button disabled until DataManager reports a
 * login. The account id is the device identifier in the editor or the Play Games user id on a
 * device. After login, if DataManager has a "today" unit, it builds that unit's avatar, skin,
 * face, equipment, crown and nickname into the UI.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using Ricimi;
using SimpleJSON;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Intro : MonoBehaviour
{
    public AnimatedButton start;
    public GameObject today;
    public GameObject uiToday;
    public Text todayNick;

    void Start()
    {
        if (!Application.isEditor)
        {
            Screen.SetResolution(720, 1280, true);

            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.Activate();
        }

        start.interactable = false;
        SignIn();
    }

    IEnumerator Login(string account)
    {
        // Creates DataManager only when none exists; the wait below then holds until its instance
        // field is non-null.
        if (!DataManager.instance)
        {
            new GameObject("DataManager", typeof(DataManager));
        }

        yield return new WaitUntil(() => { return DataManager.instance; });

        StartCoroutine(DataManager.instance.Login(account));

        // DataManager's Login runs as its own coroutine, and this one resumes only once isLogin
        // becomes true.
        yield return new WaitUntil(() => { return DataManager.instance.isLogin; });

        start.interactable = true;
        CharAttach.init();

        JSONObject todayUnit = DataManager.instance.today;

        if (todayUnit != null)
        {
            uiToday.SetActive(true);

            string avatar = todayUnit["main"]["avatar"].Value;
            string skin = todayUnit["equip"][avatar]["skin"].Value;
            string face = todayUnit["equip"][avatar]["face"].Value;

            GameObject go = CharAttach.LoadUnit(today.transform, avatar, skin);
            CharAttach.ChangeFace(go, face);
            CharAttach.Equip(go, todayUnit);
            CharAttach.Crown(go, todayUnit["ranking"].AsInt);
            todayNick.text = todayUnit["nick"].Value;
        }
    }

    public void SignIn()
    {
        if (Application.isEditor)
        {
            StartCoroutine(Login(SystemInfo.deviceUniqueIdentifier));
        }
        else
        {
            PlayGamesPlatform.Instance.Authenticate((bool success) =>
            {
                Debug.Log(success);
                // A failed authentication starts no login, so the start button stays
                // non-interactable.
                if (success)
                {
                    StartCoroutine(Login(PlayGamesPlatform.Instance.localUser.id));
                }
                else
                {
                }
            });
        }
    }
}
