/*
 * Drives the game from its first scene through the title, assembly, play and battle screens with
 * the Play and Engine harness, checking what each step prints to Play.Output and which scene is
 * current. Play.Begin opens a named scene, Engine.Run advances simulated seconds, Engine.Step
 * advances one frame and Play.Click presses a named object. Some assertions keep references across
 * a scene change to check that shared managers survive it. The language test sets
 * CultureInfo.CurrentCulture and restores it in a finally block, so later tests see the original
 * culture even when an assertion fails.
 */
using System.Globalization;
using System.Linq;
using GameSystem;
using GameSystem.Language;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class StartTests
{
    [Fact]
    public void StartUpAsksTheScreenThenFadesBothLogosIntoTheTitle()
    {
        Play.Begin(Scenes.FIRST);
        Assert.Contains("resolution: 1280x720 fullscreen", Play.Output);
        Assert.Equal(60, Application.targetFrameRate);
        Image logo = Play.Get<Image>("Logo");
        Assert.Equal(0, logo.color.a);
        // Each tuple is a checkpoint reached after running that many more seconds, so the checks
        // land at 0.5, 2.5, 4.5, 6.5 and 7.9 seconds in total. At each one the logo must show that
        // sprite with an alpha within 0.1 of the value given.
        foreach (var (seconds, sprite, alpha) in new[] { (0.5f, "logo1", 0.25f), (2, "logo1", 0.75f), (2, "logo2", 0.25f), (2, "logo2", 0.75f), (1.4f, "logo2", 0) })
        {
            Engine.Run(seconds);
            Assert.Equal(sprite, logo.sprite.name);
            Assert.InRange(logo.color.a, alpha - 0.1f, alpha + 0.1f);
        }
        // At 7.9 seconds the first scene is still current; the extra 0.3 seconds, 8.2 in total, is
        // what brings in the title.
        Assert.Equal(Scenes.FIRST, Play.Scene);
        Engine.Run(0.3f);
        Assert.Equal("Title", Play.Scene);
    }

    [Fact]
    public void TheLanguageIsTheSavedChoiceElseTheSystems()
    {
        // Kept so the finally block can put the process culture back whatever happens in between.
        CultureInfo culture = CultureInfo.CurrentCulture;
        try
        {
            CultureInfo.CurrentCulture = new CultureInfo("ko-KR");
            Play.Begin(Scenes.FIRST);
            // Nothing is saved yet during the logos, so a read keeps the system's language.
            Assert.Equal((SystemLanguage.Korean, Xml.EnumLanguage.ko), (LanguageUtil.Language, LanguageUtil.LanguageEN));
            // The saved choice is the SystemLanguage value cast to int under the key "Lang".
            // Restarting the first scene afterwards must pick French over the Korean culture.
            PlayerPrefs.SetInt("Lang", (int)SystemLanguage.French);
            Engine.Start(Scenes.FIRST);
            Assert.Equal(Xml.EnumLanguage.fr, LanguageUtil.LanguageEN);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void EverySceneSetsUpItsUiAndSharesTheManagersMadeOnce()
    {
        Play.Begin("Title");
        Assert.Contains("sound: bgm_title", Play.Output);
        Assert.Equal(new Vector2(0, 1.5f), (Vector2)GameObject.Find("TitleRobot").transform.position);
        // A local function, so the same five lookups can be repeated after the scene change and
        // the two arrays compared.
        Object[] Managers() => new Object[] { Object.FindObjectOfType<SoundManager>(), Object.FindObjectOfType<Loader>(), Object.FindObjectOfType<FontsSelector>(), Object.FindObjectOfType<GoogleAds>(), Object.FindObjectOfType<UIManager>() };
        Object[] managers = Managers();

        Play.Click("TyrannoRed");
        Assert.Equal("Assembly", Play.Scene);
        Assert.Contains("sound: bgm_assembly", Play.Output);
        // UnityEngine.Object equality compares instance IDs, so each manager found in Assembly
        // must be the very object found on the title.
        Assert.Equal(managers, Managers());
        // Root names differ from the type names: LoaderManager holds the Loader, googleAdsManager
        // the GoogleAds and PersistentUI the UIManager. Exactly one root of each means entering
        // Assembly made no second copy.
        foreach (string name in new[] { "SoundManager", "LoaderManager", "FontsSelector", "googleAdsManager", "PersistentUI" })
        {
            Assert.Single(Engine.Roots, g => g.name == name);
        }
        // Right after entering Assembly neither skip object exists; another test finds SkipButton
        // after five seconds.
        Assert.Null(GameObject.Find("SkipButton"));
        Assert.Null(GameObject.Find("SkipPanel"));
        var si = Object.FindObjectOfType<SystemInterface>();
        // Every auto-registered skeleton must use the skeleton data from the loader's dino asset,
        // that is, the dino just clicked.
        Assert.All(si.autoRegisterTarget, s => Assert.Same(si.LoaderManager.DinoSkeletonDataAsset.skeletonData, s.Skeleton.Data));

        Engine.Run(5);
        Play.Click("SettingsButton");
        Assert.NotNull(GameObject.Find("SettingsWindow"));
    }

    [Fact]
    public void AScreenThatKeepsItsMusicLeavesTheBgmPlaying()
    {
        Play.Begin("PlayScene");
        // One frame lets the scene start before Clear, so its own start-up output is dropped and
        // only what the click prints is checked.
        Engine.Step();
        Play.Clear();
        Play.Click("BattleButton");
        Assert.Equal("BattleIntro", Play.Scene);
        // No line starting with "sound: bgm" means moving to BattleIntro neither started nor
        // restarted music.
        Assert.DoesNotContain("sound: bgm", Play.Output);
    }

    [Fact]
    public void ScenesChangeWithAClickAfterAnAdOrAfterAReward()
    {
        Play.Begin("Title");
        Play.Click("WebButton");
        // The click sound comes first, and the link opens on the next output line.
        Assert.Contains("s_yesclick\nopen url: https://example.com", Play.Output);
        Play.Click("BrachioBlue");
        Assert.Contains("s_yesclick\nscene: Assembly", Play.Output);

        // Five seconds let SkipButton appear; going to the game then shows a rewarded video before
        // PlayScene loads.
        Engine.Run(5);
        Play.Click("SkipButton");
        Play.Click("ToGameButton");
        Assert.Contains("ad: rewarded video", Play.Output);
        Assert.Equal("PlayScene", Play.Scene);

        Play.Click("BattleButton");
        Assert.Contains("ad: interstitial\nscene: BattleIntro", Play.Output);
        // BattleIntro is still current at 2.9 seconds. Clear drops the earlier interstitial line,
        // so the match at 3.1 seconds must come from a second interstitial that leads into
        // BattleField.
        Engine.Run(2.9f);
        Assert.Equal("BattleIntro", Play.Scene);
        Play.Clear();
        Engine.Run(0.2f);
        Assert.Contains("ad: interstitial\nscene: BattleField", Play.Output);

        Play.Begin("PlayScene");
        Play.Click("HomeButton");
        Assert.Equal("Title", Play.Scene);
    }

    [Fact]
    public void ChoosingADinoLoadsItsDataAndItsButtonImages()
    {
        Play.Begin("Title");
        Play.Click("BrachioBlue");
        Loader loader = Object.FindObjectOfType<Loader>();
        // BrachioBlue comes with TriceraGreen as the enemy, and every asset name starts with the
        // chosen dino's name.
        Assert.Equal(("BrachioBlue", "TriceraGreen", "BrachioBlue_case", "BrachioBlue_robot"), (loader.DinoName, loader.EnemyName, loader.CaseBoxDataAsset.name, loader.DinoSkeletonDataAsset.name));
        Assert.Equal(("BrachioBlue_player", "TriceraGreen_enemy", "BrachioBlue_BG", 2), (loader.PlayerSprite.name, loader.EnemySprite.name, loader.BGSprite.name, loader.DinoParts.Length));

        // PlayScene is loaded directly rather than by a click; one frame lets it set up its
        // buttons before the mode is chosen.
        UnityEngine.SceneManagement.SceneManager.LoadScene("PlayScene");
        Engine.Step();
        Play.Click("NormalMode");
        // Normal mode uses the _N_ sprites, and its trans button is named transAD; Arousal mode
        // uses _R_ and plain trans.
        Assert.Equal(new[] { "BrachioBlue_N_attack", "BrachioBlue_N_guard", "BrachioBlue_N_transAD" }, new[] { "attack", "guard", "trans" }.Select(n => Play.Get<Image>(n).sprite.name));
        Play.Click("ArousalMode");
        Assert.Equal(new[] { "BrachioBlue_R_attack", "BrachioBlue_R_guard", "BrachioBlue_R_trans" }, new[] { "attack", "guard", "trans" }.Select(n => Play.Get<Image>(n).sprite.name));
    }
}
