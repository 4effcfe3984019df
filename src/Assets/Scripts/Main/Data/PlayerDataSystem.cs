using System;
using System.Collections.Generic;
using System.IO;
using BigNumber;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Only fields are serialized, so the big numbers are stored as their strings. Property setters
/// such as CloseTime's save and NoobStep's analytics call do not run during load.
/// </summary>
[JsonObject(MemberSerialization.Fields)]
public class PlayerDataSystem : Singleton<PlayerDataSystem>
{
    private const int RepeatPuzzleDaimond = 5;

    /// <summary>
    /// Lists read from JSON replace the initialized ones instead of being appended to them.
    /// </summary>
    private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
    {
        ObjectCreationHandling = ObjectCreationHandling.Replace
    };

    public uint Level = 1;
    public uint Exp;
    private string money = "0";
    private string daimond = "0";
    private string seed = "0";
    private string totalAwardMoney = "0";
    private string seedAward = "0";
    private NoobStepName noobStep = NoobStepName.Unlock_1st_Place;
    public int Box;
    public int MoneyBuyBoxTimes;
    public int OpenDays;
    public bool IsTodayGet;
    public int QuestFinishTimes;
    public int AllStaticAwardTimes;
    public int AllAwardTimes;
    public float AllStaticCDTimes = 1.0f;
    public int StaticSeedPer;
    public bool IsOpen4Place;
    public bool IsOpen6Place;
    public bool IsOpen9TH;
    public bool IsGetFirstMagazine;
    private DateTime closeTime;
    public DateTime CloudEndTime;
    public DateTime RanbowFinishTime;
    public DateTime WildReleaseTime;
    public AnimalObject[] AnimalObject = new AnimalObject[9];
    public QuestObject QuestObject1;
    public QuestObject QuestObject2;
    public QuestObject QuestObject3;
    public string Version = string.Empty;
    private List<int> ShopMoneyBuyList = new List<int>();
    private List<int> ShopSeedBuyList = new List<int>();
    private List<string> PuzzleList = new List<string>();
    private Dictionary<int, byte> AnimalRank = new Dictionary<int, byte>();

    /// <summary>
    /// Each get parses a new instance, so changing the returned value has no effect until it is
    /// assigned back.
    /// </summary>
    public StdBigNumber Money
    {
        get { return new StdBigNumber(money); }
        set { money = value.ToString(); }
    }

    public StdBigNumber Daimond
    {
        get { return new StdBigNumber(daimond); }
        set { daimond = value.ToString(); }
    }

    public StdBigNumber Seed
    {
        get { return new StdBigNumber(seed); }
        set { seed = value.ToString(); }
    }

    public StdBigNumber TotalAwardMoney
    {
        get { return new StdBigNumber(totalAwardMoney); }
        set { totalAwardMoney = value.ToString(); }
    }

    public StdBigNumber SeedAward
    {
        get { return new StdBigNumber(seedAward); }
        set { seedAward = value.ToString(); }
    }

    public NoobStepName NoobStep
    {
        get { return noobStep; }
        set
        {
            noobStep = value;
            AnalyticsManager.SendNoobStep();
        }
    }

    public DateTime CloseTime
    {
        get { return closeTime; }
        set
        {
            closeTime = value;
            SaveData();
        }
    }

    private string SavePath(int backupID = 0)
    {
        return Path.Combine(Application.persistentDataPath, backupID == 0 ? "PlayerData.json" : "PlayerData_Backup" + backupID + ".json");
    }

    public void LoadData()
    {
        // Resets every field to a fresh instance's defaults so values from an earlier load do not
        // survive a reload.
        JsonConvert.PopulateObject(JsonConvert.SerializeObject(new PlayerDataSystem(), Settings), this, Settings);

        if (!File.Exists(SavePath()))
        {
            NewPlayer();
            return;
        }
        if (TryLoad(SavePath()))
        {
            return;
        }

        List<int> backupIDs = new List<int> { 1, 2, 3 };
        // Backups are tried newest first. A missing file reports a very old write time, so it
        // sorts last.
        backupIDs.Sort((a, b) => File.GetLastWriteTimeUtc(SavePath(b)).CompareTo(File.GetLastWriteTimeUtc(SavePath(a))));
        foreach (int backupID in backupIDs)
        {
            if (File.Exists(SavePath(backupID)) && TryLoad(SavePath(backupID)))
            {
                AnalyticsManager.SendSaveFuckUp(backupID.ToString());
                // Writes the recovered data back to the main file.
                SaveData();
                return;
            }
        }

        AnalyticsManager.SendSaveFuckUp("0");
        // No file was readable. NewPlayer sets CloseTime, which saves and overwrites the
        // unreadable main file.
        NewPlayer();
    }

