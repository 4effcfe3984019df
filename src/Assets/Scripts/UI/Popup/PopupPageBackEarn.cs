/*
 * Offers the player the money their animals saved while away, with an optional doubling after a
 * rewarded ad. OpenPage reads the total from ZooGroup and stops early when it is zero. Otherwise
 * it shows the page with the no-ad button state and starts CheckAds, which polls each frame until
 * an ad is available and then switches the button to the ad state. On Yes, the reward is doubled
 * directly in the editor, or through the ad listener once the ad completes. Once IsDouble is set,
 * or when no ad is available, Yes closes the page instead.
 */
using Heyzap;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using BigNumber;

public class PopupPageBackEarn : SingletonMono<PopupPageBackEarn>
{
    [SerializeField] private RectTransform RectTransformThisPage;
    
    [SerializeField] private Image ImageFade;

    [SerializeField] private Text TextContentEarn;

    [SerializeField] private GameObject GameObjectButtonNo;
    [SerializeField] private GameObject GameObjectButtonYes;
    [SerializeField] private GameObject GameObjectButtonShop;

    [SerializeField] private Button ButtonYes;

    [SerializeField] private Image ImageButtonYes;
    /// <summary>
    /// Entries 0 and 1 are the normal and pressed sprites for the no-ad state, and entries 2 and 3
    /// are for the ad state, so at least four entries are needed.
    /// </summary>
    [SerializeField] private Sprite[] SpritesButtonState;
    [SerializeField] private Text TextButtonYes;

    [SerializeField] private GameObject GameObjectAdsIcon;

    [SerializeField] private Animator AnimatorTextButtonYes;
    [SerializeField] private Animator AnimatorTextBackEarn;

    /// <summary>
    /// SpriteState is a struct, so it is edited here and then assigned again to
    /// ButtonYes.spriteState each time for the change to take effect.
    /// </summary>
    private SpriteState SpriteStateButtonYes = new SpriteState();

    /// <summary>
    /// IsDouble becomes true in DoubleEarn. After that, Yes closes the page instead of offering
    /// another ad.
    /// </summary>
    private bool IsDouble;

    /// <summary>
    /// BackEarnMoney keeps the undoubled total; the doubled figure is only computed for display.
    /// </summary>
    private StdBigNumber BackEarnMoney = 0;

    public bool IsOpen { get; private set; }

    void Start()
    {
        AddClick(GameObjectButtonNo, ClickNo);
        AddClick(GameObjectButtonYes, ClickYes);

        RectTransformThisPage.anchoredPosition = Vector2.up * 3000;
    }

    private void AddClick(GameObject gameObjectButton, EventTriggerListener.VoidDelegate voidDelegate)
    {
        EventTriggerListener.Get(gameObjectButton).onClick += voidDelegate;
    }

    public void OpenPage()
    {
        RectTransformThisPage.SetAsLastSibling();

        BackEarnMoney = SingletonMono<ZooGroup>.Instance.AllSaveEarnTotal();
        IsDouble = false;

        // When nothing was saved, OpenPage returns before any UI change, so the page stays parked
        // and IsOpen keeps its previous value.
        if (BackEarnMoney == 0)
        {
            return;
        }

        // NoDouble runs first so the button shows the no-ad state until CheckAds finds an ad.
        NoDouble();
        TextContentEarn.text = GameStringSystem.BigNameberString(BackEarnMoney);

        GameObjectButtonShop.SetActive(false);
        SingletonMono<GameUIButton>.Instance.HideLeftGroup();

        //-----------教學開頭 在存錢Page開時open 這邊關掉
        if (Singleton<PlayerDataSystem>.Instance.NoobStep < NoobStepName.Finish_WildReleaseBack)
        {
            SingletonMono<NoobSystem>.Instance.SwitchCanvas(true);
        }

        AnimatorTextBackEarn.Play("Idle");

        RunOpenPage();

        IsOpen = true;

        // IsOpen must already be true when CheckAds starts, because the coroutine stops polling as
        // soon as it sees the page closed.
        StartCoroutine(CheckAds());

    }

    private IEnumerator CheckAds()
    {
        // The loop yields once per frame. If the page closes before an ad becomes available, it
        // exits without changing the button.
        while (!SingletonMono<AdsSystem>.Instance.IsAvailable())
        {
            if (!IsOpen)
            {
                yield break;
            }
            yield return null;
        }
        HaveDouble();
        yield return null;
    }

    private void NoDouble()
    {
        TextButtonYes.text = SingletonTable<LocalizationTable, LocalizationData>.Instance.LocalizationText(1000014);
        ImageButtonYes.sprite = SpritesButtonState[0];
        SpriteStateButtonYes.pressedSprite = SpritesButtonState[1];
        ButtonYes.spriteState = SpriteStateButtonYes;
        GameObjectAdsIcon.SetActive(false);

        AnimatorTextButtonYes.Play("Idle");
    }

