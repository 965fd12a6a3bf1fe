/*
 * Xunit tests for the start screen. One test signs in and checks that Start turns on, that last
 * week's leader appears in the Today panel with a crown, and that the panel fades in. The other
 * starts with the server down and checks for the network error with Start still off.
 */
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SignInTests
{
    [Fact]
    public void SignsIn_TurnsStartOn_AndFadesInLastWeeksFirst()
    {
        var star = Game.User("Star", "US");
        star["equip"]["Dog"]["face"] = "Face03";
        star["equip"]["Dog"]["hat"] = "HatA";
        var users = new JsonObject { ["star"] = star, ["bob"] = Game.User("Bob") };
        // Star has 120 and Bob has 40 for last week, so Star is the one shown as Today, wearing
        // Crown 1 on top of her own items.
        using var game = new Game(Game.State(users, lastWeek: new JsonObject { ["bob"] = 40, ["star"] = 120 }));
        game.Do("wait 0.5");
        Assert.Contains("signed in as device-1", game.log.ToString());
        Assert.True(game.Get<Button>("Start").interactable);
        Assert.Equal("Star", game.Text("TodayNick"));
        Assert.Equal("DogA(Clone) Face03(Clone) HatA(Clone) Crown 1(Clone)", Game.Look(Game.Avatar("Today")));
        // At 0.5 seconds the panel is only partly visible. One more second makes it fully opaque.
        Assert.InRange(game.Get<Image>("TodayPanel").color.a, 0.01f, 0.99f);
        game.Do("wait 1");
        Assert.Equal(1, game.Get<Image>("TodayPanel").color.a);
    }

    [Fact]
    public void ServerDown_ShowsNetworkError_AndKeepsStartOff()
    {
        // With no server, sign-in cannot finish, so Start must stay off.
        using var game = new Game(serverUp: false);
        game.Do("wait 1");
        Assert.NotNull(GameObject.Find("NetworkError(Clone)"));
        Assert.False(game.Get<Button>("Start").interactable);
    }
}
