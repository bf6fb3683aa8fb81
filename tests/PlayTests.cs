/*
 * Plays the PlayScene, BattleIntro and BattleField scenes through Play and Engine. Background
 * tiles must wrap around the camera while a move button is held, and the camera must follow the
 * robot. The intro must show the loaded dinos, and rock-paper-scissors rounds must take hearts
 * until one side has none. Tiles and Hearts read state back from the scene by object name. Each
 * test starts a fresh run with seed 1, so anything drawn from UnityEngine.Random repeats from run
 * to run.
 */
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class PlayTests
{
    private static float[] Tiles()
    {
        // Rounding to two places keeps float drift out of the comparisons; sorting gives the row
        // left to right, e.g. -35.84 up to 35.84 at the start.
        return GameObject.Find("BGScroll").GetComponentsInChildren<SpriteRenderer>().Select(t => (float)System.Math.Round(t.transform.position.x, 2)).OrderBy(x => x).ToArray();
    }

    [Fact]
    public void HeldMoveButtonsKeepTheTilesWrappingAroundTheCameraAndReleaseStops()
    {
        Play.Begin("PlayScene");
        Engine.Step();
        // After the first frame the row is five tiles 17.92 apart, centred on 0.
        Assert.Equal(new[] { -35.84f, -17.92f, 0, 17.92f, 35.84f }, Tiles());
        Transform camera = Camera.main.transform;
        // Each button is held for 20 seconds; the sign turns the behind-the-camera check around
        // for the left run.
        foreach (var (button, sign) in new[] { ("RightButton", 1), ("LeftButton", -1) })
        {
            Engine.Press(button);
            for (int second = 0; second < 20; second++)
            {
                Engine.Run(1);
                float x = camera.position.x;
                // No tile lies more than 1.5 screen widths behind, and the row covers the view.
                Assert.All(Tiles(), t => Assert.True(sign * (t - x) > -25.6f));
                // The camera's x must stay within 2.56 of the row's outer tiles, checked once a
                // second.
                Assert.InRange(x, Tiles().First() - 2.56f, Tiles().Last() + 2.56f);
            }
            Engine.Release(button);
        }
        // An extra second after release leaves every tile where it was, so scrolling stops with
        // the button.
        float[] tiles = Tiles();
        Engine.Run(1);
        Assert.Equal(tiles, Tiles());
    }

    [Fact]
    public void TheCameraKeepsItsXOffsetToTheWalkingRobot()
    {
        Play.Begin("PlayScene");
        Transform robot = GameObject.Find("Robot").transform;
        Transform camera = Camera.main.transform;
        Engine.Press("RightButton");
        Engine.Run(2);
        // Camera x must equal robot x exactly, so the offset shows as zero here.
        Assert.Equal(6, robot.position.x, 1);
        Assert.Equal(robot.position.x, camera.position.x);
        Engine.Release("RightButton");
        Engine.Press("LeftButton");
        // From about 6, three seconds left and one idle second end at about -3; the idle second
        // adds no movement.
        Engine.Run(3);
        Engine.Release("LeftButton");
        Engine.Run(1);
        Assert.Equal(-3, robot.position.x, 1);
        Assert.Equal(robot.position.x, camera.position.x);
    }

    [Fact]
    public void TheBattleIntroShowsTheLoadedDinosImages()
    {
        Play.Begin("BattleIntro");
        Engine.Step();
        Assert.Equal(("TyrannoRed_player", "RaptorBlack_enemy"), (Play.Get<Image>("PlayerImage").sprite.name, Play.Get<Image>("EnemyImage").sprite.name));
    }

    private static int Hearts(string side)
    {
        // Counts which of side+"Heart1" to side+"Heart3" still exist, 0 to 3; a lost heart is gone
        // from the scene, so Find returns null for it.
        return Enumerable.Range(1, 3).Count(i => GameObject.Find(side + "Heart" + i) != null);
    }

    [Fact]
    public void RoundsEndInWinsLossesAndDrawsUntilThreeHeartsAreLost()
    {
        Play.Begin("BattleField");
        Engine.Step();
        var game = Object.FindObjectOfType<GameController>();
        SkeletonAnimation robot = Play.Get<SkeletonAnimation>("BattleRobot");
        Assert.Equal(new Vector2(-3, -1), (Vector2)robot.transform.position);
        Assert.NotNull(GameObject.Find("TyrannoRed_BG(Clone)"));
        // Action buttons stay locked through the opening second; by 1.1 s the robot stands.
        Assert.All(game.actionButtons, b => Assert.False(b.interactable));
        Engine.Run(1.1f);
        Assert.Equal("BT_stand", robot.AnimationState.GetCurrent(0).Animation.Name);

        var results = new List<string>();
        // The player always plays rock, so the enemy's hand decides: scissors means a win, paper a
        // loss, rock a draw.
        var hands = new Dictionary<string, string> { ["win"] = "scissors", ["lose"] = "paper", ["draw"] = "rock" };
        while (!game.resultWindow.activeSelf)
        {
            int player = Hearts("Player"), enemy = Hearts("Enemy");
            // Clearing the output lets the sound check see only this round.
            Play.Clear();
            Play.Click("Rock");
            string hand = game.enemyStateImage.sprite.name;
            Assert.Equal("rock", game.playerStateImage.sprite.name);
            Assert.All(game.actionButtons, b => Assert.False(b.interactable));
            Engine.Run(5.2f);
            // The result is read from which side lost a heart during the 5.2 s round.
            string result = Hearts("Enemy") < enemy ? "win" : Hearts("Player") < player ? "lose" : "draw";
            results.Add(result);
            Assert.Equal(hands[result], hand);
            // A decided round costs exactly one heart in total; a draw costs none.
            Assert.Equal(player + enemy - (result == "draw" ? 0 : 1), Hearts("Player") + Hearts("Enemy"));
            // The round's own sound plays only while the match goes on; the final round does not
            // play it.
            Assert.Equal(!game.resultWindow.activeSelf, Play.Output.Contains("sound: bt_" + result));
            // The result window shows exactly when one side is down to zero hearts.
            Assert.Equal(game.resultWindow.activeSelf, Hearts("Player") * Hearts("Enemy") == 0);
            Assert.All(game.actionButtons, b => Assert.True(b.interactable));
            if (result != "draw")
            {
                // After a decided round, the robot's parts1 slot shows the loser's head.
                Assert.Equal(result == "win" ? "enemyHead" : "playerHead", robot.Skeleton.FindSlot("parts1").Attachment.Name);
            }
        }
        // With seed 1 the match goes through all three outcomes; they are sorted alphabetically
        // for the check.
        Assert.Equal(new[] { "draw", "lose", "win" }, results.Distinct().OrderBy(r => r));
        Assert.NotNull(GameObject.Find(results.Last() == "win" ? "WinResult(Clone)" : "LoseResult(Clone)"));
        Engine.Run(1);
        // One second after the result, the button to PlayScene is fully opaque.
        Assert.Equal(1, Play.Get<Image>("ToMotionButton").color.a);
        Play.Click("ToMotionButton");
        Assert.Equal("PlayScene", Play.Scene);
    }

    [Fact]
    public void TimeOverLosesARound()
    {
        Play.Begin("BattleField");
        Engine.Run(1.1f);
        // The "Failed" message stands in for time running out: 1.8 s later the player has lost one
        // heart and the losing sound has played.
        Engine.Send("GameController", "Failed");
        Engine.Run(1.8f);
        Assert.Equal((2, 3), (Hearts("Player"), Hearts("Enemy")));
        Assert.Contains("sound: bt_lose", Play.Output);
    }
}
