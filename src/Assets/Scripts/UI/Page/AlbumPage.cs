/*
 * Runs an album screen with two tabs, a puzzle grid and a box view, switched by two buttons.
 * Opening it hides parts of the shared game HUD, fills the per-rank ownership counters, sets three
 * shop entries and instantiates one puzzle element per animal ID from the animal table. Closing it
 * destroys those clones through SaveClonePuzzle and restores the HUD, so every open rebuilds the
 * grid from current player data. Update polls the player's box count each frame to show or hide a
 * tip image.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class AlbumPage : UIPage<AlbumPage> {

    [SerializeField] private Button ButtonPuzzle;
    [SerializeField] private Button ButtonBox;
    [SerializeField] private GameObject GameObjectPuzzlePage;
    [SerializeField] private GameObject GameObjectBoxPage;

    [SerializeField] private RectTransform RectTransformPuzzleGroupContent;
    [SerializeField] private GameObject PrefabPuzzleElement;

    [SerializeField] private ShopMoneyElement ShopMoneyElement1;
    [SerializeField] private ShopDaimondElement ShopDaimondElement2;
    [SerializeField] private ShopDaimondElement ShopDaimondElement3;

    [SerializeField] private Text TextRankHave0;
    [SerializeField] private Text TextRankHave1;
    [SerializeField] private Text TextRankHave2;
    [SerializeField] private Text TextRankHave3;
    [SerializeField] private Text TextRankHave4;

    [SerializeField] private Image ImageHaveBoxTips;

    [SerializeField] private GameObject GameObjectButtonShop;
    [SerializeField] private GameObject GameObjectButtonQuest;
    [SerializeField] private GameObject GameObjectButtonDaily;

    /// <summary>
    /// Holds the puzzle elements instantiated by OpenPage. ClosePage destroys and clears them, so
    /// the list only spans one open-close cycle.
    /// </summary>
    private List<GameObject> SaveClonePuzzle = new List<GameObject>();

    void Awake () {
        UIPage<AlbumPage>.Instance = this;
        // Places the page 3000 units above its anchor when the object wakes.
        RectTransformPage.anchoredPosition = Vector2.up * 3000f;
    }

    void Start () {
        AddOnClick(GameObjectButtonClose, DoClose);
        AddOnClick(ButtonPuzzle.gameObject, OpenAlbumPage);
        AddOnClick(ButtonBox.gameObject, OpenBoxPage);
    }

    void Update () {
        // Checked every frame, so the tip follows box count changes made anywhere, such as daily
        // rewards of gift type 2. The image is never disabled, only made transparent.
        if (Singleton<PlayerDataSystem>.Instance.Box > 0) {
            ImageHaveBoxTips.color = Color.white;
        } else {
            ImageHaveBoxTips.color = Color.clear;
        }
    }

    public override void OpenPage () {
        SingletonMono<GameUIButton>.Instance.HideLeftGroup();
        SingletonMono<GameUIButton>.Instance.HideLevelGroup();
        SingletonMono<GameUIButton>.Instance.ShowButtonOption();
        // The shop button is always hidden here, but the quest and daily buttons are hidden only
        // past the StartNormalEvent tutorial step. ClosePage uses the same condition when showing
        // them again.
        GameObjectButtonShop.SetActive(false);
        if (Singleton<PlayerDataSystem>.Instance.NoobStep >= NoobProcess.StartNormalEvent) {
            GameObjectButtonQuest.SetActive(false);
            GameObjectButtonDaily.SetActive(false);
        }

        // Always starts on the puzzle tab, whichever tab was showing at the last close.
        SwitchPage("Album");

        SetHaveText();

        ShopMoneyElement1.SetData(1000028);
        ShopDaimondElement2.SetData(1600001);
        ShopDaimondElement3.SetData(1700001);

        for (int n = 0; n < SingletonTable<AnimalTable, AnimalData>.Instance.ListID.Count; n++) {
            ClonePuzzleElement(SingletonTable<AnimalTable, AnimalData>.Instance.ListID[n]);
        }

        base.OpenPage();
    }

    /// <summary>
    /// Counts cumulatively: an animal at rank r adds one to every counter from rank0 up to rank
    /// r-1, so rankK counts animals at rank K+1 or higher. With ranks 1, 3 and 5 across three
    /// animals, the texts read 3/3, 2/3, 2/3, 1/3 and 1/3. A rank outside 1 to 5 counts toward
    /// none.
    /// </summary>
    private void SetHaveText () {
        int rank0 = 0;
        int rank1 = 0;
        int rank2 = 0;
        int rank3 = 0;
        int rank4 = 0;
        for (int n = 0; n < SingletonTable<AnimalTable, AnimalData>.Instance.ListID.Count; n++) {
            switch (Singleton<PlayerDataSystem>.Instance.AnimalNowRank(SingletonTable<AnimalTable, AnimalData>.Instance.ListID[n])) {
                case 1: rank0++; break; 
                case 2: rank0++; rank1++; break;
                case 3: rank0++; rank1++; rank2++; break;
                case 4: rank0++; rank1++; rank2++; rank3++; break;
                case 5: rank0++; rank1++; rank2++; rank3++; rank4++; break;
            }
        }

        TextRankHave0.text = rank0.ToString() + "/" + SingletonTable<AnimalTable, AnimalData>.Instance.ListID.Count;
        TextRankHave1.text = rank1.ToString() + "/" + SingletonTable<AnimalTable, AnimalData>.Instance.ListID.Count;
        TextRankHave2.text = rank2.ToString() + "/" + SingletonTable<AnimalTable, AnimalData>.Instance.ListID.Count;
        TextRankHave3.text = rank3.ToString() + "/" + SingletonTable<AnimalTable, AnimalData>.Instance.ListID.Count;
        TextRankHave4.text = rank4.ToString() + "/" + SingletonTable<AnimalTable, AnimalData>.Instance.ListID.Count;
    }

    public override void ClosePage () {
        SingletonMono<GameUIButton>.Instance.ShowLeftGroup();
        SingletonMono<GameUIButton>.Instance.ShowLevelGroup();
        SingletonMono<GameUIButton>.Instance.HideButtonOption();

        // Destroying the clones here is what lets OpenPage instantiate a fresh set without
        // stacking duplicates in the grid.
        for (int n = 0; n < SaveClonePuzzle.Count; n++) {
            Destroy(SaveClonePuzzle[n]);
        }
        SaveClonePuzzle.Clear();

        // Past the tutorial step, the daily and quest tip states are re-evaluated before their
        // buttons reappear.
        if (Singleton<PlayerDataSystem>.Instance.NoobStep >= NoobProcess.StartNormalEvent) {
            UIPage<DailyPage>.Instance.CheckCanGet();
            UIPage<QuestPage>.Instance.CheckHaveNewQuest();
        }

        GameObjectButtonShop.SetActive(true);
        if (Singleton<PlayerDataSystem>.Instance.NoobStep >= NoobProcess.StartNormalEvent) {
            GameObjectButtonQuest.SetActive(true);
            GameObjectButtonDaily.SetActive(true);
        }

        base.ClosePage();
    }

    private void OpenAlbumPage (GameObject gameObjectClick) {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Button);
        SwitchPage("Album");
    }

    private void OpenBoxPage (GameObject gameObjectClick) {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Button);
        SwitchPage("Box");
    }

    /// <summary>
    /// Shows one tab and disables that tab's own button, so only the other tab can be clicked. Any
    /// string other than Album or Box leaves everything unchanged.
    /// </summary>
    private void SwitchPage (string page) {
        switch (page) {
            case "Album": {
                GameObjectPuzzlePage.SetActive(true);
                GameObjectBoxPage.SetActive(false);
                ButtonPuzzle.interactable = false;
                ButtonBox.interactable = true;
                break;
            }
            case "Box": {
                GameObjectPuzzlePage.SetActive(false);
                GameObjectBoxPage.SetActive(true);
                ButtonPuzzle.interactable = true;
                ButtonBox.interactable = false;
                break;
            }
        }
    }

    private void ClonePuzzleElement (int id) {
        GameObject goClone = Instantiate(PrefabPuzzleElement);
        // Passing false keeps the prefab's local position, rotation and scale relative to the grid
        // content instead of preserving its world placement.
        goClone.transform.SetParent(RectTransformPuzzleGroupContent, false);
        goClone.GetComponent<PuzzleElement>().SetData(id, string.Empty);
        SaveClonePuzzle.Add(goClone);
    }
}
