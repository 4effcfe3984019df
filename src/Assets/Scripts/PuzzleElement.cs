/*
 * Fills one animal's puzzle card. The icon is grey while the animal's rank is 0. The card shows
 * the localized name and rank and counts the owned pieces of the next rank. A marker can be placed
 * over the cell of a newly got piece, using the same row-and-column cut as PuzzleSystem's part
 * numbering.
 */
using UnityEngine;
using UnityEngine.UI;

public class PuzzleElement : MonoBehaviour
{
    [SerializeField]
    public RectTransform RectTransformThis;

    [SerializeField]
    private Image ImageIcon;

    [SerializeField]
    private Text TextName;

    [SerializeField]
    private Text TextRank;

    [SerializeField]
    private Text TextPuzzle;

    [SerializeField]
    private RectTransform RectTransformNewPuzzle;

    public void SetData(int animalId, string puzzleId)
    {
        byte rank = Singleton<PlayerDataSystem>.Instance.AnimalNowRank(animalId);

        ImageIcon.sprite = AssetBundleManager.Icon(SingletonTable<AnimalTable, AnimalData>.Instance.IconName(animalId));
        ImageIcon.color = rank == 0 ? Color.gray : Color.white;

        TextName.text = SingletonTable<LocalizationTable, LocalizationData>.Instance.LocalizationText(SingletonTable<AnimalTable, AnimalData>.Instance.Name(animalId));
        TextRank.text = string.Format(SingletonTable<LocalizationTable, LocalizationData>.Instance.LocalizationText(2200010), rank.ToString());

        // 下一階 已有幾片 (滿階 時顯示 滿階 的片數)
        int showRank = rank < 5 ? rank + 1 : 5;
        int have = 0;
        for (int part = 1; part <= PuzzleSystem.PartCount(showRank); part++)
        {
            if (Singleton<PlayerDataSystem>.Instance.IsHavePuzzle(PuzzleSystem.PuzzleID(animalId, showRank, part)))
            {
                have++;
            }
        }
        // Shows owned over total, e.g. "4/9" for rank 3.
        TextPuzzle.text = have.ToString() + "/" + PuzzleSystem.PartCount(showRank).ToString();

        SetNewPuzzle(puzzleId);
    }

    /// <summary>
    /// 新拿到的拼圖 標在圖片上 該片 的位置 (與 PopupPagePuzzle.MathPuzzle 的切法相同)
    /// </summary>
    private void SetNewPuzzle(string puzzleId)
    {
        if (string.IsNullOrEmpty(puzzleId))
        {
            RectTransformNewPuzzle.gameObject.SetActive(false);
            return;
        }

        // The ID has the form animal_rank_part built by PuzzleSystem.PuzzleID, so index 1 is the
        // rank and index 2 is the 1-based part.
        int rank = int.Parse(puzzleId.Split('_')[1]);
        int part = int.Parse(puzzleId.Split('_')[2]);
        int size = rank == 1 ? 2 : rank;
        // Parts fill a column before moving on: with rank 3, part 5 gives x = 4 / 3 = 1 and y = 4
        // % 3 = 1, the middle cell.
        int x = (part - 1) / size;
        int y = (part - 1) % size;

        Vector2 iconSize = ImageIcon.rectTransform.sizeDelta;
        Vector2 cellSize = new Vector2(iconSize.x / size, iconSize.y / size);
        RectTransformNewPuzzle.sizeDelta = cellSize;
        // Positions are relative to the icon's centre: for a 200×200 icon cut 2×2, part 1 gives a
        // cell of 100 centred at (-50, -50).
        RectTransformNewPuzzle.anchoredPosition = new Vector2((x + 0.5f) * cellSize.x - iconSize.x * 0.5f, (y + 0.5f) * cellSize.y - iconSize.y * 0.5f);
        RectTransformNewPuzzle.gameObject.SetActive(true);
    }
}
