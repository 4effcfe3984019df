/*
 * Tests the daily gift page, the three quests and the big quest gift by moving the clock with away
 * and clicking through the pages. Daily gifts turn over at noon local time, so SecondsToNoon lets
 * a test land just before or just after noon whenever it runs.
 */
using System;
using BigNumber;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The daily reward, quests and the rainbow gift.
public class DailyQuestTests
{
    const string Days = "DailyPage/RectTransformDailyGroup/DailyElement(Clone)";
    const string Quest = "QuestPage/QuestElements";
    /// <summary>
    /// Opens the daily page, confirms the gift popup and closes the page; repeating it shows
    /// whether a second take changes anything.
    /// </summary>
    const string TakeDailyGift = "click GameUIButton/GameObjectButtonDaily; wait 1; click PopupPageCommon/GameObjectButtonOK; click DailyPage/GameObjectButtonClose";

    /// <summary>
    /// Seconds to the next 12:00: today's if it is before noon, else tomorrow's, as midnight plus
    /// 36 hours; at 15:00 that is 21 hours, 75600 s.
    /// </summary>
    static double SecondsToNoon()
    {
        DateTime now = EngineHost.Now;
        DateTime noon = now.Date.AddHours(now.Hour < 12 ? 12 : 36);
        return (noon - now).TotalSeconds;
    }

    [Fact]
    public void TheDailyPageGivesTheDaysGiftOnceAndTheNextDaysAfterNoon()
    {
        Game game = Game.Cleared();
        // Opening the page on the first day gives 20 diamonds.
        game.Do("click GameUIButton/GameObjectButtonDaily; wait 1");
        Assert.Equal("20", game.Text("GameMainSystem/TextDaimond"));
        Assert.Equal("Diamonds x20", game.Text("PopupPageCommon/TextContent"));
        Assert.True(game.Find(Days + "[0]/GameObjectGet").activeSelf);
        Assert.False(game.Find(Days + "[1]/GameObjectGet").activeSelf);
        Assert.Equal("3", game.Text(Days + "[2]/TextDay"));
        // Day 3's gift is an hour of time, shown as 1h with the Daily_Time icon.
        Assert.Equal("1h", game.Text(Days + "[2]/TextCount"));
        Assert.EndsWith("Daily_Time", game.Find(Days + "[2]/ImageIcon").GetComponent<Image>().sprite.name);

        // Reopening the same day adds nothing, and OpenDays stays 1.
        game.Do("click PopupPageCommon/GameObjectButtonOK; click DailyPage/GameObjectButtonClose; click GameUIButton/GameObjectButtonDaily; wait 1");
        Assert.Equal("20", game.Text("GameMainSystem/TextDaimond"));
        Assert.Equal(1, Game.Data.OpenDays);

        // 36 hours always cross at least one noon, so day 2's magazine is given.
        game.Do("click DailyPage/GameObjectButtonClose; away 129600; click GameUIButton/GameObjectButtonDaily; wait 1");
        Assert.Equal(1, Game.Data.Box);
        Assert.Equal("Magazines x1", game.Text("PopupPageCommon/TextContent"));

        Game.Data.OpenDays = 10;
        Game.Main.Seed = new StdBigNumber("3");
        // After exactly 24 hours, with OpenDays forced to 10, the gift gives back 3 seeds, taking
        // 3 to 6.
        game.Do("click PopupPageCommon/GameObjectButtonOK; click DailyPage/GameObjectButtonClose; away 86400; " + TakeDailyGift);
        Assert.Equal("Seeds came back: 3", game.Text("PopupPageWildReleaseBack/TextContent"));
        Assert.Equal("6", game.Text("GameMainSystem/TextSeed"));
    }

    [Fact]
    public void TheDailyGiftWaitsForTheNextNoonAndForTheEndOfTheTutorial()
    {
        Game game = Game.Cleared();
        // With under two minutes to noon, first step 5 minutes past it, so the away below stays
        // positive and both takes fall before the same noon.
        if (SecondsToNoon() < 120)
        {
            game.Do("away 300");
        }
        game.Do(TakeDailyGift);
        // A minute before noon it is still the same day, so the second take gives nothing.
        game.Do("away " + (int)(SecondsToNoon() - 60) + "; " + TakeDailyGift);
        Assert.True(Game.Data.IsTodayGet);
        Assert.Equal(1, Game.Data.OpenDays);

        // Crossing noon clears IsTodayGet; the two takes then raise OpenDays only once, to 2.
        game.Do("away 120");
        Assert.False(Game.Data.IsTodayGet);
        game.Do(TakeDailyGift + "; " + TakeDailyGift);
        Assert.Equal(2, Game.Data.OpenDays);

        // Back in the tutorial, even two days away leave IsTodayGet set.
        Game.Data.NoobStep = NoobStepName.Do_Wild_Release;
        game.Do("away 172800");
        Assert.True(Game.Data.IsTodayGet);
    }

