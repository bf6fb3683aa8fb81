// The example's side of Unity: the scenes, as Unity would load them from the game's scene files,
// built from the game's scripts with their fields set as the inspector would, and the shared
// assets. All art is blank placeholders named after their use.
using System;
using System.Linq;
using GameSystem;
using GameSystem.Language;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Register hands each scene builder to Engine under its scene name. The shared prefabs made by
/// InitializeAssets reach every scene through Interface.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The scene Program starts with.
    /// </summary>
    public const string FIRST = "Logo";
    private const string ASSEMBLY = "Assembly";
    private const string BATTLEINTRO = "BattleIntro";

    /// <summary>
    /// DINOS and ENEMIES pair up by index: InitializeAssets sets dino i to fight ENEMIES[i], so
    /// ENEMIES must be at least as long as DINOS.
    /// </summary>
    private static readonly string[] DINOS = { "TyrannoRed", "BrachioBlue" };
    private static readonly string[] ENEMIES = { "RaptorBlack", "TriceraGreen" };
    /// <summary>
    /// Names the three button images in PlayScene and the arousal image sets; the normal sets use
    /// "transAD" in place of "trans".
    /// </summary>
    private static readonly string[] BUTTONIMAGES = { "attack", "guard", "trans" };
    /// <summary>
    /// Each name becomes one Sounds entry holding a clip of that name, except s_combinevoice, which
    /// gets two clips.
    /// </summary>
    private static readonly string[] SOUNDS =
    {
        "s_yesclick", "s_noclick", "s_combinestart", "s_combinevoice", "s_combinenextstep", "s_combine",
        "s_combineclick", "bt_start", "bt_win", "bt_draw", "bt_lose", "s_boxopen", "s_msg", "SE_cry", "SE_hit", "SE_clash"
    };

    /// <summary>
    /// Made once by InitializeAssets; soundPrefab also marks that the assets exist.
    /// </summary>
    private static SoundManager soundPrefab;
    private static Loader loaderPrefab;
    private static FontsSelector fontsPrefab;
    private static GoogleAds adsPrefab;
    private static UIManager uiPrefab;
    private static Animator winPrefab;
    private static Animator losePrefab;

    /// <summary>Makes the assets once, then registers every scene's builder.</summary>
    public static void Register()
    {
        // A second call returns here, so assets are not rebuilt and no builder is registered
        // twice.
        if (soundPrefab != null)
        {
            return;
        }
        // The assets must exist before any builder runs, since Interface copies them into every
        // scene's SystemInterface.
        InitializeAssets();
        Engine.Register(FIRST, Logo);
        Engine.Register("Title", Title);
        Engine.Register(ASSEMBLY, Assembly);
        Engine.Register("PlayScene", PlayScene);
        Engine.Register(BATTLEINTRO, BattleIntro);
        Engine.Register("BattleField", BattleField);
    }

    #region Scenes
    private static void Logo()
    {
        Add<SystemInitialize>("SystemInitialize", null);
        // A 400 by 60-free 400x200 image at the canvas centre carries the two logo sprites.
        LogoShowScene logo = Img("Logo", Canvas(), 0, 0, 400, 200).gameObject.AddComponent<LogoShowScene>();
        logo.melvolinLogo = Art<Sprite>("logo1");
        logo.selmetixAndiQubeLogo = Art<Sprite>("logo2");
    }

    private static void Title()
    {
        SystemInterface si = Interface("bgm_title");
        RectTransform canvas = Canvas();
        si.settingsBtn = Btn("SettingsButton", canvas, -560, 300);
        for (int i = 0; i < DINOS.Length; i++)
        {
            // For i = 0 the button sits at x -200, for i = 1 at x 200. Btn adds SelectDino with
            // the dino's name first; LoadScene to Assembly is added after it in the same click
            // list.
            Btn(DINOS[i], canvas, -200 + 400 * i, -200, si, "SelectDino", DINOS[i]).onClick.AddPersistentListener(si, "LoadScene", ASSEMBLY);
        }
        Btn("WebButton", canvas, 560, 300, si, "ToWeb", "https://example.com");
        // Per-language placement: Korean at y 220, English at y 200.
        LanguageText title1 = Label(si, "TitleName1", canvas, 0, 200, "Title", "TitleName1");
        title1.isTitle1 = true;
        title1.textPosition = new[] { Position("ko", 0, 220), Position("en", 0, 200) };
        LanguageText title2 = Label(si, "TitleName2", canvas, 0, 120, "Title", "TitleName2");
        title2.isTitle2 = true;
        title2.textPosition = new[] { Position("ko", 0, 140) };
        LanguageText select = Label(si, "SelectText", canvas, 0, -100, "Title", "Start");
        select.isSelect = true;
        // Font size 30 for Korean and 26 for English; Position leaves it 0 when none is given.
        select.textPosition = new[] { Position("ko", 0, -100, 30), Position("en", 0, -100, 26) };
        si.texts = new[] { title1, title2, select };

        OSIconSelector icon = Img("OSIcon", canvas, 560, -300, 60, 60).gameObject.AddComponent<OSIconSelector>();
        icon.ForWebGL = Art<Sprite>("icon_webgl");
        icon.ForAndroid = Art<Sprite>("icon_android");
        Add<OSIconShowHide>("WebGLOnly", canvas);
        Image popUp = Img("PopUp", canvas, 0, 0, 600, 300);
        // The popup's single 0.5 s "Hide" clip fires DisablePopUp at its end.
        popUp.gameObject.AddComponent<Animator>().clips = new[] { Clip("Hide", 0.5f, "DisablePopUp") };
        // The close button's target is a PopUpTween added to the popup itself.
        Btn("PopUpClose", popUp.transform, 250, 100, popUp.gameObject.AddComponent<PopUpTween>(), "ManualRunTween");

        // TitleRobot is a root object, placed through positionInfoList at world (0, 1.5).
        si.positionInfoList = new[] { new PositionInfo { target = Add<SpriteRenderer>("TitleRobot", null).gameObject, position = new Vector2(0, 1.5f) } };
        Add<CoroutineManager>("CoroutineManager", null);
    }

    private static void Assembly()
    {
        SystemInterface si = Interface("bgm_assembly");
        RectTransform canvas = Canvas();
        MainCamera();
        si.settingsBtn = Btn("SettingsButton", canvas, -560, 300);
        si.skipBtn = Btn("SkipButton", canvas, 560, 300);
        RectTransform skipPanel = Panel("SkipPanel", canvas);
        // The skip window's own RectTransform becomes the parent of the two answer buttons and the
        // app-only panel.
        si.skipWindow = Img("SkipWindow", skipPanel, 0, 0, 500, 300).rectTransform;
        si.noSkipBtn = Btn("NoSkipButton", si.skipWindow, -100, -100);
        si.toGameBtn = Btn("ToGameButton", si.skipWindow, 100, -100, si, "LoadSceneAfterReward", "PlayScene");
        si.appOnlyWindow = Panel("AppOnlyWindow", si.skipWindow).gameObject;
        si.uiHideList = new[] { skipPanel.gameObject, si.skipBtn.gameObject, si.settingsBtn.gameObject };

        // The three rigs start with no animation and no looping, and are made inactive just below.
        SkeletonAnimation exampleRobot = Rig("ExampleRobot", -2, 0, null, false);
        SkeletonAnimation robot = Rig("Robot", 0, 0, null, false);
        SkeletonAnimation guide = Rig("Guide", 0, 0, null, false);
        si.autoRegisterTarget = new[] { exampleRobot, robot, guide };
        foreach (SkeletonAnimation rig in si.autoRegisterTarget)
        {
            rig.gameObject.SetActive(false);
        }

        // TransitionController runs the steps in the queue set at the end of this builder.
        TransitionController transition = Add<TransitionController>("Transition", null);
        SkeletonAnimation caseBox = Rig("CaseBox", 0, 0, "open", false);
        CaseBox box = caseBox.gameObject.AddComponent<CaseBox>();
        box.si = si;
        box.transition = transition;

        ExampleShow example = Add<ExampleShow>("Example", null);
        LanguageText exampleText = Label(si, "ExampleText", canvas, 0, 0, "Combine", "Example");
        exampleText.needDinoName = true;
        // Starts hidden.
        exampleText.gameObject.SetActive(false);
        example.transition = transition;
        example.sk = exampleRobot;
        // Label adds a Text before the LanguageText, so this lookup finds it.
        example.text = exampleText.GetComponent<Text>();
        si.texts = new[] { exampleText };

        Combine combine = Add<Combine>("Assembly", null);
        combine.sk = robot;
        combine.guideSK = guide;
        combine.skipBtn = si.skipBtn.gameObject;
        combine.settingsBtn = si.settingsBtn.gameObject;
        combine.si = si;
        combine.combineParticle = Add<ParticleSystem>("CombineParticle", null);

        // Queue order is case box, example, then combine; every step starts inactive.
        transition.queue = new[] { caseBox.gameObject, example.gameObject, combine.gameObject };
        foreach (GameObject step in transition.queue)
        {
            step.SetActive(false);
        }
    }

    private static void PlayScene()
    {
        SystemInterface si = Interface("bgm_play");
        RectTransform canvas = Canvas();
        // The robot loops BT_stand at world (0, -1).
        SkeletonAnimation robot = Rig("Robot", 0, -1, "BT_stand", true);
        si.autoRegisterTarget = new[] { robot };
        RobotWalk walk = robot.gameObject.AddComponent<RobotWalk>();
        FollowPlayer follow = MainCamera().gameObject.AddComponent<FollowPlayer>();
        follow.target = robot.transform;
        BGScroll scroll = Add<BGScroll>("BGScroll", null);
        scroll.count = 5;
        scroll.loader = si;
        // LeftButton walks left (false) from x -500; RightButton walks right (true) from x -300.
        foreach (var (name, direction, x) in new[] { ("LeftButton", false, -500f), ("RightButton", true, -300f) })
        {
            ButtonMouseDown move = Btn(name, canvas, x, -280).gameObject.AddComponent<ButtonMouseDown>();
            move.OnDown.AddPersistentListener(scroll, "RunBGScrolling", direction);
            // "set_enabled" is the enabled property's setter named as a method, so a press turns
            // camera following on.
            move.OnDown.AddPersistentListener(follow, "set_enabled", true);
            // Walk sets the direction and also enables RobotWalk; releasing the button disables it
            // again, while follow stays enabled.
            move.OnDown.AddPersistentListener(walk, "Walk", direction);
            move.OnUp.AddPersistentListener(scroll, "StopBGScrolling");
            move.OnUp.AddPersistentListener(walk, "set_enabled", false);
        }
        // The argument is a name prefix: "N_" for the normal set, "R_" for the arousal set.
        Btn("NormalMode", canvas, 300, -280, si, "AutoRegisterImages", "N_");
        Btn("ArousalMode", canvas, 500, -280, si, "AutoRegisterImages", "R_");
        // Images for attack, guard and trans at x 300, 400 and 500, y -180, each 80 by 80.
        si.targetButtonImages = BUTTONIMAGES.Select((n, i) => Img(n, canvas, 300 + 100 * i, -180, 80, 80)).ToArray();
        Btn("BattleButton", canvas, 560, 300, si, "LoadSceneAfterISAds", BATTLEINTRO);
        Btn("HomeButton", canvas, -560, 300, si, "ToTitle");
        si.settingsBtn = Btn("SettingsButton", canvas, -400, 300);
    }

    private static void BattleIntro()
    {
        // A null bgm gives no clip; isBGMPersist is set instead.
        SystemInterface si = Interface(null);
        si.isBGMPersist = true;
        // After 3 s the scene named in loadSceneCode is the next one.
        si.timer = 3;
        si.loadSceneCode = "BattleField";
        RectTransform canvas = Canvas();
        LoadSceneManager intro = Add<LoadSceneManager>("LoadSceneManager", null);
        intro.loader = si;
        intro.playerImage = Img("PlayerImage", canvas, -300, 0, 300, 300);
        intro.enemyImage = Img("EnemyImage", canvas, 300, 0, 300, 300);
    }

    private static void BattleField()
    {
        SystemInterface si = Interface("bgm_battle");
        RectTransform canvas = Canvas();
        // Plays "entrance" once; RobotData gives that motion a motionEnd event at 1 s.
        SkeletonAnimation robot = Rig("BattleRobot", 0, -1, "entrance", false);
        si.autoRegisterTarget = new[] { robot };
        si.settingsBtn = Btn("SettingsButton", canvas, -560, 300);
        // Null keys: the battlePlayer and battleEnemy flags set below mark these names.
        LanguageText player = Label(si, "PlayerName", canvas, -400, 240, null, null);
        player.battlePlayer = true;
        LanguageText enemy = Label(si, "EnemyName", canvas, 400, 240, null, null);
        enemy.battleEnemy = true;
        si.texts = new[] { player, enemy };

        GameController game = Add<GameController>("GameController", null);
        game.scene = robot;
        game.loader = si;
        game.playerHPBar = HPBar("Player", canvas, -400);
        game.enemyHPBar = HPBar("Enemy", canvas, 400);
        game.resultWindow = Panel("ResultWindow", canvas).gameObject;
        game.resultWindow.SetActive(false);
        // The result's button loads PlayScene; it and the result window start hidden.
        game.toMotionButton = Btn("ToMotionButton", canvas, 0, -100, si, "LoadScene", "PlayScene").GetComponent<Image>();
        game.toMotionButton.gameObject.SetActive(false);
        // Rock (0) at x -300, Scissors (1) at 0, Paper (2) at 300; each button calls Battle with
        // its own index.
        game.actionButtons = new[] { "Rock", "Scissors", "Paper" }.Select((n, i) => Btn(n, canvas, -300 + 300 * i, -280, game, "Battle", i)).ToArray();
        // The win and lose animators are shared prefabs made once in InitializeAssets.
        game.winAnimation = winPrefab;
        game.loseAnimator = losePrefab;
        game.rockImage = Art<Sprite>("rock");
        game.scissorImage = Art<Sprite>("scissors");
        game.paperImage = Art<Sprite>("paper");
        game.playerStateImage = Img("PlayerHand", canvas, -200, 0, 150, 150);
        game.enemyStateImage = Img("EnemyHand", canvas, 200, 0, 150, 150);
        game.stateBackground = Img("StateBackground", canvas, 0, 0, 500, 200);
        game.playerStateImage.gameObject.SetActive(false);
        game.enemyStateImage.gameObject.SetActive(false);
    }
    #endregion

    #region Assets
    private static void InitializeAssets()
    {
        // The manager object carries two AudioSources beside the SoundManager.
        soundPrefab = new GameObject("SoundManager", typeof(AudioSource), typeof(AudioSource), typeof(SoundManager)).GetComponent<SoundManager>();
        // For example, "s_combinevoice" gets clips "s_combinevoice_a" and "s_combinevoice_b".
        soundPrefab.sounds = SOUNDS.Select(n => new Sounds { name = n, sound = n == "s_combinevoice" ? new[] { Art<AudioClip>(n + "_a"), Art<AudioClip>(n + "_b") } : new[] { Art<AudioClip>(n) } }).ToArray();

        loaderPrefab = new GameObject("LoaderManager", typeof(Loader)).GetComponent<Loader>();
        // For i = 0, TyrannoRed fights RaptorBlack with btPosition (-3, -1); BrachioBlue fights
        // TriceraGreen at zero. The case's 1.5 s "open" animation fires s_boxopen at 0.5 s and
        // s_msg at 1.5 s. Parts come in two frames: slots 1 and 2, and slots 3 and 4.
        loaderPrefab.dinoInfos = DINOS.Select((d, i) => new DinoInfo
        {
            dinoName = d,
            enemyName = ENEMIES[i],
            caseBoxDataAsset = Data(d + "_case", new SkeletonData { Animations = { new Spine.Animation("open", 1.5f, new Spine.Event(0.5f, "s_boxopen"), new Spine.Event(1.5f, "s_msg")) } }),
            dinoSkeletonData = RobotData(d),
            parts = new[] { Frame(d, 1, 2), Frame(d, 3, 4) },
            images = new DinoButtonImageSet { normals = ImageSets(d + "_N_", "attack", "guard", "transAD"), arousals = ImageSets(d + "_R_", BUTTONIMAGES) },
            battlePlayerInfoSprite = Art<Sprite>(d + "_player"),
            battleEnemyInfoSprite = Art<Sprite>(ENEMIES[i] + "_enemy"),
            bg = Background(d),
            btPosition = i == 0 ? new Vector2(-3, -1) : Vector2.zero
        }).ToArray();

        fontsPrefab = new GameObject("FontsSelector", typeof(FontsSelector)).GetComponent<FontsSelector>();
        // Every public field gets a new object of its own type, named after the field. Each
        // field's type must be a UnityEngine.Object with a parameterless constructor, or
        // CreateInstance or the cast throws.
        foreach (var field in typeof(FontsSelector).GetFields())
        {
            var art = (UnityEngine.Object)Activator.CreateInstance(field.FieldType);
            art.name = field.Name;
            field.SetValue(fontsPrefab, art);
        }

        adsPrefab = new GameObject("googleAdsManager", typeof(GoogleAds)).GetComponent<GoogleAds>();
        // Built here so that uiPrefab exists before any scene's Interface copies it.
        InitializePersistentUI();
        winPrefab = ResultAnimator("WinResult");
        losePrefab = ResultAnimator("LoseResult");
    }

    private static void InitializePersistentUI()
    {
        // A root panel at (640, 360) with zero size.
        uiPrefab = Panel("PersistentUI", null, 640, 360).gameObject.AddComponent<UIManager>();
        Transform settings = Img("SettingsWindow", uiPrefab.transform, 0, 0, 800, 500).transform;
        uiPrefab.settingsWindow = settings.gameObject;
        uiPrefab.seToggle = Img("SEToggle", settings, -200, 100, 60, 60).gameObject.AddComponent<Toggle>();
        uiPrefab.bgmToggle = Img("BGMToggle", settings, 200, 100, 60, 60).gameObject.AddComponent<Toggle>();
        // Localized adds a LanguageImage with sprites "ToGame_kr" and "ToGame_an".
        uiPrefab.toGame = Localized(Btn("ToGame", settings, -200, -200));
        uiPrefab.toTitle = Localized(Btn("ToTitle", settings, 200, -200));
        uiPrefab.cc = Btn("Copyright", settings, 0, -200);
        uiPrefab.languageDropdown = Img("LanguageDropdown", settings, 0, 0, 300, 60).gameObject.AddComponent<Dropdown>();
        // Only the first 18 names of EnumLanguage become options, in enum order.
        uiPrefab.languageDropdown.options = Enum.GetNames(typeof(Xml.EnumLanguage)).Take(18).Select(n => new Dropdown.OptionData { text = n }).ToList();
        uiPrefab.languageDropdown.onValueChanged.AddPersistentListener(uiPrefab, "LanguageSet");
        // Both texts are centred in x, at y 200 and 160.
        uiPrefab.uiTexts = new[] { Simple("SettingsTitle1", settings, "TitleName1", 200), Simple("SettingsTitle2", settings, "TitleName2", 160) };

        Transform copyright = Img("CopyrightWindow", uiPrefab.transform, 0, 0, 800, 500).transform;
        uiPrefab.copyrightWindow = copyright.gameObject;
        uiPrefab.toSettings = Localized(Btn("ToSettings", copyright, 0, -200));
        uiPrefab.loadingWindow = Img("LoadingWindow", uiPrefab.transform, 0, 0, 1280, 720).gameObject;
        uiPrefab.androidExitWindow = Img("ExitWindow", uiPrefab.transform, 0, 0, 600, 300).gameObject;
        Btn("ExitButton", uiPrefab.androidExitWindow.transform, -100, -100, uiPrefab, "GameExit");
        // Cancel runs three listeners in list order: HideAds, then hiding the exit window, then
        // SetTimeScale(1).
        Button cancel = Btn("ExitCancel", uiPrefab.androidExitWindow.transform, 100, -100, uiPrefab, "HideAds");
        cancel.onClick.AddPersistentListener(uiPrefab.androidExitWindow, "SetActive", false);
        cancel.onClick.AddPersistentListener(uiPrefab, "SetTimeScale", 1);
        // All four windows start hidden.
        foreach (GameObject window in new[] { uiPrefab.settingsWindow, uiPrefab.copyrightWindow, uiPrefab.loadingWindow, uiPrefab.androidExitWindow })
        {
            window.SetActive(false);
        }
    }

    /// <summary>
    /// The robot: slots partsN with regions and pN with points, on a plain bone and on one turned
    /// 90 degrees; skins "player" and "enemy"; the entrance and battle motions with their events.
    /// </summary>
    private static SkeletonDataAsset RobotData(string dino)
    {
        // The turned bone maps x' = A·x + B·y + WorldX and y' = C·x + D·y + WorldY. So p2 at (0.3,
        // 0) lands at world (0.5, 0.8).
        var plain = new Bone();
        var turned = new Bone { A = 0, B = -1, C = 1, D = 0, WorldX = 0.5f, WorldY = 0.5f };
        var data = new SkeletonData();
        float[,] points = { { -0.6f, 0.8f }, { 0.3f, 0 }, { -0.6f, -0.6f }, { 0.6f, -0.6f } };
        // Adds slots in the order parts1, p1, parts2, p2, and so on. Only slot 2 uses the turned
        // bone, and only the parts3 region is rotated 30.
        for (int n = 1; n <= 4; n++)
        {
            Bone bone = n == 2 ? turned : plain;
            data.Slots.Add(new SlotData { Name = "parts" + n, Bone = bone, Attachment = new RegionAttachment(dino + "_part" + n) { Rotation = n == 3 ? 30 : 0 } });
            data.Slots.Add(new SlotData { Name = "p" + n, Bone = bone, Attachment = new PointAttachment("p" + n) { X = points[n - 1, 0], Y = points[n - 1, 1] } });
        }
        // Each skin swaps parts1's attachment for "playerHead" or "enemyHead".
        foreach (string side in new[] { "player", "enemy" })
        {
            var skin = new Skin(side);
            skin.Attachments["parts1"] = new RegionAttachment(side + "Head");
            data.Skins.Add(skin);
        }
        data.Animations.Add(new Spine.Animation("entrance", 1, new Spine.Event(1, "motionEnd")));
        data.Animations.Add(new Spine.Animation("BT_stand", 1));
        data.Animations.Add(new Spine.Animation("BT_draw", 1, new Spine.Event(0.4f, "SE_clash"), new Spine.Event(1, "motionEnd")));
        foreach (string motion in new[] { "BT_Pcry", "BT_Ecry" })
        {
            data.Animations.Add(new Spine.Animation(motion, 1, new Spine.Event(0.3f, "SE_cry"), new Spine.Event(1, "motionEnd")));
        }
        // Every win and lose motion fires SE_hit at 0.4 s, skinchange at 0.5 s and motionEnd at
        // its 1 s end.
        foreach (string motion in new[] { "BT_win1", "BT_win2", "BT_win3", "BT_lose1", "BT_lose2", "BT_lose3" })
        {
            data.Animations.Add(new Spine.Animation(motion, 1, new Spine.Event(0.4f, "SE_hit"), new Spine.Event(0.5f, "skinchange"), new Spine.Event(1, "motionEnd")));
        }
        return Data(dino + "_robot", data);
    }

    /// <summary>A parts frame: MouseDrag parts named by their slot number, each with its outline as child 0.</summary>
    private static PartsInfo Frame(string dino, params int[] numbers)
    {
        // Named after its first slot number, as in "TyrannoRed_frame1".
        var frame = new GameObject(dino + "_frame" + numbers[0]);
        for (int i = 0; i < numbers.Length; i++)
        {
            // With two numbers, the parts sit at x -0.8 and 0.8 and are named "1" and "2".
            GameObject part = Node(numbers[i].ToString(), frame.transform, -0.8f + 1.6f * i, 0, typeof(SpriteRenderer), typeof(MouseDrag));
            part.GetComponent<SpriteRenderer>().sprite = Art<Sprite>(dino + "_part" + numbers[i]);
            // The outline is the part's first child, so it is child 0.
            Node("Outline", part.transform, 0, 0, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().sprite = Art<Sprite>("outline");
        }
        return new PartsInfo { parts = frame, originPosition = new Vector2(9, -1), position = new Vector2(3, -1), skeletonPosition = new Vector2(-2, 0) };
    }

    private static GameObject Background(string dino)
    {
        var bg = new GameObject(dino + "_BG", typeof(SpriteRenderer));
        bg.GetComponent<SpriteRenderer>().sprite = Art<Sprite>(dino + "_BG");
        return bg;
    }

    private static ImageSet[] ImageSets(string prefix, params string[] names)
    {
        // For example, prefix "TyrannoRed_R_" with "attack" gives imageName "attack" and sprite
        // "TyrannoRed_R_attack".
        return names.Select(n => new ImageSet { imageName = n, image = Art<Sprite>(prefix + n) }).ToArray();
    }

    private static SkeletonDataAsset Data(string name, SkeletonData data)
    {
        return new SkeletonDataAsset { name = name, skeletonData = data };
    }

    private static Animator ResultAnimator(string name)
    {
        Animator result = Img(name, null, 0, 0, 400, 200).gameObject.AddComponent<Animator>();
        result.clips = new[] { Clip("Animation", 1) };
        return result;
    }

    private static AnimationClip Clip(string name, float length, params string[] endEvents)
    {
        // Every named function becomes an AnimationEvent at time = length, the clip's end; with no
        // names the clip has no events.
        return new AnimationClip { name = name, length = length, events = endEvents.Select(e => new AnimationEvent { time = length, functionName = e }).ToArray() };
    }
    #endregion

    #region Building blocks
    private static SystemInterface Interface(string bgm)
    {
        SystemInterface si = Add<SystemInterface>("SystemInterface", null);
        si.soundManagerPrefab = soundPrefab;
        // Every scene's root SystemInterface shares the same prefab objects.
        si.bgm = bgm == null ? null : Art<AudioClip>(bgm);
        si.googleAdsPrefabs = adsPrefab;
        si.loaderManagerPrefabs = loaderPrefab;
        si.persistentUIPrefab = uiPrefab;
        si.fontsPrefab = fontsPrefab;
        return si;
    }

    private static GameObject Node(string name, Transform parent, float x, float y, params Type[] components)
    {
        var node = new GameObject(name, components);
        // Passing false keeps the local values; a null parent makes the node a root.
        node.transform.SetParent(parent, false);
        // Set after parenting, so x and y are relative to the parent.
        node.transform.localPosition = new Vector3(x, y, 0);
        return node;
    }

    private static T Add<T>(string name, Transform parent, float x = 0, float y = 0) where T : Component
    {
        return Node(name, parent, x, y, typeof(T)).GetComponent<T>();
    }

    private static T Art<T>(string name) where T : UnityEngine.Object, new()
    {
        return new T { name = name };
    }

    private static Camera MainCamera()
    {
        // At z -10, looking toward the scene; an orthographic size of 3.6 is half the view height,
        // so 7.2 world units show top to bottom.
        Camera camera = Add<Camera>("Main Camera", null, 0, 0);
        camera.transform.position = new Vector3(0, 0, -10);
        camera.orthographicSize = 3.6f;
        return camera;
    }

    private static SkeletonAnimation Rig(string name, float x, float y, string animation, bool loop)
    {
        SkeletonAnimation rig = Add<SkeletonAnimation>(name, null, x, y);
        rig.AnimationName = animation;
        rig.loop = loop;
        return rig;
    }

    /// <summary>The screen-space canvas: its centre is the centre of the screen, in pixels.</summary>
    private static RectTransform Canvas()
    {
        // A 1280 by 720 screen puts the canvas at (640, 360).
        return Panel("Canvas", null, Screen.width / 2f, Screen.height / 2f);
    }

    private static RectTransform Panel(string name, Transform parent, float x = 0, float y = 0, float width = 0, float height = 0)
    {
        // The cast needs the RectTransform component to be the node's transform.
        var panel = (RectTransform)Node(name, parent, x, y, typeof(RectTransform)).transform;
        panel.sizeDelta = new Vector2(width, height);
        return panel;
    }

    private static Image Img(string name, Transform parent, float x, float y, float width, float height)
    {
        Image image = Panel(name, parent, x, y, width, height).gameObject.AddComponent<Image>();
        // Every image's sprite is named after its object.
        image.sprite = Art<Sprite>(name);
        return image;
    }

    /// <summary>A button; a target and method wire its click, as the inspector's OnClick list does.</summary>
    private static Button Btn(string name, Transform parent, float x, float y, UnityEngine.Object target = null, string method = null, params object[] args)
    {
        // Every button is a 160 by 60 image.
        Button button = Img(name, parent, x, y, 160, 60).gameObject.AddComponent<Button>();
        if (target != null)
        {
            // With no target nothing is wired; method and args are passed on as given.
            button.onClick.AddPersistentListener(target, method, args);
        }
        return button;
    }

    private static Button Localized(Button button)
    {
        LanguageImage image = button.gameObject.AddComponent<LanguageImage>();
        image.kr = Art<Sprite>(button.name + "_kr");
        image.an = Art<Sprite>(button.name + "_an");
        return button;
    }

    private static LanguageText Label(SystemInterface si, string name, Transform parent, float x, float y, string parentKey, string key)
    {
        GameObject label = Panel(name, parent, x, y, 400, 60).gameObject;
        label.AddComponent<Text>();
        LanguageText text = label.AddComponent<LanguageText>();
        text.si = si;
        text.parentKey = parentKey;
        text.key = key;
        return text;
    }

    private static SimpleLanguageSet Simple(string name, Transform parent, string key, float y)
    {
        GameObject label = Panel(name, parent, 0, y, 400, 60).gameObject;
        label.AddComponent<Text>();
        SimpleLanguageSet text = label.AddComponent<SimpleLanguageSet>();
        // Always under the "Title" key group, with a Korean position 10 above the default.
        text.parentKey = "Title";
        text.key = key;
        text.defaultPosition = new Vector2(0, y);
        text.textPosition = new[] { Position("ko", 0, y + 10) };
        return text;
    }

    private static TextPosition Position(string language, float x, float y, int fontSize = 0)
    {
        return new TextPosition { language = language, position = new Vector2(x, y), fontSize = fontSize };
    }

    private static GameObject HPBar(string side, Transform canvas, float x)
    {
        RectTransform bar = Panel(side + "HP", canvas, x, 300);
        // i = 0 is the frame at x -60; hearts 1 to 3 sit at -20, 20 and 60, all at y 300 from the
        // bar.
        for (int i = 0; i <= 3; i++)
        {
            Img(i == 0 ? side + "HPFrame" : side + "Heart" + i, bar, -60 + 40 * i, 0, 40, 40);
        }
        return bar.gameObject;
    }
    #endregion
}
