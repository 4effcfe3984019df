/*
 * A one-button notice popup that slides in over a dimmed screen, shows an earnings figure, and
 * runs an optional parameterless callback when dismissed. OpenPage fills the text, hides the shop
 * button and left button group only if UIPageManager reports no other page open, and tweens the
 * page in. ClickOK (or PublicClick) plays a sound, invokes the callback, then ClosePage undoes
 * those changes. Under the same conditions it also switches the tutorial canvas during the early
 * tutorial steps.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PopupPageMonkeyAfter : SingletonMono<PopupPageMonkeyAfter>
{
    [SerializeField]
    private RectTransform RectTransformThisPage;
    [SerializeField]
    private Image ImageFade;
    [SerializeField]
    private Text TextContent;
    [SerializeField]
    private GameObject GameObjectButtonOK;
    [SerializeField]
    private GameObject GameObjectButtonShop;

    public bool IsOpen { get; private set; }
    private PopupPageMonkeyAfterClick PopupPageMonkeyAfterClickEvent;

    private void Start()
    {
        AddClick(GameObjectButtonOK, ClickOK);
        // Parks the page 3000 units above its shown position until RunOpenPage tweens it to zero.
        RectTransformThisPage.anchoredPosition = Vector2.up * 3000;
    }

    private void AddClick(GameObject gameObjectButton, EventTriggerListener.VoidDelegate voidDelegate)
    {
        EventTriggerListener.Get(gameObjectButton).onClick += voidDelegate;
    }

    public void OpenPage(PopupPageMonkeyAfterClick popupPageMonkeyAfterClick = null)
    {
        PopupPageMonkeyAfterClickEvent = popupPageMonkeyAfterClick;
        RectTransformThisPage.SetAsLastSibling();
        // The shown figure is PlayerPrefsManager.DoubleSpeedEarn, formatted by
        // GameStringSystem.BigNameberString.
        TextContent.text = GameStringSystem.BigNameberString(PlayerPrefsManager.DoubleSpeedEarn);
        // If another page is already open, that page keeps control of the shop button and left
        // group, so they are left as they are.
        if (SingletonMono<UIPageManager>.Instance.HavePageOpen() == false)
        {
            GameObjectButtonShop.SetActive(false);
            SingletonMono<GameUIButton>.Instance.HideLeftGroup();
        }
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
        // Dismisses the popup from code exactly as the OK button does, without a clicked object.
        ClickOK(null);
    }

    private void ClickOK(GameObject gameObjectClick)
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Button);
        if (PopupPageMonkeyAfterClickEvent != null)
        {
            // Runs before ClosePage, so ClosePage's HavePageOpen and NoobStep checks see whatever
            // the callback changed.
            PopupPageMonkeyAfterClickEvent();
        }
        ClosePage();
    }

    private void ClosePage()
    {
        ImageFade.gameObject.SetActive(false);
        // Clearing the overlay means the next RunOpenPage fades it from alpha 0 up to 0.8.
        ImageFade.color = Color.clear;
        RectTransformThisPage.DOAnchorPos(Vector2.up * 3000, 0.25f);
        if (SingletonMono<UIPageManager>.Instance.HavePageOpen() == false)
        {
            GameObjectButtonShop.SetActive(true);
            SingletonMono<GameUIButton>.Instance.ShowLeftGroup();
        }
        if (Singleton<PlayerDataSystem>.Instance.NoobStep < NoobStepName.Finish_WildReleaseBack)
        {
            SingletonMono<NoobSystem>.Instance.SwitchCanvas(false);
        }
        IsOpen = false;
    }
}
