using UnityEngine;
using UnityEngine.UI;

public class DailyElement : MonoBehaviour
{
    [SerializeField]
    private Text TextDay;

    [SerializeField]
    private Image ImageIcon;

    [SerializeField]
    private Text TextCount;

    [SerializeField]
    private GameObject GameObjectGet;

    public void SetData(int id)
    {
        int day = SingletonTable<DailyTable, DailyData>.Instance.Day(id);
        byte giftType = SingletonTable<DailyTable, DailyData>.Instance.GiftType(id);
        int count = SingletonTable<DailyTable, DailyData>.Instance.Count(id);

        TextDay.text = day.ToString();

        // 禮物種類 1~8 與 PopupPageCommonIconName 同順序
        ImageIcon.sprite = AssetBundleManager.SmallIcon("Daily_" + ((PopupPageCommonIconName)(giftType - 1)).ToString());

        // Type 3 counts seconds and shows whole hours, rounded down: 5400 shows 1h, 3599 shows 0h.
        if (giftType == 3)
        {
            int hours = count / 3600;
            TextCount.text = hours.ToString() + "h";
        }
        else
        {
            TextCount.text = count.ToString();
        }

        // Marks every day up to OpenDays as got; OpenPage increments OpenDays before SetupPage, so
        // today is marked too.
        GameObjectGet.SetActive(day <= Singleton<PlayerDataSystem>.Instance.OpenDays);
    }
}
