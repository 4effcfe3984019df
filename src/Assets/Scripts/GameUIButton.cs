/*
 * Drives the main game screen's buttons. Start wires each button to a click handler, and those
 * handlers open pages and popups, start rewarded-ad flows, and run timed events: the monkey
 * speed-up, the bullhorn cloud timer, the wild-release run and the share screenshot. Flags shared
 * across handlers gate input: IsShowAddCount and IsDoAddCount mark add-count mode, IsDoingMonkey
 * and ZooGroup's run-speed flag cover the monkey run, and the tree and leaf flags keep their
 * animations from overlapping. Rewards are granted either directly or after an ad listener reports
 * completion, and both paths call the same reward method. Tutorial progress (NoobStep) decides
 * which buttons show and where the tutorial hand points, with positions chosen per screen aspect
 * ratio.
 */
using DG.Tweening;
using DG.Tweening.Core;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameUIButton : SingletonMono<GameUIButton>
{
    [SerializeField]
    private GameObject GameObjectButtonCar;
    [SerializeField]
    private GameObject GameObjectButtonShowAddCount;
    [SerializeField]
    private GameObject GameObjectButtonCloseAddCount;
    [SerializeField]
    private GameObject GameObjectButtonDiamond;
    [SerializeField]
    private GameObject GameObjectButtonSeed;
    [SerializeField]
    private GameObject GameObjectButtonAlbum;
    [SerializeField]
    private GameObject GameObjectButtonQuest;
    [SerializeField]
    private GameObject GameObjectButtonShop;
    [SerializeField]
    private GameObject GameObjectButtonOption;
    [SerializeField]
    private GameObject GameObjectButtonDaily;
    [SerializeField]
    private GameObject GameObjectButtonShare;
    [SerializeField]
    private GameObject GameObjectButtonMonkey;
    [SerializeField]
    private GameObject GameObjectButtonBullhorn;

    [SerializeField]
    private GameObject GameObjectBigTree;
    [SerializeField]
    private GameObject GameObjectLeaf;

    [SerializeField]
    private Animator AnimatorMonkeyMain;
    [SerializeField]
    private Animator AnimatorMonkeySup;
    [SerializeField]
    private Canvas CanvasMainUI;

    [SerializeField]
    private GameObject GameObjectBalloonGroup;
    [SerializeField]
    private Canvas CanvasTips;
    [SerializeField]
    private Canvas CanvasGameUI;
    [SerializeField]
    private Canvas CanvasInfo;
    [SerializeField]
    private GameObject GameObjectMonkeyBlock;
    [SerializeField]
    private GameObject GameObjectBullhornBlock;
    [SerializeField]
    private GameObject GameObjectImageHaveBack;

    [SerializeField]
    private RectTransform RectTransformInfo;
    [SerializeField]
    private RectTransform RectTransformLeftGroup;
    [SerializeField]
    private RectTransform RectTransformButtonOption;
    [SerializeField]
    private RectTransform RectTransformCar;
    [SerializeField]
    private RectTransform RectTransformButtonShowAddCount;
    [SerializeField]
    private RectTransform RectTransformButtonHideAddCount;
    [SerializeField]
    private RectTransform RectTransformAddCountInfoGroup;
    /// <summary>
    /// Public so other code can read whether add-count mode is open. ShowAddCount sets it at its
    /// start, while it sets IsDoAddCount only at its end.
    /// </summary>
    public bool IsShowAddCount = false;
    /// <summary>
    /// While true, Update stops managing the share button and Share ignores clicks, so no
    /// screenshot can be taken in add-count mode.
    /// </summary>
    private bool IsDoAddCount = false;

    [SerializeField]
    private GameObject GameObjectLevelGroup;
    [SerializeField]
    private GameObject GameObjectTextBullhornTime;

    [SerializeField]
    public GameObject ZooPlaceGroup;
    [SerializeField]
    public GameObject AnimalStateGroup;
    [SerializeField]
    public GameObject AnimalCountGroup;

    [SerializeField]
    private NoobSystem NoobSystem;

    [SerializeField]
    private RectTransform RectTransformLeaf;
    [SerializeField]
    private RectTransform RectTransformBigTree3;
    [SerializeField]
    private RectTransform RectTransformBigTree4;
    /// <summary>
    /// Each of these two flags is true for the 2 seconds its animation coroutine runs. The click
    /// handlers check it, so extra clicks neither restart the tweens nor add to the quest count
    /// twice.
    /// </summary>
    private bool IsPlayingBigTree = false;
    private bool IsPlayingLeaf = false;

    [SerializeField]
    private Text TextMonkeyTime;
    /// <summary>
    /// True from the start of MonkeyEvent until the player closes the follow-up popup, not just
    /// during the 20-second countdown. DoMonkeyAds ignores clicks for that whole span.
    /// </summary>
    private bool IsDoingMonkey = false;

    [SerializeField]
    private GameObject GameObjectMonkeyTips;
    [SerializeField]
    private Animator AnimatorMonkeyTips;

    [SerializeField]
    private GameObject GameObjectTextBullhronTime;

    [SerializeField]
    private GameObject GameObjectLogo;
    /// <summary>
    /// Set on the first ShowCar call and never cleared in this class, so the move and horn sounds
    /// play only on that first call.
    /// </summary>
    private bool IsShowCar = false;

    /// <summary>
    /// Every handler is added with +=, which appends to any handlers already on that listener, so
    /// this wiring relies on running once.
    /// </summary>
    private void Start()
    {
        // Clears the monkey countdown label so nothing shows until MonkeyEvent writes to it.
        TextMonkeyTime.text = string.Empty;

        EventTriggerListener.Get(GameObjectButtonCar).onClick += ShowWildRelease;

        EventTriggerListener.Get(GameObjectButtonShowAddCount).onClick += ShowAddCount;
        EventTriggerListener.Get(GameObjectButtonCloseAddCount).onClick += CloseAddCount;

        EventTriggerListener.Get(GameObjectButtonDiamond).onClick += OpenDiamondBuy;
        EventTriggerListener.Get(GameObjectButtonSeed).onClick += OpenSeedBuy;

        EventTriggerListener.Get(GameObjectButtonAlbum).onClick += ShowAlbumPage;
        EventTriggerListener.Get(GameObjectButtonDaily).onClick += ShowDailyPage;
        EventTriggerListener.Get(GameObjectButtonQuest).onClick += ShowQuestPage;
        EventTriggerListener.Get(GameObjectButtonShop).onClick += ShowShopPage;
        EventTriggerListener.Get(GameObjectButtonOption).onClick += ShowOptionPage;

        EventTriggerListener.Get(GameObjectBigTree).onClick += DoBigTree;
        EventTriggerListener.Get(GameObjectLeaf).onClick += DoLeaf;

        EventTriggerListener.Get(GameObjectButtonMonkey).onClick += DoMonkeyAds;
        EventTriggerListener.Get(GameObjectButtonBullhorn).onClick += DoBullhronAds;

        EventTriggerListener.Get(GameObjectButtonShare).onClick += Share;

        // Sets the initial state of the magazine marker. The method is public, so other code can
        // call it again after the flag changes.
        CheckIsGetFirstMagazine();
    }

    /// <summary>
    /// Mirrors PlayerDataSystem.IsGetFirstMagazine onto the marker image: shown when the flag is
    /// true, hidden otherwise.
    /// </summary>
    public void CheckIsGetFirstMagazine()
    {
        if (PlayerDataSystem.Instance.IsGetFirstMagazine)
        {
            GameObjectImageHaveBack.SetActive(true);
        }
        else
        {
            GameObjectImageHaveBack.SetActive(false);
        }
    }

    /// <summary>
    /// Polls every frame to keep the share button in step with game state instead of reacting to
    /// events.
    /// </summary>
    private void Update()
    {
        // The share button is available only once IsOpen9TH is set; before that it is forced off.
        if (PlayerDataSystem.Instance.IsOpen9TH)
        {
            // In add-count mode the method returns here and skips the option-page check below, so
            // the share button that ShowAddCount hid stays hidden.
            if (IsDoAddCount)
            {
                return;
            }
            if (!GameObjectButtonShare.activeSelf)
            {
                GameObjectButtonShare.SetActive(true);
            }
        }
        else
        {
            if (GameObjectButtonShare.activeSelf)
            {
                GameObjectButtonShare.SetActive(false);
            }
        }

        // Runs after the block above. When IsOpen9TH is set and the option page is open, the
        // button can be turned on and then off in the same frame, ending hidden.
        if (UIPage<OptionPage>.Instance.IsOpenPage)
        {
            if (GameObjectButtonShare.activeSelf)
            {
                GameObjectButtonShare.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Handles the car button. It opens the wild-release confirmation popup and, on Yes, either
    /// runs the release at once or shows a rewarded ad first.
    /// </summary>
    private void ShowWildRelease(GameObject gameObjectClick)
    {
        MusicManager.Instance.PlaySound(SoundName.Button);
        // During the wild-release tutorial step, tapping the car dismisses the tutorial hint right
        // away.
        if (PlayerDataSystem.Instance.NoobStep == NoobStepName.Do_Wild_Release)
        {
            NoobSystem.Instance.FalseTips();
        }

        // 判斷編輯器 or 手機
        if (Application.isEditor)
        {
            PopupPageWildRelease.Instance.OpenPage(
            (bool clickYes) =>
            {
                if (clickYes)
                {
                    // In the editor both outcomes call DoWildRelease, so no ad is shown here; only
                    // the log line differs.
                    if (System.DateTime.Compare(PlayerDataSystem.Instance.WildReleaseTime, UnbiasedTime.Instance.Now()) >= 0)
                    {
                        DoWildRelease();
                        Debug.Log("See Wild Release ads");
                    }
                    else
                    {
                        DoWildRelease();
                    }
                }
            });
        }
        else
        {
            PopupPageWildRelease.Instance.OpenPage(
            (bool clickYes) =>
            {
                if (clickYes)
                {
                    // DateTime.Compare returns 0 or more when WildReleaseTime is at or after now,
                    // meaning the free wait has not passed yet. With WildReleaseTime at 12:30 and
                    // now at 12:00 the result is positive and an ad is required; at 13:00 it is
                    // negative and the release runs free.
                    if (System.DateTime.Compare(PlayerDataSystem.Instance.WildReleaseTime, UnbiasedTime.Instance.Now()) >= 0)
                    {
                        Debug.Log("See Wild Release ads");
                        // No reward is given here; the listener runs DoWildRelease only when the
                        // ad reports completion.
                        AdsSystem.Instance.ShowAds(WildReleaseAdDisplayListener());
                    }
                    else
                    {
                        DoWildRelease();
                    }
                }
            });
        }
    }

    /// <summary>
    /// Builds the callback the ad system calls with each ad state. Failures open a localized
    /// warning popup, only the completed state grants the wild release, and every other state is
    /// just logged.
    /// </summary>
    private Heyzap.HZIncentivizedAd.AdDisplayListener WildReleaseAdDisplayListener()
    {
        return delegate (string adState, string adTag)
        {
            Debug.Log("AdDisplayListener " + adState + " " + adTag);
            if (adState.Equals("failed") || adState.Equals("fetch_failed"))
            {
                PopupPageCommon.Instance.OpenPage(
                    LocalizationTable.Instance.LocalizationText(2000011),
                    LocalizationTable.Instance.LocalizationText(2000012),
                    PopupPageCommonIconName.Warning,
                    "OK",
                    null);
            }
            if (adState.Equals("incentivized_result_complete"))
            {
                DoWildRelease();
            }
        };
    }

    /// <summary>
    /// Switches the screen into the wild-release run. It plays the run music and the monkeys' run
    /// animations, turns off all four UI canvases and the bullhorn timer text, and shows the block
    /// objects over the monkey and bullhorn buttons.
    /// </summary>
    private void DoWildRelease()
    {
        MusicManager.Instance.PlayBGM(BGMName.WildRelease, true);

        AnimatorMonkeyMain.Play("Run");
        AnimatorMonkeySup.Play("monkey_run");

        CanvasMainUI.enabled = false;
        CanvasTips.enabled = false;
        CanvasGameUI.enabled = false;
        CanvasInfo.enabled = false;

        GameObjectTextBullhornTime.SetActive(false);

        GameObjectMonkeyBlock.SetActive(true);
        GameObjectBullhornBlock.SetActive(true);

        // Set before the coroutine is started. Wait15ReplayMonkey reads this flag and will not
        // bring the monkey back while it is true.
        ZooGroup.Instance.IsDoWildRelease = true;
        StartCoroutine(ZooGroup.Instance.CheckRunWildRelease());
    }

    /// <summary>
    /// Enters add-count mode. It swaps the button pair and groups through AddCountUIEvent, hides
    /// animals and side buttons, and slides the info group in. IsDoAddCount is set last, after all
    /// the UI changes.
    /// </summary>
    private void ShowAddCount(GameObject gameObjectClick)
    {
        MusicManager.Instance.PlaySound(SoundName.Button);

        AddCountUIEvent(true);
        IsShowAddCount = true;

        ZooGroup.Instance.HideAnimal();

        // DOKill stops any tween still running on the group so the new slide does not compete with
        // it. The group moves to (260, 30) over 0.25 seconds, and CloseAddCount snaps it back to
        // (260, -1000).
        RectTransformAddCountInfoGroup.DOKill();
        RectTransformAddCountInfoGroup.DOAnchorPos(new Vector2(260, 30), .25f);

        GameObjectButtonShop.SetActive(false);
        GameObjectButtonShare.SetActive(false);

        if (PlayerDataSystem.Instance.NoobStep < NoobStepName.Close_Add_Mode)
        {
            NoobSystem.Instance.FalseTips();
        }

        // Uses the same condition CloseAddCount uses to turn the car button back on, so hiding and
        // showing stay paired.
        if (PlayerDataSystem.Instance.NoobStep >= NoobStepName.Use_Monkey && PlayerDataSystem.Instance.IsOpen6Place)
        {
            GameObjectButtonCar.SetActive(false);
        }

        // Daily and quest buttons are toggled only from the Close_Add_Mode step on. That is the
        // same step at which ShowQuestPage and ShowDailyPage start accepting clicks.
        if (PlayerDataSystem.Instance.NoobStep >= NoobStepName.Close_Add_Mode)
        {
            GameObjectButtonDaily.SetActive(false);
            GameObjectButtonQuest.SetActive(false);
        }

        // During the Add_5_Elephant step the tutorial hand moves to a point inside the add-count
        // panel; CloseAddModeNoobDo moves it again when the mode closes.
        if (PlayerDataSystem.Instance.NoobStep == NoobStepName.Add_5_Elephant)
        {
            NoobSystem.Instance.SetTipsHandPos(new Vector2(-105, -300), false, Vector3.zero);
        }

        // The monkey tip animator switches to Hide only when the tip object is active;
        // CloseAddCount replays MonkeyTips under the same check.
        if (GameObjectMonkeyTips.activeSelf)
        {
            AnimatorMonkeyTips.Play("Hide");
        }

        IsDoAddCount = true;
    }

    /// <summary>
    /// Leaves add-count mode by undoing ShowAddCount step by step. It is public, so code outside
    /// this class can call it as well as the close button.
    /// </summary>
    public void CloseAddCount(GameObject gameObjectClick)
    {
        MusicManager.Instance.PlaySound(SoundName.Button);

        AddCountUIEvent(false);
        IsShowAddCount = false;

        ZooGroup.Instance.ShowAnimal();

        // Shop and share are turned on unconditionally. On the next frame Update turns share back
        // off if IsOpen9TH is unset or the option page is open.
        GameObjectButtonShop.SetActive(true);
        GameObjectButtonShare.SetActive(true);

        if (PlayerDataSystem.Instance.NoobStep < NoobStepName.Close_Add_Mode)
        {
            NoobSystem.Instance.FalseTips();
        }

        // At the Close_Add_Mode step, closing the mode is itself the tutorial action, so
        // NoobSystem is asked to check its next step.
        if (PlayerDataSystem.Instance.NoobStep == NoobStepName.Close_Add_Mode)
        {
            NoobSystem.Instance.CheckClosePage();
        }

        if (PlayerDataSystem.Instance.NoobStep >= NoobStepName.Use_Monkey && PlayerDataSystem.Instance.IsOpen6Place)
        {
            GameObjectButtonCar.SetActive(true);
        }

        if (PlayerDataSystem.Instance.NoobStep >= NoobStepName.Close_Add_Mode)
        {
            GameObjectButtonDaily.SetActive(true);
            GameObjectButtonQuest.SetActive(true);
        }

        // Refreshes the daily and quest pages once their buttons are visible again, so their
        // checks run as the buttons reappear.
        if (PlayerDataSystem.Instance.NoobStep >= NoobStepName.Close_Add_Mode)
        {
            UIPage<DailyPage>.Instance.CheckCanGet();
            UIPage<QuestPage>.Instance.CheckHaveNewQuest();
        }

        // Repositions the tutorial hand for whichever tutorial step is active, after the main UI
        // is restored.
        CloseAddModeNoobDo();

        if (GameObjectMonkeyTips.activeSelf)
        {
            AnimatorMonkeyTips.Play("MonkeyTips");
        }

        RectTransformAddCountInfoGroup.DOKill();
        // Placed directly rather than tweened, so the group disappears at once instead of sliding
        // out.
        RectTransformAddCountInfoGroup.anchoredPosition = new Vector2(260, -1000);

        // Cleared last, so Update resumes managing the share button from the next frame.
        IsDoAddCount = false;
    }

    /// <summary>
    /// Chooses the tutorial hand position after add-count mode closes. Each tutorial step has its
    /// own target, and most steps pick coordinates by screen aspect ratio. Any aspect ratio not
    /// listed falls to the final else.
    /// </summary>
    private void CloseAddModeNoobDo()
    {
        if (PlayerDataSystem.Instance.NoobStep == NoobStepName.Add_5_Elephant)
        {
            if (DpiSystem.NowDPI == DPI.DPI_4_3)
            {
                NoobSystem.Instance.SetTipsHandPos(new Vector2(-750, -780), false, Vector3.zero);
            }
            else if (DpiSystem.NowDPI == DPI.DPI_16_10)
            {
                NoobSystem.Instance.SetTipsHandPos(new Vector2(-700, -550), false, Vector3.zero);
            }
            else if (DpiSystem.NowDPI == DPI.DPI_18_9)
            {
                NoobSystem.Instance.SetTipsHandPos(new Vector2(-850, -480), false, Vector3.zero);
            }
            else
            {
                NoobSystem.Instance.SetTipsHandPos(new Vector2(-700, -480), false, Vector3.zero);
            }
        }

        // At Buy_Elephant_Auto the hand shows only if the player has at least 1000 money; with
        // 999, the else branch calls FalseTips instead. These four calls are the only ones in this
        // class that pass true as the second argument.
        if (PlayerDataSystem.Instance.NoobStep == NoobStepName.Buy_Elephant_Auto)
        {
            if (PlayerDataSystem.Instance.Money >= 1000)
            {
                if (DpiSystem.NowDPI == DPI.DPI_4_3)
                {
                    NoobSystem.Instance.SetTipsHandPos(new Vector2(800, -720), true, Vector3.zero);
                }
                else if (DpiSystem.NowDPI == DPI.DPI_16_10)
                {
                    NoobSystem.Instance.SetTipsHandPos(new Vector2(730, -520), true, Vector3.zero);
                }
                else if (DpiSystem.NowDPI == DPI.DPI_18_9)
                {
                    NoobSystem.Instance.SetTipsHandPos(new Vector2(850, -450), true, Vector3.zero);
                }
                else
                {
                    NoobSystem.Instance.SetTipsHandPos(new Vector2(730, -450), true, Vector3.zero);
                }
            }
            else
            {
                NoobSystem.Instance.FalseTips();
            }
        }

        // Use_Bullhorn has no 16:10 branch, so a 16:10 screen takes the final else and gets (610,
        // 200), like any other unlisted ratio.
        if (PlayerDataSystem.Instance.NoobStep == NoobStepName.Use_Bullhorn)
        {
            if (DpiSystem.NowDPI == DPI.DPI_4_3)
            {
                NoobSystem.Instance.SetTipsHandPos(new Vector2(670, 380), false, Vector3.zero);
            }
            else if (DpiSystem.NowDPI == DPI.DPI_18_9)
            {
                NoobSystem.Instance.SetTipsHandPos(new Vector2(550, 200), false, Vector3.zero);
            }
            else
            {
                NoobSystem.Instance.SetTipsHandPos(new Vector2(610, 200), false, Vector3.zero);
            }
        }

        // Use_Monkey uses one position for every aspect ratio; BullhornEvent sets the same point.
        if (PlayerDataSystem.Instance.NoobStep == NoobStepName.Use_Monkey)
        {
            NoobSystem.Instance.SetTipsHandPos(new Vector2(-450, 180), false, Vector3.zero);
        }
    }

    /// <summary>
    /// Opens the shop on its diamond tab. It is ignored in add-count mode, only switches tabs if
    /// the shop is already open, and does nothing while a puzzle, multi-puzzle or skip-time popup
    /// is open.
    /// </summary>
    private void OpenDiamondBuy(GameObject gameObjectClic)
    {
        if (IsShowAddCount)
        {
            return;
        }

        if (UIPage<ShopPage>.Instance.IsOpenPage)
        {
            UIPage<ShopPage>.Instance.SwitchToDaimondAdd();
            return;
        }

        if (PopupPagePuzzle.Instance.IsOpen)
        {
            return;
        }
        if (PopupPagePuzzleMulti.Instance.IsOpen)
        {
            return;
        }
        if (PopupPageSkipTime.Instance.IsOpen)
        {
            return;
        }

        // Clears the page name that ShowOptionPage records, before a different page is opened.
        PlayerPrefsManager.LastPageName = string.Empty;
        MusicManager.Instance.PlaySound(SoundName.Button);

        // Other open pages and popups are closed before the shop opens, and the shop page's own
        // name is passed to CloseAllPage.
        if (UIPageManager.Instance.HavePageOpen())
        {
            UIPageManager.Instance.CloseAllPage("ShopPage");
        }

        if (UIPageManager.Instance.HavePopupOpen())
        {
            UIPageManager.Instance.CloseAllPopup();
        }

        if (PlayerDataSystem.Instance.NoobStep < NoobStepName.Close_Add_Mode)
        {
            NoobSystem.Instance.FalseTips();
        }

        // SwitchToDaimondAdd runs after OpenPage so the tab change applies to the page just
        // opened.
        UIPage<ShopPage>.Instance.OpenPage();
        UIPage<ShopPage>.Instance.SwitchToDaimondAdd();
    }

    /// <summary>
    /// Opens the seed purchase popup. It refuses in add-count mode, when the popup is already open,
    /// or while a puzzle, multi-puzzle or skip-time popup is open.
    /// </summary>
    private void OpenSeedBuy(GameObject gameObjectClic)
    {
        if (IsShowAddCount)
        {
            return;
        }

        if (PopupPageSeed.Instance.IsOpen)
        {
            return;
        }

        if (PopupPagePuzzle.Instance.IsOpen)
        {
            return;
        }
        if (PopupPagePuzzleMulti.Instance.IsOpen)
        {
            return;
        }
        if (PopupPageSkipTime.Instance.IsOpen)
        {
            return;
        }

        PlayerPrefsManager.LastPageName = string.Empty;
        MusicManager.Instance.PlaySound(SoundName.Button);

        if (UIPageManager.Instance.HavePageOpen())
        {
            // An empty string is passed here, while the other handlers pass the name of the page
            // they are about to open; the seed screen is then opened as a popup.
            UIPageManager.Instance.CloseAllPage(string.Empty);
        }

        if (UIPageManager.Instance.HavePopupOpen())
        {
            UIPageManager.Instance.CloseAllPopup();
        }

        PopupPageSeed.Instance.OpenPage();
    }

    /// <summary>
    /// Opens the album page, ignoring the click when the album or a puzzle popup is already open.
    /// </summary>
    private void ShowAlbumPage(GameObject gameObjectClick)
    {
        if (UIPage<AlbumPage>.Instance.IsOpenPage)
        {
            return;
        }

        if (PopupPagePuzzle.Instance.IsOpen)
        {
            return;
        }
        if (PopupPagePuzzleMulti.Instance.IsOpen)
        {
            return;
        }

        MusicManager.Instance.PlaySound(SoundName.Button);
        PlayerPrefsManager.LastPageName = string.Empty;

        if (UIPageManager.Instance.HavePageOpen())
        {
            UIPageManager.Instance.CloseAllPage("AlbumPage");
        }

        if (UIPageManager.Instance.HavePopupOpen())
        {
            UIPageManager.Instance.CloseAllPopup();
        }

        UIPage<AlbumPage>.Instance.OpenPage();
    }

    /// <summary>
    /// Quest and daily clicks are ignored before the Close_Add_Mode tutorial step, the same
    /// threshold the add-count handlers use to show these buttons.
    /// </summary>
    private void ShowQuestPage(GameObject gameObjectClick)
    {
        if (PlayerDataSystem.Instance.NoobStep < NoobStepName.Close_Add_Mode)
        {
            return;
        }

        MusicManager.Instance.PlaySound(SoundName.Button);

        if (UIPageManager.Instance.HavePageOpen())
        {
            UIPageManager.Instance.CloseAllPage("QuestPage");
        }

        UIPage<QuestPage>.Instance.OpenPage();
    }

    private void ShowDailyPage(GameObject gameObjectClick)
    {
        if (PlayerDataSystem.Instance.NoobStep < NoobStepName.Close_Add_Mode)
        {
            return;
        }

        MusicManager.Instance.PlaySound(SoundName.Button);

        if (UIPageManager.Instance.HavePageOpen())
        {
            UIPageManager.Instance.CloseAllPage("DailyPage");
        }

        UIPage<DailyPage>.Instance.OpenPage();
    }

    /// <summary>
    /// Opens the shop on its default tab. Unlike OpenDiamondBuy it has no add-count or popup
    /// guards, and it closes only pages.
    /// </summary>
    private void ShowShopPage(GameObject gameObjectClick)
    {
        MusicManager.Instance.PlaySound(SoundName.Button);

        if (PlayerDataSystem.Instance.NoobStep < NoobStepName.Close_Add_Mode)
        {
            NoobSystem.Instance.FalseTips();
        }

        if (UIPageManager.Instance.HavePageOpen())
        {
            UIPageManager.Instance.CloseAllPage("ShopPage");
        }

        UIPage<ShopPage>.Instance.OpenPage();
    }

    /// <summary>
    /// Opens the options page, first recording in LastPageName which page it replaces.
    /// </summary>
    private void ShowOptionPage(GameObject gameObjectClick)
    {
        MusicManager.Instance.PlaySound(SoundName.Button);

        if (UIPageManager.Instance.HavePageOpen())
        {
            // Checked in the order shop, quest, album, daily, and the first open page wins. If
            // none of these is open, LastPageName keeps its previous value.
            if (UIPage<ShopPage>.Instance.IsOpenPage)
            {
                PlayerPrefsManager.LastPageName = "Shop";
            }
            else if (UIPage<QuestPage>.Instance.IsOpenPage)
            {
                PlayerPrefsManager.LastPageName = "Quest";
            }
            else if (UIPage<AlbumPage>.Instance.IsOpenPage)
            {
                PlayerPrefsManager.LastPageName = "Album";
            }
            else if (UIPage<DailyPage>.Instance.IsOpenPage)
            {
                PlayerPrefsManager.LastPageName = "Daily";
            }

            UIPageManager.Instance.CloseAllPage("OptionPage");
        }

        if (PlayerDataSystem.Instance.NoobStep < NoobStepName.Close_Add_Mode)
        {
            NoobSystem.Instance.FalseTips();
        }

        UIPage<OptionPage>.Instance.OpenPage();
    }

    /// <summary>
    /// Takes a screenshot for sharing. It hides the UI canvases and bullhorn timer, shows the logo,
    /// captures the screen, and hands off to WaitScreenShot, which restores the UI.
    /// </summary>
    private void Share(GameObject gameObjectClick)
    {
        if (IsDoAddCount)
        {
            return;
        }

        CanvasMainUI.enabled = false;
        CanvasGameUI.enabled = false;
        CanvasTips.enabled = false;
        CanvasInfo.enabled = false;

        GameObjectTextBullhronTime.SetActive(false);
        GameObjectLogo.SetActive(true);

        // The old file is deleted first so that WaitScreenShot's existence check succeeds only
        // once the new capture has been written.
        if (System.IO.File.Exists(Application.persistentDataPath + "/ScreenShot.png"))
        {
            System.IO.File.Delete(Application.persistentDataPath + "/ScreenShot.png");
        }

        // The capture is written later in the frame, so the file is not there yet when this call
        // returns.
        ScreenCapture.CaptureScreenshot("ScreenShot.png");
        StartCoroutine(WaitScreenShot());
    }

    /// <summary>
    /// Polls for the screenshot file, shares it if found, and then restores the UI whether or not
    /// the file ever appeared.
    /// </summary>
    private IEnumerator WaitScreenShot()
    {
        float Timer = 0f;

        // Each pass waits deltaTime seconds and then one more frame, but adds only one deltaTime
        // to Timer. The 5-second limit therefore counts deltaTime steps, not wall time: at 60 fps
        // it is about 300 passes of at least two frames each.
        while (!System.IO.File.Exists(Application.persistentDataPath + "/ScreenShot.png"))
        {
            yield return new WaitForSeconds(Time.deltaTime);
            Timer += Time.deltaTime;
            if (Timer >= 5.0f)
            {
                break;
            }
            yield return null;
        }

        Timer = 0f;

        // Checked again because the loop can also end on the time limit; without the file, sharing
        // is skipped.
        if (System.IO.File.Exists(Application.persistentDataPath + "/ScreenShot.png"))
        {
            NativeShare.Share(Application.persistentDataPath + "/ScreenShot.png", string.Empty, string.Empty, true, "nativeshare.zootown");
        }

        CanvasMainUI.enabled = true;
        CanvasGameUI.enabled = true;
        CanvasTips.enabled = true;
        CanvasInfo.enabled = true;

        GameObjectTextBullhronTime.SetActive(true);
        GameObjectLogo.SetActive(false);
    }

    /// <summary>
    /// A tap on the big tree plays its sway and counts toward the quest only when no sway is
    /// already running.
    /// </summary>
    private void DoBigTree(GameObject gameObjectClick)
    {
        if (!IsPlayingBigTree)
        {
            StartCoroutine(BigTreePlay());
            UIPage<QuestPage>.Instance.AddTreeCount();
        }
    }

    /// <summary>
    /// The two tree parts scale to 1.1 and rock in opposite directions between +2 and -2 degrees,
    /// then return to scale 1 and 0 degrees. The waits sum to 0.25 + 0.5 + 0.5 + 0.5 + 0.25 = 2
    /// seconds, and each wait matches its tween length, so every tween finishes before the next
    /// starts.
    /// </summary>
    private IEnumerator BigTreePlay()
    {
        IsPlayingBigTree = true;
        RectTransformBigTree3.DOScale(Vector3.one * 1.1f, 0.25f);
        RectTransformBigTree3.DORotate(new Vector3(0f, 0f, 2.0f), .25f, RotateMode.Fast);
        RectTransformBigTree4.DOScale(Vector3.one * 1.1f, 0.25f);
        RectTransformBigTree4.DORotate(new Vector3(0f, 0f, -2.0f), .25f, RotateMode.Fast);
        yield return new WaitForSeconds(0.25f);
        RectTransformBigTree3.DORotate(new Vector3(0f, 0f, -2.0f), .5f, RotateMode.Fast);
        RectTransformBigTree4.DORotate(new Vector3(0f, 0f, 2.0f), .5f, RotateMode.Fast);
        yield return new WaitForSeconds(0.5f);
        RectTransformBigTree3.DORotate(new Vector3(0f, 0f, 2.0f), .5f, RotateMode.Fast);
        RectTransformBigTree4.DORotate(new Vector3(0f, 0f, -2.0f), .5f, RotateMode.Fast);
        yield return new WaitForSeconds(0.5f);
        RectTransformBigTree3.DORotate(new Vector3(0f, 0f, -2.0f), .5f, RotateMode.Fast);
        RectTransformBigTree4.DORotate(new Vector3(0f, 0f, 2.0f), .5f, RotateMode.Fast);
        yield return new WaitForSeconds(0.5f);
        RectTransformBigTree3.DOScale(Vector3.one, 0.25f);
        RectTransformBigTree3.DORotate(new Vector3(0f, 0f, 0f), .25f, RotateMode.Fast);
        RectTransformBigTree4.DOScale(Vector3.one, 0.25f);
        RectTransformBigTree4.DORotate(new Vector3(0f, 0f, 0f), .25f, RotateMode.Fast);
        yield return new WaitForSeconds(0.25f);
        IsPlayingBigTree = false;
    }

    private void DoLeaf(GameObject gameObjectClick)
    {
        if (!IsPlayingLeaf)
        {
            StartCoroutine(LeafPlay());
            UIPage<QuestPage>.Instance.AddLeafCount();
        }
    }

    /// <summary>
    /// Same timing as BigTreePlay, 2 seconds in all, with one leaf rocking between +20 and -20
    /// degrees and ending at 0.
    /// </summary>
    private IEnumerator LeafPlay()
    {
        IsPlayingLeaf = true;
        RectTransformLeaf.DORotate(new Vector3(0f, 0f, 20f), .25f, RotateMode.Fast);
        yield return new WaitForSeconds(0.25f);
        RectTransformLeaf.DORotate(new Vector3(0f, 0f, -20f), .5f, RotateMode.Fast);
        yield return new WaitForSeconds(0.5f);
        RectTransformLeaf.DORotate(new Vector3(0f, 0f, 20f), .5f, RotateMode.Fast);
        yield return new WaitForSeconds(0.5f);
        RectTransformLeaf.DORotate(new Vector3(0f, 0f, -20f), .5f, RotateMode.Fast);
        yield return new WaitForSeconds(0.5f);
        RectTransformLeaf.DORotate(new Vector3(0f, 0f, 0f), .25f, RotateMode.Fast);
        yield return new WaitForSeconds(0.25f);
        IsPlayingLeaf = false;
    }

    /// <summary>
    /// Starts the monkey speed-up. It is refused in add-count mode or while a monkey run is still
    /// active. Otherwise it opens the monkey popup, which on Yes gives the reward at once or
    /// through a rewarded ad.
    /// </summary>
    private void DoMonkeyAds(GameObject gameObjectClick)
    {
        if (IsShowAddCount)
        {
            return;
        }
        if (IsDoingMonkey)
        {
            return;
        }

        MusicManager.Instance.PlaySound(SoundName.Button);

        if (PlayerDataSystem.Instance.NoobStep < NoobStepName.Close_Add_Mode)
        {
            NoobSystem.Instance.FalseTips();
        }

        // At the Use_Monkey tutorial step the tap itself completes the step, so NoobStep advances
        // by one before the check below reads it.
        if (PlayerDataSystem.Instance.NoobStep == NoobStepName.Use_Monkey)
        {
            PlayerDataSystem.Instance.NoobStep++;
            NoobSystem.Instance.FalseTips();
        }

        // Free in the editor and at tutorial steps up to Do_Wild_Release, compared after the
        // increment above; later steps require the ad.
        if (Application.isEditor || PlayerDataSystem.Instance.NoobStep <= NoobStepName.Do_Wild_Release)
        {
            PopupPageMonkey.Instance.OpenPage(
            (bool isClickYes) =>
            {
                if (isClickYes)
                {
                    MonkeyDo();
                }
            });
        }
        else
        {
            PopupPageMonkey.Instance.OpenPage(
                (bool isClickYes) =>
                {
                    if (isClickYes)
                    {
                        AdsSystem.Instance.ShowAds(MonkeyAdDisplayListener());
                    }
                });
        }
    }

    /// <summary>
    /// Handles ad states the same way as the wild-release listener, but a completed ad runs
    /// MonkeyDo and sends the monkey analytics event.
    /// </summary>
    private Heyzap.HZIncentivizedAd.AdDisplayListener MonkeyAdDisplayListener()
    {
        return delegate (string adState, string adTag)
        {
            Debug.Log("AdDisplayListener " + adState + " " + adTag);
            if (adState.Equals("failed") || adState.Equals("fetch_failed"))
            {
                PopupPageCommon.Instance.OpenPage(
                    LocalizationTable.Instance.LocalizationText(2000011),
                    LocalizationTable.Instance.LocalizationText(2000012),
                    PopupPageCommonIconName.Warning,
                    "OK",
                    null);
            }
            if (adState.Equals("incentivized_result_complete"))
            {
                MonkeyDo();
                AnalyticsManager.SendUseMonkey();
            }
        };
    }

    /// <summary>
    /// Gives a 40% chance of a box, counts the monkey use for quests, then starts the run.
    /// </summary>
    private void MonkeyDo()
    {
        AddBox();
        UIPage<QuestPage>.Instance.AddMonkey();

        StartCoroutine(MonkeyEvent());
    }

    /// <summary>
    /// Runs the monkey speed-up. It doubles zoo running speed, sets the animal animator speed to
    /// 10, hides the main and info canvases, shows the balloons, then counts down.
    /// </summary>
    private IEnumerator MonkeyEvent()
    {
        IsDoingMonkey = true;
        AnimatorMonkeyMain.Play("Run");
        AnimatorMonkeySup.Play("monkey_run");

        MusicManager.Instance.PlayBGM(BGMName.Monkey, true);

        ZooGroup.Instance.IsRunSpeedDouble = true;
        ZooGroup.Instance.AnimalAnimatorSpeed(10f);

        CanvasMainUI.enabled = false;
        CanvasInfo.enabled = false;

        GameObjectBalloonGroup.SetActive(true);

        // Counts from 20 down to 1, one second each, so the run lasts about 20 seconds. The label
        // shows the localized text, a line break, then a value such as 20s.
        for (int i = 20; i > 0; i--)
        {
            TextMonkeyTime.text = LocalizationTable.Instance.LocalizationText(2000041) + "\n" + i.ToString() + "s";
            yield return new WaitForSeconds(1.0f);
        }
        TextMonkeyTime.text = string.Empty;

        // Speed and UI are restored only when the follow-up popup calls back, so the doubled speed
        // lasts until then, not just for the 20 seconds.
        PopupPageMonkeyAfter.Instance.OpenPage(() =>
        {
            // Starts the cooldown, which hides the monkey button before IsDoingMonkey is cleared.
            StartCoroutine(Wait15ReplayMonkey());

            ZooGroup.Instance.IsRunSpeedDouble = false;
            ZooGroup.Instance.AnimalAnimatorSpeed(1f);
            IsDoingMonkey = false;

            CanvasMainUI.enabled = true;
            CanvasInfo.enabled = true;

            PlayerPrefsManager.DoubleSpeedEarn = 0;

            GameObjectBalloonGroup.SetActive(false);

            // Chosen again after the run because MonkeyEvent replaced the background music with
            // the monkey track.
            GameMainSystem.Instance.CheckMainMusic();

            if (PlayerDataSystem.Instance.NoobStep == NoobStepName.Finish_Monkey)
            {
                NoobSystem.Instance.CheckClosePage();
            }
        });
    }

    /// <summary>
    /// Monkey cooldown: hides the button, then waits 300 seconds (5 minutes) before the
    /// Close_Add_Mode tutorial step, or 900 seconds (15 minutes) from it on. The step is read when
    /// the cooldown starts. Afterwards the monkey walks back in.
    /// </summary>
    private IEnumerator Wait15ReplayMonkey()
    {
        GameObjectButtonMonkey.SetActive(false);

        if (PlayerDataSystem.Instance.NoobStep < NoobStepName.Close_Add_Mode)
        {
            yield return new WaitForSeconds(300f);
        }
        else
        {
            yield return new WaitForSeconds(900f);
        }

        // If a wild release is running when the wait ends, the monkey stays hidden and this
        // coroutine does not try again.
        if (!ZooGroup.Instance.IsDoWildRelease)
        {
            AnimatorMonkeyMain.Play("WalkIn");
            AnimatorMonkeySup.Play("monkey_walkin");

            GameObjectButtonMonkey.SetActive(true);
        }
    }

    /// <summary>
    /// Starts the bullhorn. It is refused in add-count mode and during a monkey run, because
    /// MonkeyEvent sets IsRunSpeedDouble. On Yes the reward is given at once or after a rewarded
    /// ad.
    /// </summary>
    private void DoBullhronAds(GameObject gameObjectClick)
    {
        if (IsShowAddCount)
        {
            return;
        }
        if (ZooGroup.Instance.IsRunSpeedDouble)
        {
            return;
        }

        MusicManager.Instance.PlaySound(SoundName.Button);

        if (PlayerDataSystem.Instance.NoobStep < NoobStepName.Close_Add_Mode)
        {
            NoobSystem.Instance.FalseTips();
        }

        // At Use_Bullhorn the tap completes that tutorial step, so NoobStep advances before the
        // free-or-ad check.
        if (PlayerDataSystem.Instance.NoobStep == NoobStepName.Use_Bullhorn)
        {
            PlayerDataSystem.Instance.NoobStep++;
            NoobSystem.Instance.FalseTips();
        }

        // Free in the editor and at steps up to Finish_Bullhorn, read after the increment; later
        // steps need the ad.
        if (Application.isEditor || PlayerDataSystem.Instance.NoobStep <= NoobStepName.Finish_Bullhorn)
        {
            PopupPageBullhorn.Instance.OpenPage(
            (bool isClickYes) =>
            {
                if (isClickYes)
                {
                    BullhornEvent();
                }
            });
        }
        else
        {
            PopupPageBullhorn.Instance.OpenPage(
                (bool isClickYes) =>
                {
                    if (isClickYes)
                    {
                        AdsSystem.Instance.ShowAds(BullhronAdDisplayListener());
                    }
                });
        }
    }

    /// <summary>
    /// Same failure handling as the other listeners; completion runs BullhornEvent and sends the
    /// bullhorn analytics event.
    /// </summary>
    private Heyzap.HZIncentivizedAd.AdDisplayListener BullhronAdDisplayListener()
    {
        return delegate (string adState, string adTag)
        {
            Debug.Log("AdDisplayListener " + adState + " " + adTag);
            if (adState.Equals("failed") || adState.Equals("fetch_failed"))
            {
                PopupPageCommon.Instance.OpenPage(
                    LocalizationTable.Instance.LocalizationText(2000011),
                    LocalizationTable.Instance.LocalizationText(2000012),
                    PopupPageCommonIconName.Warning,
                    "OK",
                    null);
            }
            if (adState.Equals("incentivized_result_complete"))
            {
                BullhornEvent();
                AnalyticsManager.SendUseBulhorn();
            }
        };
    }
    /// <summary>
    /// Gives the bullhorn reward: a 40% box chance, a quest count, and four more hours on
    /// CloudEndTime.
    /// </summary>
    private void BullhornEvent()
    {
        AddBox();
        UIPage<QuestPage>.Instance.AddBullhorn();

        // Seconds left on the cloud timer, truncated to int, so anything under one second
        // remaining counts as 0.
        int Sec = (int)new System.TimeSpan(PlayerDataSystem.Instance.CloudEndTime.Ticks - UnbiasedTime.Instance.Now().Ticks).TotalSeconds;
        // An expired timer restarts from now; otherwise the four hours are added to what remains.
        // With 1 hour left, the new end is 5 hours away; with the end 2 hours in the past, it
        // becomes 4 hours from now.
        if (Sec <= 0)
        {
            PlayerDataSystem.Instance.CloudEndTime = UnbiasedTime.Instance.Now();
        }
        PlayerDataSystem.Instance.CloudEndTime = PlayerDataSystem.Instance.CloudEndTime.AddHours(4);

        // If the tutorial is now at Use_Monkey, the hand moves to the monkey button, as in
        // CloseAddModeNoobDo.
        if (PlayerDataSystem.Instance.NoobStep == NoobStepName.Use_Monkey)
        {
            NoobSystem.Instance.SetTipsHandPos(new Vector2(-450, 180), false, Vector3.zero);
        }

        // Re-evaluates the background music after the cloud end time changes.
        GameMainSystem.Instance.CheckMainMusic();
    }

    /// <summary>
    /// Slides the info panel to (-25, 0) over 0.25 seconds; HideInfo sends it to (-500, 0). Both
    /// kill any running tween first, so quick show and hide calls do not overlap.
    /// </summary>
    public void ShowInfo()
    {
        RectTransformInfo.DOKill();
        RectTransformInfo.DOAnchorPos(Vector2.left * 25, .25f);
    }

    public void HideInfo()
    {
        RectTransformInfo.DOKill();
        RectTransformInfo.DOAnchorPos(Vector2.right * -500, .25f);
    }

    /// <summary>
    /// Vector2.right * 960 + Vector2.up * 540 is (960, 540). HideLeftGroup moves the group to
    /// (-1000, 540), keeping the same height.
    /// </summary>
    public void ShowLeftGroup()
    {
        RectTransformLeftGroup.DOKill();
        RectTransformLeftGroup.DOAnchorPos(Vector2.right * 960 + Vector2.up * 540, .25f);
    }

    public void HideLeftGroup()
    {
        RectTransformLeftGroup.DOKill();
        RectTransformLeftGroup.DOAnchorPos(Vector2.right * -1000 + Vector2.up * 540, .25f);
    }

    public void ShowLevelGroup()
    {
        GameObjectLevelGroup.SetActive(true);
    }

    public void HideLevelGroup()
    {
        GameObjectLevelGroup.SetActive(false);
    }

    /// <summary>
    /// Sets the option button position at once, with no tween: (-90, -165) here and (1000, -165) in
    /// HideButtonOption.
    /// </summary>
    public void ShowButtonOption()
    {
        RectTransformButtonOption.anchoredPosition = Vector2.right * (-90) + Vector2.up * (-165);
    }

    public void HideButtonOption()
    {
        RectTransformButtonOption.anchoredPosition = Vector2.right * (1000) + Vector2.up * (-165);
    }

    /// <summary>
    /// Drives the car to (103, 213) over 1 second and turns on the car button only when it arrives.
    /// At the Do_Wild_Release tutorial step, the hint is scheduled after arrival.
    /// </summary>
    public void ShowCar()
    {
        if (PlayerDataSystem.Instance.NoobStep == NoobStepName.Do_Wild_Release)
        {
        }

        // Sounds play only on the first call; later calls still rerun the move tween.
        if (!IsShowCar)
        {
            StartCoroutine(WaitPlayCarHorn());
        }
        IsShowCar = true;
        RectTransformCar.DOAnchorPos(Vector2.right * 103 + Vector2.up * 213, 1f).OnComplete(
            () =>
            {
                GameObjectButtonCar.SetActive(true);
                if (PlayerDataSystem.Instance.NoobStep == NoobStepName.Do_Wild_Release)
                {
                    StartCoroutine(WaitShowWildReleaseNoob());
                }
            });
    }

    /// <summary>
    /// Plays the move sound 0.25 seconds in and the horn 1.5 seconds in, after the 1-second drive
    /// has ended.
    /// </summary>
    private IEnumerator WaitPlayCarHorn()
    {
        yield return new WaitForSeconds(0.25f);
        MusicManager.Instance.PlaySound(SoundName.CarMove);
        yield return new WaitForSeconds(1.25f);
        MusicManager.Instance.PlaySound(SoundName.CarHorn);
    }

    /// <summary>
    /// Moves the car to (-261, 0) over 1 second. The car button's active state and IsShowCar are
    /// left unchanged.
    /// </summary>
    public void HideCar()
    {
        MusicManager.Instance.PlaySound(SoundName.CarMove);
        RectTransformCar.DOAnchorPos(Vector2.right * -261, 1f);
    }

    /// <summary>
    /// Waits 0.25 seconds after the car arrives, then points the tutorial hand at the car for the
    /// current aspect ratio.
    /// </summary>
    private IEnumerator WaitShowWildReleaseNoob()
    {
        yield return new WaitForSeconds(0.25f);
        if (DpiSystem.NowDPI == DPI.DPI_4_3)
        {
            NoobSystem.Instance.SetTipsHandPos(new Vector2(-500, -750), false, Vector3.zero);
        }
        else if (DpiSystem.NowDPI == DPI.DPI_16_10)
        {
            NoobSystem.Instance.SetTipsHandPos(new Vector2(-440, -550), false, Vector3.zero);
        }
        else if (DpiSystem.NowDPI == DPI.DPI_18_9)
        {
            NoobSystem.Instance.SetTipsHandPos(new Vector2(-600, -480), false, Vector3.zero);
        }
        else
        {
            NoobSystem.Instance.SetTipsHandPos(new Vector2(-440, -480), false, Vector3.zero);
        }
    }

    #region AddCount

    /// <summary>
    /// Swaps the UI between normal and add-count mode. Passing true shows the close button and
    /// animal counts and hides the open button, zoo places and animal states; false reverses each.
    /// </summary>
    private void AddCountUIEvent(bool show)
    {
        GameObjectButtonShowAddCount.SetActive(!show);
        GameObjectButtonCloseAddCount.SetActive(show);

        ZooPlaceGroup.SetActive(!show);
        AnimalStateGroup.SetActive(!show);
        AnimalCountGroup.SetActive(show);
    }

    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, giving 0 to 99. Values 0 to 39 add
    /// a box, a 40% chance per call.
    /// </summary>
    private void AddBox()
    {
        int _videoRandom = Random.Range(0, 100);

        if (_videoRandom >= 0 && _videoRandom < 40)
        {
            PlayerDataSystem.Instance.Box++;
        }
    }

    #endregion

}
