/*
 * Plays the single-player jumping game through Game. Play starts it, Jump holds the button for a
 * time worked out from the wanted distance, Land jumps the current gap, and PlayAndMiss lands once
 * and then jumps 1, which the tests take as a miss. The tests check points, camera and blocks
 * after landings, and the end popup's Exit and Retry after a miss.
 */
using System.Globalization;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JumpTests
{
    static Game Play()
    {
        var game = new Game(Game.State(new JsonObject { ["device-1"] = Game.User("Me") }));
        game.Do("wait 1", "click Start", "wait 1", "click Single", "wait 3");
        return game;
    }

    // The power bar fills 0.5 a second and a jump goes fill x 4 along z.
    static void Jump(Game game, float power) =>
        game.Do("hold JumpButton " + (power / 2).ToString(CultureInfo.InvariantCulture), "wait 1.6");

    /// <summary>
    /// Jumping exactly blockDist is the tests' way to land on the next block.
    /// </summary>
    static void Land(Game game) => Jump(game, BlockPool.instance.blockDist);

    static Game PlayAndMiss()
    {
        var game = Play();
        Land(game);
        Jump(game, 1);
        return game;
    }

    [Fact]
    public void Landings_ScoreJumpsTimesGapHalved_AndTheCameraAndBlocksFollow()
    {
        using var game = Play();
        Assert.True(game.Get<Button>("JumpButton").interactable);
        int points = 0;
        float camera = Camera.main.transform.position.z;
        for (int jumps = 1; jumps <= 2; jumps++)
        {
            camera += BlockPool.instance.blockDist;
            Land(game);
            // Integer arithmetic: with a gap of 3.2, rounded to 3, the first landing adds 1 * 3 /
            // 2 = 1 and the second adds 2 * 3 / 2 = 3, so Point reads 1 and then 4.
            points += jumps * Mathf.RoundToInt(BlockPool.instance.blockDist) / 2;
            Assert.Equal(points.ToString(), game.Text("Point"));
            Assert.Equal(camera, Camera.main.transform.position.z, 3);
            // Each new block drops in from 10 above the height it lands on, 1.5.
            Assert.Equal(11.5f, BlockPool.instance.curBlockW.y, 3);
        }
        Assert.Equal(2, GameObject.Find("Blocks").transform.childCount);
    }

    [Fact]
    public void AMiss_FallsIntoTheOceanBeforePoints_AndTheEndPopupCountsThemUp()
    {
        using var game = PlayAndMiss();
        Assert.True(global::Jump.instance.isDie);
        string points = global::Jump.instance.gamePoint.ToString();
        Assert.NotEqual("0", points);
        Assert.Equal(points, game.Text("Point"));
        Assert.Equal(points, game.Text("Gold"));
    }

    [Fact]
    public void Exit_SendsThePointsAsALoss_AndGoesBackToMain()
    {
        using var game = PlayAndMiss();
        int points = global::Jump.instance.gamePoint;
        game.Do("click Exit", "wait 0.1");
        Assert.NotNull(GameObject.Find("Main"));
        var saved = game.Saved;
        Assert.Equal(points, (int)saved["weeks"][GameServer.Server.Week(0)]["device-1"]);
        Assert.Equal(1, (int)saved["users"]["device-1"]["record"]["lose"]);
    }

    [Fact]
    public void Retry_ClosesThePopup_AndPlayGoesOnFromTheLastBlockWithThePoints()
    {
        using var game = PlayAndMiss();
        int points = global::Jump.instance.gamePoint;
        game.Do("click Retry", "wait 2");
        Assert.Null(GameObject.Find("JumpEndPopup(Clone)"));
        Assert.True(game.Get<Button>("JumpButton").interactable);
        Assert.Equal(1.75f, global::Jump.instance.player.transform.position.y, 2);
        Land(game);
        Assert.False(global::Jump.instance.isDie);
        Assert.True(global::Jump.instance.gamePoint > points);
    }

    [Fact]
    public void Retry_WithNoAdReady_LeavesThePopupWithBothButtonsOn()
    {
        using var game = PlayAndMiss();
        UnityEngine.Advertisements.Advertisement.ready = false;
        game.Do("click Retry");
        Assert.True(game.Get<Button>("Retry").interactable);
        Assert.True(game.Get<Button>("Exit").interactable);
    }
}