    private bool TryLoad(string path)
    {
        try
        {
            // Parses the whole text and requires a JSON object at the root. It then populates a
            // throwaway instance, so a failure part-way leaves this one untouched.
            string json = JObject.Parse(File.ReadAllText(path)).ToString();
            JsonConvert.PopulateObject(json, new PlayerDataSystem(), Settings);
            JsonConvert.PopulateObject(json, this, Settings);
            return true;
        }
        catch (Exception exception)
        {
            Debug.LogWarning("Cannot read " + Path.GetFileName(path) + ": " + exception.Message);
            return false;
        }
    }

    private void NewPlayer()
    {
        for (int i = 0; i < AnimalObject.Length; i++)
        {
            // The first animal of each of the nine zoo places starts at rank 1.
            AnimalRank[SingletonTable<AnimalTable, AnimalData>.Instance.GetZooPlaceAnimal(i)[0]] = 1;
        }
        List<int> questIDs = SingletonTable<QuestTable, QuestData>.Instance.ListID;
        // Needs at least three quest ids.
        QuestObject1 = new QuestObject(questIDs[0], 1);
        QuestObject2 = new QuestObject(questIDs[1], 2);
        QuestObject3 = new QuestObject(questIDs[2], 3);
        CloseTime = UnbiasedTime.Instance.Now();
    }

    public void SaveData()
    {
        File.WriteAllText(SavePath(), JsonConvert.SerializeObject(this, Formatting.Indented, Settings));
    }

    public void CopyData(int backupID)
    {
        SaveData();
        // Saves first so the backup matches the current state; an existing backup is overwritten.
        File.Copy(SavePath(), SavePath(backupID), true);
    }

    public int BackGameTimeSpan()
    {
        // Seconds since the last close, truncated to int.
        return (int)(UnbiasedTime.Instance.Now() - CloseTime).TotalSeconds;
    }

    /// <summary>
    /// 現在 放生 可得的種子 (與 GameMainSystem.WildReleaseValueSet 同算法)
    /// </summary>
    public StdBigNumber WildReleaseSeed()
    {
        // E.g. 900,000,000 total award money gives 3 + 11 = 14 seeds.
        StdBigNumber seedBack = TotalAwardMoney / 300000000 + 11;
        if (seedBack == 0)
        {
            seedBack = 1;
        }
        return seedBack;
    }

    /// <summary>
    /// Returns the live list, so caller changes reach the saved data.
    /// </summary>
    public List<int> GetShopMoneyBuyList()
    {
        return ShopMoneyBuyList;
    }

    public void ShopMoneyBuyListAdd(int id)
    {
        ShopMoneyBuyList.Add(id);
    }

    public void ClearShopMoneyBuyList()
    {
        ShopMoneyBuyList.Clear();
    }

    public List<int> GetShopSeedBuyList()
    {
        return ShopSeedBuyList;
    }

    public void ShopSeedBuyListAdd(int id)
    {
        ShopSeedBuyList.Add(id);
    }

    public void ClearShopSeedBuyList()
    {
        ShopSeedBuyList.Clear();
    }

    public byte AnimalNowRank(int animalID)
    {
        byte rank;
        return AnimalRank.TryGetValue(animalID, out rank) ? rank : (byte)0;
    }

    public bool IsHavePuzzle(string puzzleID)
    {
        return PuzzleList.Contains(puzzleID);
    }

    /// <summary>
    /// Returns true for a duplicate, which grants 5 diamonds instead of being stored. A null or
    /// empty id returns false and shows no popup.
    /// </summary>
    public bool AddPuzzle(string puzzleID, bool showPopup)
    {
        if (string.IsNullOrEmpty(puzzleID))
        {
            return false;
        }

        bool isRepeat = PuzzleList.Contains(puzzleID);
        if (isRepeat)
        {
            SingletonMono<GameMainSystem>.Instance.Daimond += RepeatPuzzleDaimond;
        }
        else
        {
            PuzzleList.Add(puzzleID);
            CheckRankUp(puzzleID);
        }

        if (showPopup)
        {
            SingletonMono<PopupPagePuzzle>.Instance.ShowGetPuzzle(puzzleID, isRepeat);
        }
        return isRepeat;
    }

    private void CheckRankUp(string puzzleID)
    {
        // Expects "animal_rank_part" of integers; any other format throws.
        int animalID = int.Parse(puzzleID.Split('_')[0]);
        int rank = int.Parse(puzzleID.Split('_')[1]);
        // Only the rank directly above the current one can complete.
        if (rank != AnimalNowRank(animalID) + 1)
        {
            return;
        }

        // Rank 1 has 4 pieces (2x2); rank r has r*r, e.g. rank 3 needs parts 1 to 9.
        int size = rank == 1 ? 2 : rank;
        for (int part = 1; part <= size * size; part++)
        {
            if (!PuzzleList.Contains(animalID + "_" + rank + "_" + part))
            {
                return;
            }
        }
        AnimalRank[animalID] = (byte)rank;
    }
}
