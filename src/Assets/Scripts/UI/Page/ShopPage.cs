using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shop with four tabs: money, diamond, seed and diamond top-up. All tabs are rebuilt on every open
/// and destroyed on close.
/// </summary>
public class ShopPage : UIPage<ShopPage>
{
    [SerializeField] private Button ButtonMoney;
    [SerializeField] private Button ButtonDaimond;
    [SerializeField] private Button ButtonSeed;
    [SerializeField] private Button ButtonDaimondAdd;

    [SerializeField] private RectTransform RectTransformMoneyGroup;
    [SerializeField] private RectTransform RectTransformDaimondGroup;
    [SerializeField] private RectTransform RectTransformSeedGroup;
    [SerializeField] private RectTransform RectTransformDaimondAddGroup;

    [SerializeField] private GameObject GameObjectButtonShop;
    [SerializeField] private GameObject GameObjectButtonQuest;
    [SerializeField] private GameObject GameObjectButtonDaily;

    private List<GameObject> ListCloneMoney = new List<GameObject>();
    private List<GameObject> ListCloneDaimond = new List<GameObject>();
    private List<GameObject> ListCloneSeed = new List<GameObject>();
    private List<GameObject> ListCloneDaimondAdd = new List<GameObject>();

    void Awake()
    {
        UIPage<ShopPage>.Instance = this;
        RectTransformPage.anchoredPosition = Vector2.up * 3000f;
    }

    void Start()
    {
        AddOnClick(GameObjectButtonClose, DoClose);
        AddOnClick(ButtonMoney.gameObject, OpenMoneyPage);
        AddOnClick(ButtonDaimond.gameObject, OpenDaimondPage);
        AddOnClick(ButtonSeed.gameObject, OpenSeedPage);
        AddOnClick(ButtonDaimondAdd.gameObject, OpenDaimondAddPage);
    }

    public override void OpenPage()
    {
        SingletonMono<GameUIButton>.Instance.HideLeftGroup();
        SingletonMono<GameUIButton>.Instance.HideLevelGroup();
        SingletonMono<GameUIButton>.Instance.ShowButtonOption();
        GameObjectButtonShop.SetActive(false);
        // Quest and Daily buttons are hidden here, and shown again in ClosePage, only from
        // StartNormalEvent on. Before that, their state is left as it is.
        if (Singleton<PlayerDataSystem>.Instance.NoobStep >= NoobProcess.StartNormalEvent)
        {
            GameObjectButtonQuest.SetActive(false);
            GameObjectButtonDaily.SetActive(false);
        }

        SetupMoneyPage();
        SetupDaimondPage();
        SetupSeedPage();
        SetupDaimondAddPage();

        // Always opens on the Money tab, whichever tab was shown last.
        SwitchPage("Money");

        base.OpenPage();
    }

    public override void ClosePage()
    {
        SingletonMono<GameUIButton>.Instance.ShowLeftGroup();
        SingletonMono<GameUIButton>.Instance.ShowLevelGroup();
        SingletonMono<GameUIButton>.Instance.HideButtonOption();

        ClearClone(ListCloneMoney);
        ClearClone(ListCloneDaimond);
        ClearClone(ListCloneSeed);
        ClearClone(ListCloneDaimondAdd);

        // Daily and quest tips are refreshed only once the tutorial has reached StartNormalEvent.
        if (Singleton<PlayerDataSystem>.Instance.NoobStep >= NoobProcess.StartNormalEvent)
        {
            UIPage<DailyPage>.Instance.CheckCanGet();
            UIPage<QuestPage>.Instance.CheckHaveNewQuest();
        }

        GameObjectButtonShop.SetActive(true);
        if (Singleton<PlayerDataSystem>.Instance.NoobStep >= NoobProcess.StartNormalEvent)
        {
            GameObjectButtonQuest.SetActive(true);
            GameObjectButtonDaily.SetActive(true);
        }

        base.ClosePage();

        //-----------教學 等 關閉商店
        if (SingletonMono<NoobSystem>.Instance != null)
        {
            if (Singleton<PlayerDataSystem>.Instance.NoobStep == NoobStepName.Close_ShopPage || Singleton<PlayerDataSystem>.Instance.NoobStep == NoobStepName.Close_ShopPage_TimeSkip)
            {
                SingletonMono<NoobSystem>.Instance.CheckClosePage();
            }
        }
    }

