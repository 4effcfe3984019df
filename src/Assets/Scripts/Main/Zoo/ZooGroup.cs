/*
 * Drives the zoo's nine slots. On Start it takes the animal array from PlayerDataSystem, credits
 * offline earnings, then spawns an animal prefab for each filled slot and a purchasable zoo place
 * for each empty one, positioned for the current DPI layout. AnimalObjects holds the shared data
 * and AnimalContexts the spawned components at the same indices, and most public methods loop over
 * one or both to apply boosts, skips, multipliers and visibility. It also sets the four- and
 * six-animal milestones and runs the wild-release sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BigNumber;

public class ZooGroup : SingletonMono<ZooGroup>
{
    [SerializeField]
    GameObject PrefabZooPlace;
    [SerializeField]
    Text TextTips;
    /// <summary>
    /// Replaced in Start by PlayerDataSystem's array, so changes made here write into the player's
    /// data.
    /// </summary>
    public AnimalObject[] AnimalObjects = new AnimalObject[9];
    /// <summary>
    /// Parallel to AnimalObjects by slot index; entries stay null for empty slots.
    /// </summary>
    AnimalContext[] AnimalContexts = new AnimalContext[9];
    [SerializeField]
    Vector2[] ZooPos = new Vector2[9];
    [SerializeField]
    Vector2[] ZooPos43 = new Vector2[9];
    public bool IsRunSpeedDouble;
    public bool IsDoWildRelease;


    void Start()
    {
        AnimalObjects = Singleton<PlayerDataSystem>.Instance.AnimalObject;
        // Offline earnings are credited before the animals are spawned.
        MathTimeSpan();
        RecoverAnimal();
    }

    void RecoverAnimal()
    {
        for (int i = 0; i < AnimalObjects.Length; i++)
        {
            if (AnimalObjects[i] != null)
                CloneAnimal(i);
            else
                CloneZooPlace(i);
        }
    }

    public void CloneAnimal(int index)
    {
        GameObject animal = Instantiate(AssetBundleManager.Prefab(SingletonTable<AnimalTable, AnimalData>.Instance.PrefabName(AnimalObjects[index].ID)));

        animal.transform.SetParent(transform);

        // The 4:3 layout takes the slot position from ZooPos43; every other DPI uses ZooPos.
        if (DpiSystem.NowDPI == DPI.DPI_4_3)
            animal.transform.localPosition = ZooPos43[index];
        else
            animal.transform.localPosition = ZooPos[index];

        AnimalContexts[index] = animal.GetComponent<AnimalContext>();
        AnimalContexts[index].SetData(index);
        // Both milestone checks run after each spawn, so placing an animal can trigger them.
        CheckHave6Open();
        CheckHave4Open();
    }

    void CloneZooPlace(int index)
    {
        GameObject zooPlace = Instantiate(PrefabZooPlace);
        zooPlace.transform.SetParent(transform);
        if (DpiSystem.NowDPI == DPI.DPI_4_3)
            zooPlace.transform.localPosition = ZooPos43[index];
        else
            zooPlace.transform.localPosition = ZooPos[index];
        // The slot index doubles as the ZooPlaceTable ID for the price, and a missing row gives a
        // cost of 0.
        zooPlace.GetComponent<ZooPlace>().SetData(new StdBigNumber(SingletonTable<ZooPlaceTable, ZooPlaceData>.Instance.Cost(index)), index);
    }

    void CheckHave6Open()
    {
        int placedAnimalCount = 0;
        for (int i = 0; i < AnimalObjects.Length; i++)
        {
            if (AnimalObjects[i] != null)
                placedAnimalCount += 1;
            // Counting stops at six, since only reaching the threshold matters.
            if (placedAnimalCount >= 6)
                break;
        }

        if (placedAnimalCount >= 6)
        {
            SingletonMono<GameUIButton>.Instance.ShowCar();
            // The 24-hour wild-release timer is set only the first time six animals are present;
            // later calls just show the car.
            if (!Singleton<PlayerDataSystem>.Instance.IsOpen6Place)
            {
                Singleton<PlayerDataSystem>.Instance.WildReleaseTime = UnbiasedTime.Instance.Now().AddHours(24);
                Singleton<PlayerDataSystem>.Instance.IsOpen6Place = true;
            }
        }
    }

    public IEnumerator CheckRunWildRelease()
    {
        TextTips.text = SingletonTable<LocalizationTable, LocalizationData>.Instance.LocalizationText(2000043);

        // Polls once per frame until every spawned animal reports IsWildRelease; with no spawned
        // animals this passes at once.
        while (!IsAllWildRelease())
            yield return null;

        TextTips.text = string.Empty;
        yield return new WaitForSeconds(0.5f);
        SingletonMono<GameUIButton>.Instance.HideCar();
        yield return new WaitForSeconds(1f);
        SingletonMono<PopupPageAfterWildRelease>.Instance.OpenPage();
    }

    bool IsAllWildRelease()
    {
        int nowHaveAnimal = 0;
        int wildReleaseCount = 0;
        for (int i = 0; i < AnimalContexts.Length; i++)
        {
            if (AnimalContexts[i] == null)
                continue;
            nowHaveAnimal += 1;

            if (AnimalContexts[i].IsWildRelease)
                wildReleaseCount += 1;
        }

        return wildReleaseCount >= nowHaveAnimal;
    }

    public void HideAnimal()
    {
        for (int i = 0; i < AnimalContexts.Length; i++)
        {
            if (AnimalContexts[i] == null)
                continue;
            AnimalContexts[i].HideAnimal();
        }
    }

    public void ShowAnimal()
    {
        for (int i = 0; i < AnimalContexts.Length; i++)
        {
            if (AnimalContexts[i] == null)
                continue;
            AnimalContexts[i].ShowAnimal();
        }
    }

    public void SetAnimalAuto(int index)
    {
        if (AnimalObjects[index] != null)
        {
            AnimalObjects[index].AutoEarn = true;
            // The auto flag is set even when no spawned component exists; AddLittleTime is only
            // called when one does.
            if (AnimalContexts[index] != null)
                AnimalContexts[index].AddLittleTime();
        }
    }

    public void SetAnimalEarnTimeX3(int index)
    {
        if (AnimalObjects[index] != null)
        {
            // NowEarn uses EarnTimes minus one, so the first +3 on a fresh animal adds 2 to the
            // multiplier and each later call adds 3.
            AnimalObjects[index].EarnTimes += 3;
        }
    }
    public void SetAnimalEarnTimeX7(int index)
    {
        if (AnimalObjects[index] != null)
        {
            AnimalObjects[index].EarnTimes += 7;
        }
    }

    public void AnimalEarnSkipTimes(float seconds, bool showAnimate = true)
    {
        if (showAnimate)
            SingletonMono<PopupPageSkipTime>.Instance.ShowClock();
        for (int i = 0; i < AnimalObjects.Length; i++)
        {
            if (AnimalObjects[i] != null)
            {
                // The cycle length is the table CD times the animal's CDTimes times
                // AllStaticCDTimes; the skipped seconds are divided by it and floored.
                float cd = SingletonTable<AnimalTable, AnimalData>.Instance.CD(AnimalObjects[i].ID) * AnimalObjects[i].CDTimes * Singleton<PlayerDataSystem>.Instance.AllStaticCDTimes;
                int covertValue = Mathf.FloorToInt(seconds / cd);
                StdBigNumber stdBigNumber = new StdBigNumber(covertValue);

                // Auto-earning animals get every whole cycle, e.g. 600 seconds with a 4-second
                // cycle adds 150 earnings; manual animals get one earning only when their saved
                // amount is 0, after which their cycle is shown as full.
                if (AnimalObjects[i].AutoEarn)
                {
                    AnimalObjects[i].AddNowSaveEarn(AnimalObjects[i].NowEarn() * stdBigNumber);
                }
                else
                {
                    if (AnimalObjects[i].GetNowSaveEarn() == 0)
                    {
                        AnimalObjects[i].AddNowSaveEarn(AnimalObjects[i].NowEarn());
                        AnimalContexts[i].FullCD();
                    }
                }
            }
        }
    }

    public void AnimalSaveEarnMoreTimes(int times)
    {
        StdBigNumber stdBigNumber = null;
        var times2 = new StdBigNumber(times);
        for (int i = 0; i < AnimalObjects.Length; i++)
        {
            if (AnimalObjects[i] != null)
            {
                // NowSaveEarn is a string, converted to StdBigNumber by this assignment,
                // multiplied and written back.
                stdBigNumber = AnimalObjects[i].NowSaveEarn;
                stdBigNumber *= times2;
                AnimalObjects[i].NowSaveEarn = stdBigNumber.ToString();
            }
        }
    }

    public void AnimalAddCount50(int index)
    {
        if (AnimalContexts[index] != null)
            AnimalContexts[index].AddCount50();
    }

    public void AnimalCostDown(int index)
    {
        AnimalContexts[index].CostDown();
    }

    void CheckHave4Open()
    {
        int placedAnimalCount = 0;
        for (int i = 0; i < AnimalObjects.Length; i++)
        {
            if (AnimalObjects[i] != null)
                placedAnimalCount += 1;
            if (placedAnimalCount >= 4)
                break;
        }

        if (placedAnimalCount >= 4)
        {
            // The flag is only ever set to true here.
            Singleton<PlayerDataSystem>.Instance.IsOpen4Place = true;
        }
    }

    public void AnimalAnimatorSpeed(float speed)
    {
        for (int i = 0; i < AnimalContexts.Length; i++)
        {
            if (AnimalContexts[i] != null)
                AnimalContexts[i].SpeedAnimator(speed);
        }
    }

    public StdBigNumber AllSaveEarnTotal()
    {
        // Sums saved earnings over filled slots; an empty zoo gives 0.
        StdBigNumber stdBigNumber = 0;
        for (int i = 0; i < AnimalObjects.Length; i++)
        {
            if (AnimalObjects[i] != null)
                stdBigNumber += AnimalObjects[i].GetNowSaveEarn();
        }
        return stdBigNumber;
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        // Gizmos mark only the ZooPos points, not the 4:3 set.
        for (int i = 0; i < ZooPos.Length; i++)
        {
            Gizmos.DrawWireSphere(ZooPos[i], 0.25f);
        }
    }

    void OnApplicationFocus(bool focus)
    {
        // On regaining focus, waits 0.1 seconds before recomputing offline earnings.
        if (focus)
            StartCoroutine(WaitTimeCheatMath());
    }

    IEnumerator WaitTimeCheatMath()
    {
        yield return new WaitForSeconds(0.1f);
        MathTimeSpan();
    }

    void MathTimeSpan()
    {
        // Runs only while PlayerPrefsManager.IsLoading is true and BackGameTimeSpan reports a
        // positive gap.
        if (!PlayerPrefsManager.IsLoading)
            return;

        int backGameTime = Singleton<PlayerDataSystem>.Instance.BackGameTimeSpan();
        if (backGameTime <= 0)
            return;
        for (int i = 0; i < AnimalObjects.Length; i++)
        {
            if (AnimalObjects[i] == null)
                continue;

            // Only auto-earning animals accrue time away; manual ones are skipped.
            if (AnimalObjects[i].AutoEarn == false)
                continue;

            float cd = SingletonTable<AnimalTable, AnimalData>.Instance.CD(AnimalObjects[i].ID) * Singleton<PlayerDataSystem>.Instance.AllStaticCDTimes * AnimalObjects[i].CDTimes;
            // Example: a 100-second gap with a table CD of 2, AllStaticCDTimes 0.5 and CDTimes 1
            // gives a 1-second cycle and adds 100 times NowEarn.
            int covertValue = Mathf.FloorToInt(backGameTime / cd);
            AnimalObjects[i].AddNowSaveEarn(AnimalObjects[i].NowEarn() * new StdBigNumber(covertValue));
        }
    }

}
