using System;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

public class BattleTests
{
    [Fact]
    public void ARound_CountsDown_GoesAgainOnADraw_AndSendsTheWin()
    {
        // Only star has a place last week (first, with 9), so the one avatar wearing Crown 1 is
        // star's.
        var users = new JsonObject { ["device-1"] = Game.User("Me"), ["star"] = Game.User("Star") };
        using var game = new Game(Game.State(users, lastWeek: new JsonObject { ["star"] = 9 }));
        game.Do("wait 1", "click Start", "wait 1", "click Battle", "click Start", "wait 0.1");
        Assert.Equal("READY", game.Text("Ready"));
        game.Do("wait 0.5");
        Assert.Equal("GO", game.Text("Ready"));
        // The seeded opponent picks Scissors in both rounds; the second click is ignored while counting.
        game.Do("click Scissors", "click Paper");
        Assert.Equal("3", game.Text("CountDown"));
        game.Do("wait 3");
        Assert.Equal("DogA(Clone) Face01(Clone) Scissors(Clone)", Game.Look(Game.Avatar("StartPosition")));
        Assert.Equal("DogA(Clone) Face01(Clone) Crown 1(Clone) Scissors(Clone)", Game.Look(Game.Avatar("GamePool")));
        game.Do("click Rock", "wait 3.1");
        Assert.NotNull(GameObject.Find("Main"));
        var saved = game.Saved;
        // The win adds 10 to this week's score, read back from the state file that the server
        // rewrites after each request.
        Assert.Equal(10, (int)saved["weeks"][GameServer.Server.Week(0)]["device-1"]);
        game.Do("click Profile");
        Assert.Equal("WIN : 001  /  LOSE: 000", game.Text("Record"));
    }

    [Fact]
    public void ScissorsBeatPaper_PaperBeatsRock_RockBeatsScissors()
    {
        string[] picks = { "Scissors", "Rock", "Paper" };
        // Pairs come in the order of picks, outer then inner, and each pick beats exactly one
        // other.
        Assert.Equal(new[] { "Scissors>Paper", "Rock>Scissors", "Paper>Rock" },
            picks.SelectMany(a => picks.Where(b => UIGamePool.Beats(a, b)).Select(b => a + ">" + b)));
    }

    [Fact]
    public void TodayPoint_AllowsPointsUntil300ADay()
    {
        EngineLoop.Reset();
        var data = new GameObject("DataManager", typeof(DataManager)).GetComponent<DataManager>();
        string today = DateTime.Now.ToString("yyyyMMdd");
        PlayerPrefs.SetInt(today, 285);
        // 285 + 10 = 295 is allowed. The second 10 is allowed too, but the stored total stops at
        // 300, not 305. With 300 reached, the third call is refused.
        Assert.True(data.todayPoint(10));
        Assert.True(data.todayPoint(10));
        Assert.Equal(300, PlayerPrefs.GetInt(today));
        Assert.False(data.todayPoint(10));
        EngineLoop.Reset();
    }
}
