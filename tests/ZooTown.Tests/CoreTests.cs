/*
 * Boots fresh games through Game and checks the basic loop: saving and reloading, close time on
 * pause and quit, falling back to backups when the save cannot be read, placing the first animal,
 * collecting, add-count buying and big-number display. Money checks rest on two amounts the tests
 * show: a player who has just placed the elephant holds 16, and one tap collects the elephant's 5.
 */
using System.IO;
using BigNumber;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The start, unlocking a place, earning and collecting, add-count mode, big numbers.
public class CoreTests
{
    [Fact]
    public void SavedGameComesBackWithItsValues()
    {
        Game game = new Game().PlaceElephant();
        // The tap collects one earning: 16 + 5 = 21.
        game.Do("wait 3; tap ZooGroup/Elephant(Clone)");
        Game.Main.Daimond += 7;
        Game.Main.Seed += 3;
        // Passing a minute makes the game write PlayerData_Backup1.json.
        game.Do("wait 61");
        Assert.True(File.Exists(Path.Combine(game.DataDirectory, "PlayerData_Backup1.json")));

        game = game.Restart();

        Assert.Equal("21", game.Text("GameMainSystem/TextMoney"));
        Assert.Equal("7", game.Text("GameMainSystem/TextDaimond"));
        Assert.Equal("3", game.Text("GameMainSystem/TextSeed"));
        Assert.Equal("1", game.Text("GameMainSystem/TextLevel"));
        Assert.NotNull(game.Find("ZooGroup/Elephant(Clone)"));
        Assert.Equal(NoobStepName.Add_5_Elephant, Game.Data.NoobStep);
        Assert.Equal(Application.version, Game.Data.Version);
    }

    [Fact]
    public void QuitAndPauseKeepTheCloseTimeAndReportTheStep()
    {
        Game game = new Game().PlaceElephant();
        // away takes a number of seconds; other text is rejected with this message.
        Assert.Equal("not a number: soon", game.Do("away soon").Trim());
        game.Do("away 30");
        Assert.True(Game.HasEvent("PauseNoobStep", "StepName", "Collect_20_Moeny"));
        // CloseTime is taken when the pause starts, so it trails the clock by the 30 seconds away,
        // within 0.1 s.
        Assert.InRange((EngineHost.Now - Game.Data.CloseTime).TotalSeconds, 29.9, 30.1);
        game.Do("quit");
        Assert.True(Game.HasEvent("QuitNoobStep"));
        Assert.Contains("\"closeTime\"", File.ReadAllText(Path.Combine(game.DataDirectory, "PlayerData.json")));
    }

    [Fact]
    public void UnreadableSaveFallsBackToTheNewestGoodBackup()
    {
        Game game = new Game().PlaceElephant();
        // Backup1 is written while money is still 16; a tap and another minute follow before quit
        // saves.
        game.Do("wait 61");
        game.Do("wait 3; tap ZooGroup/Elephant(Clone); wait 60");
        game.Do("quit");
        // Break the main save and empty Backup2, so Backup1 is the only readable file.
        File.WriteAllText(Path.Combine(game.DataDirectory, "PlayerData.json"), "{ broken");
        File.WriteAllText(Path.Combine(game.DataDirectory, "PlayerData_Backup2.json"), "");

        game = new Game(game.DataDirectory);

        // Money 16 shows Backup1 was loaded, and the event names file 1.
        Assert.Equal("16", game.Text("GameMainSystem/TextMoney"));
        Assert.True(Game.HasEvent("SaveFuckUp", "FileID", "1"));

        game.Do("quit");
        string save = Path.Combine(game.DataDirectory, "PlayerData.json");
        JObject data = JObject.Parse(File.ReadAllText(save));
        // Level stays valid, but AnimalRank gets a value of the wrong type, which rejects the
        // whole file; with the backups deleted, nothing readable is left.
        data["Level"] = 4;
        data["AnimalRank"] = "bad";
        File.WriteAllText(save, data.ToString());
        foreach (string backup in Directory.GetFiles(game.DataDirectory, "PlayerData_Backup*"))
        {
            File.Delete(backup);
        }
        game = new Game(game.DataDirectory);
        Assert.True(Game.HasEvent("SaveFuckUp", "FileID", "0"));
        // The game starts over: level 1 instead of 4, no money, no animals, and the event reports
        // file 0.
        Assert.Equal(1u, Game.Data.Level);
        Assert.Equal("0", game.Text("GameMainSystem/TextMoney"));
        Assert.All(Game.Data.AnimalObject, animal => Assert.Null(animal));
    }

    [Fact]
    public void TappingAnAffordablePlaceOpensTheSelectPageAndChoosingPlacesTheAnimal()
    {
        Game game = new Game();
        // A new player cannot afford place 1, so tapping it opens nothing.
        game.Do("tap ZooGroup/ZooPlace(Clone)[1]");
        Assert.False(UIPage<SelectAnimalPage>.Instance.IsOpenPage);

        game.Do("tap ZooGroup/ZooPlace(Clone)[0]");
        Assert.True(UIPage<SelectAnimalPage>.Instance.IsOpenPage);
        // Clicking the second entry changes nothing: the page stays open and place 0 stays empty.
        game.Do("click SelectAnimalPage/RectTransformSelectGroup/PuzzleElement(Clone)[1]");
        Assert.True(UIPage<SelectAnimalPage>.Instance.IsOpenPage);
        Assert.Null(Game.Data.AnimalObject[0]);

        game.Do("click SelectAnimalPage/RectTransformSelectGroup/PuzzleElement(Clone)[0]");
        Assert.False(UIPage<SelectAnimalPage>.Instance.IsOpenPage);
        Assert.Equal(1000001, Game.Data.AnimalObject[0].ID);
        Assert.NotNull(game.Find("ZooGroup/Elephant(Clone)"));
        Assert.Null(game.Find("ZooGroup/ZooPlace(Clone)[8]"));
    }

