/*
 * Walks the tutorial from a new game to Clear using only taps, clicks and waits. After each action
 * it checks Game.Data.NoobStep, the tip text under NoobSystem and the reward shown in
 * TextAddMoney. Collect repeats wait-and-tap rounds until a goal holds, so the flow earns its own
 * money rather than having values set. The second test saves the step as Finish_WildReleaseBack
 * and checks that the next start moves it to Clear.
 */
using System;
using Xunit;

// The tutorial (NoobSystem) from a new player to Clear, with the game's own flow only.
public class TutorialTests
{
    /// <summary>
    /// Picks the first animal in the selection list that opens after a place is tapped.
    /// </summary>
    const string SelectFirst = "click SelectAnimalPage/RectTransformSelectGroup/PuzzleElement(Clone)[0]";

    static NoobStepName Step
    {
        get { return Game.Data.NoobStep; }
    }

    static string Tip(Game game)
    {
        return game.Text("NoobSystem/TextLocalizationNowStep/TextThis");
    }

    static string Localized(int id)
    {
        return LocalizationTable.Instance.LocalizationText(id);
    }

    // Taps the animals until the goal is reached, closing the rate popup the tutorial may bring.
    static void Collect(Game game, Func<bool> goal, params string[] animals)
    {
        // Each round waits 3 s before tapping. The cap of 200 rounds stops an unreachable goal
        // from looping forever, and the assertion after the loop then fails the test.
        for (int round = 0; round < 200 && !goal(); round++)
        {
            game.Do("wait 3");
            if (SingletonMono<PopupPageRate>.Instance.IsOpen)
            {
                game.Do("click PopupPageRate/GameObjectButtonNo");
            }
            foreach (string animal in animals)
            {
                game.Do("tap ZooGroup/" + animal + "(Clone)");
            }
        }
        Assert.True(goal());
    }

