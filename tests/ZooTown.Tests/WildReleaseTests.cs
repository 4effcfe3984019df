/*
 * Covers the wild release. With six animals placed, the car button offers a seed count, each
 * animal is tapped to release it, and the zoo comes back empty with the seeds added. SixAnimals
 * prepares that state from a new game set past the tutorial. The tests then adjust Game.Data
 * before clicking the car to check the seed formula, what the release resets and when an ad is
 * required.
 */
using BigNumber;
using Xunit;

// The wild release: the car, releasing the animals, the seeds, and the main scene again.
public class WildReleaseTests
{
    static readonly string[] Animals = { "Elephant", "Giraffe", "Zebra", "Lion", "Panda", "Kangaroo" };

    // A player past the tutorial who puts an animal on each of the first six places; the car comes.
    static Game SixAnimals()
    {
        // The step is written as Clear and the game restarted, so the new game starts past the
        // tutorial.
        Game game = new Game();
        Game.Data.NoobStep = NoobStepName.Clear;
        game = game.Restart();
        // 2000000000 in money pays for the six places. Tapping place [0] each round reaches the
        // next empty place, because the one before it is now filled.
        Game.Main.Money = new StdBigNumber("2000000000");
        for (int i = 0; i < Animals.Length; i++)
        {
            game.Do("tap ZooGroup/ZooPlace(Clone)[0]; click SelectAnimalPage/RectTransformSelectGroup/PuzzleElement(Clone)[0]");
        }
        game.Do("wait 2");
        return game;
    }

    static void TapEachAnimal(Game game, int times)
    {
        // Taps each animal the given number of times, one animal after the other.
        foreach (string animal in Animals)
        {
            for (int i = 0; i < times; i++)
            {
                game.Do("tap ZooGroup/" + animal + "(Clone)");
            }
        }
    }

    [Fact]
    public void ReleasingSixAnimalsGivesSeedsAndBringsBackAnEmptyZoo()
    {
        Game game = SixAnimals();
        // The offer is 11 seeds plus one per 300000000 of TotalAwardMoney (see the next test), so
        // 3000000000 gives 11 + 10 = 21. With the 4 seeds already held, that makes 25.
        Game.Data.TotalAwardMoney = new StdBigNumber("3000000000");
        Game.Main.Seed = new StdBigNumber("4");
        // The shop buy entry and AllStaticAwardTimes of 2 are set so the test can see the release
        // clear them.
        Game.Data.ShopMoneyBuyListAdd(1000024);
        Game.Data.AllStaticAwardTimes = 2;
        game.Do("click GameUIButton/GameObjectButtonCar");
        Assert.Equal("Release all animals for 21 seeds?", game.Text("PopupPageWildRelease/TextContent"));
        game.Do("click PopupPageWildRelease/GameObjectButtonYes");
        Assert.True(ZooGroup.Instance.IsDoWildRelease);
        Assert.False(game.Find("GameMainSystem/TextBullhornTime").activeSelf);

        // Three taps per animal release all six; the extra elephant tap after 1 s finds no flying
        // animal left.
        TapEachAnimal(game, 3);
        game.Do("wait 1; tap ZooGroup/Elephant(Clone)");
        Assert.Null(game.Find("WildReleaseFlyAnimal(Clone)"));
        game.Do("wait 2");
        Assert.True(PopupPageAfterWildRelease.Instance.IsOpen);
        Assert.Equal("21", game.Text("PopupPageAfterWildRelease/TextContent"));

        // After OK and 3 s the old animals are gone, place 8 exists again, money is 0 and seeds
        // are 25. The buy list is also empty, AllStaticAwardTimes is 0 and the car is hidden.
        game.Do("click PopupPageAfterWildRelease/GameObjectButtonOK; wait 3");
        Assert.Null(game.Find("ZooGroup/Elephant(Clone)"));
        Assert.NotNull(game.Find("ZooGroup/ZooPlace(Clone)[8]"));
        Assert.Null(game.Find("ZooGroup/Kangaroo(Clone)"));
        Assert.Equal("0", game.Text("GameMainSystem/TextMoney"));
        Assert.Equal("25", game.Text("GameMainSystem/TextSeed"));
        Assert.Equal("Seeds came back: 21", game.Text("PopupPageWildReleaseBack/TextContent"));
        Assert.Equal("8", Game.Data.SeedAward.ToString());
        Assert.Empty(Game.Data.GetShopMoneyBuyList());
        Assert.Equal(0, Game.Data.AllStaticAwardTimes);
        Assert.False(game.Find("GameUIButton/GameObjectButtonCar").activeSelf);

        // The restart shows the reset was saved, including TotalAwardMoney back at 0.
        game = game.Restart();
        Assert.Equal("25", game.Text("GameMainSystem/TextSeed"));
        Assert.Equal("0", game.Text("GameMainSystem/TextMoney"));
        Assert.Null(game.Find("ZooGroup/Elephant(Clone)"));
        Assert.Equal("0", Game.Data.TotalAwardMoney.ToString());
    }

