/*
 * A yes/no confirmation popup. OpenPage fills in the title, text, icon and yes-button label,
 * stores a callback, brings the page to the front and slides it in over a fading backdrop. Either
 * button plays the button sound, hides the page and then calls the stored callback with true for
 * yes or false for no. IsOpen tracks visibility so UIPageManager can query and close it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PopupPageYesNo : SingletonMono<PopupPageYesNo>
{

    [SerializeField] private RectTransform RectTransformThisPage;

    [SerializeField] private Image ImageFade;

    [SerializeField] private Text TextTitle;

    [SerializeField] private Text TextContent;

    [SerializeField] private Image ImageIcon;

    /// <summary>
    /// OpenPage indexes this array by the icon's int value, so it needs an entry for every icon
    /// value passed.
    /// </summary>
    [SerializeField] private Sprite[] SpriteIcon = new Sprite[1];

    [SerializeField] private GameObject GameObjectButtonYes;
    [SerializeField] private GameObject GameObjectButtonNo;

    [SerializeField] private Text TextButtonYes;

    /// <summary>
    /// Set by OpenPage and called after each click; when null, a click only closes the page.
    /// </summary>
    private PopupAfterClickYesNo PopupAfterClickYesNoEvent;

    public bool IsOpen { get; private set; }

    // Start is called before the first frame update
    void Start()
    {
        AddClick(GameObjectButtonYes, ClickYes);
        AddClick(GameObjectButtonNo, ClickNo);

        // The page is parked 3000 units above its anchor, off screen; opening and closing tween
        // between zero and this point.
        RectTransformThisPage.anchoredPosition = Vector2.up * 3000;
    }

    private void AddClick(GameObject gameObjectButton, EventTriggerListener.VoidDelegate voidDelegate)
    {
        EventTriggerListener.Get(gameObjectButton).onClick += voidDelegate;
    }

    public void OpenPage(string title, string content, PopupPageYesNoIconName icon, PopupAfterClickYesNo popupAfterClickYesNo, string buttonText)
    {
        // Moving it to the last sibling draws it above the other UI under the same parent.
        RectTransformThisPage.SetAsLastSibling();

        TextTitle.text = title;

        TextContent.text = content;

        ImageIcon.sprite = SpriteIcon[(int)icon];

        PopupAfterClickYesNoEvent = popupAfterClickYesNo;

        TextButtonYes.text = buttonText;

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
        // Acts exactly as a No click; null is passed because the click handlers never read their
        // argument.
        ClickNo(null);
    }

    private void ClickYes(GameObject gameObjectClick)
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Button);

        // The page is closed first, so IsOpen is already false while the callback runs.
        ClosePage();

        if (PopupAfterClickYesNoEvent != null)
        {
            PopupAfterClickYesNoEvent(true);
        }
    }

    private void ClickNo(GameObject gameObjectClick)
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Button);

        ClosePage();

        if (PopupAfterClickYesNoEvent != null)
        {
            PopupAfterClickYesNoEvent(false);
        }
    }

    private void ClosePage()
    {
        // The backdrop vanishes at once while the page takes 0.25 s to slide out.
        ImageFade.gameObject.SetActive(false);
        // Resetting alpha to 0 lets the next RunOpenPage fade from 0 up to 0.8; Color.clear also
        // turns the backdrop's RGB to black.
        ImageFade.color = Color.clear;
        RectTransformThisPage.DOAnchorPos(Vector2.up * 3000, 0.25f);

        IsOpen = false;
    }
}
