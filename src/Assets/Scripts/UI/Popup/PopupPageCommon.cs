/*
 * General message popup with a title, content text, an icon chosen by enum, a button label and an
 * optional callback run when OK is pressed. PopupPageBackEarn uses it to report a failed ad. The
 * shop button and left group are hidden on open and restored on close only when UIPageManager
 * reports no other page open. The tutorial canvas is switched on and off around it while NoobStep
 * is before Finish_WildReleaseBack.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PopupPageCommon : SingletonMono<PopupPageCommon>
{

    [SerializeField] private RectTransform RectTransformThisPage;

    [SerializeField] private Image ImageFade;

    [SerializeField] private Text TextTitle;

    [SerializeField] private Text TextContent;

    [SerializeField] private Image ImageIcon;

    /// <summary>
    /// SpriteIcon is indexed by the integer value of PopupPageCommonIconName, so it needs an entry
    /// at every index used.
    /// </summary>
    [SerializeField] private Sprite[] SpriteIcon;

    [SerializeField] private GameObject GameObjectButtonOK;
    [SerializeField] private GameObject GameObjectButtonShop;

    [SerializeField] private Text TextButtonWords;

    private PopupAfterClickCommon PopupAfterClickCommonEvent;

    public bool IsOpen { get; private set; }

    // Start is called before the first frame update
    void Start()
    {
        AddClick(GameObjectButtonOK, ClickOK);

        RectTransformThisPage.anchoredPosition = Vector2.up * 3000;
    }

    private void AddClick(GameObject gameObjectButton, EventTriggerListener.VoidDelegate voidDelegate)
    {
        EventTriggerListener.Get(gameObjectButton).onClick += voidDelegate;
    }

    public void OpenPage(string title, string content, PopupPageCommonIconName icon, string buttonText = "OK", PopupAfterClickCommon popupAfterClickCommon = null)
    {
        RectTransformThisPage.SetAsLastSibling();

        TextTitle.text = title;

        TextContent.text = content;

        // Each open replaces the stored callback, so calling OpenPage again before OK discards the
        // earlier one.
        PopupAfterClickCommonEvent = popupAfterClickCommon;

        ImageIcon.sprite = SpriteIcon[(int)icon];

        if (!SingletonMono<UIPageManager>.Instance.HavePageOpen())
        {
            GameObjectButtonShop.SetActive(false);
            SingletonMono<GameUIButton>.Instance.HideLeftGroup();
        }

        //-----------教學開頭 在開頭 轉這個關掉
        if (Singleton<PlayerDataSystem>.Instance.NoobStep < NoobStepName.Finish_WildReleaseBack)
        {
            SingletonMono<NoobSystem>.Instance.SwitchCanvas(true);
        }

        // When no label is passed, the button reads "OK".
        TextButtonWords.text = buttonText;

        RunOpenPage();

        IsOpen = true;
    }

    private void RunOpenPage()
    {
        ImageFade.gameObject.SetActive(true);
        ImageFade.DOFade(0.8f, 0.25f);
        RectTransformThisPage.DOAnchorPos(Vector2.zero, 0.25f);
    }

    /// <summary>
    /// PublicClick lets other code dismiss the popup as if OK were pressed, which also runs the
    /// callback.
    /// </summary>
    public void PublicClick()
    {
        ClickOK(null);
    }

    private void ClickOK(GameObject gameObjectClick)
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Button);

        // The callback runs before ClosePage, while IsOpen is still true.
        if(PopupAfterClickCommonEvent != null)
            PopupAfterClickCommonEvent();

        ClosePage();
    }

    private void ClosePage()
    {

        ImageFade.gameObject.SetActive(false);
        ImageFade.color = Color.clear;
        RectTransformThisPage.DOAnchorPos(Vector2.up * 3000, 0.25f);

        if(!SingletonMono<UIPageManager>.Instance.HavePageOpen())
        {
            GameObjectButtonShop.SetActive(true);
            SingletonMono<GameUIButton>.Instance.ShowLeftGroup();
        }

        //-----------教學開頭 在開頭 轉這個關掉
        if (Singleton<PlayerDataSystem>.Instance.NoobStep < NoobStepName.Finish_WildReleaseBack)
        {
            SingletonMono<NoobSystem>.Instance.SwitchCanvas(false);
        }

        IsOpen = false;
    }
}
