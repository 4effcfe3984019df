/*
 * Switches between normal and test UI when the scene starts. With IsTestMode off it activates four
 * mask objects; with it on it hooks three buttons through EventTriggerListener, so each click adds
 * a very large fixed StdBigNumber amount to GameMainSystem's Money, Daimond or Seed.
 */
using UnityEngine;

public class TestMode : MonoBehaviour
{
    [SerializeField]
    bool IsTestMode;
    [SerializeField]
    GameObject CheatAddMoney;
    [SerializeField]
    GameObject CheatAddDaimond;
    [SerializeField]
    GameObject CheatAddSeed;
    [SerializeField]
    GameObject GameObjectMask1;
    [SerializeField]
    GameObject GameObjectMask2;
    [SerializeField]
    GameObject GameObjectMask3;
    [SerializeField]
    GameObject GameObjectMask4;

    void Start()
    {
        // The masks are only activated when test mode is off; in test mode they keep the active
        // state the scene gives them, and only then are the cheat buttons wired.
        if (IsTestMode == false)
        {
            GameObjectMask1.SetActive(true);
            GameObjectMask2.SetActive(true);
            GameObjectMask3.SetActive(true);
            GameObjectMask4.SetActive(true);
        }
        else
        {
            EventTriggerListener.Get(CheatAddMoney).onClick += CheatMoney;
            EventTriggerListener.Get(CheatAddDaimond).onClick += CheatDaimond;
            EventTriggerListener.Get(CheatAddSeed).onClick += CheatSeed;
        }
    }

    void Update()
    {

    }

    void CheatMoney(GameObject gameObject)
    {
        // Each click adds the same amount again on top of the current total.
        SingletonMono<GameMainSystem>.Instance.Money += new BigNumber.StdBigNumber("10000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000");
    }
    void CheatDaimond(GameObject gameObject)
    {
        SingletonMono<GameMainSystem>.Instance.Daimond += new BigNumber.StdBigNumber("10000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000");
    }
    void CheatSeed(GameObject gameObject)
    {
        SingletonMono<GameMainSystem>.Instance.Seed += new BigNumber.StdBigNumber("10000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000");
    }
}
