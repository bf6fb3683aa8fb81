/*
 * Checks services shared by every scene: CoroutineManager stepping, the pop-up timer, the platform
 * icon and exceptions on unknown input. Count raises the static steps counter once per pass, so
 * one number totals the work of every routine started. Because the counter is static, each test
 * that reads it sets it to zero first.
 */
using System;
using System.Collections;
using GameSystem;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class SystemTests
{
    private static int steps;

    /// <summary>
    /// Counts one step, then yields, for each pass; Count(0) ends without touching steps.
    /// </summary>
    private static IEnumerator Count(int times)
    {
        for (int i = 0; i < times; i++)
        {
            steps++;
            yield return null;
        }
    }

    [Fact]
    public void RoutinesStepOnceAFrameUntilTheyEndAndEndPausesThem()
    {
        Play.Begin("Title");
        var manager = Object.FindObjectOfType<CoroutineManager>();
        steps = 0;
        manager.StartUpdateCoroutine(Count(2));
        manager.StartUpdateCoroutine(Count(3));
        Assert.Equal(0, steps);
        // One frame moves both routines by one pass: 1 + 1 = 2.
        Engine.Step();
        Assert.Equal(2, steps);
        // After End a whole second of frames adds nothing, yet the routines are not dropped.
        // Starting Count(0) later resumes them, and the remaining 1 + 2 passes bring the total to
        // 5.
        manager.End();
        Engine.Run(1);
        Assert.Equal(2, steps);
        manager.StartUpdateCoroutine(Count(0));
        Engine.Run(1);
        Assert.Equal(5, steps);
    }

    [Fact]
    public void ThePopUpHidesAfterTwoSecondsOrAtOnceWhenAsked()
    {
        Play.Begin("Title");
        // The pop-up is still shown at 2.2 seconds and gone by 2.6.
        Engine.Run(2.2f);
        Assert.NotNull(GameObject.Find("PopUp"));
        Engine.Run(0.4f);
        Assert.Null(GameObject.Find("PopUp"));

        Play.Begin("Title");
        Play.Click("PopUpClose");
        Engine.Run(0.5f);
        Assert.Null(GameObject.Find("PopUp"));
    }

    [Fact]
    public void TheAndroidIconShowsAndTheOtherHides()
    {
        Play.Begin("Title");
        Assert.Equal("icon_android", Play.Get<Image>("OSIcon").sprite.name);
        Assert.Null(GameObject.Find("WebGLOnly"));
    }

    [Fact]
    public void UnknownInputsThrow()
    {
        Play.Begin("BattleField");
        var si = Object.FindObjectOfType<SystemInterface>();
        Exception dino = Assert.Throws<Exception>(() => si.SelectDino("Nobody"));
        Assert.Contains("Nobody", dino.Message);
        Assert.Throws<Exception>(() => si.PlaySound("C_nothing"));
        Assert.Throws<UnityException>(() => Object.FindObjectOfType<GameController>().Battle(3));

        Play.Begin("Title");
        var manager = Object.FindObjectOfType<CoroutineManager>();
        // 127 routines can be started; the 128th start throws.
        for (int i = 0; i < 127; i++)
        {
            manager.StartUpdateCoroutine(Count(1));
        }
        Assert.Throws<Exception>(() => manager.StartUpdateCoroutine(Count(1)));
    }
}
