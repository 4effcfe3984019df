using UnityEngine;
using UnityEngine.UI;

public class AnimalStateUIGroup : MonoBehaviour
{
    [SerializeField]
    Slider SliderCD = default;

    [SerializeField]
    Text TextEarn = default;

    int Index = default;

    public float Timer { get; set; }

    public void SetData(int index, Vector3 pos)
    {
        Index = index;

        RectTransform rectTransformThis = GetComponent<RectTransform>();
        rectTransformThis.SetParent(SingletonMono<GameUIButton>.Instance.AnimalStateGroup.transform, false);
        rectTransformThis.anchoredPosition = UIPosition.WorldToUI(SingletonMono<GameMainSystem>.Instance.RectTransformCanvasGameUI, pos);
    }

    void Update()
    {
        AnimalObject animalObject = SingletonMono<ZooGroup>.Instance.AnimalObjects[Index];
        if (animalObject == null)
        {
            return;
        }

        float cd = SingletonTable<AnimalTable, AnimalData>.Instance.CD(animalObject.ID) * Singleton<PlayerDataSystem>.Instance.AllStaticCDTimes * animalObject.CDTimes;
        SliderCD.value = Mathf.Clamp01(Timer / cd);

        if (animalObject.GetNowSaveEarn() == 0)
        {
            TextEarn.text = string.Empty;
        }
        else
        {
            TextEarn.text = GameStringSystem.BigNameberString(animalObject.GetNowSaveEarn());
        }
    }
}
