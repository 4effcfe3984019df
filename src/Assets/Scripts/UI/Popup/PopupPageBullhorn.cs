/*
 * Bullhorn prompt popup whose button and content texts switch every frame, depending on whether
 * the mirrored TextBullhotnTime label is empty. OpenPage stores an optional callback, hides the
 * shop button and left group, and shows or hides the play icon according to the tutorial step.
 * ClickYes and ClickNo pass true or false to that callback before closing. While NoobStep is
 * before Finish_WildReleaseBack, the tutorial canvas is switched on in OpenPage and off in
 * ClosePage.
 */
using DG.Tweening;
using Heyzap;
using UnityEngine;
using UnityEngine.UI;

public class PopupPageBullhorn : SingletonMono<PopupPageBullhorn>
{

    [SerializeField] private RectTransform RectTransformThisPage;

    [SerializeField] private Image ImageFade;

    [SerializeField] private Text TextTime;

    [SerializeField] private GameObject GameObjectButtonNo;
    [SerializeField] private GameObject GameObjectButtonYes;

    [SerializeField] private Text TextBullhotnTime;

    [SerializeField] private GameObject GameObjectButtonShop;

    [SerializeField] private Text TextButtonYes;

    [SerializeField] private Text TextButtonContent;

    [SerializeField] private Image ImagePlay;

    /// <summary>
    /// The callback is replaced on every open, and is null when OpenPage is called without one; in
    /// that case the buttons only close the page.
    /// </summary>
    private PopupAfterClickBullhorn PopupAfterClickBullhornEvent;

    public bool IsOpen { get; private set; }

    // Start is called before the first frame update
    void Start()
    {
        AddClick(GameObjectButtonNo, ClickNo);
        AddClick(GameObjectButtonYes, ClickYes);

        RectTransformThisPage.anchoredPosition = Vector2.up * 3000;
    }

    /// <summary>
    /// Update runs every frame while the component is enabled, including while the page is parked
    /// off screen.
    /// </summary>
    private void Update()
    {
        TextTime.text = TextBullhotnTime.text;
        // An empty time picks one pair of localized texts, and any non-empty time picks the other
        // pair.
        if (string.IsNullOrEmpty(TextTime.text))
        {
            TextButtonYes.text = SingletonTable<LocalizationTable, LocalizationData>.Instance.LocalizationText(1000016);
            TextButtonContent.text = SingletonTable<LocalizationTable, LocalizationData>.Instance.LocalizationText(2000008);
        }
        else
        {
            TextButtonYes.text = SingletonTable<LocalizationTable, LocalizationData>.Instance.LocalizationText(1000019);
            TextButtonContent.text = SingletonTable<LocalizationTable, LocalizationData>.Instance.LocalizationText(2000047);
        }
    }

    private void AddClick(GameObject gameObjectButton, EventTriggerListener.VoidDelegate voidDelegate)
    {
        EventTriggerListener.Get(gameObjectButton).onClick += voidDelegate;
    }

    public void OpenPage(PopupAfterClickBullhorn popupAfterClickBullhorn = null)
    {
        RectTransformThisPage.SetAsLastSibling();

        PopupAfterClickBullhornEvent = popupAfterClickBullhorn;

        GameObjectButtonShop.SetActive(false);
        SingletonMono<GameUIButton>.Instance.HideLeftGroup();

        //-----------教學開頭
        if (Singleton<PlayerDataSystem>.Instance.NoobStep < NoobStepName.Finish_WildReleaseBack)
        {
            SingletonMono<NoobSystem>.Instance.SwitchCanvas(true);
        }

        //還沒拿到喇叭時隱藏播放圖示
        if (Singleton<PlayerDataSystem>.Instance.NoobStep <= NoobStepName.Finish_Bullhorn)
        {
            // The play icon is made transparent rather than deactivated. Because the check is <=,
            // it stays hidden at Finish_Bullhorn itself.
            ImagePlay.color = Color.clear;
        }
        else
        {
            ImagePlay.color = Color.white;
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

    private void ClickNo(GameObject gameObjectClick)
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Button);

        if (PopupAfterClickBullhornEvent != null)
        {
            // The callback runs before ClosePage, so IsOpen is still true while it executes.
            PopupAfterClickBullhornEvent(false);
        }
        ClosePage();
    }

    private void ClickYes(GameObject gameObjectClick)
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Button);

        if (PopupAfterClickBullhornEvent != null)
        {
            PopupAfterClickBullhornEvent(true);
        }
        // Only at exactly Finish_Bullhorn does Yes also call NoobSystem.CheckClosePage, and it
        // does so after the callback.
        if(Singleton<PlayerDataSystem>.Instance.NoobStep == NoobStepName.Finish_Bullhorn)
        {
            SingletonMono<NoobSystem>.Instance.CheckClosePage();
        }

        ClosePage();
    }

    /// <summary>
    /// PublicClick behaves like No, so a stored callback receives false.
    /// </summary>
    public void PublicClick()
    {
        ClickNo(null);
    }

    private void ClosePage()
    {

        ImageFade.gameObject.SetActive(false);
        ImageFade.color = Color.clear;
        RectTransformThisPage.DOAnchorPos(Vector2.up * 3000, 0.25f);

        // Closing restores the shop button and left group without checking whether another page is
        // open.
        GameObjectButtonShop.SetActive(true);
        SingletonMono<GameUIButton>.Instance.ShowLeftGroup();

        //-----------教學開頭 在這個喇叭open時開  這裡關
        if (Singleton<PlayerDataSystem>.Instance.NoobStep < NoobStepName.Finish_WildReleaseBack)
        {
            SingletonMono<NoobSystem>.Instance.SwitchCanvas(false);
        }

        IsOpen = false;
    }
}