    private void HaveDouble()
    {
        TextButtonYes.text = SingletonTable<LocalizationTable, LocalizationData>.Instance.LocalizationText(1000013);
        ImageButtonYes.sprite = SpritesButtonState[2];
        SpriteStateButtonYes.pressedSprite = SpritesButtonState[3];
        ButtonYes.spriteState = SpriteStateButtonYes;
        GameObjectAdsIcon.SetActive(true);

        // The Scale animation on the button text starts 0.1 seconds after the switch to the ad
        // state.
        StartCoroutine(WaitPlayScale());
    }

    private IEnumerator WaitPlayScale()
    {
        yield return new WaitForSeconds(0.1f);
        AnimatorTextButtonYes.Play("Scale");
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

        ClosePage();
    }

    private void ClickYes(GameObject gameObjectClick)
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Button);

        // Yes tries to double only if the reward is not yet doubled and an ad is available at this
        // moment; otherwise it closes the page.
        if (!IsDouble && SingletonMono<AdsSystem>.Instance.IsAvailable())
        {
            // In the editor, the ad is skipped and DoubleEarn runs immediately.
            if(Application.isEditor)
            {
                DoubleEarn();
            }
            else
            {
                // The page stays open while the ad plays; the returned listener decides what
                // happens from the ad state it receives.
                SingletonMono<AdsSystem>.Instance.ShowAds(BackEarnAdDisplayListener());
            }
            
        }
        else
        {
            ClosePage();
        }
    }

    private void ClosePage()
    {

        ImageFade.gameObject.SetActive(false);
        ImageFade.color = Color.clear;
        RectTransformThisPage.DOAnchorPos(Vector2.up * 3000, 0.25f);

        // The shop button and left group are restored here without checking whether another page
        // is open.
        GameObjectButtonShop.SetActive(true);
        SingletonMono<GameUIButton>.Instance.ShowLeftGroup();

        //-----------教學開頭 在自然歸還open 這邊關掉
        if (Singleton<PlayerDataSystem>.Instance.NoobStep < NoobStepName.Finish_WildReleaseBack)
        {
            SingletonMono<NoobSystem>.Instance.SwitchCanvas(false);
        }

        IsOpen = false;
    }

    private HZIncentivizedAd.AdDisplayListener BackEarnAdDisplayListener()
    {
        return delegate (string adState, string adTag)
        {
            Debug.Log("AdDisplayListener " + adState + " " + adTag);

            // If the ad fails or fails to fetch, a warning popup from PopupPageCommon is shown,
            // nothing is doubled, and this page stays open.
            if (adState.Equals("failed") || adState.Equals("fetch_failed"))
            {
                //聯網失敗
                SingletonMono<PopupPageCommon>.Instance.OpenPage(SingletonTable<LocalizationTable, LocalizationData>.Instance.LocalizationText(2000011), SingletonTable<LocalizationTable, LocalizationData>.Instance.LocalizationText(2000012), PopupPageCommonIconName.Warning, "OK", null);
            }

            // Only the completed-ad state triggers doubling; every other state is only logged.
            if (adState.Equals("incentivized_result_complete"))
            {
                //------------廣告看完
                DoubleEarn();
            }

        };
    }

    /// <summary>
    /// PublicClick lets other code dismiss the page exactly as if No had been pressed, passing a
    /// null clicked object.
    /// </summary>
    public void PublicClick()
    {
        ClickNo(null);
    }

    private void DoubleEarn()
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.PuzzleFind);
        // ZooGroup applies the 2x multiplier to the saved earnings, and the label shows
        // BackEarnMoney * 2; for example, 500 becomes 1000.
        SingletonMono<ZooGroup>.Instance.AnimalSaveEarnMoreTimes(2);
        TextContentEarn.text = GameStringSystem.BigNameberString(BackEarnMoney * 2);

        TextButtonYes.text = SingletonTable<LocalizationTable, LocalizationData>.Instance.LocalizationText(1000011);
        // After doubling, the button goes back to the no-ad sprites with a new text and no ad
        // icon, so the next press closes the page.
        ImageButtonYes.sprite = SpritesButtonState[0];
        SpriteStateButtonYes.pressedSprite = SpritesButtonState[1];
        ButtonYes.spriteState = SpriteStateButtonYes;
        GameObjectAdsIcon.SetActive(false);

        IsDouble = true;

        AnimatorTextButtonYes.Play("Idle");
        AnimatorTextBackEarn.Play("Scale");
    }

    private void AddBox()
    {
        // Range returns 0 to 99 here, so values 0 to 39 add a box, which is a 40 in 100 chance.
        int ranInt = UnityEngine.Random.Range(0, 100);
        if(ranInt >= 0 && ranInt < 40)
        {
            Singleton<PlayerDataSystem>.Instance.Box++;
        }
    }
}
