/*
 * Drives the Assembly scene with simulated time and touches and checks its timeline. The case box
 * opens with its sounds, and an example message with a half-transparent robot and a dropping text
 * comes and goes. Parts dragged onto their spots then snap into the robot until the fourth loads
 * PlayScene. Each test starts over through Play.Begin, so the times given to Engine.Run add up
 * from the scene's start within one test.
 */
using GameSystem;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class AssemblyTests
{
    [Fact]
    public void TheCaseBoxPlaysItsSoundsAndItsMessageMovesOn()
    {
        Play.Begin("Assembly");
        SkeletonAnimation box = Play.Get<SkeletonAnimation>("CaseBox");
        // Assert.Same checks identity: the box draws from the very skeleton data the Loader holds.
        Assert.Same(Object.FindObjectOfType<Loader>().CaseBoxDataAsset.skeletonData, box.Skeleton.Data);
        Assert.Equal("open", box.AnimationState.GetCurrent(0).Animation.Name);
        Assert.All(new[] { "ExampleRobot", "Robot", "Guide" }, n => Assert.Null(GameObject.Find(n)));
        // By 1.4 s the box has sounded but the message is not up yet; by 1.6 s it is, and the box
        // is gone.
        Engine.Run(1.4f);
        Assert.Contains("sound: s_boxopen", Play.Output);
        Assert.Null(GameObject.Find("Example"));
        Engine.Run(0.2f);
        Assert.Contains("sound: s_msg", Play.Output);
        Assert.Null(GameObject.Find("CaseBox"));
        Assert.NotNull(GameObject.Find("Example"));
    }

    [Fact]
    public void TheExampleShowsAFaintRobotAndDropsItsTextThenMovesOn()
    {
        Play.Begin("Assembly");
        // At 1.55 s the robot is at half alpha and the text is still dropping, between 45 and 90;
        // half a second later it rests at 0.
        Engine.Run(1.55f);
        Assert.Equal(0.5f, Play.Get<SkeletonAnimation>("ExampleRobot").Skeleton.A);
        Text text = Play.Get<Text>("ExampleText");
        Assert.InRange(text.rectTransform.anchoredPosition.y, 45, 90);
        Engine.Run(0.5f);
        Assert.Equal(0, text.rectTransform.anchoredPosition.y);
        // The example is still there at 4.45 s and gone by 4.65 s, text included, while the scene
        // object stays.
        Engine.Run(2.4f);
        Assert.NotNull(GameObject.Find("Example"));
        Engine.Run(0.2f);
        Assert.Null(GameObject.Find("Example"));
        Assert.Null(GameObject.Find("ExampleText"));
        Assert.NotNull(GameObject.Find("Assembly"));
    }

    private static void Drag(string part, float x, float y)
    {
        Engine.Touch(part);
        Engine.Move(new Vector2(x, y));
        Engine.Lift();
        // The half second lets a snapped part finish and leave the scene before the next drag
        // starts.
        Engine.Run(0.5f);
    }

    [Fact]
    public void PartsDroppedOnTheirSpotsSnapInAndTheLastFrameLoadsThePlayScene()
    {
        Play.Begin("Assembly");
        Engine.Run(5.6f);
        SkeletonAnimation robot = Play.Get<SkeletonAnimation>("Robot");
        SkeletonAnimation guide = Play.Get<SkeletonAnimation>("Guide");
        Assert.Equal((0f, 0.5f), (robot.Skeleton.FindSlot("parts1").A, guide.Skeleton.FindSlot("parts1").A));
        Assert.Equal(90, GameObject.Find("2").transform.eulerAngles.z, 3);

        // While part 1 is held, its first child, the outline, is detached and stays on the spot at
        // (-2.6, 0.8).
        Transform outline = GameObject.Find("1").transform.GetChild(0);
        Engine.Touch("1");
        Engine.Move(new Vector2(0, 0));
        Assert.Equal((new Vector2(-2.6f, 0.8f), null), ((Vector2)outline.position, outline.parent));
        // A drop away from the spot, here at (0, 0), puts the outline back under part 1 at the
        // drop point.
        Engine.Lift();
        Assert.Equal((new Vector2(0, 0), "1"), ((Vector2)outline.position, outline.parent.name));

        Play.Clear();
        Engine.Touch("1");
        // Being 0.1 off the spot on each axis still counts as on it: the part stands at y 1 at
        // once and is removed half a second later.
        Engine.Move(new Vector2(-2.5f, 0.7f));
        Engine.Lift();
        Assert.Equal(1, GameObject.Find("1").transform.position.y, 3);
        Engine.Run(0.5f);
        Assert.Null(GameObject.Find("1"));
        // The fitted part shows on the robot, at alpha 2, and its guide slot goes to 0.
        Assert.Equal((2f, 0f), (robot.Skeleton.FindSlot("parts1").A, guide.Skeleton.FindSlot("parts1").A));
        Assert.Contains("particle: CombineParticle\nsound: s_combine\n", Play.Output);

        Drag("2", -1.5f, 0.8f);
        Assert.Contains("sound: s_combinenextstep", Play.Output);
        Engine.Run(1);
        Assert.Equal(30, GameObject.Find("3").transform.eulerAngles.z, 3);
        Assert.Equal((0.5f, 0.5f), (guide.Skeleton.FindSlot("parts3").A, guide.Skeleton.FindSlot("parts4").A));
        // Three fitted parts leave the scene as it is; the fourth brings the interstitial ad and
        // PlayScene.
        Drag("3", -2.6f, -0.6f);
        Assert.Equal("Assembly", Play.Scene);
        Drag("4", -1.4f, -0.6f);
        Assert.Contains("ad: interstitial", Play.Output);
        Assert.Equal("PlayScene", Play.Scene);
    }
}
