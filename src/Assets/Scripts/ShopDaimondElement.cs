/*
 * One diamond-shop item. SetData loads its cost, texts and icon prefab from ShopDaimondTable by
 * ID. Update enables Buy only while Daimond covers the cost. DoBuy takes the diamonds and runs the
 * effect picked by the row's FeatureType: a 1, 4 or 12 hour time skip, an immediate seed payout,
 * two more AllAwardTimes, one random puzzle piece, or three pieces of one animal. Each purchase is
 * reported to AnalyticsManager under a feature name.
 */
using BigNumber;
using UnityEngine;
using UnityEngine.UI;

public class ShopDaimondElement : MonoBehaviour
{
    [SerializeField]
    private Text TextName;

    [SerializeField]
    private Text TextContent;

    [SerializeField]
    private RectTransform RectTransformIconParent;

    [SerializeField]
    private Text TextCost;

    [SerializeField]
    private Button ButtonBuy;

    /// <summary>
    /// Stays 0 until SetData; DoBuy ignores clicks while it is 0.
    /// </summary>
    private int ID;

    /// <summary>
    /// Null until SetData, so Update leaves the button alone before then.
    /// </summary>
    private StdBigNumber StdBigNumberCost;

    private GameObject GameObjectIcon;

    private void Update()
    {
        if (StdBigNumberCost != null)
        {
            // A balance equal to the cost still enables the button.
            if (StdBigNumberCost > SingletonMono<GameMainSystem>.Instance.Daimond)
            {
                ButtonBuy.interactable = false;
            }
            else
            {
                ButtonBuy.interactable = true;
            }
        }
    }

    public void SetData(int id)
    {
        ID = id;
        StdBigNumberCost = new StdBigNumber(SingletonTable<ShopDaimondTable, ShopDaimondData>.Instance.BaseCostDaimond(ID));
        TextCost.text = GameStringSystem.BigNameberString(StdBigNumberCost);
        TextName.text = SingletonTable<LocalizationTable, LocalizationData>.Instance.LocalizationText(SingletonTable<ShopDaimondTable, ShopDaimondData>.Instance.Name(ID));
        TextContent.text = SingletonTable<LocalizationTable, LocalizationData>.Instance.LocalizationText(SingletonTable<ShopDaimondTable, ShopDaimondData>.Instance.Info(ID));
        SetIcon();
    }

    private void SetIcon()
    {
        // The previous icon is destroyed first, so calling SetData again does not stack icons.
        if (GameObjectIcon != null)
        {
            Destroy(GameObjectIcon);
        }
        GameObjectIcon = Instantiate(AssetBundleManager.ShopIconPrefab(SingletonTable<ShopDaimondTable, ShopDaimondData>.Instance.Icon(ID)));
        // Passing false keeps the prefab's local layout instead of its world position.
        GameObjectIcon.transform.SetParent(RectTransformIconParent, false);
    }

    public void DoBuy()
    {
        if (ID == 0)
        {
            return;
        }
        if (SingletonMono<GameMainSystem>.Instance.Daimond < StdBigNumberCost)
        {
            return;
        }

        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Button);
        // The diamonds are taken before the switch, so a FeatureType outside 1 to 7 takes them
        // with no effect.
        SingletonMono<GameMainSystem>.Instance.Daimond -= StdBigNumberCost;

        switch (SingletonTable<ShopDaimondTable, ShopDaimondData>.Instance.FeatureType(ID))
        {
            case 1:
                AnalyticsManager.SendDaimondCost("TimeSkip1H");
                TimeSkipDo(1);
                break;
            case 2:
                AnalyticsManager.SendDaimondCost("TimeSkip4H");
                TimeSkipDo(4);
                break;
            case 3:
                AnalyticsManager.SendDaimondCost("TimeSkip12H");
                TimeSkipDo(12);
                break;
            case 4:
                AnalyticsManager.SendDaimondCost("SeedNow");
                SeedNowDo();
                break;
            case 5:
                AnalyticsManager.SendDaimondCost("AllIncome");
                Singleton<PlayerDataSystem>.Instance.AllAwardTimes += 2;
                SingletonMono<PopupPageAllIncome>.Instance.OpenPage();
                break;
            case 6:
                AnalyticsManager.SendDaimondCost("Magazine");
                Singleton<PlayerDataSystem>.Instance.AddPuzzle(PuzzleSystem.PuzzleLotteryReturn(), true);
                UIPage<QuestPage>.Instance.AddMagazine();
                break;
            case 7:
                AnalyticsManager.SendDaimondCost("MagazineHighClass");
                MagazineHighClassDo();
                UIPage<QuestPage>.Instance.AddMagazine();
                break;
        }
    }

    private void TimeSkipDo(int hours)
    {
        // Hours become seconds, e.g. 4 gives 14400.
        SingletonMono<ZooGroup>.Instance.AnimalEarnSkipTimes(hours * 3600f);
        // The tutorial check runs only when a NoobSystem is found in the scene.
        if (SingletonMono<NoobSystem>.Instance != null)
        {
            SingletonMono<NoobSystem>.Instance.CheckBuyTimeSkip();
        }
    }

    /// <summary>
    /// 現在 放生 可得的種子 (與 GameMainSystem.WildReleaseValueSet 同算法)
    /// </summary>
    private void SeedNowDo()
    {
        StdBigNumber seedBack = Singleton<PlayerDataSystem>.Instance.WildReleaseSeed();
        // SeedBack is also what PopupPageWildReleaseBack shows as the seeds received.
        PlayerPrefsManager.SeedBack = seedBack;
        SingletonMono<GameMainSystem>.Instance.Seed += seedBack;
        SingletonMono<PopupPageGetSeedNow>.Instance.ShowGetSeed();
    }

    /// <summary>
    /// 同一隻動物 三片 (與 DailyPage.Get3SameNonRepeatPuzzle 同選法)
    /// </summary>
    private void MagazineHighClassDo()
    {
        // One animal is picked for all three draws; each draw happens after the previous piece was
        // passed to AddPuzzle.
        int animalID = SingletonTable<AnimalTable, AnimalData>.Instance.ListID[Random.Range(0, SingletonTable<AnimalTable, AnimalData>.Instance.ListID.Count)];
        string[] puzzleIDs = new string[3];
        bool[] isRepeats = new bool[3];
        for (int i = 0; i < 3; i++)
        {
            puzzleIDs[i] = PuzzleSystem.PuzzleLotteryNoReapeatReturn(animalID);
            // 該動物 已滿階 : 換成 一般抽法
            if (string.IsNullOrEmpty(puzzleIDs[i]))
            {
                // Empty means the animal has no unowned next-rank piece (rank 5, or all owned), so
                // that draw may come from any animal and may repeat.
                puzzleIDs[i] = PuzzleSystem.PuzzleLotteryReturn();
            }
            // AddPuzzle's return is kept as the repeat flag that PopupPagePuzzleMulti receives
            // with each piece.
            isRepeats[i] = Singleton<PlayerDataSystem>.Instance.AddPuzzle(puzzleIDs[i], false);
        }
        SingletonMono<PopupPagePuzzleMulti>.Instance.ShowGetPuzzle(puzzleIDs, isRepeats);
    }
}
