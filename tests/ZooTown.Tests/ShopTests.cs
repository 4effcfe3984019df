/*
 * Checks the shop page's money, diamond and seed tabs and their popups by setting money, diamonds
 * or seeds directly, clicking through the page and reading texts and saved data. Each test starts
 * from a cleared game with the elephant placed, whose plain earning of 5 the raised earnings below
 * can be measured against.
 */
using System.Linq;
using BigNumber;
using Firebase.Analytics;
using Xunit;

// The money, diamond and seed shops (ShopPage and its elements), the yes/no and seed popups.
public class ShopTests
{
    const string Money = "ShopPage/RectTransformMoneyGroup/ShopMoneyElement(Clone)";
    const string Daimond = "ShopPage/RectTransformDaimondGroup/ShopDaimondElement(Clone)";
    const string Seed = "ShopPage/RectTransformSeedGroup/ShopSeedElement(Clone)";
    const string Earn = "GameUIButton/AnimalStateGroup/AnimalStateUIGroup(Clone)/TextEarn";

    /// <summary>
    /// Reads TextName of elements 0 to 19 in order and skips indexes with no element, so the result
    /// holds only what is shown.
    /// </summary>
    static string[] Names(Game game, string element)
    {
        return Enumerable.Range(0, 20).Select(k => game.Find(element + "[" + k + "]/TextName")).Where(g => g != null)
            .Select(g => g.GetComponent<UnityEngine.UI.Text>().text).ToArray();
    }

    [Fact]
    public void TheMoneyShopsAutoEarnLetsTheElephantEarnWithoutTaps()
    {
        Game game = Game.Cleared();
        Game.Main.Money = new StdBigNumber("1000");
        // The first money item costs exactly 1000, leaving 0, and turns on auto earning.
        game.Do("click GameUIButton/GameObjectButtonShop; click " + Money + "[0]/ButtonBuy; click ShopPage/GameObjectButtonClose; wait 10");
        Assert.Equal("0", game.Text("GameMainSystem/TextMoney"));
        // After 10 s with no taps, 25 waits to be collected.
        Assert.Equal("25", game.Text(Earn));
        game.Do("tap ZooGroup/Elephant(Clone)");
        Assert.Equal("25", game.Text("GameMainSystem/TextMoney"));
        Assert.True(game.Find("GameUIButton/GameObjectButtonShop").activeSelf);
    }

    [Fact]
    public void TheDiamondShopsTimeSkipAddsTheSkippedEarningsAndShowsTheClock()
    {
        Game game = Game.Cleared();
        Game.Data.AnimalObject[0].AutoEarn = true;
        Game.Main.Daimond = new StdBigNumber("15");
        game.Do("click GameUIButton/GameObjectButtonDiamond");
        Assert.True(game.Find("ShopPage/RectTransformDaimondAddGroup").activeSelf);
        // The diamond button opens the shop on the diamond add group, which lists the 100-diamond
        // pack.
        Assert.Equal("100 Diamonds", game.Text("ShopPage/RectTransformDaimondAddGroup/zootown.diamond.100/TextName"));
        Assert.NotNull(game.Find("ShopPage/RectTransformDaimondAddGroup/zootown.diamond.100/TextName").GetComponent<UnityEngine.UI.Text>().font);

        // The first diamond item costs 10 of the 15 diamonds, adds a skipped hour of earnings
        // (shown as 9K) and sends a DaimondCost event named TimeSkip1H.
        game.Do("click ShopPage/ButtonDaimond; click " + Daimond + "[0]/ButtonBuy");
        Assert.True(PopupPageSkipTime.Instance.IsOpen);
        Assert.Equal("5", game.Text("GameMainSystem/TextDaimond"));
        Assert.Equal("9K", game.Text(Earn));
        lock (FirebaseAnalytics.Events)
        {
            Assert.Contains(FirebaseAnalytics.Events, e => e.Name == "DaimondCost" && e.Parameters["ShopTyps"].ToString() == "TimeSkip1H");
        }
        // The skip popup closes by itself within 2 seconds.
        game.Do("wait 2");
        Assert.False(PopupPageSkipTime.Instance.IsOpen);
    }

