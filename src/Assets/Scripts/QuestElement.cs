/*
 * Shows one quest slot. Normally it shows the quest text, progress bar and rewards; while
 * QuestObject.NextQuestTime is later than UnbiasedTime's now, it shows only a countdown. Update
 * does nothing until SetData has supplied a QuestObject; after that it ticks the countdown each
 * frame and redraws when waiting starts or ends. Now is the slot's displayed progress, kept apart
 * from QuestObject.Now and raised by AddProgress. Collecting adds EXP and Daimond and passes the
 * slot's Index to QuestPage.SetNewQuest.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestElement : MonoBehaviour
{
    [SerializeField]
    private Text TextContent;

    [SerializeField]
    private Text TextProgress;

    [SerializeField]
    private Slider SliderProgress;

    [SerializeField]
    private Text TextExp;

    [SerializeField]
    private Text TextDaimond;

    [SerializeField]
    private Text TextTime;

    [SerializeField]
    private GameObject GameObjectButtonGet;

    private QuestObject QuestObject;

    /// <summary>
    /// Displayed progress, capped at the quest's target count by AddProgress.
    /// </summary>
    private int Now;

    private void Start()
    {
        EventTriggerListener.Get(GameObjectButtonGet).onClick += ClickGet;
    }

    private void Update()
    {
        if (QuestObject == null)
        {
            return;
        }

        bool isWait = IsWaitNextQuest();
        if (isWait)
        {
            TextTime.text = GameStringSystem.TimeString(WaitSeconds());
        }

        // 等待時間到 換回任務內容
        if (isWait != TextTime.gameObject.activeSelf)
        {
            ReShowElement();
        }
    }

    public void SetData(QuestObject questObject, int now)
    {
        QuestObject = questObject;
        Now = now;
    }

    public void ReShowElement()
    {
        // 等待下一個任務 時 只顯示倒數
        bool isWait = IsWaitNextQuest();
        TextContent.gameObject.SetActive(!isWait);
        TextProgress.gameObject.SetActive(!isWait);
        SliderProgress.gameObject.SetActive(!isWait);
        TextExp.gameObject.SetActive(!isWait);
        TextDaimond.gameObject.SetActive(!isWait);
        TextTime.gameObject.SetActive(isWait);
        if (isWait)
        {
            GameObjectButtonGet.SetActive(false);
            TextTime.text = GameStringSystem.TimeString(WaitSeconds());
            return;
        }

        int count = SingletonTable<QuestTable, QuestData>.Instance.Count(QuestObject.ID);
        string animalName = SingletonTable<LocalizationTable, LocalizationData>.Instance.LocalizationText(SingletonTable<AnimalTable, AnimalData>.Instance.Name(QuestObject.AnimalID));
        // The localized content is a format string: {0} receives the target count and {1} the
        // animal's localized name.
        TextContent.text = string.Format(SingletonTable<LocalizationTable, LocalizationData>.Instance.LocalizationText(SingletonTable<QuestTable, QuestData>.Instance.Content(QuestObject.ID)), count.ToString(), animalName);

        TextProgress.text = Now.ToString() + "/" + count.ToString();
        SliderProgress.maxValue = count;
        SliderProgress.value = Now;

        TextExp.text = SingletonTable<QuestTable, QuestData>.Instance.Exp(QuestObject.ID).ToString();
        TextDaimond.text = SingletonTable<QuestTable, QuestData>.Instance.Daimond(QuestObject.ID).ToString();

        // The Get button appears only once the displayed progress reaches the target, e.g. 5/5.
        GameObjectButtonGet.SetActive(Now >= count);
    }

    /// <summary>
    /// QuestPage 在 QuestObject.Now 增加之前 呼叫
    /// </summary>
    public void AddProgress()
    {
        // 任務頁 還沒開過
        if (QuestObject == null)
        {
            return;
        }

        // With a target of 5, Now stays at 5 on further calls; the slot is redrawn either way.
        if (Now < SingletonTable<QuestTable, QuestData>.Instance.Count(QuestObject.ID))
        {
            Now++;
        }
        ReShowElement();
    }

    private void ClickGet(GameObject gameObjectClick)
    {
        if (IsWaitNextQuest())
        {
            return;
        }
        // Checks the quest's own progress, not the displayed Now, so the reward follows
        // QuestObject.Now.
        if (QuestObject.Now < SingletonTable<QuestTable, QuestData>.Instance.Count(QuestObject.ID))
        {
            return;
        }

        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Get);

        // EXP is unsigned, so the table's value is cast before adding.
        SingletonMono<GameMainSystem>.Instance.EXP += (uint)SingletonTable<QuestTable, QuestData>.Instance.Exp(QuestObject.ID);
        SingletonMono<GameMainSystem>.Instance.Daimond += SingletonTable<QuestTable, QuestData>.Instance.Daimond(QuestObject.ID);

        UIPage<QuestPage>.Instance.AddFinishQuest();
        UIPage<QuestPage>.Instance.SetNewQuest(QuestObject.Index);
    }

    private bool IsWaitNextQuest()
    {
        // Strictly later: a NextQuestTime equal to now already counts as finished.
        return System.DateTime.Compare(QuestObject.NextQuestTime, UnbiasedTime.Instance.Now()) > 0;
    }

    private int WaitSeconds()
    {
        // Truncates to whole seconds, e.g. 90.7 s left shows as 90.
        return (int)new System.TimeSpan(QuestObject.NextQuestTime.Ticks - UnbiasedTime.Instance.Now().Ticks).TotalSeconds;
    }
}
