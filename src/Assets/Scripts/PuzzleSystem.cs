/*
 * Picks and names puzzle pieces. An ID joins animal, rank and part with underscores. Rank r is cut
 * into r×r parts, except rank 1, which is cut 2×2; ranks go up to 5. One lottery draws any piece
 * of some animal's next rank and may repeat. The other draws an unowned piece of one given
 * animal's next rank, or returns empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class PuzzleSystem
{
    /// <summary>
    /// 隨機一隻動物 下一階 的一片拼圖 (可重複)
    /// </summary>
    public static string PuzzleLotteryReturn()
    {
        // Only animals below rank 5 are candidates, so the rank drawn below is at most 5.
        List<int> listAnimalID = new List<int>();
        for (int i = 0; i < SingletonTable<AnimalTable, AnimalData>.Instance.ListID.Count; i++)
        {
            if (Singleton<PlayerDataSystem>.Instance.AnimalNowRank(SingletonTable<AnimalTable, AnimalData>.Instance.ListID[i]) < 5)
            {
                listAnimalID.Add(SingletonTable<AnimalTable, AnimalData>.Instance.ListID[i]);
            }
        }

        // 全部動物 都已滿階 : 抽一片 滿階 的拼圖 (必定重複)
        if (listAnimalID.Count <= 0)
        {
            int fullAnimalID = SingletonTable<AnimalTable, AnimalData>.Instance.ListID[Random.Range(0, SingletonTable<AnimalTable, AnimalData>.Instance.ListID.Count)];
            // Unity's integer Random.Range excludes its maximum, so the part runs from 1 to 25
            // here.
            return PuzzleID(fullAnimalID, 5, Random.Range(1, PartCount(5) + 1));
        }

        int animalID = listAnimalID[Random.Range(0, listAnimalID.Count)];
        int rank = Singleton<PlayerDataSystem>.Instance.AnimalNowRank(animalID) + 1;
        return PuzzleID(animalID, rank, Random.Range(1, PartCount(rank) + 1));
    }

    /// <summary>
    /// 該動物 下一階 還沒有的一片拼圖 (沒有時 回傳 string.Empty)
    /// </summary>
    public static string PuzzleLotteryNoReapeatReturn(int animalId)
    {
        int rank = Singleton<PlayerDataSystem>.Instance.AnimalNowRank(animalId) + 1;
        // An animal already at rank 5 gives rank 6 here, so it has no next piece.
        if (rank > 5)
        {
            return string.Empty;
        }

        List<int> listPart = new List<int>();
        for (int part = 1; part <= PartCount(rank); part++)
        {
            if (!Singleton<PlayerDataSystem>.Instance.IsHavePuzzle(PuzzleID(animalId, rank, part)))
            {
                listPart.Add(part);
            }
        }

        // All parts of the next rank are owned.
        if (listPart.Count <= 0)
        {
            return string.Empty;
        }

        return PuzzleID(animalId, rank, listPart[Random.Range(0, listPart.Count)]);
    }

    /// <summary>
    /// 該階 圖片 切成 size x size 片
    /// </summary>
    public static int PartCount(int rank)
    {
        // E.g. PartCount(1) = 4, PartCount(3) = 9, PartCount(5) = 25.
        int size = rank == 1 ? 2 : rank;
        return size * size;
    }

    public static string PuzzleID(int animalId, int rank, int part)
    {
        // E.g. PuzzleID(12, 3, 7) gives "12_3_7".
        return animalId.ToString() + "_" + rank.ToString() + "_" + part.ToString();
    }
}
