/*
 * A yes/no popup that slides a page down from offscreen, dims the screen behind it, and reports
 * the player's choice to a one-shot callback. OpenPage stores the callback, hides the shop button
 * and left button group, and tweens the page in. Either button plays a click sound, invokes the
 * stored callback with true or false, and then ClosePage restores the hidden UI. The tutorial step
 * held by PlayerDataSystem decides whether the tutorial canvas is switched and whether the play
 * image is visible.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PopupPageMonkey : SingletonMono<PopupPageMonkey>
{
    [SerializeField]
    private RectTransform RectTransformThisPage;
    [SerializeField]
    private Image ImageFade;
    [SerializeField]
    private GameObject GameObjectButtonNo;
    [SerializeField]
    private GameObject GameObjectButtonYes;
    [SerializeField]
    private GameObject GameObjectButtonShop;
    [SerializeField]
    private Image ImagePlay;

    public bool IsOpen { get; private set; }
    /// <summary>
    /// Replaced on every OpenPage call and may be null, so the click handlers check it before
    /// invoking.
    /// </summary>
    private PopupAfterClickMonkey PopupAfterClickMonkeyEvent;

    private void Start()
    {
        AddClick(GameObjectButtonNo, ClickNo);
        AddClick(GameObjectButtonYes, ClickYes);
        // Parks the page 3000 units above its shown position; RunOpenPage tweens it back to zero.
        RectTransformThisPage.anchoredPosition = Vector2.up * 3000;
    }

    private void AddClick(GameObject gameObjectButton, EventTriggerListener.VoidDelegate voidDelegate)
    {
        EventTriggerListener.Get(gameObjectButton).onClick += voidDelegate;
    }

    public void OpenPage(PopupAfterClickMonkey popupAfterClickMonkey = null)
    {
        PopupAfterClickMonkeyEvent = popupAfterClickMonkey;
        // Moving the page to the last sibling draws it over the other UI under the same parent.
        RectTransformThisPage.SetAsLastSibling();
        GameObjectButtonShop.SetActive(false);
        SingletonMono<GameUIButton>.Instance.HideLeftGroup();
        // Before the Finish_WildReleaseBack step the tutorial canvas is switched on while the
        // popup is open, and ClosePage switches it off under the same test.
        if (Singleton<PlayerDataSystem>.Instance.NoobStep < NoobStepName.Finish_WildReleaseBack)
        {
            SingletonMono<NoobSystem>.Instance.SwitchCanvas(true);
        }
        // Up to and including Do_Wild_Release the play image is made fully transparent, not
        // disabled, so it keeps its layout slot.
        if (Singleton<PlayerDataSystem>.Instance.NoobStep <= NoobStepName.Do_Wild_Release)
        {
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
        // Starts from the clear colour ClosePage leaves behind, so each opening fades from alpha 0
        // to 0.8 over a quarter second.
        ImageFade.DOFade(0.8f, 0.25f);
        RectTransformThisPage.DOAnchorPos(Vector2.zero, 0.25f);
    }

    private void ClickNo(GameObject gameObjectClick)
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Button);
        if (PopupAfterClickMonkeyEvent != null)
        {
            // The callback runs before ClosePage, so ClosePage's tutorial check sees any NoobStep
            // change the callback makes.
            PopupAfterClickMonkeyEvent(false);
        }
        ClosePage();
    }

    private void ClickYes(GameObject gameObjectClick)
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Button);
        if (PopupAfterClickMonkeyEvent != null)
        {
            PopupAfterClickMonkeyEvent(true);
        }
        ClosePage();
    }

    public void PublicClick()
    {
        // Lets other code dismiss the popup, counted as a "no" answer.
        ClickNo(null);
    }

    private void ClosePage()
    {
        ImageFade.gameObject.SetActive(false);
        // The overlay is hidden at once rather than faded out; resetting it to clear gives the
        // next open a fade-in from zero.
        ImageFade.color = Color.clear;
        RectTransformThisPage.DOAnchorPos(Vector2.up * 3000, 0.25f);
        if (Singleton<PlayerDataSystem>.Instance.NoobStep < NoobStepName.Finish_WildReleaseBack)
        {
            SingletonMono<NoobSystem>.Instance.SwitchCanvas(false);
        }
        GameObjectButtonShop.SetActive(true);
        SingletonMono<GameUIButton>.Instance.ShowLeftGroup();
        IsOpen = false;
    }
}
