/*
 * Confirm popup for a wild release. OpenPage stores a callback and shows the seeds the release
 * would give, from PlayerDataSystem.WildReleaseSeed. It shows the ads icon while WildReleaseTime
 * is now or later. Yes and No both close the page first and then call the callback with true or
 * false; PublicClick answers No. Opening and closing slide the page and fade the backdrop like the
 * other popups, and switch the NoobSystem canvas while the tutorial is before
 * Finish_WildReleaseBack.
 */
using BigNumber;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PopupPageWildRelease : SingletonMono<PopupPageWildRelease>
{

    [SerializeField] private RectTransform RectTransformThisPage;

    [SerializeField] private Image ImageFade;

    [SerializeField] private Text TextTitle;

    [SerializeField] private Text TextContent;

    [SerializeField] private GameObject GameObjectButtonYes;
    [SerializeField] private GameObject GameObjectButtonNo;

    [SerializeField] private GameObject GameObjectAdsIcon;

    /// <summary>
    /// Kept until the next OpenPage replaces it; it may be null, which the click handlers check.
    /// </summary>
    private PopupAfterClickWildRelease PopupAfterClickWildReleaseEvent;

    public bool IsOpen { get; private set; }

    // Start is called before the first frame update
    void Start()
    {
        AddClick(GameObjectButtonYes, ClickYes);
        AddClick(GameObjectButtonNo, ClickNo);

        RectTransformThisPage.anchoredPosition = Vector2.up * 3000;
    }

    private void AddClick(GameObject gameObjectButton, EventTriggerListener.VoidDelegate voidDelegate)
    {
        EventTriggerListener.Get(gameObjectButton).onClick += voidDelegate;
    }

    public void OpenPage(PopupAfterClickWildRelease popupAfterClickWildRelease)
    {
        RectTransformThisPage.SetAsLastSibling();

        PopupAfterClickWildReleaseEvent = popupAfterClickWildRelease;

        // The same calculation feeds ShopDaimondElement's immediate seed payout, so both show
        // matching amounts.
        StdBigNumber seedBack = Singleton<PlayerDataSystem>.Instance.WildReleaseSeed();

        TextTitle.text = SingletonTable<LocalizationTable, LocalizationData>.Instance.LocalizationText(2200001);
        TextContent.text = string.Format(SingletonTable<LocalizationTable, LocalizationData>.Instance.LocalizationText(2200002), GameStringSystem.BigNameberString(seedBack));

        // 放生 冷卻中 要看廣告 (與 GameUIButton.ShowWildRelease 同判斷)
        GameObjectAdsIcon.SetActive(System.DateTime.Compare(Singleton<PlayerDataSystem>.Instance.WildReleaseTime, UnbiasedTime.Instance.Now()) >= 0);

        //-----------教學開頭 在開頭 轉這個關掉
        if (Singleton<PlayerDataSystem>.Instance.NoobStep < NoobStepName.Finish_WildReleaseBack)
        {
            SingletonMono<NoobSystem>.Instance.SwitchCanvas(true);
        }

        RunOpenPage();

        IsOpen = true;
    }

    private void RunOpenPage()
    {
        ImageFade.gameObject.SetActive(true);
        ImageFade.DOFade(0.8f, 0.25f);
        RectTransformThisPage.DOAnchorPos(Vector2.zero, 0.25f);
    }

    public void PublicClick()
    {
        ClickNo(null);
    }

    private void ClickYes(GameObject gameObjectClick)
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Button);

        // The page closes before the callback runs, so IsOpen is already false and the tutorial
        // canvas already switched off when the callback opens anything next.
        ClosePage();

        if (PopupAfterClickWildReleaseEvent != null)
        {
            PopupAfterClickWildReleaseEvent(true);
        }
    }

    private void ClickNo(GameObject gameObjectClick)
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Button);

        ClosePage();

        // No also goes through the callback, with false, so callers learn of a refusal.
        if (PopupAfterClickWildReleaseEvent != null)
        {
            PopupAfterClickWildReleaseEvent(false);
        }
    }

    private void ClosePage()
    {
        ImageFade.gameObject.SetActive(false);
        ImageFade.color = Color.clear;
        RectTransformThisPage.DOAnchorPos(Vector2.up * 3000, 0.25f);

        //-----------教學開頭 在開頭 轉這個關掉
        if (Singleton<PlayerDataSystem>.Instance.NoobStep < NoobStepName.Finish_WildReleaseBack)
        {
            SingletonMono<NoobSystem>.Instance.SwitchCanvas(false);
        }

        IsOpen = false;
    }
}
