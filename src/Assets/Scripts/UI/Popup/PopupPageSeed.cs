/*
 * Seed info popup: it shows the current Seed total and the income percent each seed adds, then
 * closes on OK. Start parks it 3000 units up. Opening raises it above its siblings and over 0.25 s
 * fades the backdrop to 0.8 while sliding the page to the origin; closing clears the fade at once
 * and slides the page back up.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PopupPageSeed : SingletonMono<PopupPageSeed>
{

    [SerializeField] private RectTransform RectTransformThisPage;

    [SerializeField] private Image ImageFade;

    [SerializeField] private Text TextContent;

    [SerializeField] private GameObject GameObjectButtonOK;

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

    public void OpenPage()
    {
        RectTransformThisPage.SetAsLastSibling();

        // 每顆種子 增加的收益 % (與 AnimalObject.NowEarn 同算法)
        int seedPer = 2 + Singleton<PlayerDataSystem>.Instance.StaticSeedPer;
        // The localized text takes {0}, the formatted seed total, and {1}, the percent.
        TextContent.text = string.Format(SingletonTable<LocalizationTable, LocalizationData>.Instance.LocalizationText(2200007), GameStringSystem.BigNameberString(SingletonMono<GameMainSystem>.Instance.Seed), seedPer.ToString());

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
    /// Lets other code close the popup exactly as the OK button does.
    /// </summary>
    public void PublicClick()
    {
        ClickOK(null);
    }

    private void ClickOK(GameObject gameObjectClick)
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Button);

        ClosePage();
    }

    private void ClosePage()
    {
        ImageFade.gameObject.SetActive(false);
        ImageFade.color = Color.clear;
        RectTransformThisPage.DOAnchorPos(Vector2.up * 3000, 0.25f);

        IsOpen = false;
    }
}
