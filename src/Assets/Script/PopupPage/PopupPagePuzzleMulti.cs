/*
 * Plays the same reward sequence as the single-piece popup, but for three puzzle ids in a row.
 * RunNow selects which id's parsed values MathPuzzle, PlayPuzzle and SetAwardText read.
 * ShowGetPuzzle parses all three ids up front and plays the first piece. Each tap on the white
 * overlay after a sequence ends either resets the award view and plays the next index, or closes
 * the page after the third. IsPlayAnimate keeps taps from advancing or closing while a sequence is
 * still running.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PopupPagePuzzleMulti : SingletonMono<PopupPagePuzzleMulti>
{
    [SerializeField]
    private RectTransform RectTransformThisPage;
    [SerializeField]
    private GameObject GameObjectImageMagazine;
    [SerializeField]
    private GameObject GameObjectAwardGroup;
    [SerializeField]
    private Image ImageFade;
    [SerializeField]
    private Image ImageAwardPuzzle;
    [SerializeField]
    private Image ImageFadeWhite;
    [SerializeField]
    private Text TextAward;
    [SerializeField]
    private RectTransform RectTransformImageAwardPuzzle;
    [SerializeField]
    private GameObject PrefabPuzzleElement;
    [SerializeField]
    private GameObject GameObjectDiamondGroup;
    [SerializeField]
    private GameObject GameObjectLight1;
    [SerializeField]
    private GameObject GameObjectLight2;
    [SerializeField]
    private GameObject GameObjectLight3;
    [SerializeField]
    private GameObject GameObjectLight4;
    [SerializeField]
    private GameObject GameObjectLight5;
    [SerializeField]
    private GameObject GameObjectLight6;
    [SerializeField]
    private Color[] ColorsRank = new Color[5];

    public bool IsOpen { get; private set; }
    private bool IsPlayAnimate;
    /// <summary>
    /// Index into the three parallel arrays below, moving 0, 1, 2 across taps; the tap that closes
    /// the page sets it back to 0.
    /// </summary>
    private int RunNow;
    /// <summary>
    /// Parallel arrays: slot i of each holds the id and parsed fields of the i-th piece shown.
    /// </summary>
    private string[] PuzzleID = new string[3];
    private int[] AnimalID = new int[3];
    private int[] Rank = new int[3];
    private int[] Part = new int[3];
    private bool[] IsRepeat = new bool[3];
    /// <summary>
    /// The element left on screen by the latest PlayPuzzle run, destroyed before the next piece
    /// plays and on close.
    /// </summary>
    private GameObject ClonePuzzleElement2;
    /// <summary>
    /// The runtime sprite built by MathPuzzle, kept so its sprite and texture can be destroyed
    /// before the next one replaces them.
    /// </summary>
    private Sprite CloneSpriteAwardPuzzle;

    private void Start()
    {
        RectTransformThisPage.anchoredPosition = Vector2.up * 3000;
        AddClick(ImageFadeWhite.gameObject, ClickImageFadeWhite);
    }

    private void AddClick(GameObject gameObjectButton, EventTriggerListener.VoidDelegate voidDelegate)
    {
        EventTriggerListener.Get(gameObjectButton).onClick += voidDelegate;
    }

    private void ClickImageFadeWhite(GameObject gameObjectClick)
    {
        if (IsPlayAnimate == false)
        {
            // With indices 0 and 1 done, a tap plays the next piece; the tap after index 2 closes
            // the page.
            if (RunNow < 2)
            {
                // Restores what the previous run changed, as ClosePage and ShowGetPuzzle do, so
                // the next sequence starts from the magazine view with a visible piece image at
                // the 360 base size.
                TextAward.text = string.Empty;
                ImageAwardPuzzle.color = Color.white;
                GameObjectImageMagazine.SetActive(false);
                GameObjectAwardGroup.SetActive(false);
                GameObjectDiamondGroup.SetActive(false);
                RectTransformImageAwardPuzzle.sizeDelta = new Vector2(360f, 360f);
                Destroy(ClonePuzzleElement2);
                // RunNow must advance before PlayPuzzle starts, because every step of the
                // coroutine reads the arrays at RunNow.
                RunNow += 1;
                // Set before the coroutine starts, so a second tap in the same frame cannot start
                // another run.
                IsPlayAnimate = true;
                StartCoroutine(PlayPuzzle());
            }
            else
            {
                RunNow = 0;
                ClosePage();
            }
        }
    }

    public void ShowGetPuzzle(string[] puzzleID, bool[] isRepeat)
    {
        RectTransformThisPage.SetAsLastSibling();
        IsOpen = true;
        TextAward.text = string.Empty;
        ImageAwardPuzzle.color = Color.white;
        IsPlayAnimate = true;
        // The caller's arrays are stored by reference, and each must hold at least three entries,
        // because indices 0 to 2 are read here and during later taps.
        PuzzleID = puzzleID;
        IsRepeat = isRepeat;
        // All three ids are parsed now, so a malformed id throws here before anything plays.
        SplitPuzzleID(0);
        SplitPuzzleID(1);
        SplitPuzzleID(2);
        ImageFade.gameObject.SetActive(true);
        ImageFade.DOFade(0.8f, 0.25f);
        // The page snaps into place; only the dark overlay fades in.
        RectTransformThisPage.anchoredPosition = Vector2.zero;
        StartCoroutine(PlayPuzzle());
    }

    private void SplitPuzzleID(int index)
    {
        // Example: "12_3_5" gives animal 12, rank 3, part 5 in slot index; a non-numeric field
        // makes int.Parse throw.
        AnimalID[index] = int.Parse(PuzzleID[index].Split('_')[0]);
        Rank[index] = int.Parse(PuzzleID[index].Split('_')[1]);
        Part[index] = int.Parse(PuzzleID[index].Split('_')[2]);
    }

    private PuzzleElement ClonePuzzleElement()
    {
        GameObject clone = Instantiate(PrefabPuzzleElement);
        // Passing false keeps the prefab's local layout values under the page.
        clone.transform.SetParent(RectTransformThisPage, false);
        return clone.GetComponent<PuzzleElement>();
    }

    private IEnumerator PlayPuzzle()
    {
        GameObjectImageMagazine.SetActive(true);
        // The magazine is shown for one second, then the white flash hides its swap for the award
        // group.
        yield return new WaitForSeconds(1f);
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.PuzzleFind);
        ImageFadeWhite.DOFade(0.9f, 0.3f);
        yield return new WaitForSeconds(0.3f);
        GameObjectImageMagazine.SetActive(false);
        GameObjectAwardGroup.SetActive(true);
        // Builds the current index's piece sprite while the flash covers the screen.
        MathPuzzle();
        PuzzleElement puzzleElement = ClonePuzzleElement();
        puzzleElement.RectTransformThis.SetAsFirstSibling();
        // First sibling draws it behind the page's other children; it waits 3000 units to the
        // right before sliding in.
        puzzleElement.RectTransformThis.anchoredPosition = Vector2.right * 3000;
        // A new piece passes its id to the element and lights all six glows; a repeat passes an
        // empty id and turns them off.
        if (IsRepeat[RunNow] == false)
        {
            puzzleElement.SetData(AnimalID[RunNow], PuzzleID[RunNow]);
            GameObjectLight1.SetActive(true);
            GameObjectLight2.SetActive(true);
            GameObjectLight3.SetActive(true);
            GameObjectLight4.SetActive(true);
            GameObjectLight5.SetActive(true);
            GameObjectLight6.SetActive(true);
        }
        else
        {
            puzzleElement.SetData(AnimalID[RunNow], string.Empty);
            GameObjectLight1.SetActive(false);
            GameObjectLight2.SetActive(false);
            GameObjectLight3.SetActive(false);
            GameObjectLight4.SetActive(false);
            GameObjectLight5.SetActive(false);
            GameObjectLight6.SetActive(false);
        }
        ImageFadeWhite.DOFade(0f, 0.25f);
        yield return new WaitForSeconds(0.25f);
        RectTransformImageAwardPuzzle.DOAnchorPos(Vector2.up * 400f, 0.25f);
        // Grows the cut piece to twice its texture size, for example 90 pixels at rank 2 shown at
        // 180.
        float spriteWidth = ImageAwardPuzzle.sprite.textureRect.width;
        float spriteHeight = ImageAwardPuzzle.sprite.textureRect.height;
        RectTransformImageAwardPuzzle.DOSizeDelta(new Vector2(spriteWidth, spriteHeight) * 2, 0.25f);
        puzzleElement.RectTransformThis.DOAnchorPos(Vector2.zero, 0.25f);
        yield return new WaitForSeconds(0.25f);
        RectTransformImageAwardPuzzle.DOAnchorPos(Vector2.zero, 0.25f);
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.PuzzleGet);
        ImageFadeWhite.DOFade(0.9f, 0.2f);
        yield return new WaitForSeconds(0.2f);
        // Under the second flash the piece image is hidden and the sliding element is replaced by
        // a fresh one at the centre.
        ImageAwardPuzzle.color = Color.clear;
        Destroy(puzzleElement.gameObject);
        PuzzleElement puzzleElement2 = ClonePuzzleElement();
        puzzleElement2.RectTransformThis.SetAsFirstSibling();
        ClonePuzzleElement2 = puzzleElement2.gameObject;
        puzzleElement2.RectTransformThis.anchoredPosition = Vector2.zero;
        puzzleElement2.SetData(AnimalID[RunNow], string.Empty);
        ImageFadeWhite.DOFade(0f, 0.2f);
        yield return new WaitForSeconds(0.2f);
        SetAwardText();
        // Opens the way for the next tap to advance RunNow or close the page.
        IsPlayAnimate = false;
    }

    private void SetAwardText()
    {
        if (IsRepeat[RunNow] == false)
        {
            // Text 2000030 is a format string whose first placeholder takes the localized name of
            // the current animal.
            TextAward.text = string.Format(SingletonTable<LocalizationTable, LocalizationData>.Instance.LocalizationText(2000030), SingletonTable<LocalizationTable, LocalizationData>.Instance.LocalizationText(SingletonTable<AnimalTable, AnimalData>.Instance.Name(AnimalID[RunNow])));
            GameObjectDiamondGroup.SetActive(false);
        }
        else
        {
            TextAward.text = SingletonTable<LocalizationTable, LocalizationData>.Instance.LocalizationText(2000031);
            // A repeated piece shows text 2000031 together with the diamond group.
            GameObjectDiamondGroup.SetActive(true);
        }
    }

    private void MathPuzzle()
    {
        Sprite sprite = AssetBundleManager.Icon(SingletonTable<AnimalTable, AnimalData>.Instance.IconName(AnimalID[RunNow]));
        if (sprite == null)
        {
            return;
        }

        // A size by size grid over a 180 pixel square, with rank 1 treated as 2 by 2; cells are 90
        // pixels at ranks 1 and 2 and 45 at rank 4.
        int size = Rank[RunNow] == 1 ? 2 : Rank[RunNow];
        int mathWidth = 180 / size;
        int mathHeight = 180 / size;
        Texture2D textureMath = new Texture2D(mathWidth, mathHeight);
        // Starts the texture as transparent black before the cut pixels overwrite it.
        textureMath.SetPixels(new Color[mathWidth * mathHeight]);
        textureMath.Apply();

        int x = 0;
        int y = 0;
        int run = 1;
        // Cells are numbered from 1 with the outer loop as column: size 2 with part 3 gives i 1, j
        // 0, so x 1, y 0. An unmatched part falls back to cell (0,0).
        for (int i = 0; i < size; i++)
        {
            for (int j = 0; j < size; j++)
            {
                if (run == Part[RunNow])
                {
                    x = i;
                    y = j;
                }
                run++;
            }
        }

        // Reads from the icon's full texture with a bottom-left origin; part 3 at rank 2 reads the
        // 90 by 90 block at (90,0). The texture must be readable.
        Color[] colors = sprite.texture.GetPixels(x * mathWidth, y * mathHeight, mathWidth, mathHeight);
        colors = RemoveClear(colors, Rank[RunNow]);
        textureMath.SetPixels(colors);
        textureMath.Apply();
        // Frees the previous piece's runtime texture and sprite before replacing them.
        if (CloneSpriteAwardPuzzle != null)
        {
            Destroy(CloneSpriteAwardPuzzle.texture);
            Destroy(CloneSpriteAwardPuzzle);
        }
        CloneSpriteAwardPuzzle = Sprite.Create(textureMath, new Rect(0, 0, mathWidth, mathHeight), Vector2.zero);
        ImageAwardPuzzle.sprite = CloneSpriteAwardPuzzle;
    }

    private Color[] RemoveClear(Color[] colors, int rank)
    {
        for (int i = 0; i < colors.Length; i++)
        {
            // Transparent pixels take the current rank's colour as the piece background.
            if (colors[i].a == 0f)
            {
                colors[i] = ColorsRank[Rank[RunNow] - 1];
            }
            // From rank 2 up, pixels matching the previous rank's colour in RGB are repainted with
            // the current rank's colour.
            if (rank - 2 >= 0 && colors[i].r == ColorsRank[rank - 2].r && colors[i].g == ColorsRank[rank - 2].g && colors[i].b == ColorsRank[rank - 2].b)
            {
                colors[i] = ColorsRank[Rank[RunNow] - 1];
            }
        }
        return colors;
    }

    public void ClosePage()
    {
        IsOpen = false;
        GameObjectImageMagazine.SetActive(false);
        GameObjectAwardGroup.SetActive(false);
        GameObjectDiamondGroup.SetActive(false);
        // Undoes the size tween so the next opening starts from 360 by 360.
        RectTransformImageAwardPuzzle.sizeDelta = new Vector2(360f, 360f);
        ImageFade.gameObject.SetActive(false);
        ImageFade.color = Color.clear;
        // Removes the last centred element, and with it the only clone still alive.
        Destroy(ClonePuzzleElement2);
        RectTransformThisPage.anchoredPosition = Vector2.up * 3000;
    }
}