    [Fact]
    public void TheSeedShopRaisesEarningsAndTheSeedButtonShowsWhatEachSeedAdds()
    {
        Game game = Game.Cleared();
        Game.Main.Seed = new StdBigNumber("10");
        game.Do("click GameUIButton/GameObjectButtonSeed");
        Assert.Equal("Seeds: 10\nEach adds 2% to all earnings", game.Text("PopupPageSeed/TextContent"));

        // Item 0 costs 5 of 10 seeds, not over half, so no confirmation is asked, and it leaves
        // the list once bought.
        game.Do("click PopupPageSeed/GameObjectButtonOK; click GameUIButton/GameObjectButtonShop; click ShopPage/ButtonSeed; click " + Seed + "[0]/ButtonBuy");
        Assert.False(PopupPageYesNo.Instance.IsOpen);
        Assert.Equal("5", game.Text("GameMainSystem/TextSeed"));
        Assert.DoesNotContain("Golden Hay", Names(game, Seed));
        game.Do("click ShopPage/GameObjectButtonClose; wait 3");
        // Earnings now read 15.
        Assert.Equal("15", game.Text(Earn));
    }

    [Fact]
    public void TheMoneyTabListsWhatIsNotBoughtForPlacesThatHoldAnAnimal()
    {
        Game game = Game.Cleared();
        Game.Main.Money = new StdBigNumber("5000");
        game.Do("click GameUIButton/GameObjectButtonShop");
        string[] names = Names(game, Money);
        // Eight items, in this order, while the elephant is the only animal placed.
        Assert.Equal(new[] { "Elephant Auto", "Elephant x3", "Elephant x7", "Zoo Fame", "Fast Feeding", "Seed Care", "Zoo Festival", "Seed Tips" }, names);

        // Buying Elephant x3 removes it from the list and sets EarnTimes to 3, both kept across
        // the restart.
        game.Do("click " + Money + "[1]/ButtonBuy");
        Assert.Equal(new[] { "Elephant Auto", "Elephant x7", "Zoo Fame" }, Names(game, Money).Take(3));
        game = game.Restart();
        game.Do("click GameUIButton/GameObjectButtonShop");
        Assert.Equal(names.Length - 1, Names(game, Money).Length);
        Assert.Equal(3, Game.Data.AnimalObject[0].EarnTimes);
    }

    [Fact]
    public void TheSeedShopAsksBeforeSpendingOverHalfTheSeeds()
    {
        Game game = Game.Cleared();
        Game.Main.Seed = new StdBigNumber("10");
        // Item 1 costs 6 of 10 seeds, over half, so a yes/no popup asks first.
        game.Do("click GameUIButton/GameObjectButtonShop; click ShopPage/ButtonSeed; click " + Seed + "[1]/ButtonBuy");
        Assert.True(PopupPageYesNo.Instance.IsOpen);
        Assert.Equal("Are you sure?", game.Text("PopupPageYesNo/TextTitle"));

        // No leaves seeds and list unchanged; Yes spends the 6 and removes Elephant Star.
        game.Do("click PopupPageYesNo/GameObjectButtonNo");
        Assert.False(PopupPageYesNo.Instance.IsOpen);
        Assert.Equal("10", game.Text("GameMainSystem/TextSeed"));
        Assert.Contains("Elephant Star", Names(game, Seed));

        game.Do("click " + Seed + "[1]/ButtonBuy; click PopupPageYesNo/GameObjectButtonYes");
        Assert.Equal("4", game.Text("GameMainSystem/TextSeed"));
        Assert.DoesNotContain("Elephant Star", Names(game, Seed));
        Assert.Equal(3, Game.Data.AnimalObject[0].EarnTimes);
    }

    [Fact]
    public void APurchaseIsRefusedForWantOfMoneyOrDiamonds()
    {
        Game game = Game.Cleared();
        // 999 is one short of item 0's 1000 and 9 diamonds one short of the skip's 10, so both
        // buys are refused and nothing changes.
        Game.Main.Money = new StdBigNumber("999");
        Game.Main.Daimond = new StdBigNumber("9");
        game.Do("click GameUIButton/GameObjectButtonShop; click " + Money + "[0]/ButtonBuy");
        Assert.Equal("999", game.Text("GameMainSystem/TextMoney"));
        Assert.Empty(Game.Data.GetShopMoneyBuyList());
        Assert.False(Game.Data.AnimalObject[0].AutoEarn);

        game.Do("click ShopPage/ButtonDaimond; click " + Daimond + "[0]/ButtonBuy");
        Assert.Equal("9", game.Text("GameMainSystem/TextDaimond"));
        Assert.False(PopupPageSkipTime.Instance.IsOpen);
    }
}
