/*
 * Rating prompt popup, reached through SingletonMono. Start wires the Yes and No buttons and parks
 * the page 3000 units up. OpenPage fills the localized title and text, raises the page above its
 * siblings, and over 0.25 s fades the backdrop to 0.8 alpha while sliding the page to the origin.
 * Yes opens the store page and sets PlayerPrefsManager.IsRate; No only closes; both play the
 * button sound. While the tutorial is before Finish_WildReleaseBack, opening and closing also
 * switch the NoobSystem canvas on and off.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PopupPageRate : SingletonMono<PopupPageRate>
{

    [SerializeField] private RectTransform RectTransformThisPage;

    [SerializeField] private Image ImageFade;

    [SerializeField] private Text TextTitle;

    [SerializeField] private Text TextContent;

    [SerializeField] private GameObject GameObjectButtonYes;
    [SerializeField] private GameObject GameObjectButtonNo;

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

    public void OpenPage()
    {
        // Drawing last among its siblings puts the popup above the other UI under the same parent.
        RectTransformThisPage.SetAsLastSibling();

        TextTitle.text = SingletonTable<LocalizationTable, LocalizationData>.Instance.LocalizationText(2200004);
        TextContent.text = SingletonTable<LocalizationTable, LocalizationData>.Instance.LocalizationText(2200005);

        //-----------教學開頭 在開頭 轉這個關掉
        if (Singleton<PlayerDataSystem>.Instance.NoobStep < NoobStepName.Finish_WildReleaseBack)
        {
            SingletonMono<NoobSystem>.Instance.SwitchCanvas(true);
        }

        RunOpenPage();

        // IsOpen turns true at once, while the slide-in is still running.
        IsOpen = true;
    }

    private void RunOpenPage()
    {
        ImageFade.gameObject.SetActive(true);
        ImageFade.DOFade(0.8f, 0.25f);
        RectTransformThisPage.DOAnchorPos(Vector2.zero, 0.25f);
    }

    /// <summary>
    /// Lets other code dismiss the popup as a No answer, with null as the clicked object.
    /// </summary>
    public void PublicClick()
    {
        ClickNo(null);
    }

    private void ClickYes(GameObject gameObjectClick)
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Button);

        // IsRate is recorded right after the page is requested, whatever the player then does
        // there.
        Application.OpenURL("market://details?id=com.zootown");
        PlayerPrefsManager.IsRate = true;

        ClosePage();
    }

    private void ClickNo(GameObject gameObjectClick)
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Button);

        ClosePage();
    }

    private void ClosePage()
    {
        ImageFade.gameObject.SetActive(false);
        // The fade image is hidden and reset to clear at once, so the next DOFade starts from
        // transparent.
        ImageFade.color = Color.clear;
        // The page slides out over 0.25 s, but IsOpen below is already false.
        RectTransformThisPage.DOAnchorPos(Vector2.up * 3000, 0.25f);

        //-----------教學開頭 在開頭 轉這個關掉
        if (Singleton<PlayerDataSystem>.Instance.NoobStep < NoobStepName.Finish_WildReleaseBack)
        {
            SingletonMono<NoobSystem>.Instance.SwitchCanvas(false);
        }

        IsOpen = false;
    }
}
