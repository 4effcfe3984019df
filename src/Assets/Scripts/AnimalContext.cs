/*
 * Drives one placed animal. A per-frame timer counts toward a cooldown, and when it reaches the
 * cooldown the animal's earnings are banked into its ZooGroup.AnimalObjects entry at Index.
 * Hovering over or clicking the animal moves the banked amount into GameMainSystem.Money, plays
 * effects, restarts the timer and may roll a box or an experience drop. SetData must run before
 * Update: it sets Index, creates the UI group that the Timer setter writes to, and restores the
 * saved timer. In wild-release mode a click instead flies a copy of the animal to the car, and the
 * third click hides the animal.
 */
using UnityEngine;
using Anima2D;

public class AnimalContext : MonoBehaviour
{
    GameObject PrefabAnimalStateUIGroup;

    GameObject PrefabAnimalCountUIGroup;

    GameObject PrefabGetAward;

    GameObject PrefabFlyIcon;

    GameObject PrefabWildReleaseFlyAnimal;

    [SerializeField]
    Animator AnimatorAnimal = default;

    [SerializeField]
    GameObject AnimalGroup = default;

    AnimalStateUIGroup AnimalStateUIGroup;

    AnimalCountUIGroup AnimalCountUIGroup;

    Animator[] AnimatorsAnimalThis;

    /// <summary>
    /// Cooldown in seconds. It is the table CD for the animal's ID times the global
    /// AllStaticCDTimes; RunCDTimer also multiplies in the animal's own CDTimes.
    /// </summary>
    float CD = default;

    float timer = default;

    /// <summary>
    /// Each write is mirrored into the state UI and into the animal's NowRunTime, so the display
    /// and the stored progress follow every change.
    /// </summary>
    float Timer
    {
        get { return timer; }
        set
        {
            timer = value;
            AnimalStateUIGroup.Timer = timer;
            SingletonMono<ZooGroup>.Instance.AnimalObjects[Index].NowRunTime = timer;
        }
    }

    /// <summary>
    /// True once this cycle's earnings have been banked. It blocks further banking until ResetState
    /// or AddLittleTime clears it.
    /// </summary>
    bool IsEarn = default;

    int Index = default;

    /// <summary>
    /// Set to true on the third wild-release click, at the same moment the animal group is hidden.
    /// </summary>
    public bool IsWildRelease = default;

    int WildReleaseClickTimes = default;

    void Start()
    {
        AnimatorsAnimalThis = GetComponentsInChildren<Animator>();
    }

    public void SetData(int index)
    {
        Index = index;

        // This first value leaves out the per-animal CDTimes; RunCDTimer recomputes CD with that
        // factor every frame.
        CD = SingletonTable<AnimalTable, AnimalData>.Instance.CD(SingletonMono<ZooGroup>.Instance.AnimalObjects[Index].ID) * Singleton<PlayerDataSystem>.Instance.AllStaticCDTimes;

        PrefabAnimalStateUIGroup = AssetBundleManager.Prefab("AnimalStateUIGroup");
        PrefabAnimalCountUIGroup = AssetBundleManager.Prefab("AnimalCountUIGroup");
        PrefabGetAward = AssetBundleManager.Prefab("GetAward");
        PrefabFlyIcon = AssetBundleManager.Prefab("FlyIcon");
        PrefabWildReleaseFlyAnimal = AssetBundleManager.Prefab("WildReleaseFlyAnimal");

        // The UI groups are created before Timer is assigned, because the Timer setter writes into
        // AnimalStateUIGroup.
        CloneAnimalStateUIGroup();
        CloneAnimalCountUIGroup();
        ResetSpriteLayer();

        Timer = SingletonMono<ZooGroup>.Instance.AnimalObjects[Index].NowRunTime;
    }

    void ResetSpriteLayer()
    {
        SpriteMeshInstance[] spriteMeshInstances = gameObject.GetComponentsInChildren<SpriteMeshInstance>();

        for (int i = 0; i < spriteMeshInstances.Length; i++)
        {
            // The offset comes from height and is added once, in SetData. An animal at y = 2 gets
            // -200 and one at y = -1 gets +100, so animals lower on screen draw in front.
            spriteMeshInstances[i].sortingOrder += Mathf.RoundToInt(transform.position.y * -100);
        }

        SpriteRenderer[] spriteRenderers = gameObject.GetComponentsInChildren<SpriteRenderer>();

        for (int i = 0; i < spriteRenderers.Length; i++)
        {
            spriteRenderers[i].sortingOrder += Mathf.RoundToInt(transform.position.y * -100);
        }
    }

    void CloneAnimalStateUIGroup()
    {
        AnimalStateUIGroup = Instantiate(PrefabAnimalStateUIGroup).GetComponent<AnimalStateUIGroup>();

        AnimalStateUIGroup.SetData(Index, transform.position);
    }

    void CloneAnimalCountUIGroup()
    {
        AnimalCountUIGroup = Instantiate(PrefabAnimalCountUIGroup).GetComponent<AnimalCountUIGroup>();

        AnimalCountUIGroup.SetData(Index, transform.position);
    }

