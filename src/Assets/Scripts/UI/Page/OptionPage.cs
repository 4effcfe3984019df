/*
 * Runs an options screen with two mute toggles and five language choices, each wired to a click
 * handler in Start. The toggles call into MusicManager, then move a knob to +100 when muted or
 * -100 when not, reading PlayerPrefsManager for the current state. A language click highlights its
 * flag image, stores the language and re-localizes all text, unless that language is already
 * current. Closing restores the HUD buttons and refreshes the daily and quest tips past the
 * tutorial step. It then reopens the page named by PlayerPrefsManager.LastPageName and clears that
 * name.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionPage : UIPage<OptionPage> {

    [SerializeField] private GameObject GameObjectBGMButton;
    [SerializeField] private RectTransform RectTransformBGMOnBack;

    [SerializeField] private GameObject GameObjectSoundButton;
    [SerializeField] private RectTransform RectTransformSoundOnBack;

    [SerializeField] private GameObject GameObjectButtonShop;
    [SerializeField] private GameObject GameObjectButtonOption;
    [SerializeField] private GameObject GameObjectButtonQuest;
    [SerializeField] private GameObject GameObjectButtonDaily;
    [SerializeField] private GameObject GameObjectButtonShare;

    [SerializeField] private Image ImageEnglish;
    [SerializeField] private Image ImageZH_TW;
    [SerializeField] private Image ImageZH_CH;
    [SerializeField] private Image ImageJP;
    [SerializeField] private Image ImageRU;

    void Awake () {
        UIPage<OptionPage>.Instance = this;
        RectTransformPage.anchoredPosition = Vector2.up * 3000f;
    }

    void Start () {
        AddOnClick(GameObjectButtonClose, DoClose);
        AddOnClick(GameObjectBGMButton, DoBGMMute);
        AddOnClick(GameObjectSoundButton, DoSoundMute);
        AddOnClick(ImageEnglish.gameObject, SetEnglish);
        AddOnClick(ImageZH_TW.gameObject, SetZH_TW);
        AddOnClick(ImageZH_CH.gameObject, SetZH_CH);
        AddOnClick(ImageJP.gameObject, SetJP);
        AddOnClick(ImageRU.gameObject, SetRU);
        // Called in Start after the handlers are wired, so the knobs and flag start in step with
        // the saved preferences.
        AwakeMuteOption();
        AwakeLanguageOption();
    }

    private void AwakeMuteOption () {
        // Muted places the knob at x = 100, unmuted at x = -100.
        RectTransformBGMOnBack.anchoredPosition =  Vector2.right * (PlayerPrefsManager.IsMuteBGM ? 100f : -100f);
        RectTransformSoundOnBack.anchoredPosition = Vector2.right * (PlayerPrefsManager.IsMuteSound ? 100f : -100f);
    }

    private void AwakeLanguageOption () {
        // Only the current language's image is enabled here; the others keep whatever state they
        // start with. A language outside these five enables none.
        switch (PlayerPrefsManager.NowLanguage) {
            case Language.EN: ImageEnglish.enabled = true; break;
            case Language.ZH_TW: ImageZH_TW.enabled = true; break;
            case Language.ZH_CH: ImageZH_CH.enabled = true; break;
            case Language.JP: ImageJP.enabled = true; break;
            case Language.RU: ImageRU.enabled = true; break;
        }
    }

    public override void OpenPage () {
        SingletonMono<GameUIButton>.Instance.HideLeftGroup();
        SingletonMono<GameUIButton>.Instance.HideLevelGroup();
        // Unlike the album and daily pages, this also hides the option button, so it cannot be
        // pressed while options are open.
        SingletonMono<GameUIButton>.Instance.HideButtonOption();

        GameObjectButtonShop.SetActive(false);

        if (Singleton<PlayerDataSystem>.Instance.NoobStep >= NoobProcess.StartNormalEvent) {
            GameObjectButtonQuest.SetActive(false);
            GameObjectButtonDaily.SetActive(false);
        }

        // The share button is hidden only while this page is open; ClosePage shows it again.
        GameObjectButtonShare.SetActive(false);

        base.OpenPage();
    }

    private void DoBGMMute (GameObject gameObjectClick) {
        // Toggles from the stored value, then re-reads IsMuteBGM after the setter so the knob
        // shows whatever state the setter left.
        SingletonMono<MusicManager>.Instance.SetBGMMute(!PlayerPrefsManager.IsMuteBGM);
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Button);
        RectTransformBGMOnBack.anchoredPosition =  Vector2.right * (PlayerPrefsManager.IsMuteBGM ? 100f : -100f);
    }

    private void DoSoundMute (GameObject gameObjectClick) {
        SingletonMono<MusicManager>.Instance.SetSoundMute(!PlayerPrefsManager.IsMuteSound);
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Button);
        // Same pattern as the BGM toggle: the knob position comes from IsMuteSound as read after
        // SetSoundMute returns.
        RectTransformSoundOnBack.anchoredPosition = Vector2.right * (PlayerPrefsManager.IsMuteSound ? 100f : -100f);
    }

    private void SetEnglish (GameObject gameObjectClick) {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Button);

        // The click sound plays first, but choosing the current language returns before any image
        // or text changes, avoiding a full re-localization.
        if (PlayerPrefsManager.NowLanguage == Language.EN) {
            return;
        }

        SwitchLanguageImage(ImageEnglish);
        PlayerPrefsManager.NowLanguage = Language.EN;
        SingletonTable<LocalizationTable, LocalizationData>.Instance.SetAllTextLocalization();
    }

    private void SetZH_TW (GameObject gameObjectClick) {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Button);

        // Same flow as SetEnglish: sound, early return when already current, then image, stored
        // language and re-localization, in that order.
        if (PlayerPrefsManager.NowLanguage == Language.ZH_TW) {
            return;
        }

        SwitchLanguageImage(ImageZH_TW);
        PlayerPrefsManager.NowLanguage = Language.ZH_TW;
        SingletonTable<LocalizationTable, LocalizationData>.Instance.SetAllTextLocalization();
    }

    private void SetZH_CH (GameObject gameObjectClick) {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Button);

        // Same flow as SetEnglish, for ZH_CH.
        if (PlayerPrefsManager.NowLanguage == Language.ZH_CH) {
            return;
        }

        SwitchLanguageImage(ImageZH_CH);
        PlayerPrefsManager.NowLanguage = Language.ZH_CH;
        SingletonTable<LocalizationTable, LocalizationData>.Instance.SetAllTextLocalization();
    }

    private void SetJP (GameObject gameObjectClick) {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Button);

        // Same flow as SetEnglish, for JP.
        if (PlayerPrefsManager.NowLanguage == Language.JP) {
            return;
        }

        SwitchLanguageImage(ImageJP);
        PlayerPrefsManager.NowLanguage = Language.JP;
        SingletonTable<LocalizationTable, LocalizationData>.Instance.SetAllTextLocalization();
    }

    private void SetRU (GameObject gameObjectClick) {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Button);

        // Same flow as SetEnglish, for RU.
        if (PlayerPrefsManager.NowLanguage == Language.RU) {
            return;
        }

        SwitchLanguageImage(ImageRU);
        PlayerPrefsManager.NowLanguage = Language.RU;
        SingletonTable<LocalizationTable, LocalizationData>.Instance.SetAllTextLocalization();
    }

    public override void ClosePage () {
        SingletonMono<GameUIButton>.Instance.ShowLeftGroup();
        SingletonMono<GameUIButton>.Instance.ShowLevelGroup();
        // The option button is shown here and hidden again by the default case below when there is
        // no page to return to.
        SingletonMono<GameUIButton>.Instance.ShowButtonOption();

        GameObjectButtonShop.SetActive(true);
        GameObjectButtonShare.SetActive(true);

        if (Singleton<PlayerDataSystem>.Instance.NoobStep >= NoobProcess.StartNormalEvent) {
            GameObjectButtonQuest.SetActive(true);
            GameObjectButtonDaily.SetActive(true);
        }

        // Past the tutorial step, the daily and quest tip states are re-evaluated as the options
        // close.
        if (Singleton<PlayerDataSystem>.Instance.NoobStep >= NoobProcess.StartNormalEvent) {
            UIPage<DailyPage>.Instance.CheckCanGet();
            UIPage<QuestPage>.Instance.CheckHaveNewQuest();
        }

        // The base close runs before the previous page is reopened.
        base.ClosePage();

        // Returns to the page the options were opened from; an empty or unknown name hides the
        // option button instead. For example, LastPageName Album calls AlbumPage.OpenPage, which
        // shows the option button again.
        switch (PlayerPrefsManager.LastPageName) {
            case "Shop": UIPage<ShopPage>.Instance.OpenPage(); break;
            case "Quest": UIPage<QuestPage>.Instance.OpenPage(); break;
            case "Album": UIPage<AlbumPage>.Instance.OpenPage(); break;
            case "Daily": UIPage<DailyPage>.Instance.OpenPage(); break;
            default: SingletonMono<GameUIButton>.Instance.HideButtonOption(); break;
        }

        // Cleared after use so a later close with no recorded page falls into the default case.
        PlayerPrefsManager.LastPageName = string.Empty;
    }

    private void SwitchLanguageImage (Image image) {
        // The chained assignment turns all five images off, then the chosen one is turned back on,
        // so exactly one flag shows.
        ImageEnglish.enabled =
        ImageZH_TW.enabled =
        ImageZH_CH.enabled =
        ImageJP.enabled =
        ImageRU.enabled = false;
        image.enabled = true;
    }
}
