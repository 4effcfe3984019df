/*
 * Runs the quest panel: it shows three quest slots stored in PlayerDataSystem (QuestObject1–3),
 * counts finished quests toward a 10-step big gift, and shows a countdown to RanbowFinishTime.
 * Gameplay code calls the public Add* methods. These go through AddProgress, which advances at
 * most one matching slot and updates both the QuestElement display and the stored Now count.
 * CheckHaveNewQuest, ShowTips and HideTips set the pulsing hint on the quest button. OpenPage and
 * ClosePage swap which shared GameUIButton groups and side buttons are visible, and ClosePage
 * re-runs the hint and daily checks.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class QuestPage : UIPage<QuestPage> {
    [SerializeField]
    Button ButtonGetBigGift;
    [SerializeField]
    Text TextTime;

    [SerializeField]
    Image ImageHaveFinishTips;
    [SerializeField]
    Animator AnimatorButtonQuest;

    [SerializeField]
    GameObject GameObjectButtonShop;
    [SerializeField]
    GameObject GameObjectButtonOption;
    [SerializeField]
    GameObject GameObjectButtonQuest;
    [SerializeField]
    GameObject GameObjectButtonDaily;

    [SerializeField]
    Animator AnimatorButtonBigGift;

    /// <summary>
    /// Entries 0, 1 and 2 mirror QuestObject1, QuestObject2 and QuestObject3. SetQuestData and
    /// AddProgress both rely on that pairing.
    /// </summary>
    [SerializeField]
    QuestElement[] QuestElements = new QuestElement[3];
    /// <summary>
    /// Each finished quest lights one more image. With the counter below 10,
    /// ShowFinishQuestProgress indexes this array by the counter, so it needs at least as many
    /// entries as that count can reach.
    /// </summary>
    [SerializeField]
    Image[] ImagesFinish = new Image[10];

    void Awake() {
        Instance = this;
        // Starts the page 3000 units above its anchor.
        RectTransformPage.anchoredPosition = Vector2.up * 3000;
    }

    /// <summary>
    /// Paints the saved finish progress and the hint state once, then starts the countdown
    /// coroutine, which runs for as long as this component does.
    /// </summary>
    void Start() {
        AddOnClick(GameObjectButtonClose, DoClose);
        AddOnClick(ButtonGetBigGift.gameObject, ClickStartRainbow);
        ShowFinishQuestProgress();
        CheckHaveNewQuest();
        StartCoroutine(RunRainbowTime());
    }

    /// <summary>
    /// Shows the hint when any slot's Now has reached its table Count, when any slot is still
    /// flagged IsNew and its NextQuestTime has arrived, or when 10 or more quests are finished.
    /// Otherwise it hides the hint. The checks are tried in order, but every passing case has the
    /// same effect.
    /// </summary>
    public void CheckHaveNewQuest() {
        if (Singleton<PlayerDataSystem>.Instance.QuestObject1.Now >= SingletonTable<QuestTable, QuestData>.Instance.Count(Singleton<PlayerDataSystem>.Instance.QuestObject1.ID)) {
            StartCoroutine(WaitShow());
        } else if (Singleton<PlayerDataSystem>.Instance.QuestObject2.Now >= SingletonTable<QuestTable, QuestData>.Instance.Count(Singleton<PlayerDataSystem>.Instance.QuestObject2.ID)) {
            StartCoroutine(WaitShow());
        } else if (Singleton<PlayerDataSystem>.Instance.QuestObject3.Now >= SingletonTable<QuestTable, QuestData>.Instance.Count(Singleton<PlayerDataSystem>.Instance.QuestObject3.ID)) {
            StartCoroutine(WaitShow());
        } else if (Singleton<PlayerDataSystem>.Instance.QuestObject1.IsNew && System.DateTime.Compare(UnbiasedTime.Instance.Now(), Singleton<PlayerDataSystem>.Instance.QuestObject1.NextQuestTime) >= 0) {
            StartCoroutine(WaitShow());
        } else if (Singleton<PlayerDataSystem>.Instance.QuestObject2.IsNew && System.DateTime.Compare(UnbiasedTime.Instance.Now(), Singleton<PlayerDataSystem>.Instance.QuestObject2.NextQuestTime) >= 0) {
            StartCoroutine(WaitShow());
        } else if (Singleton<PlayerDataSystem>.Instance.QuestObject3.IsNew && System.DateTime.Compare(UnbiasedTime.Instance.Now(), Singleton<PlayerDataSystem>.Instance.QuestObject3.NextQuestTime) >= 0) {
            StartCoroutine(WaitShow());
        } else if (Singleton<PlayerDataSystem>.Instance.QuestFinishTimes >= 10) {
            StartCoroutine(WaitShow());
        } else {
            StartCoroutine(WaitHide());
        }
    }

    /// <summary>
    /// Both the show and hide paths apply their change 0.1 s after the call. Each call starts its
    /// own coroutine.
    /// </summary>
    IEnumerator WaitShow() {
        yield return new WaitForSeconds(0.1f);
        ShowTips();
    }

    IEnumerator WaitHide() {
        yield return new WaitForSeconds(0.1f);
        HideTips();
    }

    public void ShowTips() {
        AnimatorButtonQuest.Play("Heartbeat");
        ImageHaveFinishTips.color = Color.white;
    }

    public void HideTips() {
        AnimatorButtonQuest.Play("Idle");
        ImageHaveFinishTips.color = Color.clear;
    }

    /// <summary>
    /// Each frame, if the rainbow end time is now or later, it shows the remaining time as whole
    /// seconds. For example, 2 h 30 min 15.7 s left gives 9015 after the int cast truncates, and
    /// that is passed to GameStringSystem.TimeString. Once the time has passed, the text is
    /// emptied.
    /// </summary>
    IEnumerator RunRainbowTime() {
        int seconds = 0;
        while (true) {
            if (System.DateTime.Compare(Singleton<PlayerDataSystem>.Instance.RanbowFinishTime, UnbiasedTime.Instance.Now()) >= 0) {
                seconds = (int)new System.TimeSpan(Singleton<PlayerDataSystem>.Instance.RanbowFinishTime.Ticks - UnbiasedTime.Instance.Now().Ticks).TotalSeconds;
                TextTime.text = GameStringSystem.TimeString(seconds);
            } else {
                TextTime.text = string.Empty;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Clears IsNew only on slots whose NextQuestTime has arrived. Because OpenPage calls this,
    /// opening the page stops CheckHaveNewQuest from counting those slots as new.
    /// </summary>
    private void SetNotNew() {
        if (System.DateTime.Compare(UnbiasedTime.Instance.Now(), Singleton<PlayerDataSystem>.Instance.QuestObject1.NextQuestTime) >= 0) {
            Singleton<PlayerDataSystem>.Instance.QuestObject1.IsNew = false;
        }
        if (System.DateTime.Compare(UnbiasedTime.Instance.Now(), Singleton<PlayerDataSystem>.Instance.QuestObject2.NextQuestTime) >= 0) {
            Singleton<PlayerDataSystem>.Instance.QuestObject2.IsNew = false;
        }
        if (System.DateTime.Compare(UnbiasedTime.Instance.Now(), Singleton<PlayerDataSystem>.Instance.QuestObject3.NextQuestTime) >= 0) {
            Singleton<PlayerDataSystem>.Instance.QuestObject3.IsNew = false;
        }
    }

    /// <summary>
    /// Hides the shared left and level groups and the shop, quest and daily buttons while the page
    /// is up. It refreshes the slot data before clearing the new flags.
    /// </summary>
    public override void OpenPage() {
        SingletonMono<GameUIButton>.Instance.HideLeftGroup();
        SingletonMono<GameUIButton>.Instance.HideLevelGroup();
        SingletonMono<GameUIButton>.Instance.ShowButtonOption();
        SetQuestData();
        SetNotNew();
        GameObjectButtonShop.SetActive(false);
        GameObjectButtonQuest.SetActive(false);
        GameObjectButtonDaily.SetActive(false);

        base.OpenPage();
    }

    /// <summary>
    /// Restores the buttons that OpenPage hid, then re-evaluates the quest hint and the daily
    /// page's CheckCanGet before the base close.
    /// </summary>
    public override void ClosePage() {
        SingletonMono<GameUIButton>.Instance.ShowLeftGroup();
        SingletonMono<GameUIButton>.Instance.ShowLevelGroup();
        SingletonMono<GameUIButton>.Instance.HideButtonOption();
        GameObjectButtonShop.SetActive(true);
        GameObjectButtonQuest.SetActive(true);
        GameObjectButtonDaily.SetActive(true);

        CheckHaveNewQuest();
        UIPage<DailyPage>.Instance.CheckCanGet();

        base.ClosePage();
    }

    /// <summary>
    /// Does nothing below 10 finished quests. Otherwise it sets the rainbow end to 12 hours from
    /// now, replacing any remaining time rather than adding to it, and resets the counter and dots.
    /// </summary>
    void ClickStartRainbow(GameObject gameObjectClick) {
        if (Singleton<PlayerDataSystem>.Instance.QuestFinishTimes < 10) {
            return;
        }

        Singleton<PlayerDataSystem>.Instance.RanbowFinishTime = UnbiasedTime.Instance.Now().AddHours(12);

        CleanFinishQuestProgress();
    }

    /// <summary>
    /// Pushes each stored quest and its current Now into the matching element, then has every
    /// element redraw.
    /// </summary>
    void SetQuestData() {
        QuestElements[0].SetData(Singleton<PlayerDataSystem>.Instance.QuestObject1, Singleton<PlayerDataSystem>.Instance.QuestObject1.Now);
        QuestElements[1].SetData(Singleton<PlayerDataSystem>.Instance.QuestObject2, Singleton<PlayerDataSystem>.Instance.QuestObject2.Now);
        QuestElements[2].SetData(Singleton<PlayerDataSystem>.Instance.QuestObject3, Singleton<PlayerDataSystem>.Instance.QuestObject3.Now);
        for (int a = 0; a < QuestElements.Length; a++) {
            QuestElements[a].ReShowElement();
        }
    }

    /// <summary>
    /// The index is 1-based (1–3). Any other value changes no quest but still refreshes the
    /// display.
    /// </summary>
    public void SetNewQuest(int index) {
        switch (index) {
            case 1:
                Singleton<PlayerDataSystem>.Instance.QuestObject1.SetNextQuest();
                break;
            case 2:
                Singleton<PlayerDataSystem>.Instance.QuestObject2.SetNextQuest();
                break;
            case 3:
                Singleton<PlayerDataSystem>.Instance.QuestObject3.SetNextQuest();
                break;
        }
        SetQuestData();
    }

    public void AddFinishQuest() {
        Singleton<PlayerDataSystem>.Instance.QuestFinishTimes++;
        ShowFinishQuestProgress();
    }

    /// <summary>
    /// Below 10, it lights the first N dots. For example, a counter of 4 colours entries 0 to 3 and
    /// leaves the rest as they are. The gift button stays disabled on "Idle". At 10 or more, every
    /// dot is lit, the button is enabled and "Tween" plays. The else-if test is always true when
    /// reached.
    /// </summary>
    void ShowFinishQuestProgress() {
        if (Singleton<PlayerDataSystem>.Instance.QuestFinishTimes < 10) {
            for (int a = 0; a < Singleton<PlayerDataSystem>.Instance.QuestFinishTimes; a++) {
                ImagesFinish[a].color = Color.yellow;
            }
            ButtonGetBigGift.interactable = false;
            AnimatorButtonBigGift.Play("Idle");
        } else if (Singleton<PlayerDataSystem>.Instance.QuestFinishTimes >= 10) {
            for (int a = 0; a < ImagesFinish.Length; a++) {
                ImagesFinish[a].color = Color.yellow;
            }
            ButtonGetBigGift.interactable = true;
            AnimatorButtonBigGift.Play("Tween");
        }
    }

    /// <summary>
    /// Resets the saved counter to 0 and blanks every dot, returning the gift button to its
    /// disabled idle state.
    /// </summary>
    void CleanFinishQuestProgress() {
        Singleton<PlayerDataSystem>.Instance.QuestFinishTimes = 0;
        for (int a = 0; a < ImagesFinish.Length; a++) {
            ImagesFinish[a].color = Color.clear;
        }
        ButtonGetBigGift.interactable = false;
        AnimatorButtonBigGift.Play("Idle");
    }

    /// <summary>
    /// 放生
    /// </summary>
    public void AddWildRelease() {
        AddProgress((byte)QuestType.Release);
    }

    /// <summary>
    /// 解鎖
    /// </summary>
    public void AddUnlockPlace() {
        AddProgress((byte)QuestType.Unlock_Place);
    }

    /// <summary>
    /// 該動物 數量
    /// </summary>
    /// <param name="id"></param>
    public void AddAnimalCount(int id) {
        // Counts only if at least one slot is an Animal_Count quest for this animal id.
        // AddProgress then picks the first eligible Animal_Count slot by type alone, not by animal
        // id.
        if (!IsAnimalCountQuest(Singleton<PlayerDataSystem>.Instance.QuestObject1, id) && !IsAnimalCountQuest(Singleton<PlayerDataSystem>.Instance.QuestObject2, id) && !IsAnimalCountQuest(Singleton<PlayerDataSystem>.Instance.QuestObject3, id)) {
            return;
        }
        AddProgress((byte)QuestType.Animal_Count);
    }

    bool IsAnimalCountQuest(QuestObject questObject, int id) {
        return questObject.AnimalID == id && SingletonTable<QuestTable, QuestData>.Instance.Type(questObject.ID) == (byte)QuestType.Animal_Count;
    }

    /// <summary>
    /// 樹數量
    /// </summary>
    public void AddTreeCount() {
        AddProgress((byte)QuestType.Use_Tree);
    }

    /// <summary>
    /// 葉數量
    /// </summary>
    public void AddLeafCount() {
        AddProgress((byte)QuestType.Use_Leaf);
    }

    /// <summary>
    /// 獲得 宣傳 傳單
    /// </summary>
    public void AddBullhorn() {
        AddProgress((byte)QuestType.Use_Bullhorn);
    }

    /// <summary>
    /// 猴子招募
    /// </summary>
    public void AddMonkey() {
        AddProgress((byte)QuestType.Use_Monkey);
    }

    /// <summary>
    /// 動物雜誌使用
    /// </summary>
    public void AddMagazine() {
        AddProgress((byte)QuestType.Use_Magazine);
    }

    /// <summary>
    /// Advances at most one slot per call, because of the else-if chain. It uses the first slot
    /// whose table type equals the given type and whose NextQuestTime is strictly before now. Slots
    /// 1 and 2 must also be below their Count.
    /// </summary>
    void AddProgress(byte type) {
        // 教學 完成
        if (type != (byte)QuestType.Release && Singleton<PlayerDataSystem>.Instance.NoobStep < NoobStepName.Add_5_Elephant) {
            return;
        }   
        if (SingletonTable<QuestTable, QuestData>.Instance.Type(Singleton<PlayerDataSystem>.Instance.QuestObject1.ID) == type && System.DateTime.Compare(Singleton<PlayerDataSystem>.Instance.QuestObject1.NextQuestTime, UnbiasedTime.Instance.Now()) < 0 && Singleton<PlayerDataSystem>.Instance.QuestObject1.Now < SingletonTable<QuestTable, QuestData>.Instance.Count(Singleton<PlayerDataSystem>.Instance.QuestObject1.ID)) {
            // The element's own progress display is advanced before the stored Now is incremented.
            QuestElements[0].AddProgress();
            if (Singleton<PlayerDataSystem>.Instance.QuestObject1.Now < SingletonTable<QuestTable, QuestData>.Instance.Count(Singleton<PlayerDataSystem>.Instance.QuestObject1.ID)) {
                Singleton<PlayerDataSystem>.Instance.QuestObject1.Now++;
                // The finish sound plays only on the step that lands exactly on Count. For
                // example, with Count 5, moving Now from 4 to 5 plays it. The hint is then shown
                // whenever Now is at or above Count.
                if (Singleton<PlayerDataSystem>.Instance.QuestObject1.Now == SingletonTable<QuestTable, QuestData>.Instance.Count(Singleton<PlayerDataSystem>.Instance.QuestObject1.ID)) {
                    SingletonMono<MusicManager>.Instance.PlaySound(SoundName.QuestFinish);
                }
            }
            if (Singleton<PlayerDataSystem>.Instance.QuestObject1.Now >= SingletonTable<QuestTable, QuestData>.Instance.Count(Singleton<PlayerDataSystem>.Instance.QuestObject1.ID)) {
                ShowTips();
            }
        } else if (SingletonTable<QuestTable, QuestData>.Instance.Type(Singleton<PlayerDataSystem>.Instance.QuestObject2.ID) == type && System.DateTime.Compare(Singleton<PlayerDataSystem>.Instance.QuestObject2.NextQuestTime, UnbiasedTime.Instance.Now()) < 0 && Singleton<PlayerDataSystem>.Instance.QuestObject2.Now < SingletonTable<QuestTable, QuestData>.Instance.Count(Singleton<PlayerDataSystem>.Instance.QuestObject2.ID)) {
            QuestElements[1].AddProgress();
            if (Singleton<PlayerDataSystem>.Instance.QuestObject2.Now < SingletonTable<QuestTable, QuestData>.Instance.Count(Singleton<PlayerDataSystem>.Instance.QuestObject2.ID)) {
                Singleton<PlayerDataSystem>.Instance.QuestObject2.Now++;
                if (Singleton<PlayerDataSystem>.Instance.QuestObject2.Now == SingletonTable<QuestTable, QuestData>.Instance.Count(Singleton<PlayerDataSystem>.Instance.QuestObject2.ID)) {
                    SingletonMono<MusicManager>.Instance.PlaySound(SoundName.QuestFinish);
                }
            }
            if (Singleton<PlayerDataSystem>.Instance.QuestObject2.Now >= SingletonTable<QuestTable, QuestData>.Instance.Count(Singleton<PlayerDataSystem>.Instance.QuestObject2.ID)) {
                ShowTips();
            }
        } else if (SingletonTable<QuestTable, QuestData>.Instance.Type(Singleton<PlayerDataSystem>.Instance.QuestObject3.ID) == type && System.DateTime.Compare(Singleton<PlayerDataSystem>.Instance.QuestObject3.NextQuestTime, UnbiasedTime.Instance.Now()) < 0) {
            QuestElements[2].AddProgress();
            if (Singleton<PlayerDataSystem>.Instance.QuestObject3.Now < SingletonTable<QuestTable, QuestData>.Instance.Count(Singleton<PlayerDataSystem>.Instance.QuestObject3.ID)) {
                Singleton<PlayerDataSystem>.Instance.QuestObject3.Now++;
                if (Singleton<PlayerDataSystem>.Instance.QuestObject3.Now == SingletonTable<QuestTable, QuestData>.Instance.Count(Singleton<PlayerDataSystem>.Instance.QuestObject3.ID)) {
                    SingletonMono<MusicManager>.Instance.PlaySound(SoundName.QuestFinish);
                }
            }
            if (Singleton<PlayerDataSystem>.Instance.QuestObject3.Now >= SingletonTable<QuestTable, QuestData>.Instance.Count(Singleton<PlayerDataSystem>.Instance.QuestObject3.ID)) {
                ShowTips();
            }
        }
    }
}