    [Fact]
    public void ANewPlayerWalksTheTutorialToClear()
    {
        Game game = new Game();
        Assert.Equal(Localized(2100001), Tip(game));
        // At the first step the quest button does not open its page.
        game.Do("click GameUIButton/GameObjectButtonQuest");
        Assert.False(UIPage<QuestPage>.Instance.IsOpenPage);

        game.PlaceElephant();
        Assert.Equal(NoobStepName.Collect_20_Moeny, Step);
        // TextAddMoney shows +16 once the step has moved to Collect_20_Moeny.
        Assert.Equal("+16", game.Text("NoobSystem/TextAddMoney"));
        Collect(game, () => Step == NoobStepName.Add_5_Elephant, "Elephant");

        game.Do("wait 4; click GameUIButton/RectTransformLeftGroup/GameObjectButtonShowAddCount");
        Assert.Equal(Localized(2100003), Tip(game));
        // Five clicks on the count group move the step to Close_Add_Mode, and closing add mode
        // moves it to Unlock_2nd_Place.
        for (int i = 0; i < 5; i++)
        {
            game.Do("click GameUIButton/AnimalCountGroup/AnimalCountUIGroup(Clone)");
        }
        Assert.Equal(NoobStepName.Close_Add_Mode, Step);
        game.Do("click GameUIButton/RectTransformLeftGroup/GameObjectButtonCloseAddCount");
        Assert.Equal(NoobStepName.Unlock_2nd_Place, Step);

        // Money is collected up to 60 before the first empty place is tapped and filled.
        Collect(game, () => Game.Main.Money >= 60, "Elephant");
        game.Do("wait 4; tap ZooGroup/ZooPlace(Clone)[0]; " + SelectFirst);
        Assert.Equal(NoobStepName.Collect_1K_Money, Step);
        Assert.Equal("+600", game.Text("NoobSystem/TextAddMoney"));
        Collect(game, () => Step == NoobStepName.Buy_Elephant_Auto, "Elephant", "Giraffe");

        // Buying the first money-shop item moves the step to Close_ShopPage. Closing the shop
        // leads to the bullhorn tip 2100007, and using the bullhorn reaches Unlock_4th_Place with
        // +35K.
        game.Do("wait 4; click GameUIButton/GameObjectButtonShop; click ShopPage/RectTransformMoneyGroup/ShopMoneyElement(Clone)[0]/ButtonBuy");
        Assert.Equal(NoobStepName.Close_ShopPage, Step);
        game.Do("click ShopPage/GameObjectButtonClose; wait 4");
        Assert.Equal(Localized(2100007), Tip(game));
        game.Do("click GameUIButton/GameObjectButtonBullhorn; click PopupPageBullhorn/GameObjectButtonYes");
        Assert.Equal(NoobStepName.Unlock_4th_Place, Step);
        Assert.Equal("+35K", game.Text("NoobSystem/TextAddMoney"));

        // Two more places get the first animal each, reaching Collect_100K_Money. Collecting with
        // all four animals then reaches Unlock_5th_Place with +20.9M.
        game.Do("wait 4; tap ZooGroup/ZooPlace(Clone)[1]; " + SelectFirst + "; tap ZooGroup/ZooPlace(Clone)[0]; " + SelectFirst);
        Assert.Equal(NoobStepName.Collect_100K_Money, Step);
        Collect(game, () => Step == NoobStepName.Unlock_5th_Place, "Elephant", "Giraffe", "Zebra", "Lion");
        Assert.Equal("+20.9M", game.Text("NoobSystem/TextAddMoney"));

        game.Do("wait 4; tap ZooGroup/ZooPlace(Clone)[0]; " + SelectFirst);
        Assert.Equal(NoobStepName.Buy_TimeSkip, Step);
        game.Do("wait 4");
        Assert.Equal(Localized(2100013), Tip(game));
        // The daily page is opened and closed through its popup before the diamond shop. Buying
        // the first diamond item moves Buy_TimeSkip to Close_ShopPage_TimeSkip.
        game.Do("click GameUIButton/GameObjectButtonDaily; wait 1; click PopupPageCommon/GameObjectButtonOK; click DailyPage/GameObjectButtonClose");
        game.Do("click GameUIButton/GameObjectButtonDiamond; click ShopPage/ButtonDaimond; click ShopPage/RectTransformDaimondGroup/ShopDaimondElement(Clone)[0]/ButtonBuy");
        Assert.Equal(NoobStepName.Close_ShopPage_TimeSkip, Step);
        game.Do("wait 2; click ShopPage/GameObjectButtonClose");
        Assert.Equal(NoobStepName.Use_Monkey, Step);

        // The 21 s wait outlasts the twenty second monkey rush, so its after-popup is open to be
        // closed.
        game.Do("wait 4; click GameUIButton/GameObjectButtonMonkey; click PopupPageMonkey/GameObjectButtonYes; wait 21; click PopupPageMonkeyAfter/GameObjectButtonOK");
        Assert.Equal(NoobStepName.Do_Wild_Release, Step);
        Assert.Equal("+3B", game.Text("NoobSystem/TextAddMoney"));

        game.Do("wait 4; tap ZooGroup/ZooPlace(Clone)[0]; " + SelectFirst + "; wait 2");
        Assert.Equal(Localized(2100011), Tip(game));
        // For the release, each of the six animals is tapped three times. OK on the after-popup
        // and 3 s then reach Finish_WildReleaseBack.
        game.Do("click GameUIButton/GameObjectButtonCar; click PopupPageWildRelease/GameObjectButtonYes");
        foreach (string animal in new[] { "Elephant", "Giraffe", "Zebra", "Lion", "Panda", "Kangaroo" })
        {
            game.Do("tap ZooGroup/" + animal + "(Clone); tap ZooGroup/" + animal + "(Clone); tap ZooGroup/" + animal + "(Clone)");
        }
        game.Do("wait 3; click PopupPageAfterWildRelease/GameObjectButtonOK; wait 3");
        Assert.Equal(NoobStepName.Finish_WildReleaseBack, Step);
        game.Do("click PopupPageWildReleaseBack/GameObjectButtonOK; wait 1");

        // At Clear the NoobSystem object is gone and the Quest, Daily, Seed and Option buttons are
        // active; each button name is the assertion message.
        Assert.Equal(NoobStepName.Clear, Step);
        Assert.Null(game.Find("NoobSystem"));
        foreach (string button in new[] { "Quest", "Daily", "Seed", "Option" })
        {
            Assert.True(game.Find("GameUIButton/GameObjectButton" + button).activeSelf, button);
        }
    }

    [Fact]
    public void AQuitWhileTheSeedsComeBackEndsTheTutorialOnTheNextStart()
    {
        Game game = Game.Cleared(() => Game.Data.NoobStep = NoobStepName.Finish_WildReleaseBack);
        Assert.Equal(NoobStepName.Clear, Step);
        game.Do("click GameUIButton/GameObjectButtonShop");
        Assert.True(UIPage<ShopPage>.Instance.IsOpenPage);
    }
}
