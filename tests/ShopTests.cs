/*
 * Xunit tests that drive the Game harness through the shop screen and check item labels, the Buy
 * button, the preview and main avatars, and the saved user. Shop stores one user under the key
 * "device-1", starts the game, then waits, clicks Start, waits and clicks Shop. The tests depend
 * on that sequence. Label reads the text of the "Value" child under the named item object.
 */
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    static Game Shop(JsonObject me)
    {
        var game = new Game(Game.State(new JsonObject { ["device-1"] = me }));
        game.Do("wait 1", "click Start", "wait 1", "click Shop");
        return game;
    }

    static string Label(string item) => GameObject.Find(item).transform.Find("Value").GetComponent<Text>().text;

    [Fact]
    public void Lists_ShowThePrice_OwnedAndWornItems()
    {
        var me = Game.User("Me");
        me["inventory"] = new JsonArray("HatA", "GlassesA", "Face03");
        me["equip"]["Dog"]["hat"] = "HatA";
        me["equip"]["Dog"]["face"] = "Face03";
        using var game = Shop(me);
        // Worn items read "wear" and owned but unworn items read "own". Unowned items show their
        // price: HatA and Face03 are equipped, GlassesA is only in the inventory, BackpackA costs
        // 1500 and Face02 costs 500.
        Assert.Equal(new[] { "wear", "own", "1500", "wear", "500" }, new[] { "HatA", "GlassesA", "BackpackA", "Face03", "Face02" }.Select(Label));
        // No item is clicked before this check, so Buy is off here.
        Assert.False(game.Get<Button>("Buy").interactable);
    }

    [Fact]
    public void ClickingAnItem_PreviewsIt_AndDraggingTurnsThePreview()
    {
        using var game = Shop(Game.User("Me"));
        game.Do("click BackpackA", "click Face02", "drag Drag 30");
        var preview = Game.Avatar("Model");
        Assert.Equal("DogA(Clone) Face02(Clone) BackpackA(Clone)", Game.Look(preview));
        // A drag of 30 leaves a yaw of -30, which eulerAngles reports in the 0 to 360 range as
        // 330.
        Assert.Equal(330, preview.transform.localRotation.eulerAngles.y);
        Assert.Equal("DogA(Clone) Face01(Clone)", Game.Look(Game.Avatar("UnitPosition")));
    }

    [Fact]
    public void Buy_TakesThePrice_OwnsAndWearsTheItem_AndStaysOffWhenGoldIsShort()
    {
        var me = Game.User("Me");
        me["gold"] = 2000;
        using var game = Shop(me);
        game.Do("click ScarfA");
        Assert.True(game.Get<Button>("Buy").interactable);
        game.Do("click Buy", "wait 0.1");
        var saved = game.Saved["users"]["device-1"];
        // Gold goes from 2000 to 500, so ScarfA costs 1500. The item is added to the inventory and
        // also equipped in the Dog scarf slot.
        Assert.Equal((500, "ScarfA", "ScarfA"), ((int)saved["gold"], (string)saved["inventory"][0], (string)saved["equip"]["Dog"]["scarf"]));
        Assert.Equal("wear", Label("ScarfA"));
        Assert.Equal("DogA(Clone) Face01(Clone) ScarfA(Clone)", Game.Look(Game.Avatar("UnitPosition")));
        // Only 500 gold is left. BackpackA at 1500 keeps Buy off, while Face02 at exactly 500
        // turns it on, so gold equal to the price is enough.
        game.Do("click BackpackA");
        Assert.False(game.Get<Button>("Buy").interactable);
        game.Do("click Face02");
        Assert.True(game.Get<Button>("Buy").interactable);
    }

    [Fact]
    public void ClickingAnOwnedItem_WearsItAtOnce_AndMainShowsIt()
    {
        var me = Game.User("Me");
        me["inventory"] = new JsonArray("GlassesA", "Face04");
        using var game = Shop(me);
        // Both items are already owned, so clicking them wears them and no Buy step is needed.
        game.Do("click GlassesA", "click Face04", "wait 0.1");
        Assert.Equal(new[] { "wear", "wear" }, new[] { "GlassesA", "Face04" }.Select(Label));
        game.Do("click Close");
        // The main avatar is checked only after Close returns to the main screen.
        Assert.Equal("DogA(Clone) Face04(Clone) GlassesA(Clone)", Game.Look(Game.Avatar("UnitPosition")));
    }

    [Fact]
    public void CharAttach_KnowsEachKind_AndPutsAnItemOnItsLocator()
    {
        CharAttach.init();
        var items = new[] { "BagA2", "ScarfA", "GlassesA3", "MinihatA", "CleaverA", "MustacheA2", "Sword" };
        // Trailing digits do not change the kind, so BagA2 gives bag. MinihatA maps to hat and
        // CleaverA to hand. A name with no known kind, such as Sword, gives null.
        Assert.Equal(new[] { "bag", "scarf", "glasses", "hat", "hand", "mustache", null }, items.Select(CharAttach.getAccKind));
        Host.Scenes.Register();
        var unit = CharAttach.LoadUnit(null, "Cat", "CatA").transform;
        foreach (var item in new[] { "BagA", "FishmaceA", "MinihatA", "HatA" }) CharAttach.Attach(unit.gameObject, item);
        var bag = unit.Find("Root_M/Spine1_M/Chest_M/Accessories_locator/bag").GetChild(0);
        Assert.Equal(("BagA(Clone)", -0.2f), (bag.name, bag.localPosition.y));
        var hat = unit.Find("Root_M/Spine1_M/Chest_M/Neck_M/Head_M/Head_Accessories_locator/hat");
        // MinihatA and HatA share the hat kind. The locator ends with one child, HatA, so the
        // later attach replaces the earlier one.
        Assert.Equal((1, "HatA(Clone)", -0.23f), (hat.childCount, hat.GetChild(0).name, hat.GetChild(0).localPosition.y));
        Assert.Equal("FishmaceA(Clone)", unit.Find("Root_M/Spine1_M/Chest_M/Scapula_R/Shoulder_R/Elbow_R/Wrist_R/WeaponR_locator").GetChild(0).name);
        // This test builds a unit outside a Game, so it resets EngineLoop itself.
        EngineLoop.Reset();
    }
}