    /// <summary>
    /// Call after OpenPage, which always switches to the Money tab.
    /// </summary>
    public void SwitchToDaimondAdd()
    {
        SwitchPage("DaimondAdd");
    }

    /// <summary>
    /// Clears its own clones first, so calling it again does not stack rows.
    /// </summary>
    public void SetupMoneyPage()
    {
        ClearClone(ListCloneMoney);
        List<int> listBuy = Singleton<PlayerDataSystem>.Instance.GetShopMoneyBuyList();
        for (int n = 0; n < SingletonTable<ShopTable, ShopData>.Instance.ListID.Count; n++)
        {
            int id = SingletonTable<ShopTable, ShopData>.Instance.ListID[n];
            // Rows already bought are not shown.
            if (listBuy.Contains(id))
            {
                continue;
            }
            // 雜誌 在 相簿
            if (SingletonTable<ShopTable, ShopData>.Instance.FeatureType(id) == 7)
            {
                continue;
            }
            int zooPlace = SingletonTable<ShopTable, ShopData>.Instance.ZooPlace(id);
            // ZooPlace -1 means the row is not tied to a place. Otherwise it shows only when that
            // place has an animal object, and AnimalObjects must have an entry at that index.
            if (zooPlace != -1 && SingletonMono<ZooGroup>.Instance.AnimalObjects[zooPlace] == null)
            {
                continue;
            }
            GameObject goClone = Instantiate(AssetBundleManager.Prefab("ShopMoneyElement"));
            goClone.transform.SetParent(RectTransformMoneyGroup, false);
            goClone.GetComponent<ShopMoneyElement>().SetData(id);
            ListCloneMoney.Add(goClone);
        }
    }

    public void SetupSeedPage()
    {
        ClearClone(ListCloneSeed);
        List<int> listBuy = Singleton<PlayerDataSystem>.Instance.GetShopSeedBuyList();
        for (int n = 0; n < SingletonTable<ShopSeedTable, ShopSeedData>.Instance.ListID.Count; n++)
        {
            int id = SingletonTable<ShopSeedTable, ShopSeedData>.Instance.ListID[n];
            if (listBuy.Contains(id))
            {
                continue;
            }
            int zooPlace = SingletonTable<ShopSeedTable, ShopSeedData>.Instance.ZooPlace(id);
            // Same rule as the money page: -1 is not tied to a place, and any other value needs an
            // animal at that index.
            if (zooPlace != -1 && SingletonMono<ZooGroup>.Instance.AnimalObjects[zooPlace] == null)
            {
                continue;
            }
            GameObject goClone = Instantiate(AssetBundleManager.Prefab("ShopSeedElement"));
            goClone.transform.SetParent(RectTransformSeedGroup, false);
            goClone.GetComponent<ShopSeedElement>().SetData(id);
            ListCloneSeed.Add(goClone);
        }
    }

    private void SetupDaimondPage()
    {
        ClearClone(ListCloneDaimond);
        // Every diamond row is shown; there is no bought or place filter.
        for (int n = 0; n < SingletonTable<ShopDaimondTable, ShopDaimondData>.Instance.ListID.Count; n++)
        {
            GameObject goClone = Instantiate(AssetBundleManager.Prefab("ShopDaimondElement"));
            goClone.transform.SetParent(RectTransformDaimondGroup, false);
            goClone.GetComponent<ShopDaimondElement>().SetData(SingletonTable<ShopDaimondTable, ShopDaimondData>.Instance.ListID[n]);
            ListCloneDaimond.Add(goClone);
        }
    }

