// The start: plays Unity's part on the stand-in. It loads the first scene and takes the player's
// input as typed commands, one a line, until quit or the end of input; each input runs a frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GoogleMobileAds.Api;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Reads commands from standard input and answers on standard output, so the scenes can be driven
/// one typed line at a time.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Register has to run before Start, because Start loads the FIRST scene by the name
        // Register gave it.
        Scenes.Register();
        Engine.Start(Scenes.FIRST);
        string line;
        // The loop ends when the game has quit, when input runs out (ReadLine gives null), or on a
        // line that is "quit" once trimmed.
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // Any failing command, such as one missing its argument (words[1] out of range) or a
            // number that won't parse, is printed as an error line and the loop goes on.
            try
            {
                // Repeated spaces are dropped, so "  click   Start" gives ["click", "Start"], and
                // a blank line gives an empty array.
                Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
        // Quits for the player only if the game has not already quit by itself.
        if (!Engine.HasQuit)
        {
            Application.Quit();
        }
    }

    private static void Command(string[] words)
    {
        switch (words.FirstOrDefault())
        {
            // A blank line has no first word, so FirstOrDefault gives null and nothing happens.
            case null:
                return;
            // The cases that return (wait, nofill, look and unknown commands) skip the Engine.Step
            // at the end; every input command that breaks runs one frame after it.
            case "wait":
                Engine.Run(Number(words[1]));
                return;
            case "nofill":
                AdNetwork.noFill = words[1] == "on";
                return;
            case "look":
                Console.WriteLine("[" + SceneManager.GetActiveScene().name + "]");
                foreach (GameObject root in Engine.Roots) Look(root, "");
                return;
            case "click": Engine.Click(words[1]); break;
            case "choose": Engine.Choose(words[1], int.Parse(words[2])); break;
            case "key": Engine.PressKey(Enum.Parse<KeyCode>(words[1], true)); break;
            case "press": Engine.Press(words[1]); break;
            case "release": Engine.Release(words[1]); break;
            case "touch": Engine.Touch(words[1]); break;
            case "move": Engine.Move(new Vector2(Number(words[1]), Number(words[2]))); break;
            case "lift": Engine.Lift(); break;
            case "send": Engine.Send(words[1], words[2]); break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                return;
        }
        Engine.Step();
    }

    /// <summary>
    /// Parsed with the invariant culture, so "0.5" means one half on any machine locale.
    /// </summary>
    private static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    /// <summary>One line for each active object: where it is and what it shows.</summary>
    private static void Look(GameObject g, string indent)
    {
        // An inactive object is skipped along with all its children.
        if (!g.activeSelf)
        {
            return;
        }
        // The cast to Vector2 drops z, so only x and y are shown.
        var shown = new List<string> { indent + g.name + " " + (Vector2)g.transform.position };
        if (g.transform.eulerAngles.z != 0) shown.Add("rotation " + Math.Round(g.transform.eulerAngles.z));
        if (g.GetComponent<Text>() is Text t) shown.Add("text \"" + t.text + "\" font " + t.font?.name);
        if (g.GetComponent<Image>() is Image i) shown.Add("sprite " + i.sprite?.name + " alpha " + Math.Round(i.color.a, 2));
        if (g.GetComponent<SpriteRenderer>() is SpriteRenderer r) shown.Add("sprite " + r.sprite?.name);
        if (g.GetComponent<Selectable>() is Selectable s && !s.interactable) shown.Add("locked");
        if (g.GetComponent<Toggle>() is Toggle toggle) shown.Add(toggle.isOn ? "on" : "off");
        // Shows the text of the selected option, found by the dropdown's value used as an index
        // into options.
        if (g.GetComponent<Dropdown>() is Dropdown d) shown.Add("choice " + d.options[d.value].text);
        if (g.GetComponent<SkeletonAnimation>() is SkeletonAnimation sk && sk.Skeleton != null)
        {
            // Track 0's current entry; with nothing playing, the animation name is left blank.
            shown.Add("animation " + sk.AnimationState.GetCurrent(0)?.Animation.Name + " alpha " + sk.Skeleton.A);
            // Point slots are always listed, with their world position; other slots only while
            // visible (alpha above 0), with their attachment name and alpha.
            shown.AddRange(sk.Skeleton.Slots.Where(slot => slot.Attachment is PointAttachment || slot.A > 0).Select(slot => slot.Attachment is PointAttachment p
                ? slot.Data.Name + " at " + (Vector2)p.GetWorldPosition(slot.Bone, sk.transform)
                : slot.Data.Name + " " + slot.Attachment?.Name + " " + slot.A));
        }
        Console.WriteLine(string.Join(", ", shown));
        for (int k = 0; k < g.transform.childCount; k++)
        {
            Look(g.transform.GetChild(k).gameObject, indent + "  ");
        }
    }
}