    void Update()
    {
        // Skips all timing while this animal's slot in ZooGroup is null.
        if (SingletonMono<ZooGroup>.Instance.AnimalObjects[Index] == null)
        {
            return;
        }
        else
        {
            RunCDTimer();
        }
    }

    void RunCDTimer()
    {
        // The timer advances at 1x normally. While the rainbow finish time has not passed, another
        // 2x is added, giving 3x, so a 10 s cooldown fills in about 3.3 s.
        Timer += Time.deltaTime;

        if (System.DateTime.Compare(Singleton<PlayerDataSystem>.Instance.RanbowFinishTime, UnbiasedTime.Instance.Now()) >= 0)
        {
            Timer += Time.deltaTime * 2;
        }

        CD = SingletonTable<AnimalTable, AnimalData>.Instance.CD(SingletonMono<ZooGroup>.Instance.AnimalObjects[Index].ID) * Singleton<PlayerDataSystem>.Instance.AllStaticCDTimes * SingletonMono<ZooGroup>.Instance.AnimalObjects[Index].CDTimes;

        // When the cooldown is reached for the first time in a cycle, a manual-collect animal that
        // still holds unclaimed earnings simply waits, and its timer keeps growing past CD.
        // Otherwise NowEarn is banked. An auto-earn animal then resets straight away and keeps
        // accumulating without clicks. A manual animal keeps IsEarn true until it is collected.
        if (Timer >= CD && IsEarn == false)
        {
            if (SingletonMono<ZooGroup>.Instance.AnimalObjects[Index].AutoEarn == false && SingletonMono<ZooGroup>.Instance.AnimalObjects[Index].GetNowSaveEarn() != 0)
            {
                return;
            }
            else
            {
                SingletonMono<ZooGroup>.Instance.AnimalObjects[Index].AddNowSaveEarn(SingletonMono<ZooGroup>.Instance.AnimalObjects[Index].NowEarn());
                IsEarn = true;

                if (SingletonMono<ZooGroup>.Instance.AnimalObjects[Index].AutoEarn == true)
                {
                    ResetState();
                }
            }
        }
    }

    /// <summary>
    /// Hovering and pressing both call the same handler, so moving the pointer over a ready animal
    /// also collects from it.
    /// </summary>
    void OnMouseEnter()
    {
        AnimalMouseEvent();
    }

    void OnMouseDown()
    {
        AnimalMouseEvent();
    }

    void AnimalMouseEvent()
    {
        // Wild-release mode is checked first and bypasses every check below. After that,
        // collection is blocked while the add-count view is showing, while a page or popup is
        // open, or when nothing has been banked.
        if (SingletonMono<ZooGroup>.Instance.IsDoWildRelease == true)
        {
            DoWildRelease();
            return;
        }
        if (SingletonMono<GameUIButton>.Instance.IsShowAddCount == true)
        {
            return;
        }
        if (SingletonMono<UIPageManager>.Instance.HavePageOpen() == true || SingletonMono<UIPageManager>.Instance.HavePopupOpen() == true)
        {
            return;
        }
        if (SingletonMono<ZooGroup>.Instance.AnimalObjects[Index].GetNowSaveEarn() == 0)
        {
            return;
        }

        // DoEarn pays out and zeroes the banked amount. ResetState then restarts the cycle and
        // clears IsEarn, so the next banking can happen.
        GetAnimatorState();
        DoEarn();
        CloneFly();
        ResetState();
        AddBoxCommon();
        AddExp();
    }

    void DoWildRelease()
    {
        // The count is tested again after the increment, so the third click both spawns its flying
        // copy and hides the animal. Any later click only hides it again.
        if (WildReleaseClickTimes < 3)
        {
            GetAnimatorState();
            if (PrefabWildReleaseFlyAnimal != null)
            {
                Instantiate(PrefabWildReleaseFlyAnimal).GetComponent<WildReleaseFlyAnimal>().SetData(SingletonMono<ZooGroup>.Instance.AnimalObjects[Index].ID, transform.position);
            }

            WildReleaseClickTimes++;

            AddBoxWildRelease();
        }

        if (WildReleaseClickTimes >= 3)
        {
            IsWildRelease = true;
            AnimalGroup.SetActive(false);
        }
    }

    void GetAnimatorState()
    {
        if (AnimatorAnimal != null)
        {
            AnimatorAnimal.Play("Get");
        }
    }

