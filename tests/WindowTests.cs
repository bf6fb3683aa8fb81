using GameSystem;
using GameSystem.Language;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class WindowTests
{
    [Fact]
    public void TheSettingsWindowMutesAndMovesBetweenWindowsWithItsSounds()
    {
        Play.Begin("Title");
        // One frame first, so scene start-up output is cleared and not compared.
        Engine.Step();
        SoundManager sound = Object.FindObjectOfType<SoundManager>();
        Play.Clear();
        Play.Click("SettingsButton");
        Play.Click("Copyright");
        Assert.Null(GameObject.Find("SettingsWindow"));
        Play.Click("ToSettings");
        Assert.Null(GameObject.Find("CopyrightWindow"));
        Play.Click("ToGame");
        Assert.Null(GameObject.Find("SettingsWindow"));
        Assert.Equal("sound: s_yesclick\nsound: s_yesclick\nsound: s_yesclick\nsound: s_noclick\n", Play.Output);

        Play.Click("SettingsButton");
        Play.Click("SEToggle");
        Play.Click("BGMToggle");
        // Turning both toggles off writes 0 under "se" and "bgm".
        Assert.Equal((false, false, 0, 0), (sound.IsSE, sound.IsBGM, PlayerPrefs.GetInt("se"), PlayerPrefs.GetInt("bgm")));
        Play.Clear();
        Play.Click("SEToggle");
        Assert.Equal((true, 1), (sound.IsSE, PlayerPrefs.GetInt("se")));
        // Turning SE back on saves 1 and plays nothing.
        Assert.Equal("", Play.Output);

        Play.Click("ToTitle");
        Assert.Equal("scene: Title\n", Play.Output);
        Assert.Null(GameObject.Find("SettingsWindow"));
    }

    [Fact]
    public void EscapeTogglesTheExitWindowWithTheBannerAndStopsTime()
    {
        Play.Begin("Title");
        Play.Click("SettingsButton");
        Play.Clear();
        // Escape while settings is open swaps it for ExitWindow, sets timeScale to 0 and shows the
        // banner.
        Engine.PressKey(KeyCode.Escape);
        Engine.Step();
        Assert.NotNull(GameObject.Find("ExitWindow"));
        Assert.Null(GameObject.Find("SettingsWindow"));
        Assert.Equal((0f, "ad: banner shown\n"), (Time.timeScale, Play.Output));
        // With time stopped, the pop-up that otherwise hides after two seconds is still shown
        // after three.
        Engine.Run(3);
        Assert.NotNull(GameObject.Find("PopUp"));

        // A second Escape closes the window and sets timeScale back to 1; ExitCancel does the
        // same. Each open and close prints a banner shown and hidden line.
        Engine.PressKey(KeyCode.Escape);
        Engine.Step();
        Assert.Null(GameObject.Find("ExitWindow"));
        Assert.Equal(1f, Time.timeScale);
        Engine.PressKey(KeyCode.Escape);
        Engine.Step();
        Play.Click("ExitCancel");
        Assert.Null(GameObject.Find("ExitWindow"));
        Assert.Equal((1f, "ad: banner shown\nad: banner hidden\nad: banner shown\nad: banner hidden\n"), (Time.timeScale, Play.Output));

        Engine.PressKey(KeyCode.Escape);
        Engine.Step();
        // ExitButton quits the engine, and "quit" is the last line printed.
        Play.Click("ExitButton");
        Assert.True(Engine.HasQuit);
        Assert.EndsWith("quit\n", Play.Output);
    }

    [Fact]
    public void AChosenLanguageChangesEverythingAtOnceAndIsKeptForTheNextStart()
    {
        Play.Begin("Title");
        Play.Click("SettingsButton");
        // Index 1 is Korean, saved as the int value of SystemLanguage.Korean.
        Engine.Choose("LanguageDropdown", 1);
        Assert.Equal(((int)SystemLanguage.Korean, Xml.EnumLanguage.ko), (PlayerPrefs.GetInt("Lang"), LanguageUtil.LanguageEN));
        Text title = Play.Get<Text>("TitleName1");
        // Korean moves the title to y 220, where English uses 200, and raises the select text size
        // from 26 to 30.
        Assert.Equal(("공룡 조립", "bitmapTitle1M_koen", new Vector2(0, 220)), (title.text, title.material.name, (Vector2)title.rectTransform.anchoredPosition));
        Assert.Equal(("공룡을 고르세요", 30), (Play.Get<Text>("SelectText").text, Play.Get<Text>("SelectText").fontSize));
        Assert.Equal(("배틀", new Vector2(0, 170)), (Play.Get<Text>("SettingsTitle2").text, (Vector2)Play.Get<Text>("SettingsTitle2").rectTransform.anchoredPosition));
        Assert.Equal("ToGame_kr", Play.Get<Image>("ToGame").sprite.name);
        // Each of the 18 indices, 0 to 17, must leave all five labels with text.
        for (int i = 0; i < 18; i++)
        {
            Engine.Choose("LanguageDropdown", i);
            Assert.All(new[] { "TitleName1", "TitleName2", "SelectText", "SettingsTitle1", "SettingsTitle2" }, n => Assert.NotEmpty(Play.Get<Text>(n).text));
        }

        // Index 16 gives my, the _an button sprite and a settings title at y 160.
        Engine.Choose("LanguageDropdown", 16);
        Assert.Equal((Xml.EnumLanguage.my, "ToGame_an", new Vector2(0, 160)), (LanguageUtil.LanguageEN, Play.Get<Image>("ToGame").sprite.name, (Vector2)Play.Get<Text>("SettingsTitle2").rectTransform.anchoredPosition));
        // After a restart the saved index-16 choice is still in effect, so this SetLanguage call
        // does not replace it.
        LanguageUtil.SetLanguage(SystemLanguage.English);
        Engine.Start(Scenes.FIRST);
        Assert.Equal(Xml.EnumLanguage.my, LanguageUtil.LanguageEN);
    }

    [Fact]
    public void TextsComeFromTheLanguageFileWithTheirFontsAndNames()
    {
        Play.Begin("Title");
        Engine.Step();
        Text title = Play.Get<Text>("TitleName1");
        Assert.Equal(("Dino Builder", "bitmapTitle1_koen", "bitmapTitle1M_koen", new Vector2(0, 200)), (title.text, title.font.name, title.material.name, (Vector2)title.rectTransform.anchoredPosition));
        Assert.Equal(("Choose your dino", "bitmapSelect_koen", 26), (Play.Get<Text>("SelectText").text, Play.Get<Text>("SelectText").font.name, Play.Get<Text>("SelectText").fontSize));

        Play.Begin("Assembly");
        Engine.Run(2);
        // After two seconds the hint names the current dino and uses the "en" font.
        Assert.Equal(("Build Red Tyranno!", "en"), (Play.Get<Text>("ExampleText").text, Play.Get<Text>("ExampleText").font.name));

        Play.Begin("BattleField");
        Engine.Step();
        // BattleField opened directly pairs Red Tyranno against Black Raptor.
        Assert.Equal(("Red Tyranno", "Black Raptor"), (Play.Get<Text>("PlayerName").text, Play.Get<Text>("EnemyName").text));
    }

    [Fact]
    public void OtherLanguagesTakeTheirOwnFontsAndEnglishDinoNames()
    {
        Play.Begin("BattleField");
        Engine.Step();
        Play.Click("SettingsButton");
        // Index 14 is French: dino names stay in English but take the "fr" font, and titles use
        // the _an fonts.
        Engine.Choose("LanguageDropdown", 14);
        Assert.Equal(("Red Tyranno", "fr"), (Play.Get<Text>("PlayerName").text, Play.Get<Text>("PlayerName").font.name));
        Text title = Play.Get<Text>("SettingsTitle1");
        Assert.Equal(("Constructeur de Dinos", "bitmapTitle1_an", "bitmapTitle1M_an"), (title.text, title.font.name, title.material.name));
    }

    [Fact]
    public void SoundsPlayByNameAndCommandsMuteDisableAndEnable()
    {
        Play.Begin("Title");
        var si = Object.FindObjectOfType<SystemInterface>();
        Play.Clear();
        // A name without suffix plays one of its _a or _b files; twenty calls are expected to
        // produce both.
        for (int i = 0; i < 20; i++)
        {
            si.PlaySound("s_combinevoice");
        }
        Assert.Contains("sound: s_combinevoice_a", Play.Output);
        Assert.Contains("sound: s_combinevoice_b", Play.Output);

        // C_sechangemute mutes effects and saves 0 under "se"; a second call unmutes.
        // C_bgmchangemute then saves 0 under "bgm".
        si.PlaySound("C_sechangemute");
        Play.Clear();
        si.PlaySound("bt_win");
        Assert.Equal(("", 0), (Play.Output, PlayerPrefs.GetInt("se")));
        si.PlaySound("C_sechangemute");
        si.PlaySound("C_bgmchangemute");
        Assert.Equal(0, PlayerPrefs.GetInt("bgm"));

        // After C_disable and C_enable, a sound 0.15 seconds later stays silent, while one at 0.25
        // seconds plays.
        si.PlaySound("C_disable");
        Play.Clear();
        si.PlaySound("C_enable");
        Engine.Run(0.15f);
        si.PlaySound("bt_win");
        Assert.Equal("", Play.Output);
        Engine.Run(0.1f);
        si.PlaySound("bt_win");
        Assert.Equal("sound: bt_win\n", Play.Output);
    }

    [Fact]
    public void TheSkipWindowSlidesAndFadesInAndNoSkipHidesIt()
    {
        Play.Begin("Assembly");
        Engine.Run(5);
        Engine.Click("SkipButton");
        Image window = Play.Get<Image>("SkipWindow");
        // The window starts 40 units to the right and fully transparent. At 0.15 seconds it is
        // about halfway, x 15 to 25 and alpha near 0.5, and by 0.35 seconds it is in place and
        // opaque.
        Assert.Equal((new Vector2(40, 0), 0f), (window.rectTransform.anchoredPosition, window.color.a));
        Engine.Run(0.15f);
        Assert.InRange(window.rectTransform.anchoredPosition.x, 15, 25);
        Assert.InRange(window.color.a, 0.4f, 0.6f);
        Engine.Run(0.2f);
        Assert.Equal((new Vector2(0, 0), 1f), (window.rectTransform.anchoredPosition, window.color.a));
        Play.Clear();
        // NoSkip removes the whole panel and plays the no-click sound.
        Play.Click("NoSkipButton");
        Assert.Null(GameObject.Find("SkipPanel"));
        Assert.Equal("sound: s_noclick\n", Play.Output);
    }

    [Fact]
    public void AnAdThatNeverLoadsIsTriedThreeTimesThenGivenUp()
    {
        Play.Begin("PlayScene");
        AdNetwork.noFill = true;
        Engine.Step();
        Play.Click("BattleButton");
        // With no fill, a loading window waits: still PlayScene at 3.9 seconds, BattleIntro by
        // 4.1, and no interstitial is shown.
        Assert.NotNull(GameObject.Find("LoadingWindow"));
        Engine.Run(3.9f);
        Assert.Equal("PlayScene", Play.Scene);
        Engine.Run(0.2f);
        Assert.Equal("BattleIntro", Play.Scene);
        Assert.DoesNotContain("ad: interstitial", Play.Output);

        Play.Begin("Assembly");
        AdNetwork.noFill = true;
        Engine.Run(5);
        Play.Click("SkipButton");
        Play.Click("ToGameButton");
        Engine.Run(4.1f);
        // The rewarded video gives up with a toast instead: no video is shown, the scene stays
        // Assembly and the loading window closes.
        Assert.Contains("toast: No ad can be shown now. Please try again later.", Play.Output);
        Assert.DoesNotContain("ad: rewarded video", Play.Output);
        Assert.Equal("Assembly", Play.Scene);
        Assert.Null(GameObject.Find("LoadingWindow"));
    }
}
