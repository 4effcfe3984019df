/*
 * Drives the zoo game's side features end to end through text scripts passed to game.Do. In those
 * scripts, click and tap hit a scene object by path, wait advances time in seconds, away spends
 * time outside the game and quit closes it. Each test builds its own game, acts through the UI,
 * then checks scene text, static singletons such as PopupPageBullhorn.Instance, Game.Data and
 * Game.Main, and the recorded state of the ad, share and analytics classes. The ad tests set
 * static flags on HZIncentivizedAd and clear them in finally, because every later test in the
 * process sees those flags.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using BigNumber;
using Firebase.Analytics;
using Heyzap;
using UnityEngine;
using Xunit;

// Bullhorn, monkey, offline earnings, options, rate, tree and leaf, share, test mode, analytics, the cursor trail.
public class SideFeatureTests
{
    /// <summary>
    /// Finds the AudioSource under MusicManager whose object name ends in the given suffix, such as
    /// AudioSourceBGM or AudioSourceSound, so mute and clip can be read.
    /// </summary>
    static AudioSource Audio(string name)
    {
        return EngineHost.FindPath("MusicManager/AudioSource" + name).GetComponent<AudioSource>();
    }

    /// <summary>
    /// Stored earnings of the animal at the given index of Game.Data.AnimalObject, used to measure
    /// what offline time and ad doubling add.
    /// </summary>
    static StdBigNumber Earn(int place)
    {
        return Game.Data.AnimalObject[place].GetNowSaveEarn();
    }

    [Fact]
    public void BullhornDoublesEarningsForFourHoursAfterAnAd()
    {
        // QuestObject3 is set before start so the bullhorn use can be seen to move its Now counter
        // to 1.
        Game game = Game.Cleared(() => Game.Data.QuestObject3 = new QuestObject(1000005, 3));
        game.Do("click GameUIButton/GameObjectButtonBullhorn");
        Assert.True(PopupPageBullhorn.Instance.IsOpen);
        game.Do("click PopupPageBullhorn/GameObjectButtonYes; wait 0.5");
        // Half a second after the ad, the timer already reads one second under four hours.
        Assert.Equal("3h 59m 59s", game.Text("GameMainSystem/TextBullhornTime"));
        Assert.Equal("Celebrate", Audio("BGM").clip.name);
        Assert.True(Game.Data.QuestObject3.Now == 1 && Game.HasEvent("UseBulhorn"));
        // Money is read between two taps, so the assertion measures the second tap alone: 10 while
        // the bullhorn runs.
        game.Do("tap ZooGroup/Elephant(Clone); wait 2");
        StdBigNumber money = Game.Main.Money;
        game.Do("tap ZooGroup/Elephant(Clone)");
        Assert.Equal(money + 10, Game.Main.Money);

        // Reopening the popup while the bullhorn runs offers four more hours on the yes button.
        game.Do("click GameUIButton/GameObjectButtonBullhorn");
        Assert.Equal("+4 hours", game.Text("PopupPageBullhorn/TextButtonYes"));
    }

    [Fact]
    public void MonkeyRunsTwentySecondsOfDoubleEarningAndComesBackLater()
    {
        Game game = Game.Cleared();
        game.Do("click GameUIButton/GameObjectButtonMonkey; click PopupPageMonkey/GameObjectButtonYes; wait 2");
        // A twenty second rush minus the 2 s waited leaves 18s on the label.
        Assert.Equal("Monkey rush!\n18s", game.Text("GameUIButton/TextMonkeyTime"));
        Assert.True(Game.HasEvent("UseMonkey"));
        StdBigNumber money = Game.Main.Money;
        game.Do("tap ZooGroup/Elephant(Clone)");
        Assert.Equal(money + 10, Game.Main.Money);
        // While the rush runs, clicking the monkey button does not reopen its popup.
        game.Do("click GameUIButton/GameObjectButtonMonkey");
        Assert.False(PopupPageMonkey.Instance.IsOpen);

        // The animator is moved to a known spot, and the later check shows the button ends up at
        // the animator's position.
        game.Find("GameUIButton/AnimatorMonkeyMain").transform.position = new Vector3(3, 4, 0);
        // 18.5 s more takes the rush past its end and opens the summary popup; it reports 10, the
        // one tap earned during the rush.
        game.Do("wait 18.5");
        Assert.Equal(new Vector3(3, 4, 0), game.Find("GameUIButton/GameObjectButtonMonkey").transform.position);
        Assert.True(PopupPageMonkeyAfter.Instance.IsOpen);
        Assert.Equal("10", game.Text("PopupPageMonkeyAfter/TextContent"));
        game.Do("click PopupPageMonkeyAfter/GameObjectButtonOK");
        // After OK the double run speed is off and the button hides; 900 s (fifteen minutes) later
        // it shows again.
        Assert.False(ZooGroup.Instance.IsRunSpeedDouble || game.Find("GameUIButton/GameObjectButtonMonkey").activeSelf);
        game.Do("wait 900");
        Assert.True(game.Find("GameUIButton/GameObjectButtonMonkey").activeSelf);
    }

    [Fact]
    public void OfflineEarningsWaitInAPopupThatAnAdDoubles()
    {
        // Only animal 0 earns automatically, so only Earn(0) grows while away.
        Game game = Game.Cleared(() => Game.Data.AnimalObject[0].AutoEarn = true);
        game.Do("wait 1");
        StdBigNumber before = Earn(0);
        // 600 s away adds 1500 to animal 0, a rate of 2.5 per second; the next test sees the same
        // rate, with 100 s giving 250.
        game.Do("away 600; wait 0.5");

        Assert.True(PopupPageBackEarn.Instance.IsOpen);
        Assert.Equal(before + 1500, Earn(0));
        // The popup text uses GameStringSystem.BigNameberString. After the ad, both the stored
        // value and the text become (before + 1500) * 2.
        Assert.Equal(GameStringSystem.BigNameberString(before + 1500), game.Text("PopupPageBackEarn/TextContentEarn"));
        Assert.Equal("x2 (Watch ad)", game.Text("PopupPageBackEarn/TextButtonYes"));
        game.Do("click PopupPageBackEarn/GameObjectButtonYes");
        Assert.Equal((before + 1500) * 2, Earn(0));
        Assert.Equal(GameStringSystem.BigNameberString((before + 1500) * 2), game.Text("PopupPageBackEarn/TextContentEarn"));
    }

    [Fact]
    public void OfflineEarningsCountOnlyAutoEarningAnimalsAndThePopupWaitsTwoMinutes()
    {
        Game game = Game.Cleared(() =>
        {
            Game.Data.AnimalObject[0].AutoEarn = true;
            // Animal 1 holds 40 without AutoEarn, so its value must stay unchanged through both
            // absences.
            Game.Data.AnimalObject[1] = new AnimalObject(1000002) { NowSaveEarn = "40" };
        });
        StdBigNumber before = Earn(0);
        // A 100 s absence still credits 250 but opens no popup.
        game.Do("away 100; wait 0.5");
        Assert.False(PopupPageBackEarn.Instance.IsOpen);
        Assert.Equal(before + 250, Earn(0));
        Assert.Equal("40", Game.Data.AnimalObject[1].NowSaveEarn);

        // The second absence is made by quitting, backdating CloseTime by ten minutes and starting
        // a new Game on the same data directory. The offline gain therefore comes from CloseTime
        // at startup, and 600 s gives 1500 and the popup.
        game.Do("quit");
        Game.Data.CloseTime = DateTime.Now.AddMinutes(-10);
        before = Earn(0);
        game = new Game(game.DataDirectory);
        game.Do("wait 0.5");
        Assert.True(PopupPageBackEarn.Instance.IsOpen);
        Assert.Equal(before + 1500, Earn(0));
        Assert.Equal("40", Game.Data.AnimalObject[1].NowSaveEarn);
    }

    [Fact]
    public void AnAdThatFailsOpensTheWarningAndGivesNothing()
    {
        Game game = Game.Cleared(() => Game.Data.AnimalObject[0].AutoEarn = true);
        // While SimulateFailure is set, ad requests fail. The finally block clears it even if an
        // assertion throws.
        HZIncentivizedAd.SimulateFailure = true;
        try
        {
            game.Do("click GameUIButton/GameObjectButtonBullhorn; click PopupPageBullhorn/GameObjectButtonYes; wait 1");
            Assert.True(PopupPageCommon.Instance.IsOpen);
            Assert.Equal("Ad unavailable", game.Text("PopupPageCommon/TextTitle"));
            // A failed bullhorn ad opens the common popup titled Ad unavailable and leaves the
            // timer text empty.
            Assert.Equal(string.Empty, game.Text("GameMainSystem/TextBullhornTime"));
            game.Do("click PopupPageCommon/GameObjectButtonOK");

            // The monkey ad fails the same way, and run speed is not doubled.
            game.Do("click GameUIButton/GameObjectButtonMonkey; click PopupPageMonkey/GameObjectButtonYes; wait 1");
            Assert.True(PopupPageCommon.Instance.IsOpen);
            Assert.False(ZooGroup.Instance.IsRunSpeedDouble);
            game.Do("click PopupPageCommon/GameObjectButtonOK");

            // Doubling the offline earnings also fails: the stored value stays as read before the
            // click, and Box stays 0.
            game.Do("away 600; wait 0.5");
            StdBigNumber earn = Earn(0);
            game.Do("click PopupPageBackEarn/GameObjectButtonYes");
            Assert.True(PopupPageCommon.Instance.IsOpen);
            Assert.Equal(earn, Earn(0));
            Assert.Equal(0, Game.Data.Box);
        }
        finally
        {
            HZIncentivizedAd.SimulateFailure = false;
        }
    }

    [Fact]
    public void AnAdSkippedBeforeItsEndGivesNothing()
    {
        Game game = Game.Cleared(() => Game.Data.AnimalObject[0].AutoEarn = true);
        // A skipped ad grants nothing: no bullhorn time, no monkey rush, no doubled offline
        // earnings and no Box.
        HZIncentivizedAd.SimulateSkip = true;
        try
        {
            game.Do("click GameUIButton/GameObjectButtonBullhorn; click PopupPageBullhorn/GameObjectButtonYes; wait 1");
            Assert.Equal(string.Empty, game.Text("GameMainSystem/TextBullhornTime"));

            game.Do("click GameUIButton/GameObjectButtonMonkey; click PopupPageMonkey/GameObjectButtonYes; wait 1");
            Assert.False(ZooGroup.Instance.IsRunSpeedDouble);

            game.Do("away 600; wait 0.5");
            StdBigNumber earn = Earn(0);
            game.Do("click PopupPageBackEarn/GameObjectButtonYes");
            Assert.Equal(earn, Earn(0));
            Assert.Equal(0, Game.Data.Box);
        }
        finally
        {
            HZIncentivizedAd.SimulateSkip = false;
        }
    }

    [Fact]
    public void OptionsMuteAndSwitchLanguageAcrossARestartAndGoBackToTheLastPage()
    {
        // The step is set to Do_Wild_Release and the game restarted so that step's tip, text
        // 2100011, is on screen to show the language change.
        Game game = new Game().PlaceElephant();
        Game.Data.NoobStep = NoobStepName.Do_Wild_Release;
        game = game.Restart();
        game.Do("wait 1; click GameUIButton/RectTransformLeftGroup/GameObjectButtonAlbum; click GameUIButton/GameObjectButtonOption");
        // Opening options from the album closes the album page, and closing options later brings
        // the album back.
        Assert.True(UIPage<OptionPage>.Instance.IsOpenPage && !UIPage<AlbumPage>.Instance.IsOpenPage);

        // Muting BGM and sound and picking Japanese switches the tip to the JP text of 2100011 at
        // once.
        game.Do("click OptionPage/GameObjectBGMButton; click OptionPage/GameObjectSoundButton; click OptionPage/ImageJP");
        Assert.True(Audio("BGM").mute && Audio("Sound").mute);
        string tip = LocalizationTable.Instance.TextJP(2100011);
        Assert.Equal(tip, game.Text("NoobSystem/TextLocalizationNowStep/TextThis"));
        game.Do("click OptionPage/GameObjectButtonClose");
        Assert.True(!UIPage<OptionPage>.Instance.IsOpenPage && UIPage<AlbumPage>.Instance.IsOpenPage);

        // After a restart both mute and language persist; clicking BGM again unmutes only the
        // music, and Sound stays muted.
        game = game.Restart();
        game.Do("wait 1");
        Assert.True(Audio("BGM").mute);
        Assert.Equal(tip, game.Text("NoobSystem/TextLocalizationNowStep/TextThis"));
        game.Do("click GameUIButton/GameObjectButtonOption; click OptionPage/GameObjectBGMButton");
        Assert.True(!Audio("BGM").mute && Audio("Sound").mute);
    }

    [Fact]
    public void RatePopupAfterEveryThirdLevelOpensTheStoreOnYes()
    {
        Game game = Game.Cleared();
        // Sets Level one below the target and seeds EXP by formula, for example 49 + 0.5*1*12 = 55
        // for level 3 and 49 + 0.5*4*15 = 79 for level 6. It then taps until Level reaches the
        // target, giving up after 300 rounds, and waits 3.5 s for the popup.
        void LevelUpTo(uint level)
        {
            Game.Main.Level = level - 1;
            Game.Main.EXP = (uint)(49 + 0.5f * (level - 2) * (level + 9));
            for (int i = 0; i < 300 && Game.Main.Level < level; i++)
            {
                game.Do("wait 2; tap ZooGroup/Elephant(Clone)");
            }
            game.Do("wait 3.5");
        }

        LevelUpTo(3);
        // Levels 3 and 6 each bring the rate popup. No closes it without setting
        // PlayerPrefsManager.IsRate; Yes sets IsRate and opens the store page, which is read back
        // from Application.LastOpenedURL.
        Assert.True(PopupPageRate.Instance.IsOpen);
        game.Do("click PopupPageRate/GameObjectButtonNo");
        Assert.False(PopupPageRate.Instance.IsOpen || PlayerPrefsManager.IsRate);

        LevelUpTo(6);
        Assert.True(PopupPageRate.Instance.IsOpen);
        game.Do("click PopupPageRate/GameObjectButtonYes");
        Assert.True(!PopupPageRate.Instance.IsOpen && PlayerPrefsManager.IsRate);
        Assert.Equal("market://details?id=com.zootown", Application.LastOpenedURL);
    }

    [Fact]
    public void TreeAndLeafSwayOnATapAndCountForTheirQuests()
    {
        Game game = Game.Cleared();
        // A second click 0.3 s after the first does not count, so QuestObject1 is 1. The tree part
        // reads scale 1.1 mid-sway, and a click after 2 s counts again.
        game.Do("click GameUIButton/GameObjectBigTree; wait 0.3; click GameUIButton/GameObjectBigTree");
        Assert.Equal(1, Game.Data.QuestObject1.Now);
        Assert.Equal(Vector3.one * 1.1f, game.Find("GameUIButton/RectTransformBigTree3").transform.localScale);
        game.Do("wait 2; click GameUIButton/GameObjectBigTree");
        Assert.Equal(2, Game.Data.QuestObject1.Now);

        // The leaf works the same way for QuestObject2. Its z rotation is off zero while it sways
        // and back to 0, within two decimal places, after 2 s.
        game.Do("click GameUIButton/GameObjectLeaf; wait 0.3; click GameUIButton/GameObjectLeaf");
        Assert.Equal(1, Game.Data.QuestObject2.Now);
        Assert.NotEqual(0f, game.Find("GameUIButton/RectTransformLeaf").transform.localEulerAngles.z);
        game.Do("wait 2");
        Assert.Equal(0f, game.Find("GameUIButton/RectTransformLeaf").transform.localEulerAngles.z, 2);
    }

    [Fact]
    public void ShareSendsAScreenshotOnceTheNinthPlaceIsOpen()
    {
        Game game = Game.Cleared();
        int shares = NativeShare.ShareCount;
        // Before the ninth place is open, Do reports the share button as not active and nothing is
        // sent.
        Assert.Equal("not active: GameUIButton/GameObjectButtonShare", game.Do("click GameUIButton/GameObjectButtonShare").Trim());

        Game.Data.IsOpen9TH = true;
        // The 0.1 s wait lets the button turn active. During the capture the bullhorn timer text
        // is hidden; 0.5 s later it is back, one more share has been sent, and ScreenShot.png is
        // written in the data directory.
        game.Do("wait 0.1; click GameUIButton/GameObjectButtonShare");
        Assert.False(game.Find("GameMainSystem/TextBullhornTime").activeSelf);
        game.Do("wait 0.5");
        Assert.True(game.Find("GameMainSystem/TextBullhornTime").activeSelf);
        Assert.Equal(shares + 1, NativeShare.ShareCount);
        Assert.Equal(game.DataDirectory + "/ScreenShot.png", NativeShare.LastFilePath);
        Assert.True(File.Exists(NativeShare.LastFilePath));
    }

    [Fact]
    public void TestModeCheatsAddHugeAmountsOnlyInTestMode()
    {
        Game game = new Game();
        // Without isTestMode the cheat button is inactive and money stays 0. With it, each cheat
        // sets its currency to 10^160, built as 1 followed by 160 zeros.
        Assert.Equal("not active: TestMode/CheatAddMoney", game.Do("click TestMode/CheatAddMoney").Trim());
        Assert.Equal("0", game.Text("GameMainSystem/TextMoney"));

        game = new Game(isTestMode: true);
        game.Do("click TestMode/CheatAddMoney; click TestMode/CheatAddDaimond; click TestMode/CheatAddSeed");
        StdBigNumber huge = new StdBigNumber("1" + new string('0', 160));
        Assert.True(Game.Main.Money == huge && Game.Main.Daimond == huge && Game.Main.Seed == huge);
    }

    [Fact]
    public void AnalyticsReportTheDeviceTheTutorialStepsAndDiamondCosts()
    {
        Game game = new Game().PlaceElephant();
        // SpinUntil polls for up to 1000 ms because the DevicesID user property is set some time
        // after start, not at once.
        Assert.True(SpinWait.SpinUntil(() => { lock (FirebaseAnalytics.Events) return FirebaseAnalytics.UserProperties.ContainsKey("DevicesID"); }, 1000));
        // Placing the elephant logs the NoobStep event with StepName Select_1st and StepID 2.
        Assert.True(Game.HasEvent("NoobStep", "StepName", "Select_1st"));
        Assert.True(Game.HasEvent("NoobStep", "StepID", "2"));

        Game.Data.NoobStep = NoobStepName.Clear;
        // With 25 diamonds, buying the magazine in the album's box page logs DaimondCost with
        // ShopTyps Magazine and leaves 5, so that item costs 20.
        Game.Main.Daimond = 25;
        game = game.Restart();
        game.Do("click GameUIButton/RectTransformLeftGroup/GameObjectButtonAlbum; click AlbumPage/ButtonBox; click AlbumPage/GameObjectBoxPage/ShopDaimondElement2/ButtonBuy");
        Assert.True(Game.HasEvent("DaimondCost", "ShopTyps", "Magazine"));
        Assert.Equal("5", game.Text("GameMainSystem/TextDaimond"));
    }

    [Fact]
    public void CursorTrailGathersWhereThePlayerTouches()
    {
        Game game = new Game();
        LineRenderer line = game.Find("LineRendererFollowMouse/LineRenderer").GetComponent<LineRenderer>();
        game.Find("GameUIButton/GameObjectBigTree").transform.position = new Vector3(2, 1, 0);
        game.Find("GameUIButton/GameObjectLeaf").transform.position = new Vector3(-3, 2, 0);
        // The two buttons were moved to distinct spots. After each click and 0.1 s, every point of
        // the trail line lies within 0.001 of that button's position.
        foreach (string button in new[] { "GameObjectBigTree", "GameObjectLeaf" })
        {
            game.Do("click GameUIButton/" + button + "; wait 0.1");
            Vector3 touch = game.Find("GameUIButton/" + button).transform.position;
            Assert.All(Enumerable.Range(0, line.positionCount), i => Assert.True(Vector3.Distance(line.GetPosition(i), touch) < 0.001f));
        }
    }
}