    [Fact]
    public void TheSeedsCountOneMoreForEachThreeHundredMillionEarned()
    {
        Game game = SixAnimals();
        // 299999999 is one short of the first step and offers 11; 300000000 offers 12. No closes
        // the popup without starting a release.
        Game.Data.TotalAwardMoney = new StdBigNumber("299999999");
        game.Do("click GameUIButton/GameObjectButtonCar");
        Assert.Equal("Release all animals for 11 seeds?", game.Text("PopupPageWildRelease/TextContent"));
        game.Do("click PopupPageWildRelease/GameObjectButtonNo");
        Assert.False(ZooGroup.Instance.IsDoWildRelease);

        Game.Data.TotalAwardMoney = new StdBigNumber("300000000");
        game.Do("click GameUIButton/GameObjectButtonCar");
        Assert.Equal("Release all animals for 12 seeds?", game.Text("PopupPageWildRelease/TextContent"));

        // the diamond shop's seeds now gives as many, the animals staying
        Game.Main.Daimond = new StdBigNumber("100");
        // The text checked after the purchase is the same PopupPageWildReleaseBack popup that
        // follows a real release.
        game.Do("click PopupPageWildRelease/GameObjectButtonNo; click GameUIButton/GameObjectButtonShop; click ShopPage/ButtonDaimond");
        game.Do("click ShopPage/RectTransformDaimondGroup/ShopDaimondElement(Clone)[3]/ButtonBuy; wait 1");
        Assert.Equal("12", game.Text("GameMainSystem/TextSeed"));
        Assert.Equal("Seeds came back: 12", game.Text("PopupPageWildReleaseBack/TextContent"));
        Assert.NotNull(game.Find("ZooGroup/Kangaroo(Clone)"));
    }

    [Fact]
    public void AnAdIsNeededOnlyWithinTheDayAfterTheSixthPlace()
    {
        // Within the day after the sixth place, the car needs an ad. A skipped ad or a failed one
        // leaves no release started, and a failure also opens the common popup.
        try
        {
            Game game = SixAnimals();
            Heyzap.HZIncentivizedAd.SimulateSkip = true;
            game.Do("click GameUIButton/GameObjectButtonCar; click PopupPageWildRelease/GameObjectButtonYes");
            Assert.False(ZooGroup.Instance.IsDoWildRelease);
            Heyzap.HZIncentivizedAd.SimulateSkip = false;
            Heyzap.HZIncentivizedAd.SimulateFailure = true;
            game.Do("click GameUIButton/GameObjectButtonCar");
            Assert.True(game.Find("PopupPageWildRelease/GameObjectAdsIcon").activeSelf);
            game.Do("click PopupPageWildRelease/GameObjectButtonYes");
            Assert.False(ZooGroup.Instance.IsDoWildRelease);
            Assert.True(PopupPageCommon.Instance.IsOpen);

            // After 86400 s away, one day, the ad icon is gone and Yes starts the release with no
            // ad.
            game.Do("click PopupPageCommon/GameObjectButtonOK; away 86400; wait 1");
            game.Do("click GameUIButton/GameObjectButtonCar");
            Assert.False(game.Find("PopupPageWildRelease/GameObjectAdsIcon").activeSelf);
            game.Do("click PopupPageWildRelease/GameObjectButtonYes");
            Assert.True(ZooGroup.Instance.IsDoWildRelease);
        }
        finally
        {
            // Both flags are static, so they are reset here even when an assertion fails.
            Heyzap.HZIncentivizedAd.SimulateFailure = false;
            Heyzap.HZIncentivizedAd.SimulateSkip = false;
        }
    }
}