    [Fact]
    public void AFinishedQuestIsClaimedAndTheTenthStartsTheRainbow()
    {
        Game game = Game.Cleared();
        // One short of ten, so the claim below makes the tenth.
        Game.Data.QuestFinishTimes = 9;
        for (int i = 0; i < 5; i++)
        {
            game.Do("click GameUIButton/GameObjectBigTree; wait 2.1");
        }
        game.Do("click GameUIButton/GameObjectButtonQuest");
        Assert.Equal("Shake the big tree 5 times", game.Text(Quest + "[0]/TextContent"));
        Assert.Equal("5/5", game.Text(Quest + "[0]/TextProgress"));
        Assert.Equal("Buy 10 more of Elephant", game.Text(Quest + "[2]/TextContent"));
        // Quest 1 is not done, so its get button is hidden.
        Assert.Equal("not active: " + Quest + "[1]/GameObjectButtonGet", game.Do("click " + Quest + "[1]/GameObjectButtonGet").Trim());

        // The claim gives 10 exp and 2 diamonds, hides the quest text and starts a timer just
        // under 12 hours.
        game.Do("click " + Quest + "[0]/GameObjectButtonGet");
        Assert.Equal(10u, Game.Data.Exp);
        Assert.Equal("2", game.Text("GameMainSystem/TextDaimond"));
        Assert.False(game.Find(Quest + "[0]/TextContent").activeSelf);
        Assert.StartsWith("11h 59m", game.Text(Quest + "[0]/TextTime"));
        // The three quests keep distinct IDs.
        Assert.NotEqual(Game.Data.QuestObject1.ID, Game.Data.QuestObject2.ID);
        Assert.NotEqual(Game.Data.QuestObject1.ID, Game.Data.QuestObject3.ID);
        Assert.Equal(10, Game.Data.QuestFinishTimes);

        // The big gift resets the finished count, starts its own timer of about 12 hours and plays
        // confetti.
        game.Do("click QuestPage/ButtonGetBigGift; wait 0.5");
        Assert.Equal(0, Game.Data.QuestFinishTimes);
        Assert.StartsWith("11h 59m", game.Text("QuestPage/TextTime"));
        Assert.True(game.Find("ConfettiParticle/ParticleSystemConfetti1").GetComponent<ParticleSystem>().isPlaying);
        // Only 0.8 s after collecting, a new earning of 5 is already showing.
        game.Do("click QuestPage/GameObjectButtonClose; tap ZooGroup/Elephant(Clone); wait 0.8");
        Assert.Equal("5", game.Text("GameUIButton/AnimalStateGroup/AnimalStateUIGroup(Clone)/TextEarn"));
    }

    [Fact]
    public void AQuestProgressesOnlyForItsOwnTypeAndAnimal()
    {
        Game game = new Game().PlaceElephant();
        // During the tutorial a shake does not advance quest 1.
        game.Do("click GameUIButton/GameObjectBigTree; wait 2.1");
        Assert.Equal(0, Game.Data.QuestObject1.Now);

        Game.Data.NoobStep = NoobStepName.Clear;
        // Quest 1 is bound to animal 1000002 before the restart, so the change is saved and
        // reloaded.
        Game.Data.QuestObject1.AnimalID = 1000002;
        Game.Main.Money = new StdBigNumber("1000");
        game = game.Restart();
        // With the elephant already in place 0, the first entry now places 1000002, into slot 1.
        game.Do("tap ZooGroup/ZooPlace(Clone)[0]; click SelectAnimalPage/RectTransformSelectGroup/PuzzleElement(Clone)[0]");
        Assert.Equal(1000002, Game.Data.AnimalObject[1].ID);

        game.Do("click GameUIButton/GameObjectLeaf; wait 2.1; click GameUIButton/RectTransformLeftGroup/GameObjectButtonShowAddCount");
        // The leaf advances quest 2 only.
        Assert.Equal(new[] { 0, 1, 0 }, new[] { Game.Data.QuestObject1.Now, Game.Data.QuestObject2.Now, Game.Data.QuestObject3.Now });
        // Buying more of 1000002 leaves quest 3 at 0, while buying an elephant advances it, so
        // quest 3 counts only its own animal.
        game.Do("click GameUIButton/AnimalCountGroup/AnimalCountUIGroup(Clone)[1]");
        Assert.Equal(2, Game.Data.AnimalObject[1].Count);
        Assert.Equal(0, Game.Data.QuestObject3.Now);
        game.Do("click GameUIButton/AnimalCountGroup/AnimalCountUIGroup(Clone)[0]");
        Assert.Equal(1, Game.Data.QuestObject3.Now);

        // A quest waiting for its next time does not progress.
        Game.Data.QuestObject1.NextQuestTime = EngineHost.Now.AddHours(1);
        game.Do("click GameUIButton/RectTransformLeftGroup/GameObjectButtonCloseAddCount; click GameUIButton/GameObjectBigTree; wait 2.1");
        Assert.Equal(0, Game.Data.QuestObject1.Now);
    }
}
