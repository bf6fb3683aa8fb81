using DG.Tweening;
using GameSystem.Language;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GameSystem
{
    public class UIManager : MonoBehaviour
    {
        const string titleScene = "Title";
        public SystemInterface SI { private get; set; }

        /// <summary>
        /// Offset a tweened window starts from before it slides back to its resting place.
        /// </summary>
        readonly Vector2 tweenPos = new Vector2(40.0f, 0.0f);
        const float TWEENDURATION = 0.3f;
        public delegate void SoundControlDel(string command);
        const string COMMANDSECHANGEMUTE = "C_sechangemute";
        const string COMMANDBGMCHANGEMUTE = "C_bgmchangemute";
        const string YESCLICKSOUND = "s_yesclick";
        const string NOCLICKSOUND = "s_noclick";

        Tween tween;

        [Header("SettingsWindow")]
        public GameObject settingsWindow;
        public Toggle seToggle;
        public Toggle bgmToggle;
        public Button toGame;
        public Button toTitle;
        public Button cc;

        [Header("CopyrightWindow")]
        public GameObject copyrightWindow;
        public Button toSettings;

        [Header("LoadingWindow")]
        public GameObject loadingWindow;

        [Header("Language")]
        public Dropdown languageDropdown;
        public SimpleLanguageSet[] uiTexts;

        [Header("AndroidExitWindow")]
        public GameObject androidExitWindow;

        private UIManager.SoundControlDel commandRunner;
        private GoogleAds googleAdsManager;
        private FontsSelector fontSelector;

        private void Start()
        {
            this.InitializeButtons();
            this.InitializeSoundToggles();
            this.InitializeLanguage();
            this.googleAdsManager = FindObjectOfType<GoogleAds>();
            this.fontSelector = FindObjectOfType<FontsSelector>();
            foreach (var item in uiTexts)
            {
                item.LanguageSet(this.fontSelector);
            }
        }

        private void Update()
        {
            // On Android the back button arrives as Escape, so this toggles the exit window.
            // Opening it closes settings, shows the banner and pauses with timeScale 0. Closing it
            // hides the banner and resumes at 1.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                this.androidExitWindow.SetActive(!this.androidExitWindow.activeSelf);
                this.googleAdsManager.ShowBannerViewAds(this.androidExitWindow.activeSelf);
                if (!this.androidExitWindow.activeSelf)
                {
                    this.SetTimeScale(1);
                }
                else
                {
                    this.settingsWindow.SetActive(false);
                    this.SetTimeScale(0);
                }
            }
        }

        void InitializeButtons()
        {
            this.toGame.onClick.AddListener(() =>
            {
                this.HideWindow(this.settingsWindow);
            });

            // toTitle's two listeners run in registration order: first they hide settings
            // silently, then they load the Title scene.
            this.toTitle.onClick.AddListener(() =>
            {
                this.HideWindowNoSound(this.settingsWindow);
            });

            this.toTitle.onClick.AddListener(() =>
            {
                this.LoadScene(titleScene);
            });

            this.cc.onClick.AddListener(() =>
            {
                this.HideWindowNoSound(this.settingsWindow);
            });

            this.cc.onClick.AddListener(() =>
            {
                this.ShowWindow(this.copyrightWindow);
            });

            this.toSettings.onClick.AddListener(() =>
            {
                this.HideWindowNoSound(this.copyrightWindow);
            });

            this.toSettings.onClick.AddListener(() =>
            {
                this.ShowWindow(this.settingsWindow);
            });
        }

        void InitializeSoundToggles()
        {
            SoundManager manager = FindObjectOfType<SoundManager>();

            this.commandRunner = new UIManager.SoundControlDel(manager.PlaySound);

            // The toggles are seeded before their listeners are added, because setting isOn fires
            // onValueChanged and would otherwise send a mute command. The listeners ignore the new
            // value and just send the toggle command, so they stay in step only because both sides
            // start equal.
            this.seToggle.isOn = manager.IsSE;
            this.bgmToggle.isOn = manager.IsBGM;
            this.seToggle.onValueChanged.AddListener(a => { this.SCControl(COMMANDSECHANGEMUTE); });
            this.bgmToggle.onValueChanged.AddListener(a => { this.SCControl(COMMANDBGMCHANGEMUTE); });
        }

        void InitializeLanguage()
        {
            // Inverse of SetLanguageWithInt, whose index cases follow EnumLanguage order, so ru
            // (7) maps back to Russian.
            this.languageDropdown.value = (int)LanguageUtil.LanguageEN;
        }

        public void ShowWindow(GameObject target)
        {
            this.commandRunner(YESCLICKSOUND);
            target.SetActive(true);
        }

        public void HideWindow(GameObject target)
        {
            this.commandRunner(NOCLICKSOUND);
            target.SetActive(false);
        }

        public void ShowAds()
        {
            this.googleAdsManager.ShowBannerViewAds(true);
        }

        public void HideAds()
        {
            this.googleAdsManager.ShowBannerViewAds(false);
        }

        internal void AddShowListener(Button target, GameObject window)
        {
            target.onClick.AddListener(() =>
            {
                this.ShowWindow(window);
            });
        }

        /// <summary>
        /// Slides the window in with ShowWindowTween. The matching RectTransform hide listener
        /// deactivates the window's parent, which is the object ShowWindowTween activates.
        /// </summary>
        internal void AddShowListener(Button target, RectTransform window, GameObject ifWebGL, Button backButton)
        {
            target.onClick.AddListener(() =>
            {
                this.ShowWindowTween(window);
            });
        }

        internal void AddHideListener(Button target, GameObject window)
        {
            target.onClick.AddListener(() =>
            {
                this.HideWindow(window);
            });
        }

        internal void AddHideListener(Button target, RectTransform window)
        {
            target.onClick.AddListener(() =>
            {
                this.HideParentWindow(window);
            });
        }

        public void LanguageSet()
        {
            LanguageUtil.SetLanguageWithInt(this.languageDropdown.value);

            // Runs after SetLanguageWithInt, so anything that reads LanguageEN during the refresh
            // sees the new language.
            if (this.SI.texts != null)
            {
                foreach (var item in this.SI.texts)
                {
                    item.TextSet();
                }
            }
            // LanguageSet can be called before Start has assigned fontSelector, so in that case it
            // looks the selector up itself.
            if (this.fontSelector == null) this.fontSelector = FindObjectOfType<FontsSelector>();
            foreach (var item in uiTexts)
            {
                item.LanguageSet(this.fontSelector);
            }

            this.toGame.GetComponent<LanguageImage>().SetLanguage();
            this.toTitle.GetComponent<LanguageImage>().SetLanguage();
            this.toSettings.GetComponent<LanguageImage>().SetLanguage();
        }

        public void ToWeb(string url)
        {
            Application.OpenURL(url);
        }

        public void GameExit()
        {
            Application.Quit();
        }

        /// <summary>
        /// 0 stops scaled time and 1 restores normal speed.
        /// </summary>
        public void SetTimeScale(int scale)
        {
            Time.timeScale = scale;
        }

        public void LoadScene(string sceneName)
        {
            SceneManager.LoadScene(sceneName);
        }

        private void ShowWindowTween(RectTransform target)
        {
            this.commandRunner(YESCLICKSOUND);

            // Records the resting position and colour, then moves the window 40 units right with
            // alpha 0 and tweens both back over 0.3 s. For example, a window resting at (100, 50)
            // starts at (140, 50). Color is a struct, so restoring alpha on tempColor does not
            // change the transparent colour already applied.
            var tempPos = target.anchoredPosition;
            var tempColor = target.GetComponent<Image>().color;
            float tempAlpha = tempColor.a;
            tempColor.a = 0.0f;
            target.anchoredPosition += tweenPos;
            target.GetComponent<Image>().color = tempColor;
            tempColor.a = tempAlpha;
            this.tween = target.DOAnchorPos(tempPos, TWEENDURATION);
            // The parent is activated rather than the target, matching HideParentWindow, which
            // deactivates it.
            target.gameObject.transform.parent.gameObject.SetActive(true);
            this.tween.Play();
            target.GetComponent<Image>().DOColor(tempColor, TWEENDURATION);
        }

        private void HideParentWindow(RectTransform target)
        {
            this.commandRunner(NOCLICKSOUND);
            target.transform.parent.gameObject.SetActive(false);
        }

        /// <summary>
        /// Used where a following ShowWindow or scene load takes the place of the hide sound.
        /// </summary>
        private void HideWindowNoSound(GameObject target)
        {
            target.SetActive(false);
        }

        private void SCControl(string command)
        {
            this.commandRunner(command);
        }
    }
}