    /// <summary>
    /// 鑽石 儲值 只顯示 (沒有購買)
    /// </summary>
    private void SetupDaimondAddPage()
    {
        ClearClone(ListCloneDaimondAdd);
        for (int n = 0; n < SingletonTable<ShopDaimondAddTable, ShopDaimondAddData>.Instance.ListID.Count; n++)
        {
            int id = SingletonTable<ShopDaimondAddTable, ShopDaimondAddData>.Instance.ListID[n];

            // Rows are built in code and named by the table Key. A Text added this way has no font
            // until one is set.
            GameObject gameObjectRow = new GameObject(SingletonTable<ShopDaimondAddTable, ShopDaimondAddData>.Instance.Key(id));
            gameObjectRow.transform.SetParent(RectTransformDaimondAddGroup, false);

            GameObject gameObjectName = new GameObject("TextName");
            gameObjectName.transform.SetParent(gameObjectRow.transform, false);
            Text textName = gameObjectName.AddComponent<Text>();
            textName.font = Resources.GetBuiltinResource<Font>("Arial.ttf");
            textName.text = SingletonTable<LocalizationTable, LocalizationData>.Instance.LocalizationText(SingletonTable<ShopDaimondAddTable, ShopDaimondAddData>.Instance.Name(id));

            GameObject gameObjectInfo = new GameObject("TextInfo");
            gameObjectInfo.transform.SetParent(gameObjectRow.transform, false);
            Text textInfo = gameObjectInfo.AddComponent<Text>();
            textInfo.font = Resources.GetBuiltinResource<Font>("Arial.ttf");
            textInfo.text = SingletonTable<LocalizationTable, LocalizationData>.Instance.LocalizationText(SingletonTable<ShopDaimondAddTable, ShopDaimondAddData>.Instance.Info(id));

            GameObject gameObjectIcon = new GameObject("ImageIcon");
            gameObjectIcon.transform.SetParent(gameObjectRow.transform, false);
            gameObjectIcon.AddComponent<Image>().sprite = AssetBundleManager.SmallIcon(SingletonTable<ShopDaimondAddTable, ShopDaimondAddData>.Instance.Icon(id));

            ListCloneDaimondAdd.Add(gameObjectRow);
        }
    }

    private void ClearClone(List<GameObject> listClone)
    {
        for (int n = 0; n < listClone.Count; n++)
        {
            // Destroy takes effect at the end of the frame, but the list is emptied at once.
            Destroy(listClone[n]);
        }
        listClone.Clear();
    }

    private void OpenMoneyPage(GameObject gameObjectClick)
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Button);
        SwitchPage("Money");
    }

    private void OpenDaimondPage(GameObject gameObjectClick)
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Button);
        SwitchPage("Daimond");
    }

    private void OpenSeedPage(GameObject gameObjectClick)
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Button);
        SwitchPage("Seed");
    }

    private void OpenDaimondAddPage(GameObject gameObjectClick)
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Button);
        SwitchPage("DaimondAdd");
    }

    /// <summary>
    /// Shows only the named group and disables only its button. An unknown name hides every group
    /// and enables every button.
    /// </summary>
    private void SwitchPage(string page)
    {
        RectTransformMoneyGroup.gameObject.SetActive(page == "Money");
        RectTransformDaimondGroup.gameObject.SetActive(page == "Daimond");
        RectTransformSeedGroup.gameObject.SetActive(page == "Seed");
        RectTransformDaimondAddGroup.gameObject.SetActive(page == "DaimondAdd");
        ButtonMoney.interactable = page != "Money";
        ButtonDaimond.interactable = page != "Daimond";
        ButtonSeed.interactable = page != "Seed";
        ButtonDaimondAdd.interactable = page != "DaimondAdd";
    }
}
