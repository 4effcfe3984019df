/*
 * Result popup after a wild release. It shows PlayerPrefsManager.SeedBack and then flies five seed
 * icons out from the seed icon's position. When OpenPage is told it follows a release, the fly
 * waits for the first Update; otherwise it starts at once. Closing it while the tutorial is at
 * Finish_WildReleaseBack moves NoobStep to Clear. OK and PublicClick close it the same way.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PopupPageWildReleaseBack : SingletonMono<PopupPageWildReleaseBack>
{

    [SerializeField] private RectTransform RectTransformThisPage;

    [SerializeField] private Image ImageFade;

    [SerializeField] private Text TextContent;

    [SerializeField] private RectTransform RectTransformSeedIcon;

    [SerializeField] private GameObject GameObjectButtonOK;

    public bool IsOpen { get; private set; }

    /// <summary>
    /// Set by OpenPage and consumed by the next Update, which clears it first so the fly coroutine
    /// starts only once.
    /// </summary>
    private bool IsWaitFlySeed;

    // GameMainSystem.Awake 會在 這個頁面的 Awake 之前 打開 : 已打開 就不移走
    void Awake()
    {
        // IsOpen is only true here if OpenPage has already run on this object.
        if (!IsOpen)
        {
            RectTransformThisPage.anchoredPosition = Vector2.up * 3000;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        AddClick(GameObjectButtonOK, ClickOK);
    }

    private void Update()
    {
        // 放生回來 時 場景還在載入 : 等場景開始跑 種子 才飛
        if (IsWaitFlySeed)
        {
            IsWaitFlySeed = false;
            StartCoroutine(PlayFlySeed());
        }
    }

    private void AddClick(GameObject gameObjectButton, EventTriggerListener.VoidDelegate voidDelegate)
    {
        EventTriggerListener.Get(gameObjectButton).onClick += voidDelegate;
    }

    public void OpenPage(bool isBackFromWildRelease)
    {
        RectTransformThisPage.SetAsLastSibling();

        // The localized text takes {0}, the formatted SeedBack that the release or the shop payout
        // stored.
        TextContent.text = string.Format(SingletonTable<LocalizationTable, LocalizationData>.Instance.LocalizationText(2200003), GameStringSystem.BigNameberString(PlayerPrefsManager.SeedBack));

        RunOpenPage();

        IsOpen = true;

        if (isBackFromWildRelease)
        {
            IsWaitFlySeed = true;
        }
        else
        {
            StartCoroutine(PlayFlySeed());
        }
    }

    private void RunOpenPage()
    {
        ImageFade.gameObject.SetActive(true);
        ImageFade.DOFade(0.8f, 0.25f);
        RectTransformThisPage.DOAnchorPos(Vector2.zero, 0.25f);
    }

    private IEnumerator PlayFlySeed()
    {
        // Waits out the 0.25 s slide-in before the first icon leaves.
        yield return new WaitForSeconds(0.25f);

        // Five icons leave 0.1 s apart, each offset by up to 1 unit in x and y, so the burst ends
        // about 0.75 s after opening.
        for (int i = 0; i < 5; i++)
        {
            Vector3 spawnPos = RectTransformSeedIcon.position;
            Instantiate(AssetBundleManager.Prefab("FlyIcon")).GetComponent<FlyIcon>()
                .FlySeed(new Vector2(spawnPos.x + Random.Range(-1f, 1f), spawnPos.y + Random.Range(-1f, 1f)));
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Fly);
            yield return new WaitForSeconds(0.1f);
        }
    }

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

        //-----------教學 放生回來 完成
        if (Singleton<PlayerDataSystem>.Instance.NoobStep == NoobStepName.Finish_WildReleaseBack)
        {
            Singleton<PlayerDataSystem>.Instance.NoobStep = NoobStepName.Clear;
        }

        // IsOpen drops at once, while the 0.25 s slide-out still runs.
        IsOpen = false;
    }
}
