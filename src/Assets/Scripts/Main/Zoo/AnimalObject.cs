/*
 * Models one placed animal's earning state and the static table of animal stats.
 * AnimalObject.NowEarn combines the table's Earn value with multipliers from PlayerDataSystem
 * (earn boosts, seed bonus, rank, an active cloud period) and the animal's Count. Earned amounts
 * accumulate in NowSaveEarn, a decimal string read and written through StdBigNumber. AnimalTable
 * wraps AnimalData rows keyed by ID, returns defaults for unknown IDs, and can list the IDs that
 * belong to a zoo place.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BigNumber;
using System;

public class AnimalObject
{
    public int ID;
    public int Count = 1;
    public bool AutoEarn;
    public int EarnTimes;
    public byte Rank;

    public string NowSaveEarn = "0";
    public float NowRunTime = 0;

    /// <summary>
    /// Per-animal multiplier on the table CD; ZooGroup multiplies it with the table CD and
    /// AllStaticCDTimes to get the cycle length.
    /// </summary>
    public float CDTimes = 1.0f;

    public AnimalObject(int id)
    {
        ID = id;
        // Rank is captured once here; NowEarn reads the current rank from PlayerDataSystem, not
        // this field.
        Rank = Singleton<PlayerDataSystem>.Instance.AnimalNowRank(ID);
    }

    public StdBigNumber NowEarn()
    {
        StdBigNumber stdBigNumber = new StdBigNumber(SingletonTable<AnimalTable, AnimalData>.Instance.Earn(ID));
        // The multiplier starts at 1, and each boost counter adds its value minus one, so a
        // counter of 0 or 1 adds nothing.
        StdBigNumber bigTimes = 1;
        if (EarnTimes != 0)
            bigTimes += EarnTimes - 1;

        if (Singleton<PlayerDataSystem>.Instance.AllStaticAwardTimes != 0)
            bigTimes += Singleton<PlayerDataSystem>.Instance.AllStaticAwardTimes - 1;

        if (Singleton<PlayerDataSystem>.Instance.AllAwardTimes != 0)
            bigTimes += Singleton<PlayerDataSystem>.Instance.AllAwardTimes - 1;


        int seedPercent = 2 + Singleton<PlayerDataSystem>.Instance.StaticSeedPer;
        // The seed bonus is Seed times (2 + StaticSeedPer) percent; a nonzero Seed whose bonus
        // comes out at zero or less is given 1, and a zero Seed gives none.
        StdBigNumber seedBonus = Singleton<PlayerDataSystem>.Instance.Seed * seedPercent / 100;

        if (Singleton<PlayerDataSystem>.Instance.Seed == 0)
            seedBonus = 0;
        else
        {
            if (seedBonus <= 0)
                seedBonus = 1;
        }

        bigTimes += seedBonus;

        // Ranks 0 and 1 add nothing; ranks 2 to 5 add 1, 3, 6 and 10; any other rank adds nothing.
        switch (Singleton<PlayerDataSystem>.Instance.AnimalNowRank(ID))
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                bigTimes += 1;
                break;
            case 3:
                bigTimes += 3;
                break;
            case 4:
                bigTimes += 6;
                break;
            case 5:
                bigTimes += 10;
                break;
        }


        // While CloudEndTime is later than UnbiasedTime's now, the whole multiplier is doubled.
        TimeSpan cloudTimeLeft = new TimeSpan(Singleton<PlayerDataSystem>.Instance.CloudEndTime.Ticks - UnbiasedTime.Instance.Now().Ticks);
        if (cloudTimeLeft.TotalSeconds > 0)
            bigTimes *= 2;

        // Example: EarnTimes 3, Seed 150 with StaticSeedPer 0, and rank 3 give 1 + 2 + 3 + 3 = 9,
        // doubled to 18 by an active cloud; with Count 2 the result is Earn times 36.
        stdBigNumber *= bigTimes;
        stdBigNumber *= Count;
        return stdBigNumber;
    }

    public StdBigNumber GetNowSaveEarn()
    {
        return new StdBigNumber(NowSaveEarn);
    }

    public void AddNowSaveEarn(StdBigNumber stdBigNumber)
    {
        // Parses the stored string, adds the amount, and stores the sum back as text.
        NowSaveEarn = (new StdBigNumber(NowSaveEarn) + stdBigNumber).ToString();
    }

    public void NowSaveEarnZero()
    {
        NowSaveEarn = "0";
    }
}

public class AnimalTable : SingletonTable<AnimalTable, AnimalData>
{
    List<int> listID = new List<int>();

    public int Count
    {
        get
        {
            return TableData.Count - 1;
        }
    }
    public List<int> ListID
    {
        get
        {
            if (listID.Count <= 0)
            {
                foreach (var item in TableData)
                {
                    if (item.Key == 1000000)
                        continue;
                    listID.Add(item.Key);
                }
            }
            return listID;
        }
    }

    public List<int> GetZooPlaceAnimal(int zooPlace)
    {
        List<int> result = new List<int>();
        foreach (var item in TableData)
        {
            // Scans every row, including key 1000000, and returns matching IDs in enumeration
            // order.
            if (item.Value.ZooPlace == zooPlace)
                result.Add(item.Key);
        }
        return result;
    }

    public int Name(int id)
    {
        if (!TableData.ContainsKey(id))
            return 0;
        return TableData[id].Name;
    }
    public string PrefabName(int id)
    {
        if (!TableData.ContainsKey(id))
            return string.Empty;
        return TableData[id].PrefabName;
    }
    public string IconName(int id)
    {
        if (!TableData.ContainsKey(id))
            return string.Empty;
        return TableData[id].IconName;
    }
    public int ZooPlace(int id)
    {
        if (!TableData.ContainsKey(id))
            return 0;
        return TableData[id].ZooPlace;
    }
    public string Earn(int id)
    {
        if (!TableData.ContainsKey(id))
            return "0";
        return TableData[id].Earn;
    }
    public float CD(int id)
    {
        if (!TableData.ContainsKey(id))
            return 0;
        return TableData[id].CD;
    }
    public string Cost(int id)
    {
        if (!TableData.ContainsKey(id))
            return "0";
        return TableData[id].Cost;
    }
    public string UpgradeRateNumerator(int id)
    {
        if (!TableData.ContainsKey(id))
            return "0";
        return TableData[id].UpgradeRateNumerator;
    }
    public string UpgradeRateDenominator(int id)
    {
        if (!TableData.ContainsKey(id))
            return "0";
        return TableData[id].UpgradeRateDenominator;
    }
}

public class AnimalData
{
    public int ID;
    public int Name;
    public string PrefabName;
    public string IconName;
    public int ZooPlace;
    public string Earn;
    public float CD;
    public string Cost;
    public string UpgradeRateNumerator;
    public string UpgradeRateDenominator;
}
