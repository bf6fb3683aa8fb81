/*
 * Sets up a scene on Awake. It hides and repositions configured UI, obtains the sound, loader,
 * font, ads and persistent UI managers through AddManager, wires ad callbacks and UI listeners,
 * registers skeletons with the loaded dino and optionally starts a timer. Its public methods
 * forward button actions to those managers: loading scenes, playing sounds, tweening windows and
 * picking dinos. Scene changes share the loadSceneCode field: LoadScene and the ad-driven paths
 * set it first, and Load, reached directly or from an ad-closed callback, loads that scene.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Spine.Unity;
using GameSystem.Language;

namespace GameSystem
{
    /// <summary>
    /// A target object and the world position Awake assigns to it.
    /// </summary>
    [System.Serializable]
    public class PositionInfo
    {
        public GameObject target;
        public Vector2 position;
    }
    public partial class SystemInterface : MonoBehaviour
    {
        private const float TWEENDURATION = 0.3f;
        private readonly Vector2 tweenPos = new Vector2(40f, 0);
        private const string YESCLICKSOUND = "s_yesclick";
        private const string NOCLICKSOUND = "s_noclick";
        private const string TITLESCENE = "Title";

        [Header("UI Hide List")]
        public GameObject[] uiHideList;

        [Header("Set Fixed Position")]
        public PositionInfo[] positionInfoList;

        [Header("SoundManager")]
        public SoundManager soundManagerPrefab;
        public AudioClip bgm;
        public bool isBGMPersist;

        [Header("GoogleAds")]
        public GoogleAds googleAdsPrefabs;
        public GameObject rewardOnlyAndroidWindow;

        /// <summary>
        /// Seconds before the automatic ad-then-load. A value of 0 or less disables it.
        /// </summary>
        [Header("AutoSceneLoad")]
        public int timer;
        public string loadSceneCode;

        [Header("LoaderManager")]
        public Loader loaderManagerPrefabs;
        public SkeletonAnimation[] autoRegisterTarget;
        public Image[] targetButtonImages;

        [Header("Persistent UI")]
        public UIManager persistentUIPrefab;

        [Header("Skip")]
        public Button skipBtn;
        public RectTransform skipWindow;
        public Button noSkipBtn;
        public Button toGameBtn;
        public GameObject appOnlyWindow;

        [Header("Settings")]
        public Button settingsBtn;

        [Header("Language")]
        public LanguageText[] texts;

        [Header("Fonts")]
        public FontsSelector fontsPrefab;
        internal FontsSelector fontSelector;

        private Tween tween;
        /// <summary>
        /// Set by the rewarded-ad callback. LoadAfterReward loads the scene only when it is true.
        /// </summary>
        private bool rewarded;

        private GoogleAds googleAdsManager;
        public GoogleAds GoogleAdsManager
        {
            get
            {
                return googleAdsManager;
            }
        }

        /// <summary>
        /// Reads persistentUI, so it is valid only after InitializePersistentUI has run in Awake.
        /// </summary>
        public GameObject LoadingWindow 
        { 
            get 
            {
                return persistentUI.loadingWindow;
            }
        }
        public Loader LoaderManager
        {
            get
            {
                return loaderManager;
            }
        }

        private Loader loaderManager;
        private SoundManager soundManager;
        private UIManager persistentUI;

        private void Awake()
        {
            InitializeRunFunction();
        }
        /// <summary>
        /// Order matters: the sound manager must exist before BGM is set, the loader before
        /// AutoRegister, and the persistent UI before anything touches LoadingWindow.
        /// </summary>
        private void InitializeRunFunction()
        {
            if (uiHideList.Length != 0)
            {
                foreach (GameObject temp in uiHideList)
                {
                    temp.SetActive(false);
                }
            }
            
            if (positionInfoList.Length != 0)
            {
                foreach (PositionInfo temp in positionInfoList)
                {
                    // Assigning a Vector2 to transform.position sets the world position with z set
                    // to 0.
                    temp.target.transform.position = temp.position;
                }
            }
            this.AddManager("SoundManager", soundManagerPrefab, out soundManager);
            // With isBGMPersist set, the current music keeps playing instead of being replaced by
            // this scene's clip.
            if (isBGMPersist == false)
            {
                soundManager.BGM = bgm;
            }

            this.AddManager("LoaderManager", loaderManagerPrefabs, out loaderManager);
            this.AddManager("FontsSelector", fontsPrefab, out fontSelector);
            InitializeGoogleAdsManager();
            InitializePersistentUI();
            AutoRegister();

            // Example: with a timer of 5, CompleteTimer shows the loading window and an
            // interstitial after 5 seconds, then Load runs when the ad closes.
            if (timer > 0)
            {
                Invoke("CompleteTimer", timer);
            }
        }
        /// <summary>
        /// Closing a rewarded ad calls LoadAfterReward, and earning the reward calls Rewarded,
        /// which sets the flag that LoadAfterReward checks.
        /// </summary>
        private void InitializeGoogleAdsManager()
        {
            this.AddManager("googleAdsManager", googleAdsPrefabs, out googleAdsManager);
            GoogleAdsManager.RegisterRewardAdsOnClosed(LoadAfterReward);
            GoogleAdsManager.RegisterRewardAdsOnRewarded(Rewarded);
        }
        private void InitializePersistentUI()
        {
            this.AddManager("PersistentUI", persistentUIPrefab, out persistentUI);
            persistentUI.SI = this;

            // Skip wiring happens only when skipBtn is assigned. The other skip fields are then
            // passed to the persistent UI as they are.
            if (skipBtn != null)
            {
                persistentUI.AddShowListener(skipBtn, skipWindow, appOnlyWindow, toGameBtn);
                persistentUI.AddHideListener(noSkipBtn, skipWindow);
            }
            if (settingsBtn != null)
            {
                persistentUI.AddShowListener(settingsBtn, persistentUI.settingsWindow);
            }
        }


        public void LoadScene(string code)
        {
            PlaySound(YESCLICKSOUND);
            loadSceneCode = code;
            Load();
        }
        /// <summary>
        /// Shows the loading window and an interstitial ad. Load is registered as the close
        /// callback, so the scene switches once the ad is dismissed.
        /// </summary>
        public void LoadSceneAfterISAds(string code)
        {
            PlaySound(YESCLICKSOUND);
            loadSceneCode = code;
            LoadingWindow.SetActive(true);
            googleAdsManager.RegisterIntersititialAdsOnClosed(Load);
            googleAdsManager.ShowIntersititialAds();
        }
        /// <summary>
        /// The scene loads only after the ad closes and only if the reward was earned. Otherwise
        /// LoadAfterReward just hides the loading window.
        /// </summary>
        public void LoadSceneAfterReward(string code)
        {
            LoadingWindow.SetActive(true);
            loadSceneCode = code;
            GoogleAdsManager.ShowrewardAds();
        }
        public void ToTitle()
        {
            SceneManager.LoadScene(TITLESCENE);
        }
        /// <summary>
        /// Slides the window in from 40 units to the right while fading its Image from transparent
        /// to its original alpha over 0.3 seconds. Example: a window at (100, 50) jumps to (140,
        /// 50) with alpha 0, then moves back to (100, 50). The parent is activated before the tween
        /// plays so the movement is visible.
        /// </summary>
        public void ShowWindowTween(RectTransform target)
        {
            PlaySound(YESCLICKSOUND);
            Vector2 lastPos = target.anchoredPosition;
            Color color = target.GetComponent<Image>().color;
            float lastAlpha = color.a;
            color.a = 0;

            target.anchoredPosition += tweenPos;
            target.GetComponent<Image>().color = color;
            color.a = lastAlpha;
            tween = target.DOAnchorPos(lastPos, TWEENDURATION);
            target.gameObject.transform.parent.gameObject.SetActive(true);
            tween.Play();
            target.GetComponent<Image>().DOColor(color, TWEENDURATION);
        }
        public void HideWindow(GameObject target)
        {
            PlaySound(NOCLICKSOUND);
            target.SetActive(false);
        }
        public void ToWeb(string target)
        {
            PlaySound(YESCLICKSOUND);
            Application.OpenURL(target);
        }
        /// <summary>
        /// Mode is "N_" or "R_", as Loader expects. Other values leave the button images unchanged.
        /// </summary>
        public void AutoRegisterImages(string mode)
        {
            loaderManager.AutoRegisterImages(mode, targetButtonImages);
        }
        /// <summary>
        /// Throws when no DinoInfo has this name.
        /// </summary>
        public void SelectDino(string dinoName)
        {
            loaderManager.LoadData(dinoName);
        }
        public void PlaySound(string sound)
        {
            soundManager.PlaySound(sound);
        }
        public void LanguageChange(int language)
        {
        }
        /// <summary>
        /// Each font getter asks the font selector for the current language's font. The title and
        /// select variants also return the matching material.
        /// </summary>
        public Font GetFont()
        {
            return fontSelector.GetFont(LanguageUtil.LanguageEN);
        }
        public Font GetFontTitle1(out Material material)
        {
            return fontSelector.GetTitle1BitmapFont(LanguageUtil.LanguageEN, out material);
        }
        public Font GetFontTitle2(out Material material)
        {
            return fontSelector.GetTitle2BitmapFont(LanguageUtil.LanguageEN, out material);
        }
        public Font GetFontSelect(out Material material)
        {
            return fontSelector.GetSelectBitmapFont(LanguageUtil.LanguageEN, out material);
        }

        private void LoadAfterReward()
        {
            LoadingWindow.SetActive(false);
            if (rewarded)
            {
                Load();
            }
        }
        /// <summary>
        /// Hides the loading window and loads the scene named by loadSceneCode, whichever path set
        /// it.
        /// </summary>
        private void Load()
        {
            LoadingWindow.SetActive(false);
            SceneManager.LoadScene(loadSceneCode);
        }
        private void Rewarded()
        {
            rewarded = true;
        }
        private void CompleteTimer()
        {
            LoadingWindow.SetActive(true);
            googleAdsManager.RegisterIntersititialAdsOnClosed(Load);
            googleAdsManager.ShowIntersititialAds();
        }
        /// <summary>
        /// Skips registration when no skeleton targets are configured.
        /// </summary>
        private void AutoRegister()
        {
            if (autoRegisterTarget == null)
            {
                return;
            }
            loaderManager.AutoRegister(autoRegisterTarget);
        }
    }
}
