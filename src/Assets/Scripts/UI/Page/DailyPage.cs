/*
 * Manages a daily reward screen and the tip on its HUD button. CheckCanGet runs at start and is
 * also called by the album and option pages when they close. It plays a heartbeat animation on the
 * button when today's reward is unclaimed past the tutorial step. Opening the page on an unclaimed
 * day increments OpenDays and marks the day claimed. After half a second it grants the reward
 * whose table ID is 1000000 plus OpenDays, then shows a popup. Each open and close destroys the
 * previous list of daily elements through ListCloneElement, and SetupPage builds one element per
 * daily table ID.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class DailyPage : UIPage<DailyPage> {

    [SerializeField] private GameObject PrefabDailyElement;
    [SerializeField] private RectTransform RectTransformDailyGroup;

    [SerializeField] private GameObject GameObjectButtonShop;
    [SerializeField] private GameObject GameObjectButtonOption;
    [SerializeField] private GameObject GameObjectButtonQuest;
    [SerializeField] private GameObject GameObjectButtonDaily;

    [SerializeField] private Image ImageHaveFinishTips;
    [SerializeField] private Animator AnimatorButtonDaily;

    /// <summary>
    /// Elements built by SetupPage. ClearPage empties this list at both open and close.
    /// </summary>
    private List<GameObject> ListCloneElement = new List<GameObject>();

    void Awake () {
        UIPage<DailyPage>.Instance = this;
        RectTransformPage.anchoredPosition = Vector2.up * 3000f;
    }

    void Start () {
        AddOnClick(GameObjectButtonClose, DoClose);
        CheckCanGet();
    }

    public void CheckCanGet () {
        // Both branches go through a 0.1 second coroutine, so the animator and tip image change
        // shortly after the call rather than immediately. Repeated calls each start their own
        // coroutine.
        if (!Singleton<PlayerDataSystem>.Instance.IsTodayGet && Singleton<PlayerDataSystem>.Instance.NoobStep >= NoobProcess.StartNormalEvent) {
            StartCoroutine(WaitShow());
        } else {
            StartCoroutine(WaitHide());
        }
    }

    private IEnumerator WaitShow () {
        yield return new WaitForSeconds(0.1f);
        ShowTips();
    }

    private IEnumerator WaitHide () {
        yield return new WaitForSeconds(0.1f);
        HideTips();
    }

    private void ShowTips () {
        AnimatorButtonDaily.Play("Heartbeat2");
        ImageHaveFinishTips.color = Color.white;
    }

    private void HideTips () {
        AnimatorButtonDaily.Play("Idle2");
        ImageHaveFinishTips.color = Color.clear;
    }

    public override void OpenPage () {
        // Clears first so that calling OpenPage twice without ClosePage does not leave two copies
        // of the list.
        ClearPage();

        SingletonMono<GameUIButton>.Instance.HideLeftGroup();
        SingletonMono<GameUIButton>.Instance.HideLevelGroup();
        SingletonMono<GameUIButton>.Instance.ShowButtonOption();
        // The quest and daily buttons are hidden here with no tutorial check, and ClosePage shows
        // all of them again with no check either.
        GameObjectButtonShop.SetActive(false);
        GameObjectButtonQuest.SetActive(false);
        GameObjectButtonDaily.SetActive(false);

        // OpenDays is incremented and IsTodayGet set before the delayed grant runs. A second open
        // on the same day therefore skips this block, while DoGet still uses the new day count.
        // For example, OpenDays 4 becomes 5 and DoGet reads reward 1000005.
        if (!Singleton<PlayerDataSystem>.Instance.IsTodayGet) {
            Singleton<PlayerDataSystem>.Instance.OpenDays++;
            StartCoroutine(WaitToShowAward());
            Singleton<PlayerDataSystem>.Instance.IsTodayGet = true;
        }

        SetupPage();

        base.OpenPage();
    }

    public override void ClosePage () {
        SingletonMono<GameUIButton>.Instance.ShowLeftGroup();
        SingletonMono<GameUIButton>.Instance.ShowLevelGroup();
        SingletonMono<GameUIButton>.Instance.HideButtonOption();
        GameObjectButtonShop.SetActive(true);
        GameObjectButtonOption.SetActive(true);
        GameObjectButtonQuest.SetActive(true);
        GameObjectButtonDaily.SetActive(true);

        // HideTips runs directly, without CheckCanGet's delay, so the button stops pulsing as the
        // page closes.
        HideTips();

        UIPage<QuestPage>.Instance.CheckHaveNewQuest();

        ClearPage();

        base.ClosePage();
    }

    private void SetupPage () {
        for (int n = 0; n < SingletonTable<DailyTable, DailyData>.Instance.ListID.Count; n++) {
            CloneDailyElement(SingletonTable<DailyTable, DailyData>.Instance.ListID[n]);
        }
    }

    private void CloneDailyElement (int id) {
        GameObject goClone = Instantiate(PrefabDailyElement);
        goClone.transform.SetParent(RectTransformDailyGroup, false);
        goClone.GetComponent<DailyElement>().SetData(id);
        ListCloneElement.Add(goClone);
    }

    /// <summary>
    /// The null check skips elements already destroyed elsewhere, since a destroyed Unity object
    /// compares equal to null.
    /// </summary>
    private void ClearPage () {
        for (int n = 0; n < ListCloneElement.Count; n++) {
            if (ListCloneElement[n] != null) {
                Destroy(ListCloneElement[n]);
            }
        }
        ListCloneElement.Clear();
    }

    private IEnumerator WaitToShowAward () {
        // The half-second delay means the reward is granted after the page has opened. DoGet reads
        // OpenDays when it runs, not when it was scheduled.
        yield return new WaitForSeconds(0.5f);
        DoGet();
    }

    private void DoGet () {
        // Daily rewards are keyed by day: OpenDays 3 gives table ID 1000003, and Count, GiftType
        // and Name all read that row.
        int id = 1000000 + Singleton<PlayerDataSystem>.Instance.OpenDays;
        if (id == 0) {
            return;
        }

        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.DailyGet);
        int count = SingletonTable<DailyTable, DailyData>.Instance.Count(id);

        // Defaults to the diamond icon. A gift type outside 1 to 8 grants nothing, keeps this icon
        // and leaves the popup text empty.
        PopupPageCommonIconName popupPageCommonIconName = PopupPageCommonIconName.Daimond;
        switch (SingletonTable<DailyTable, DailyData>.Instance.GiftType(id)) {
            case 1: {
                SingletonMono<GameMainSystem>.Instance.Daimond += count;
                popupPageCommonIconName = PopupPageCommonIconName.Daimond;
                break;
            }
            case 2: {
                Singleton<PlayerDataSystem>.Instance.Box += count;
                popupPageCommonIconName = PopupPageCommonIconName.Magazine;
                break;
            }
            case 3: {
                SingletonMono<ZooGroup>.Instance.AnimalEarnSkipTimes(count, false);
                popupPageCommonIconName = PopupPageCommonIconName.Time;
                break;
            }
            case 4: {
                // Multiplies the seed total by count and records the added part: with Seed 50 and
                // count 3, SeedBack becomes 100 and Seed becomes 150. SeedBack must be computed
                // before the multiplication, which would otherwise change its base.
                PlayerPrefsManager.SeedBack = SingletonMono<GameMainSystem>.Instance.Seed * (count - 1);
                SingletonMono<GameMainSystem>.Instance.Seed *= count;
                popupPageCommonIconName = PopupPageCommonIconName.Seed;
                break;
            }
            case 5: {
                // Money is multiplied, not added, so count 2 doubles whatever the player holds and
                // count 1 leaves it unchanged.
                SingletonMono<GameMainSystem>.Instance.Money *= count;
                popupPageCommonIconName = PopupPageCommonIconName.Money;
                break;
            }
            case 6: {
                // EXP is unsigned, so the table count is cast to uint before adding.
                SingletonMono<GameMainSystem>.Instance.EXP += (uint)count;
                popupPageCommonIconName = PopupPageCommonIconName.Exp;
                break;
            }
            case 7: {
                Get3SameNonRepeatPuzzle(count);
                popupPageCommonIconName = PopupPageCommonIconName.MagazineHighClass;
                break;
            }
            case 8: {
                Singleton<PlayerDataSystem>.Instance.AllAwardTimes += count;
                popupPageCommonIconName = PopupPageCommonIconName.AllIcome;
                break;
            }
        }

        string content = string.Empty;
        switch (SingletonTable<DailyTable, DailyData>.Instance.GiftType(id)) {
            case 1:
            case 2:
            case 4:
            case 5:
            case 6:
            case 7:
            case 8: {
                content = string.Format(SingletonTable<LocalizationTable, LocalizationData>.Instance.LocalizationText(SingletonTable<DailyTable, DailyData>.Instance.Name(id)), count.ToString());
                break;
            }
            case 3: {
                // Skip-time counts are shown in whole hours by integer division, so 7200 shows 2
                // and 5400 shows 1.
                int hours = count / 3600;
                content = string.Format(SingletonTable<LocalizationTable, LocalizationData>.Instance.LocalizationText(SingletonTable<DailyTable, DailyData>.Instance.Name(id)), hours.ToString());
                break;
            }
        }

        // The delegate handed to the popup opens a follow-up only for skip-time and seed rewards.
        // It reads the gift type again from the id the closure captured.
        SingletonMono<PopupPageCommon>.Instance.OpenPage(SingletonTable<LocalizationTable, LocalizationData>.Instance.LocalizationText(2000045), content, popupPageCommonIconName,  SingletonTable<LocalizationTable, LocalizationData>.Instance.LocalizationText(1000011), delegate() {
            switch (SingletonTable<DailyTable, DailyData>.Instance.GiftType(id)) {
                case 3: {
                    SingletonMono<PopupPageSkipTime>.Instance.ShowClock();
                    break;
                }
                case 4: {
                    SingletonMono<PopupPageWildReleaseBack>.Instance.OpenPage(false);
                    break;
                }
            }
        });

        // Sets the claim flag again, although OpenPage already did so before scheduling this call.
        Singleton<PlayerDataSystem>.Instance.IsTodayGet = true;
    }

    private void Get3SameNonRepeatPuzzle (int count) {
        // One animal is drawn once, so all count pieces come from the same animal, each drawn
        // through PuzzleLotteryNoReapeatReturn. With an empty animal table, Random.Range(0, 0)
        // returns 0 and the index throws.
        int animalId = SingletonTable<AnimalTable, AnimalData>.Instance.ListID[ Random.Range(0, SingletonTable<AnimalTable, AnimalData>.Instance.ListID.Count) ];
        for (int j = 0; j < count; j++) {
            Singleton<PlayerDataSystem>.Instance.AddPuzzle(PuzzleSystem.PuzzleLotteryNoReapeatReturn(animalId), false);
        }
    }
}
