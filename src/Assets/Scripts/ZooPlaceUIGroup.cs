/*
 * Shows a cost label over a world position: SetData moves the label under the zoo-place UI group,
 * converts the position to canvas coordinates, and writes the cost as text from
 * GameStringSystem.BigNameberString.
 */
using BigNumber;
using UnityEngine;
using UnityEngine.UI;

public class ZooPlaceUIGroup : MonoBehaviour
{
    [SerializeField]
    Text TextCost = default;

    public void SetData(StdBigNumber stdBigNumberCost, Vector3 pos)
    {
        RectTransform rectTransformThis = GetComponent<RectTransform>();
        rectTransformThis.SetParent(SingletonMono<GameUIButton>.Instance.ZooPlaceGroup.transform, false);
        rectTransformThis.anchoredPosition = UIPosition.WorldToUI(SingletonMono<GameMainSystem>.Instance.RectTransformCanvasGameUI, pos);

        TextCost.text = GameStringSystem.BigNameberString(stdBigNumberCost);
    }
}
