/*
 * Opens each popup of the main screen, reached by Main through the intro, and checks its contents
 * and effects. These cover ranking lists and my place, buying a battle item, the profile picture,
 * sound settings kept in PlayerPrefs, and the ad banner seen through Game's captured log.
 */
using System.Linq;
using System.Text.Json.Nodes;
using Ricimi;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PopupTests
{
    static Game Main(string state = null)
    {
        var game = new Game(state);
        game.Do("wait 1", "click Start", "wait 1");
        return game;
    }

    /// <summary>
    /// One string per row, as "rank nick score nation", where the nation is the image's sprite
    /// name, e.g. "1 Benji 40 JP".
    /// </summary>
    static string[] Rows(string list) => GameObject.Find(list).GetComponentsInChildren<UIRankingItem>()
        .Select(i => $"{i.ranking.text} {i.nick.text} {i.score.text} {i.nation.sprite.name}").ToArray();

    [Fact]
    public void Ranking_ListsPlayersHighestFirst_MyPlace_LastWeek_AndCachedProfiles()
    {
        var users = new JsonObject { ["device-1"] = Game.User("Me"), ["a"] = Game.User("Ann", "US"), ["b"] = Game.User("Ben", "JP"), ["c"] = Game.User("Cid", "FR") };
        using var game = Main(Game.State(users, new JsonObject { ["a"] = 10, ["device-1"] = 25, ["b"] = 40 }, new JsonObject { ["c"] = 5, ["a"] = 70 }));
        // A profile cached under b's account is shown instead of the server's, so Ben appears as
        // Benji. a, with none cached, is fetched and stored, as checked below.
        PlayerPrefs.SetString("b", "{\"nick\":\"Benji\",\"nation\":\"JP\"}");
        game.Do("click Ranking", "wait 0.1");
        Assert.True(game.Get<Button>("Exit").interactable);
        Assert.Equal(new[] { "1 Benji 40 JP", "2 Me 25 KR", "3 Ann 10 US" }, Rows("ThisWeekList"));
        Assert.Contains("\"Ann\"", PlayerPrefs.GetString("a"));
        // The server gives my place 0-based (1 here), and the popup shows it plus one, followed by
        // a dot.
        Assert.Equal("2.", game.Text("MyRank"));
        Assert.Equal("25", game.Text("MyScore"));
        game.Do("click LastWeek");
        Assert.Null(GameObject.Find("ThisWeekList"));
        Assert.Equal(new[] { "1 Ann 70 US", "2 Cid 5 FR" }, Rows("LastWeekList"));
        game.Do("click ThisWeek");
        Assert.Equal(3, Rows("ThisWeekList").Length);
    }

    [Fact]
    public void Ranking_WithNobodyRanked_IsEmpty_AndExitTurnsOn()
    {
        using var game = Main();
        game.Do("click Ranking", "wait 0.1");
        Assert.True(game.Get<Button>("Exit").interactable);
        Assert.Empty(Rows("ThisWeekList"));
        // The server answers rank -1 when the account has no score this week, and the popup shows
        // "none".
        Assert.Equal("none", game.Text("MyRank"));
    }

    [Fact]
    public void StartBattle_BuysAnItemFor300Gold_OnlyWithoutOne_ThenStarts()
    {
        using var game = Main();
        game.Do("click Battle");
        // This popup formats gold with a thousands separator, while the profile shows the same
        // 3000 without one.
        Assert.Equal("3,000", game.Text("Gold"));
        Assert.Equal("0", game.Text("Items"));
        game.Do("click Buy", "wait 0.2");
        // After 0.2 s the gold has not changed yet. By 0.6 s it has dropped by the item's 300.
        Assert.NotEqual("2,700", game.Text("Gold"));
        game.Do("wait 0.4");
        Assert.Equal("2,700", game.Text("Gold"));
        Assert.Equal("1", game.Text("Items"));
        Assert.False(game.Get<Button>("Buy").interactable);
        game.Do("click Close", "click Battle");
        // Reopened while an item is held, Buy stays off.
        Assert.False(game.Get<Button>("Buy").interactable);
        game.Do("click Start", "wait 0.1");
        Assert.NotNull(GameObject.Find("StartPosition"));
    }

    [Fact]
    public void Profile_ShowsThePlayer_AndAChosenPicture()
    {
        var me = Game.User("Me");
        me["record"]["win"] = 12;
        me["record"]["lose"] = 3;
        using var game = Main(Game.State(new JsonObject { ["device-1"] = me }));
        game.Do("click Profile");
        // Win and lose are padded to three digits: 12 and 3 give 012 and 003.
        Assert.Equal(new[] { "3000", "Me", "device-1", "WIN : 012  /  LOSE: 003" }, new[] { "Gold", "Nick", "DeviceId", "Record" }.Select(game.Text));
        Assert.Equal("Picture0", game.Get<Image>("Picture").sprite.name);
        // Picking 2 in the picture list shows Picture2, and the list is gone after the wait.
        game.Do("click Picture", "click 2", "wait 0.6");
        Assert.Equal("Picture2", game.Get<Image>("Picture").sprite.name);
        Assert.Null(GameObject.Find("Pictures"));
    }

    [Fact]
    public void Setting_StartsFromPrefs_SavesChanges_FadesTheMusic_AndSetsTheSound()
    {
        using var game = Main();
        PlayerPrefs.SetInt("music_on", 1);
        game.Do("click Setting");
        Assert.Equal(1, game.Get<Slider>("Music").value);
        Assert.Equal(0, game.Get<Slider>("Sound").value);
        game.Do("slide Music 0", "slide Sound 1", "wait 1");
        // The music volume fades to 0 within the 1 s wait, and both switches are saved as 0 or 1
        // ints.
        Assert.Equal(0, BackgroundMusic.Instance.volume);
        Assert.Equal((0, 1), (PlayerPrefs.GetInt("music_on"), PlayerPrefs.GetInt("sound_on")));
        game.Do("slide Music 1", "slide Sound 0", "wait 1");
        Assert.Equal(1, BackgroundMusic.Instance.volume);
        Assert.Equal(0, AudioListener.volume);
    }

    [Fact]
    public void Banner_LoadsAtTheBottom_LivesAcrossScenes_AndHidesAndShows()
    {
        using var game = Main();
        // Banner lines arrive through Debug.Log in the log that Game captured.
        Assert.Contains("banner shown at Bottom", game.log.ToString());
        Assert.True(AdMobManager.instance && GameObject.Find("Main"));
        AdMobManager.instance.Hide();
        Assert.EndsWith("banner hidden\n", game.log.ToString());
        AdMobManager.instance.Show();
        Assert.EndsWith("banner shown at Bottom\n", game.log.ToString());
    }
}
