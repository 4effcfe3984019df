using BigNumber;
using UnityEngine;
using UnityEngine.UI;

public class AnimalCountUIGroup : MonoBehaviour
{
    [SerializeField]
    Text TextCount = default;

    [SerializeField]
    Text TextCost = default;

    int Index = default;

    StdBigNumber StdBigNumberCost = default;

    AnimalObject AnimalObjectThis
    {
        get { return SingletonMono<ZooGroup>.Instance.AnimalObjects[Index]; }
    }

    public void SetData(int index, Vector3 pos)
    {
        Index = index;

        RectTransform rectTransformThis = GetComponent<RectTransform>();
        rectTransformThis.SetParent(SingletonMono<GameUIButton>.Instance.AnimalCountGroup.transform, false);
        rectTransformThis.anchoredPosition = UIPosition.WorldToUI(SingletonMono<GameMainSystem>.Instance.RectTransformCanvasGameUI, pos);

        EventTriggerListener.Get(gameObject).onClick += DoBuy;

        MathCost();
    }

    void MathCost()
    {
        int id = AnimalObjectThis.ID;
        StdBigNumber numerator = new StdBigNumber(SingletonTable<AnimalTable, AnimalData>.Instance.Cost(id));
        StdBigNumber denominator = 1;
        for (int i = 1; i < AnimalObjectThis.Count; i++)
        {
            numerator *= new StdBigNumber(SingletonTable<AnimalTable, AnimalData>.Instance.UpgradeRateNumerator(id));
            denominator *= new StdBigNumber(SingletonTable<AnimalTable, AnimalData>.Instance.UpgradeRateDenominator(id));
        }
        StdBigNumberCost = numerator / denominator;

        TextCount.text = "x" + AnimalObjectThis.Count.ToString();
        TextCost.text = GameStringSystem.BigNameberString(StdBigNumberCost);
    }

    void DoBuy(GameObject gameObjectClick)
    {
        if (SingletonMono<GameMainSystem>.Instance.Money < StdBigNumberCost)
        {
            return;
        }

        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.ShopMoneyBuy);
        SingletonMono<GameMainSystem>.Instance.Money -= StdBigNumberCost;
        AnimalObjectThis.Count++;
        UIPage<QuestPage>.Instance.AddAnimalCount(AnimalObjectThis.ID);
        Instantiate(AssetBundleManager.Prefab("AddCountFly"), transform).GetComponent<AddCountFly>().SetData(AnimalObjectThis.ID);

        MathCost();
    }

    public void AddCount50()
    {
        AnimalObjectThis.Count += 50;
        MathCost();
    }

    public void CostDown()
    {
        AnimalObjectThis.CDTimes *= 0.5f;
    }
}
