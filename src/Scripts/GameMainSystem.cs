/*
 * Keeps the main game screen's player level, experience, money, diamond and seed counters in step
 * with the shared PlayerDataSystem store, and runs the screen's lifecycle. Each counter property
 * setter updates three things at once: the backing field, its on-screen text or slider, and the
 * stored value. Awake loads those values through the setters, Level before EXP, so the experience
 * bar's maximum is known before experience is checked against it. Update refreshes the box hint,
 * the owned-animal count and the bullhorn timer every frame. The quit, pause and focus handlers
 * record CloseTime, which LateShowBackEarn and LoginTommorow later measure against the current
 * time.
 */
using BigNumber;
using DG.Tweening;
using Facebook.Unity;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameMainSystem : SingletonMono<GameMainSystem>
{
    [SerializeField]
    private Text TextLevel;
    [SerializeField]
    private Slider SliderExp;
    private uint exp;
    [SerializeField]
    private Text TextMoney;
    [SerializeField]
    private Text TextDaimond;
    [SerializeField]
    private Text TextSeed;

    public RectTransform RectTransformCanvasGameUI;
    public RectTransform RectTransformImageCar;
    public RectTransform RectTransformImagePlayerBack;
    public RectTransform RectTransformImageMoneyIcon;
    public RectTransform RectTransformImageDaimondIcon;
    public RectTransform RectTransformImageSeedIcon;

    [SerializeField]
    private Text TextHave;
    [SerializeField]
    private Text TextBullhornTime;
    [SerializeField]
    private Animator AnimatorBullhorn;
    [SerializeField]
    private NoobSystem NoobSystem;
    [SerializeField]
    private RectTransform RectTransformLevelUpGroup;
    [SerializeField]
    private RectTransform RectTransformImageBalloon;
    [SerializeField]
    private GameObject BullhornUseTips;
    [SerializeField]
    private Image ImageHaveBoxTips;

    private uint level = 1;
    public uint Level
    {
        get
        {
            return this.level;
        }
        set
        {
            this.level = value;
            TextLevel.text = this.level.ToString();
            Singleton<PlayerDataSystem>.Instance.Level = this.level;
            // Experience needed per level is 50 + 0.5 * (level - 1) * (level + 10): level 1 needs
            // 50, level 2 needs 56, level 3 needs 63.
            SliderExp.maxValue = 50.0f + (0.5f * (this.level - 1) * (this.level + 10));
        }
    }
    public uint EXP
    {
        get
        {
            return this.exp;
        }
        set
        {
            this.exp = value;
            SliderExp.value = this.exp;
            if (this.exp >= SliderExp.maxValue)
            {
                this.LevelUp();
            }
            Singleton<PlayerDataSystem>.Instance.Exp = this.exp;
        }
    }

    private StdBigNumber money = new StdBigNumber("0");
    public StdBigNumber Money
    {
        get
        {
            return this.money;
        }
        set
        {
            this.money = value;
            TextMoney.text = GameStringSystem.BigNameberString(this.money);
            Singleton<PlayerDataSystem>.Instance.Money = this.money;
        }
    }

    private StdBigNumber daimond = new StdBigNumber("0");
    public StdBigNumber Daimond
    {
        get
        {
            return this.daimond;
        }
        set
        {
            this.daimond = value;
            TextDaimond.text = GameStringSystem.BigNameberString(this.daimond);
            Singleton<PlayerDataSystem>.Instance.Daimond = this.daimond;
        }
    }

    private StdBigNumber seed = new StdBigNumber("0");
    public StdBigNumber Seed
    {
        get
        {
            return this.seed;
        }
        set
        {
            this.seed = value;
            TextSeed.text = GameStringSystem.BigNameberString(this.seed);
            Singleton<PlayerDataSystem>.Instance.Seed = this.seed;
        }
    }

    private void Awake()
    {
        // Without the loading flag, control is sent to the Loading scene, and AwakeData also
        // returns early, so stored values are not pushed into the UI.
        if (!PlayerPrefsManager.IsLoading)
        {
            SceneManager.LoadScene("Loading");
        }

        this.AwakeData();
        if (PlayerPrefsManager.IsBackFromWildRelease)
        {
            // The balloon is placed at the origin first, so HideBalloon animates it away from a
            // known start. The flag is cleared so the return popup opens only once.
            this.RectTransformImageBalloon.anchoredPosition = Vector2.zero;
            this.HideBalloon();
            SingletonMono<PopupPageWildReleaseBack>.Instance.OpenPage(true);
            PlayerPrefsManager.IsBackFromWildRelease = false;
        }
    }

    private void AwakeData()
    {
        if (!PlayerPrefsManager.IsLoading)
        {
            return;
        }

        // Level must be set before EXP, because the Level setter sets the slider maximum that the
        // EXP setter compares against.
        Level = Singleton<PlayerDataSystem>.Instance.Level;
        EXP = Singleton<PlayerDataSystem>.Instance.Exp;
        Money = Singleton<PlayerDataSystem>.Instance.Money;
        Daimond = Singleton<PlayerDataSystem>.Instance.Daimond;
        Seed = Singleton<PlayerDataSystem>.Instance.Seed;
    }

    private void Start()
    {
        if (!FB.IsInitialized)
        {
            FB.Init();
        }

        this.CheckMainMusic();

        // Resuming in OnApplicationPause repeats this check and the daily reset below, so both
        // launch and resume can show the offline-earnings popup and clear the daily claim.
        if (Singleton<PlayerDataSystem>.Instance.NoobStep >= NoobStepName.Select_5th && !PlayerPrefsManager.IsPauseSeeAds)
        {
            StartCoroutine(LateShowBackEarn());
        }

        if (this.LoginTommorow() && Singleton<PlayerDataSystem>.Instance.NoobStep >= NoobStepName.Clear)
        {
            Singleton<PlayerDataSystem>.Instance.IsTodayGet = false;
        }

        StartCoroutine(SaveDataPer1M());
    }

    IEnumerator LateShowBackEarn()
    {
        yield return new WaitForSeconds(0.1f);

        // CloseTime is written by the quit, pause and focus-loss handlers. The popup appears only
        // if at least two minutes have passed since then.
        TimeSpan timespan = new TimeSpan(UnbiasedTime.Instance.Now().Ticks - Singleton<PlayerDataSystem>.Instance.CloseTime.Ticks);
        if (timespan.TotalMinutes >= 2.0f)
        {
            SingletonMono<PopupPageBackEarn>.Instance.OpenPage();
        }
    }

    private void Update()
    {
        this.CheckHaveBox();
        this.CheckHaveAnimal();
        this.ShowBullhornTimer();
    }

    private void CheckHaveBox()
    {
        if (Singleton<PlayerDataSystem>.Instance.Box > 0)
        {
            this.ImageHaveBoxTips.color = Color.white;
        }
        else
        {
            this.ImageHaveBoxTips.color = Color.clear;
        }
    }

    private void CheckHaveAnimal()
    {
        int haveNum = 0;
        // Counts the table IDs whose stored rank is above zero and shows the result against the
        // table size, for example "3/10".
        for (int i = 0; i < SingletonTable<AnimalTable, AnimalData>.Instance.ListID.Count; i++)
        {
            if (Singleton<PlayerDataSystem>.Instance.AnimalNowRank(SingletonTable<AnimalTable, AnimalData>.Instance.ListID[i]) > 0)
            {
                haveNum += 1;
            }
        }
        this.TextHave.text = haveNum.ToString() + "/" + SingletonTable<AnimalTable, AnimalData>.Instance.ListID.Count.ToString();
    }

    private void ShowBullhornTimer()
    {
        TimeSpan timespan = new TimeSpan(Singleton<PlayerDataSystem>.Instance.CloudEndTime.Ticks - UnbiasedTime.Instance.Now().Ticks);
        // The cast truncates the remaining time to whole seconds. Once the end time has passed,
        // the value is zero or negative and the idle branch runs.
        int second = (int)timespan.TotalSeconds;
        if (second > 0)
        {
            this.AnimatorBullhorn.Play("Dance");
            this.TextBullhornTime.text = GameStringSystem.TimeString(second);
            if (this.BullhornUseTips.activeSelf)
                this.BullhornUseTips.SetActive(false);
        }
        else
        {
            this.AnimatorBullhorn.Play("Idle");
            this.TextBullhornTime.text = string.Empty;
            // The use tip is shown only when no bullhorn time is running and the tutorial has
            // reached the bullhorn step. Otherwise it stays hidden.
            if (Singleton<PlayerDataSystem>.Instance.NoobStep >= NoobStepName.Finish_Bullhorn)
            {
                if (!this.BullhornUseTips.activeSelf)
                {
                    this.BullhornUseTips.SetActive(true);
                }
            }
            else
            {
                if (this.BullhornUseTips.activeSelf)
                {
                    this.BullhornUseTips.SetActive(false);
                }
            }
        }
    }

    public void CheckMainMusic()
    {
        // The celebration music plays while the bullhorn end time is still now or later.
        if (DateTime.Compare(Singleton<PlayerDataSystem>.Instance.CloudEndTime, UnbiasedTime.Instance.Now()) >= 0)
        {
            SingletonMono<MusicManager>.Instance.PlayBGM(BGMName.Celebrate, true);
        }
        else
        {
            SingletonMono<MusicManager>.Instance.PlayBGM(BGMName.Common, true);
        }
    }

    public bool LoginTommorow()
    {
        DateTime timeNow = UnbiasedTime.Instance.Now();
        DateTime closeTime = Singleton<PlayerDataSystem>.Instance.CloseTime;
        DateTime tomorrow12 = new DateTime();
        // The reset boundary is noon. A close before noon uses noon of that same day, and a close
        // at or after noon uses noon of the next day. For example, closing at 10:00 gives a
        // threshold of 12:00 that day, while closing at 15:00 gives 12:00 the following day.
        // AddDays keeps month and year rollover correct.
        if (DateTime.Compare(closeTime, new DateTime(closeTime.Year, closeTime.Month, closeTime.Day, 12, 0, 0)) < 0)
        {
            tomorrow12 = new DateTime(closeTime.Year, closeTime.Month, closeTime.Day, 12, 0, 0);
        }
        else
        {
            tomorrow12 = new DateTime(closeTime.AddDays(1).Year, closeTime.AddDays(1).Month, closeTime.AddDays(1).Day, 12, 0, 0);
        }
        return (DateTime.Compare(timeNow, closeTime) > 0) && (DateTime.Compare(timeNow, tomorrow12) >= 0);
    }

    public void WildReleaseValueSet()
    {
        // Wipes the animal slots, money, shop purchase lists and award counters on the
        // PlayerDataSystem store directly, so this class's cached fields and texts are not updated
        // here.
        Singleton<PlayerDataSystem>.Instance.AnimalObject = new AnimalObject[9];
        Singleton<PlayerDataSystem>.Instance.Money = 0;
        Singleton<PlayerDataSystem>.Instance.ClearShopMoneyBuyList();
        Singleton<PlayerDataSystem>.Instance.ClearShopSeedBuyList();
        Singleton<PlayerDataSystem>.Instance.AllStaticAwardTimes = 0;
        Singleton<PlayerDataSystem>.Instance.AllStaticCDTimes = 1.0f;
        // The seed refund grows with the total award money. For example, 600,000,000 divided by
        // 300,000,000 gives 2, plus 11, for 13 seeds.
        StdBigNumber seedBack = Singleton<PlayerDataSystem>.Instance.TotalAwardMoney / 300000000 + 11;
        if (seedBack == 0)
        {
            seedBack = 1;
        }
        Singleton<PlayerDataSystem>.Instance.SeedAward = Seed * (2 + Singleton<PlayerDataSystem>.Instance.StaticSeedPer);
        PlayerPrefsManager.SeedBack = seedBack;
        Singleton<PlayerDataSystem>.Instance.Seed += seedBack;
        Singleton<PlayerDataSystem>.Instance.TotalAwardMoney = 0;
        Singleton<PlayerDataSystem>.Instance.StaticSeedPer = 0;
        Singleton<PlayerDataSystem>.Instance.IsOpen6Place = false;
        UIPage<QuestPage>.Instance.AddWildRelease();
        if (this.NoobSystem != null)
            this.NoobSystem.AddStepWildRelease();
        // Saved only after every reset and reward has been applied.
        Singleton<PlayerDataSystem>.Instance.SaveData();
    }

    public void LevelUp()
    {
        this.EXP -= (uint)SliderExp.maxValue;
        Level += 1;
        Daimond += 15;
        // During a chain of level-ups the sound and banner run once. Diamonds and levels are still
        // added for each one.
        if (!this.IsPlayingLevelUp)
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.LevelUp);
            StartCoroutine(PlayLevelUpGroup());
        }
    }

    private bool IsPlayingLevelUp;
    IEnumerator PlayLevelUpGroup()
    {
        IsPlayingLevelUp = true;
        // Slides the banner to (0, -100), holds it for three seconds after the 0.25-second move,
        // then slides it to (0, 200). The rate popup can then appear on every third level for
        // players who have not rated and have finished the tutorial.
        this.RectTransformLevelUpGroup.DOAnchorPos(new Vector2(0, -100), 0.25f);
        yield return new WaitForSeconds(3.25f);
        this.RectTransformLevelUpGroup.DOAnchorPos(new Vector2(0, 200), 0.25f);
        if (this.Level % 3 == 0 && !PlayerPrefsManager.IsRate && Singleton<PlayerDataSystem>.Instance.NoobStep >= NoobStepName.Clear)
        {
            SingletonMono<PopupPageRate>.Instance.OpenPage();
        }
        IsPlayingLevelUp = false;
    }

    public void HideBalloon()
    {
        RectTransformImageBalloon.DOAnchorPos(new Vector2(2512, 1792), 2.0f);
    }

    public void ShowBalloon()
    {
        // Snaps the balloon to the position opposite HideBalloon's target, then moves it to the
        // origin in one second.
        RectTransformImageBalloon.anchoredPosition = new Vector2(-2512, -1792);
        RectTransformImageBalloon.DOAnchorPos(Vector2.zero, 1.0f);
    }

    IEnumerator SaveDataPer1M()
    {
        int backupID = 1;
        while (true)
        {
            yield return new WaitForSeconds(60.0f);
            // Rotates backups through slots 1, 2 and 3 once a minute, so the oldest of three
            // copies is overwritten each time.
            Singleton<PlayerDataSystem>.Instance.CopyData(backupID);
            if (backupID >= 3)
            {
                backupID = 1;
            }
            else
            {
                backupID += 1;
            }
        }
    }

    private void OnApplicationQuit()
    {
        Singleton<PlayerDataSystem>.Instance.Version = Application.version;
        Singleton<PlayerDataSystem>.Instance.CloseTime = UnbiasedTime.Instance.Now();
        AnalyticsManager.SendQuitNoobStep();
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            Singleton<PlayerDataSystem>.Instance.Version = Application.version;
            Singleton<PlayerDataSystem>.Instance.CloseTime = UnbiasedTime.Instance.Now();
            AnalyticsManager.SendPauseNoobStep();
        }
        else
        {
            if (this.LoginTommorow() && Singleton<PlayerDataSystem>.Instance.NoobStep >= NoobStepName.Clear)
            {
                Singleton<PlayerDataSystem>.Instance.IsTodayGet = false;
            }

            if (Singleton<PlayerDataSystem>.Instance.NoobStep >= NoobStepName.Select_5th && !PlayerPrefsManager.IsPauseSeeAds)
            {
                StartCoroutine(LateShowBackEarn());
            }

            // The ad flag suppresses the back-earn check for only one resume and is cleared
            // afterwards.
            PlayerPrefsManager.IsPauseSeeAds = false;
        }
    }

    private void OnApplicationFocus(bool focus)
    {
        if (!focus)
        {
            Singleton<PlayerDataSystem>.Instance.Version = Application.version;
            Singleton<PlayerDataSystem>.Instance.CloseTime = UnbiasedTime.Instance.Now();
        }
    }
}
