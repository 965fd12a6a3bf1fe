/*
 * Checks the main screen after Start. It covers the avatar built from the saved look with last
 * week's crown, the nickname popup shown to a new account, and the arrow buttons that change the
 * main avatar on the server.
 */
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainTests
{
    [Fact]
    public void Start_ShowsTheAvatar_WithItsLookAndLastWeeksCrown()
    {
        var me = Game.User("Me");
        me["equip"]["Dog"]["glasses"] = "GlassesA";
        var users = new JsonObject { ["device-1"] = me, ["x"] = Game.User("X") };
        // device-1's 20 is second to x's 50 last week, so the avatar wears Crown 2.
        using var game = new Game(Game.State(users, lastWeek: new JsonObject { ["x"] = 50, ["device-1"] = 20 }));
        game.Do("wait 1", "click Start", "wait 1");
        Assert.Null(GameObject.Find("NickPopup(Clone)"));
        Assert.Equal("DogA(Clone) Face01(Clone) GlassesA(Clone) Crown 2(Clone)", Game.Look(Game.Avatar("UnitPosition")));
    }

    [Fact]
    public void Nickname_OkOnlyWithText_SendsIt_AndTheNextRunSkipsThePopup()
    {
        // With no state, the server makes the account on login with an empty nick and Cat as main.
        // So the popup shows, and CatA is the avatar.
        using var game = new Game();
        game.Do("wait 1", "click Start", "wait 1");
        Assert.False(game.Get<Button>("OK").interactable);
        game.Do("type Input Alice");
        Assert.True(game.Get<Button>("OK").interactable);
        game.Do("type Input");
        Assert.False(game.Get<Button>("OK").interactable);
        game.Do("type Input Alice", "click OK");
        Assert.Null(GameObject.Find("NickPopup(Clone)"));
        Assert.Equal("CatA(Clone)", Game.Avatar("UnitPosition").name);
        Assert.Equal("Alice", (string)game.Saved["users"]["device-1"]["nick"]);
        // A new run against the same server and file, where the saved nick now skips the popup.
        game.Run();
        game.Do("wait 1", "click Start", "wait 1");
        Assert.Null(GameObject.Find("NickPopup(Clone)"));
        Assert.Equal("CatA(Clone)", Game.Avatar("UnitPosition").name);
    }

    [Fact]
    public void Arrows_SwitchAvatarsThroughTheServer_AndStopAtTheEnds()
    {
        using var game = new Game(Game.State(new JsonObject { ["device-1"] = Game.User("Me") }));
        game.Do("wait 1", "click Start", "wait 1");
        Button left = game.Get<Button>("Left"), right = game.Get<Button>("Right");
        // Invoked directly so the buttons can be checked before any wait.
        right.onClick.Invoke();
        Assert.False(left.interactable || right.interactable);
        game.Do("wait 0.1");
        Assert.True(left.interactable && right.interactable);
        // Avatars go Cat, Dog, Penguin. So Right from Dog gives Penguin, a further Right changes
        // nothing, and three Lefts end at Cat.
        Assert.Equal("PenguinA(Clone)", Game.Avatar("UnitPosition").name);
        Assert.Equal("Penguin", (string)game.Saved["users"]["device-1"]["main"]["avatar"]);
        game.Do("click Right");
        Assert.True(right.interactable);
        game.Do("click Left", "click Left", "click Left");
        Assert.True(left.interactable);
        Assert.Equal("CatA(Clone)", Game.Avatar("UnitPosition").name);
    }
}