    void DoEarn()
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Get);

        // The banked amount is added to both money and the lifetime award total. Under double
        // speed it is added a second time, and DoubleSpeedEarn records that doubled sum. Zeroing
        // comes last, after every read of the amount.
        SingletonMono<GameMainSystem>.Instance.Money += SingletonMono<ZooGroup>.Instance.AnimalObjects[Index].GetNowSaveEarn();
        Singleton<PlayerDataSystem>.Instance.TotalAwardMoney += SingletonMono<ZooGroup>.Instance.AnimalObjects[Index].GetNowSaveEarn();

        if (SingletonMono<ZooGroup>.Instance.IsRunSpeedDouble == true)
        {
            SingletonMono<GameMainSystem>.Instance.Money += SingletonMono<ZooGroup>.Instance.AnimalObjects[Index].GetNowSaveEarn();
            Singleton<PlayerDataSystem>.Instance.TotalAwardMoney += SingletonMono<ZooGroup>.Instance.AnimalObjects[Index].GetNowSaveEarn();

            PlayerPrefsManager.DoubleSpeedEarn += SingletonMono<ZooGroup>.Instance.AnimalObjects[Index].GetNowSaveEarn() * 2;
        }

        SingletonMono<ZooGroup>.Instance.AnimalObjects[Index].NowSaveEarnZero();
    }

    void CloneFly()
    {
        // Both prefabs must have loaded. If either one is missing, neither effect spawns.
        if (PrefabGetAward == null || PrefabFlyIcon == null)
        {
            return;
        }

        Instantiate(PrefabFlyIcon).GetComponent<FlyIcon>().FlyMoney(transform.position);
        Instantiate(PrefabGetAward, transform.position, Quaternion.identity).GetComponent<FlyAnimal>().SetData(SingletonMono<ZooGroup>.Instance.AnimalObjects[Index].ID);
    }

    public void ResetState()
    {
        Timer = 0;
        IsEarn = false;
    }

    /// <summary>
    /// Clears IsEarn without zeroing the timer, so if the timer is already at or past CD, the next
    /// RunCDTimer banks another NowEarn.
    /// </summary>
    public void AddLittleTime()
    {
        Timer += Time.deltaTime;
        IsEarn = false;
    }

    /// <summary>
    /// Fills the timer to the current CD, so the next frame's check finds the animal ready,
    /// provided IsEarn is false.
    /// </summary>
    public void FullCD()
    {
        Timer = CD;
    }

    void AddBoxCommon()
    {
        // No box drops before the tutorial reaches Unlock_2nd_Place.
        if (Singleton<PlayerDataSystem>.Instance.NoobStep < NoobStepName.Unlock_2nd_Place)
        {
            return;
        }

        // The first magazine has a 5% chance per collection (a roll of 0–4 out of 0–99); it opens
        // a popup and sets the flag. After that the chance is 1 in 1000, and a flying magazine is
        // shown instead of the popup.
        if (Singleton<PlayerDataSystem>.Instance.IsGetFirstMagazine == false)
        {
            int random = Random.Range(0, 100);

            if (random >= 0 && random < 5)
            {
                SingletonMono<MusicManager>.Instance.PlaySound(SoundName.PuzzleFind);
                Singleton<PlayerDataSystem>.Instance.Box++;

                SingletonMono<PopupPageGetFirstMagazine>.Instance.OpenPage(transform.position);

                Singleton<PlayerDataSystem>.Instance.IsGetFirstMagazine = true;
            }
        }
        else
        {
            int random = Random.Range(0, 1000);

            if (random >= 0 && random < 1)
            {
                SingletonMono<MusicManager>.Instance.PlaySound(SoundName.DailyGet);
                CloneFlyMagazine();
                Singleton<PlayerDataSystem>.Instance.Box++;
            }
        }
    }

    void AddBoxWildRelease()
    {
        if (Singleton<PlayerDataSystem>.Instance.NoobStep < NoobStepName.Unlock_2nd_Place)
        {
            return;
        }

        int random = Random.Range(0, 100);

        // Each wild-release click has a 10% chance (a roll of 0–9 out of 0–99) to add a box.
        if (random >= 0 && random < 10)
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.DailyGet);
            CloneFlyMagazine();
            Singleton<PlayerDataSystem>.Instance.Box++;
        }
    }

    void CloneFlyMagazine()
    {
        Instantiate(AssetBundleManager.Prefab("GetMagazine"), transform.position, Quaternion.identity);
    }

    public void HideAnimal()
    {
        AnimalGroup.SetActive(false);
    }

    public void ShowAnimal()
    {
        AnimalGroup.SetActive(true);
        AnimatorAnimal.Play("Spawn");
    }

    /// <summary>
    /// Sets the playback speed of every child Animator that was collected in Start.
    /// </summary>
    public void SpeedAnimator(float speed)
    {
        for (int i = 0; i < AnimatorsAnimalThis.Length; i++)
        {
            AnimatorsAnimalThis[i].speed = speed;
        }
    }

    public void AddCount50()
    {
        AnimalCountUIGroup.AddCount50();
    }

    public void CostDown()
    {
        AnimalCountUIGroup.CostDown();
    }

    void AddExp()
    {
        // 20% chance per collection (a roll of 0–19 out of 0–99) to add 5 EXP.
        if (Random.Range(0, 100) < 20)
        {
            SingletonMono<GameMainSystem>.Instance.EXP += 5;

            if (PrefabFlyIcon != null)
            {
                Instantiate(PrefabFlyIcon).GetComponent<FlyIcon>().FlyExp(transform.position);
            }
        }
    }
}