    [Fact]
    public void AnAnimalHoldsOneEarningUntilTappedAndCollectingRaisesTheLevel()
    {
        Game game = new Game().PlaceElephant();
        // Ten seconds still show only 5, because the elephant holds one earning until tapped.
        game.Do("wait 10");
        Assert.Equal("5", game.Text("GameUIButton/AnimalStateGroup/AnimalStateUIGroup(Clone)/TextEarn"));
        game.Do("tap ZooGroup/Elephant(Clone)");
        Assert.Equal("21", game.Text("GameMainSystem/TextMoney"));
        Assert.Equal(string.Empty, game.Text("GameUIButton/AnimalStateGroup/AnimalStateUIGroup(Clone)/TextEarn"));

        // Collect every two seconds, for up to 300 rounds, until level 2; the level-up brings
        // diamonds to 15.
        for (int i = 0; i < 300 && Game.Main.Level == 1; i++)
        {
            game.Do("wait 2; tap ZooGroup/Elephant(Clone)");
        }
        Assert.Equal("2", game.Text("GameMainSystem/TextLevel"));
        Assert.Equal("15", game.Text("GameMainSystem/TextDaimond"));
    }

    [Fact]
    public void AddCountModeBuysMoreOfAnAnimalAtARisingPrice()
    {
        Game game = new Game().PlaceElephant();
        game.Do("wait 3; tap ZooGroup/Elephant(Clone)");
        const string countGroup = "GameUIButton/AnimalCountGroup/AnimalCountUIGroup(Clone)";
        // Outside add-count mode the count buttons are hidden.
        Assert.Equal("not active: " + countGroup, game.Do("click " + countGroup).Trim());

        game.Do("wait 4; click GameUIButton/RectTransformLeftGroup/GameObjectButtonShowAddCount");
        // Two buys take the count from 1 to 3 and money from 21 to 17, and the next price shown is
        // 3.
        game.Do("click " + countGroup + "; click " + countGroup);
        Assert.Equal(3, Game.Data.AnimalObject[0].Count);
        Assert.Equal("17", game.Text("GameMainSystem/TextMoney"));
        Assert.Equal("3", game.Text(countGroup + "/TextCost"));

        for (int i = 0; i < 5; i++)
        {
            game.Do("click " + countGroup);
        }
        // Five more buys reach 7 elephants and spend 16 of the 17.
        Assert.Equal(7, Game.Data.AnimalObject[0].Count);
        Assert.Equal("1", game.Text("GameMainSystem/TextMoney"));
        Assert.Equal("7", game.Text(countGroup + "/TextCost"));

        // Tapping in add-count mode collects nothing, so money stays 1.
        game.Do("wait 3; tap ZooGroup/Elephant(Clone)");
        Assert.Equal("1", game.Text("GameMainSystem/TextMoney"));
        game.Do("click GameUIButton/RectTransformLeftGroup/GameObjectButtonCloseAddCount; tap ZooGroup/Elephant(Clone)");
        Assert.Equal("6", game.Text("GameMainSystem/TextMoney"));
        // With seven elephants one collection brings 35, seven times the single 5: 6 + 35 = 41.
        game.Do("wait 3; tap ZooGroup/Elephant(Clone)");
        Assert.Equal("41", game.Text("GameMainSystem/TextMoney"));
    }

    [Fact]
    public void BigNumbersCountAndShowAsTheGameWritesThem()
    {
        Game game = new Game();
        // Thirty digits, well past the 64-bit range.
        StdBigNumber big = new StdBigNumber("123456789012345678901234567890");
        Assert.Equal("246913578024691357802469135780", (big * 2).ToString());
        Assert.Equal("123456789012345678901234567889", (big - 1).ToString());
        Assert.Equal("411522630041152263004115226", (big / 300).ToString());
        Assert.True(big > new StdBigNumber("99999999999999999999"));
        StdBigNumber minusFive = new StdBigNumber("-5");
        Assert.True((minusFive - minusFive).IsZero);
        // Equals is false for null and for a string with the same digits, so only another
        // StdBigNumber can match.
        Assert.False(big.Equals(null) || big.Equals("123456789012345678901234567890"));

        Game.Main.Money = new StdBigNumber("1500");
        Assert.Equal("1.5K", game.Text("GameMainSystem/TextMoney"));
        // Shown values keep three significant digits with a K or B suffix, such as 12345 giving
        // 12.3K; 10^15 shows as 1aa.
        Assert.Equal("999", GameStringSystem.BigNameberString(999));
        Assert.Equal("1.05K", GameStringSystem.BigNameberString(1050));
        Assert.Equal("12.3K", GameStringSystem.BigNameberString(12345));
        Assert.Equal("120K", GameStringSystem.BigNameberString(120000));
        Assert.Equal("2B", GameStringSystem.BigNameberString(2000000000));
        Assert.Equal("1aa", GameStringSystem.BigNameberString(new StdBigNumber("1000000000000000")));
        // TimeString pads to two digits and leaves out leading zero units: 3725 s is 1 h, 2 min
        // and 5 s.
        Assert.Equal("1h 02m 05s", GameStringSystem.TimeString(3725));
        Assert.Equal("01m 05s", GameStringSystem.TimeString(65));
        Assert.Equal("05s", GameStringSystem.TimeString(5));
    }
}
