/*
 * Lets the player pick which animal fills a given zoo place. SetData builds one PuzzleElement
 * button per animal that AnimalTable lists for that place. A click on an owned animal (rank above
 * 0) places it in ZooGroup, runs the purchase callback and reports an unlocked place to QuestPage.
 * ClosePage destroys the buttons, restores the shared UI and, depending on the tutorial step,
 * repositions the NoobSystem hint hand for the current screen ratio.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectAnimalPage : UIPage<SelectAnimalPage> {
    [SerializeField]
    GameObject PrefabPuzzleElement;
    [SerializeField]
    RectTransform RectTransformSelectGroup;

    [SerializeField]
    GameObject GameObjectButtonShop;
    [SerializeField]
    GameObject GameObjectButtonQuest;
    [SerializeField]
    GameObject GameObjectButtonDaily;
    [SerializeField]
    GameObject GameObjectButtonAddDaimond;
    [SerializeField]
    GameObject GameObjectButtonSeed;

    [SerializeField]
    GameObject GameObjectButtonHave;

    /// <summary>
    /// When this is null, a valid selection only closes the page and places no animal.
    /// </summary>
    CostBuyAnimal CostBuyAnimalEvent;
    /// <summary>
    /// The ZooGroup.AnimalObjects slot that a selection fills.
    /// </summary>
    int Index;
    /// <summary>
    /// ListCloneButton and ListZooPlaceAnimal are filled in the same loop, so a button's position
    /// in one list is its animal's position in the other.
    /// </summary>
    List<GameObject> ListCloneButton = new List<GameObject>();
    List<int> ListZooPlaceAnimal = new List<int>();

    void Awake() {
        Instance = this;
        RectTransformPage.anchoredPosition = Vector2.up * 3000;
    }

    void Start() {
        AddOnClick(GameObjectButtonClose, DoClose);
    }

    /// <summary>
    /// Appends one clone per animal id under the select group and routes each clone's click to
    /// DoAnimalSelect. ClosePage is what destroys these clones and clears both lists.
    /// </summary>
    public void SetData(int index, CostBuyAnimal costBuyAnimal) {
        CostBuyAnimalEvent = costBuyAnimal;
        Index = index;
        ListZooPlaceAnimal = SingletonTable<AnimalTable, AnimalData>.Instance.GetZooPlaceAnimal(index);
        for (int a = 0; a < ListZooPlaceAnimal.Count; a++) {
            GameObject goClone = Instantiate(PrefabPuzzleElement);
            goClone.transform.SetParent(RectTransformSelectGroup, false);
            goClone.GetComponent<PuzzleElement>().SetData(ListZooPlaceAnimal[a], string.Empty);
            AddOnClick(goClone, DoAnimalSelect);
            ListCloneButton.Add(goClone);
        }
    }

    public override void OpenPage() {
        SingletonMono<GameUIButton>.Instance.HideLeftGroup();
        SingletonMono<GameUIButton>.Instance.HideLevelGroup();
        GameObjectButtonShop.SetActive(false);
        GameObjectButtonQuest.SetActive(false);
        GameObjectButtonDaily.SetActive(false);
        // While the tutorial is before Add_5_Elephant, the tips are reset through FalseTips. On
        // the four Select steps, the hand is then placed per screen ratio. For example, 18:9 gives
        // (-450, 50), and ratios without their own branch use (-250, 50).
        if (Singleton<PlayerDataSystem>.Instance.NoobStep < NoobStepName.Add_5_Elephant) {
            SingletonMono<NoobSystem>.Instance.FalseTips();
        }
        if (Singleton<PlayerDataSystem>.Instance.NoobStep == NoobStepName.Select_1st || Singleton<PlayerDataSystem>.Instance.NoobStep == NoobStepName.Select_2nd || Singleton<PlayerDataSystem>.Instance.NoobStep == NoobStepName.Select_4th || Singleton<PlayerDataSystem>.Instance.NoobStep == NoobStepName.Select_5th) {
            if (DpiSystem.NowDPI == DPI.DPI_4_3) { SingletonMono<NoobSystem>.Instance.SetTipsHandPos(new Vector2(-300, 300), false); }
            else if (DpiSystem.NowDPI == DPI.DPI_18_9) { SingletonMono<NoobSystem>.Instance.SetTipsHandPos(new Vector2(-450, 50), false); }
            else { SingletonMono<NoobSystem>.Instance.SetTipsHandPos(new Vector2(-250, 50), false); }
        }
        base.OpenPage();
    }

    /// <summary>
    /// 動物 選擇後 事件
    /// </summary>
    /// <param name="gameObjectClick"></param>
    void DoAnimalSelect(GameObject gameObjectClick) {
        // Maps the clicked clone back to its animal id through the parallel lists.
        int clickIndex = ListCloneButton.IndexOf(gameObjectClick);
        // An animal whose rank is 0 ignores the click: no sound plays and the page stays open.
        if (Singleton<PlayerDataSystem>.Instance.AnimalNowRank(ListZooPlaceAnimal[clickIndex]) == 0) {
            return;
        }
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Button);

        if (CostBuyAnimalEvent != null) {
            SingletonMono<ZooGroup>.Instance.AnimalObjects[Index] = new AnimalObject(ListZooPlaceAnimal[clickIndex]);
            SingletonMono<ZooGroup>.Instance.CloneAnimal(Index);
            CostBuyAnimalEvent();
            // Index 8 sets IsOpen9TH.
            if (Index == 8) {
                Singleton<PlayerDataSystem>.Instance.IsOpen9TH = true;
            }
            UIPage<QuestPage>.Instance.AddUnlockPlace();
        }
        // The page closes after any accepted click, whether or not a callback was set.
        ClosePage();
    }

    public override void ClosePage() {
        // Destroys the clones and clears both lists so the next SetData starts from empty. It also
        // drops the callback so a stale purchase cannot run.
        for (int a = 0; a < ListCloneButton.Count; a++) {
            Destroy(ListCloneButton[a]);
        }
        ListCloneButton.Clear();
        ListZooPlaceAnimal.Clear();
        CostBuyAnimalEvent = null;

        SingletonMono<GameUIButton>.Instance.ShowLeftGroup();
        SingletonMono<GameUIButton>.Instance.ShowLevelGroup();
        // The shop button always comes back. The quest and daily buttons, and their refresh
        // checks, return only once the tutorial has reached Add_5_Elephant.
        GameObjectButtonShop.SetActive(true);
        if (Singleton<PlayerDataSystem>.Instance.NoobStep < NoobStepName.Add_5_Elephant) {
            SingletonMono<NoobSystem>.Instance.FalseTips();
        }
        if (Singleton<PlayerDataSystem>.Instance.NoobStep >= NoobStepName.Add_5_Elephant) {
            GameObjectButtonQuest.SetActive(true);
            GameObjectButtonDaily.SetActive(true);
        }
        if (Singleton<PlayerDataSystem>.Instance.NoobStep >= NoobStepName.Add_5_Elephant) {
            UIPage<DailyPage>.Instance.CheckCanGet();
            UIPage<QuestPage>.Instance.CheckHaveNewQuest();
        }
        // Each tutorial step below has its own hint-hand position per screen ratio, with a final
        // else for other ratios.
        if (Singleton<PlayerDataSystem>.Instance.NoobStep == NoobStepName.Add_5_Elephant) {
            if (DpiSystem.NowDPI == DPI.DPI_4_3) { SingletonMono<NoobSystem>.Instance.SetTipsHandPos(new Vector2(-750, -780), false); }
            else if (DpiSystem.NowDPI == DPI.DPI_16_10) { SingletonMono<NoobSystem>.Instance.SetTipsHandPos(new Vector2(-700, -550), false); }
            else if (DpiSystem.NowDPI == DPI.DPI_18_9) { SingletonMono<NoobSystem>.Instance.SetTipsHandPos(new Vector2(-850, -480), false); }
            else { SingletonMono<NoobSystem>.Instance.SetTipsHandPos(new Vector2(-700, -480), false); }
        }
        if (Singleton<PlayerDataSystem>.Instance.NoobStep == NoobStepName.Buy_Elephant_Auto) {
            // During Buy_Elephant_Auto, the hand appears only when Money is at least 1000.
            // Otherwise the tips are reset through FalseTips.
            if (Singleton<PlayerDataSystem>.Instance.Money >= 1000) {
                if (DpiSystem.NowDPI == DPI.DPI_4_3) { SingletonMono<NoobSystem>.Instance.SetTipsHandPos(new Vector2(800, -720), true); }
                else if (DpiSystem.NowDPI == DPI.DPI_16_10) { SingletonMono<NoobSystem>.Instance.SetTipsHandPos(new Vector2(730, -520), true); }
                else if (DpiSystem.NowDPI == DPI.DPI_18_9) { SingletonMono<NoobSystem>.Instance.SetTipsHandPos(new Vector2(850, -450), true); }
                else { SingletonMono<NoobSystem>.Instance.SetTipsHandPos(new Vector2(730, -450), true); }
            } else {
                SingletonMono<NoobSystem>.Instance.FalseTips();
            }
        }
        if (Singleton<PlayerDataSystem>.Instance.NoobStep == NoobStepName.Use_Bullhorn) {
            if (DpiSystem.NowDPI == DPI.DPI_4_3) { SingletonMono<NoobSystem>.Instance.SetTipsHandPos(new Vector2(670, 380), false); }
            else if (DpiSystem.NowDPI == DPI.DPI_18_9) { SingletonMono<NoobSystem>.Instance.SetTipsHandPos(new Vector2(550, 200), false); }
            else { SingletonMono<NoobSystem>.Instance.SetTipsHandPos(new Vector2(610, 200), false); }
        }
        if (Singleton<PlayerDataSystem>.Instance.NoobStep == NoobStepName.Use_Monkey) {
            SingletonMono<NoobSystem>.Instance.SetTipsHandPos(new Vector2(-450, 180), false);
        }
        base.ClosePage();
    }
}
