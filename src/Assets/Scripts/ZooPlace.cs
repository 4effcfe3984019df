/*
 * A zoo plot that can be bought. SetData stores its cost and slot index and spawns a price UI
 * group. Each frame, the grass sprite shows whether current money covers the cost. A click when
 * the plot is affordable advances certain tutorial steps and opens the animal selection page. The
 * page receives a callback that charges the cost and removes both the plot and its UI when
 * invoked.
 */
using UnityEngine;

public class ZooPlace : MonoBehaviour
{
    [SerializeField]
    SpriteRenderer SpriteRendererThis = default;

    [SerializeField]
    GameObject PrefabZooPlaceUIGroup = default;

    [SerializeField]
    Sprite[] SpritesGrass = new Sprite[2];

    int Index = default;

    ZooPlaceUIGroup ZooPlaceUIGroup;

    /// <summary>
    /// Holds a zero cost until SetData replaces it.
    /// </summary>
    BigNumber.StdBigNumber StdBigNumberCost = new BigNumber.StdBigNumber("0");

    void Start()
    {
    }

    public void SetData(BigNumber.StdBigNumber stdBigNumberCost, int index)
    {
        StdBigNumberCost = stdBigNumberCost;
        Index = index;

        CloneZooPlaceUIGroup(stdBigNumberCost);
    }

    void CloneZooPlaceUIGroup(BigNumber.StdBigNumber stdBigNumberCost)
    {
        ZooPlaceUIGroup = Instantiate(PrefabZooPlaceUIGroup).GetComponent<ZooPlaceUIGroup>();

        ZooPlaceUIGroup.SetData(stdBigNumberCost, transform.position);
    }

    void Update()
    {
        // Sprite 0 marks the plot as affordable and sprite 1 as not affordable.
        if (StdBigNumberCost <= SingletonMono<GameMainSystem>.Instance.Money)
        {
            SpriteRendererThis.sprite = SpritesGrass[0];
        }
        else
        {
            SpriteRendererThis.sprite = SpritesGrass[1];
        }
    }

    void OnMouseDown()
    {
        if (SingletonMono<ZooGroup>.Instance.IsDoWildRelease == true)
        {
            return;
        }
        if (SingletonMono<GameUIButton>.Instance.IsShowAddCount == true)
        {
            return;
        }
        // Buying is blocked during wild release, while the add-count view is showing, while any
        // page or popup is open, and while double speed is running.
        if (SingletonMono<UIPageManager>.Instance.HavePageOpen() == true || SingletonMono<UIPageManager>.Instance.HavePopupOpen() == true || SingletonMono<ZooGroup>.Instance.IsRunSpeedDouble == true)
        {
            return;
        }

        if (StdBigNumberCost <= SingletonMono<GameMainSystem>.Instance.Money)
        {
            // Only these four tutorial steps advance by one here. The step moves on when the plot
            // is clicked, before an animal has been chosen.
            if (Singleton<PlayerDataSystem>.Instance.NoobStep == NoobStepName.Unlock_1st_Place || Singleton<PlayerDataSystem>.Instance.NoobStep == NoobStepName.Unlock_2nd_Place || Singleton<PlayerDataSystem>.Instance.NoobStep == NoobStepName.Unlock_4th_Place || Singleton<PlayerDataSystem>.Instance.NoobStep == NoobStepName.Unlock_5th_Place)
            {
                Singleton<PlayerDataSystem>.Instance.NoobStep++;
            }

            // Money is deducted only when SelectAnimalPage invokes this callback; until then the
            // plot and its UI group stay in place.
            UIPage<SelectAnimalPage>.Instance.SetData(Index, new CostBuyAnimal(() =>
            {
                SingletonMono<GameMainSystem>.Instance.Money -= StdBigNumberCost;
                Destroy(ZooPlaceUIGroup.gameObject);
                Destroy(gameObject);
            }));

            UIPage<SelectAnimalPage>.Instance.OpenPage();
        }
    }
}
