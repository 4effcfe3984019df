/*
 * Shows a popup whose amount is derived from the player's total award money. Pressing OK applies
 * the wild-release value, shows a balloon and loads scene index 2 after 1.2 seconds. While hidden,
 * the page is parked 3000 units above its anchor, and it tweens to zero when shown. The shop
 * button and left group are hidden on open and restored on close only when UIPageManager reports
 * no other page open. IsOpen is set by OpenPage and cleared by ClosePage.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using BigNumber;

public class PopupPageAfterWildRelease : SingletonMono<PopupPageAfterWildRelease>
{

    [SerializeField] private RectTransform RectTransformThisPage;
    
    [SerializeField] private Image ImageFade;

    [SerializeField] private Text TextContent;

    [SerializeField] private GameObject GameObjectButtonOK;

    [SerializeField] private GameObject GameObjectButtonShop;

    public bool IsOpen { get; private set; }

    // Start is called before the first frame update
    void Start()
    {
        AddClick(GameObjectButtonOK, ClickOK);

        // Moving the page 3000 units up hides it without deactivating it, so later DOAnchorPos
        // tweens can slide it in and out.
        RectTransformThisPage.anchoredPosition = Vector2.up * 3000;
    }

    private void AddClick(GameObject gameObjectButton, EventTriggerListener.VoidDelegate voidDelegate)
    {
        EventTriggerListener.Get(gameObjectButton).onClick += voidDelegate;
    }

    public void OpenPage()
    {
        RectTransformThisPage.SetAsLastSibling();

        // The amount shown is TotalAwardMoney divided by 300000000, plus 11. For example,
        // 900000000 gives 3 + 11 = 14.
        StdBigNumber getNum = (Singleton<PlayerDataSystem>.Instance.TotalAwardMoney / 300000000) + 11;
        if (getNum == 0)
        {
            getNum = 1;
        }
        TextContent.text = GameStringSystem.BigNameberString(getNum);

        if (!SingletonMono<UIPageManager>.Instance.HavePageOpen())
        {
            GameObjectButtonShop.SetActive(false);
            SingletonMono<GameUIButton>.Instance.HideLeftGroup();
        }


        //-----------教學開頭 在開頭 轉這個關掉
        if (Singleton<PlayerDataSystem>.Instance.NoobStep < NoobStepName.Finish_WildReleaseBack)
        {
            // The tutorial canvas is switched on while NoobStep is before Finish_WildReleaseBack.
            // PlayClound switches it off again under the same condition just before the scene
            // load.
            SingletonMono<NoobSystem>.Instance.SwitchCanvas(true);
        }


        RunOpenPage();

        IsOpen = true;
        
    }

    private void ClickOK(GameObject gameObjectClick)
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Button);

        // The wild-release value is set before the coroutine starts, so it is already in place
        // when the scene reload happens.
        SingletonMono<GameMainSystem>.Instance.WildReleaseValueSet();

        // The coroutine runs on this component, and ClosePage only tweens the page away, so the
        // balloon, the wait and the scene load still run after the page closes.
        StartCoroutine(PlayClound());
        ClosePage();
    }

    private void ClosePage()
    {

        ImageFade.gameObject.SetActive(false);
        ImageFade.color = Color.clear;
        RectTransformThisPage.DOAnchorPos(Vector2.up * 3000, 0.25f);

        if (!SingletonMono<UIPageManager>.Instance.HavePageOpen())
        {
            GameObjectButtonShop.SetActive(true);
            SingletonMono<GameUIButton>.Instance.ShowButtonOption();
        }

        IsOpen = false;
    }

    private void RunOpenPage()
    {
        ImageFade.gameObject.SetActive(true);
        ImageFade.DOFade(0.8f, 0.25f);
        RectTransformThisPage.DOAnchorPos(Vector2.zero, 0.25f);
    }

    private IEnumerator PlayClound()
    {
        SingletonMono<GameMainSystem>.Instance.ShowBalloon();
        // The 1.2 second wait gives the balloon time to show before LoadScene replaces the current
        // scene.
        yield return new WaitForSeconds(1.2f);

        //-----------教學開頭 在自然歸還open 這邊關掉
        if (Singleton<PlayerDataSystem>.Instance.NoobStep < NoobStepName.Finish_WildReleaseBack)
        {
            SingletonMono<NoobSystem>.Instance.SwitchCanvas(false);
        }

        // The flag is set before LoadScene so that code in the loaded scene can read it.
        PlayerPrefsManager.IsBackFromWildRelease = true;
        SceneManager.LoadScene(2);
    }

}
