using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Other scripts reach this component through SingletonMono&lt;NoobSystem&gt;.Instance, the same
/// pattern used here for ZooGroup, UIPageManager and the other managers.
/// </summary>
public class NoobSystem : SingletonMono<NoobSystem>
{
    /// <summary>
    /// Tip banner. It is parked 100 units above its anchor, slid to zero to show a step, and scaled
    /// to zero when a step completes.
    /// </summary>
    [SerializeField]
    RectTransform RectTransformTips;

    /// <summary>
    /// Banner background. It turns green on completion, is reset to white afterwards, and is faded
    /// to alpha 0 by BackWaitToClear.
    /// </summary>
    [SerializeField]
    Image ImageTipsBack;

    [SerializeField]
    TextLocalization TextLocalizationNowStep;

    [SerializeField]
    GameObject GameObjectLeftButtonGroup;

    [SerializeField]
    GameObject GameObjectRightButtonGroup;

    [SerializeField]
    GameObject GameObjectButtonDaimond;

    [SerializeField]
    GameObject GameObjectButtonSeed;

    [SerializeField]
    GameObject ButtonQuest;

    [SerializeField]
    GameObject ButtonDaily;

    [SerializeField]
    GameObject GameObjectMonkey;

    [SerializeField]
    GameObject GameObjectTipsInfoGroup;

    /// <summary>
    /// Click blocker. SetTipsMask turns it on together with the mask, and FalseTips turns it off.
    /// </summary>
    [SerializeField]
    GameObject GameObjectNotClick;

    [SerializeField]
    GameObject GameObjectButtonOption;

    [SerializeField]
    Image ImageBullhorn;

    [SerializeField]
    Image ImageMonkey;

    /// <summary>
    /// Pointer hand. Its position, mirroring and scale are set per step by SetTipsHandPos.
    /// </summary>
    [SerializeField]
    RectTransform RectTransformTipsHand;

    [SerializeField]
    RectTransform RectTransformTipsMask;

    /// <summary>
    /// Its overrideSorting is the only property changed here, through SwitchCanvas.
    /// </summary>
    [SerializeField]
    Canvas CanvasThis;

    /// <summary>
    /// Full block overlay. Only ActiveBlock turns it on; SwitchImageTipsPos and InactiveBlock turn
    /// it off.
    /// </summary>
    [SerializeField]
    GameObject GameObjectBlock;

    /// <summary>
    /// Reward money icon. It rests at (-90,150) and slides to (-90,-110) when OtherAward pays out.
    /// </summary>
    [SerializeField]
    RectTransform RectTransformImageMoney;

    [SerializeField]
    Text TextAddMoney;

    /// <summary>
    /// True while RunTipsMove is showing the completion animation; SetLocalizationText checks it so
    /// the finished step's text stays on the banner until then.
    /// </summary>
    bool IsRunMove = false;

    void Start()
    {
        // Every unlockable HUD element starts hidden. Update re-enables the ones the current step
        // allows on the first frame, so a player resuming a late step sees them almost at once.
        GameObjectLeftButtonGroup.SetActive(false);
        GameObjectRightButtonGroup.SetActive(false);
        GameObjectButtonDaimond.SetActive(false);
        GameObjectButtonSeed.SetActive(false);
        GameObjectButtonOption.SetActive(false);
        ButtonQuest.SetActive(false);
        ButtonDaily.SetActive(false);
        GameObjectMonkey.SetActive(false);
        GameObjectTipsInfoGroup.SetActive(false);
        // The bullhorn and monkey images ignore clicks until Update reaches a step that sets
        // raycastTarget back to true.
        ImageBullhorn.raycastTarget = false;
        ImageMonkey.raycastTarget = false;
        // A saved Select_* step is moved back to its Unlock_* step, so that step's prompt and
        // checks run again after loading.
        if (Singleton<PlayerDataSystem>.Instance.NoobStep == NoobStepName.Select_1st)
        {
            Singleton<PlayerDataSystem>.Instance.NoobStep = NoobStepName.Unlock_1st_Place;
        }
        if (Singleton<PlayerDataSystem>.Instance.NoobStep == NoobStepName.Select_2nd)
        {
            Singleton<PlayerDataSystem>.Instance.NoobStep = NoobStepName.Unlock_2nd_Place;
        }
        if(Singleton<PlayerDataSystem>.Instance.NoobStep == NoobStepName.Select_4th)
        {
            Singleton<PlayerDataSystem>.Instance.NoobStep = NoobStepName.Unlock_4th_Place;
        }
        if (Singleton<PlayerDataSystem>.Instance.NoobStep == NoobStepName.Select_5th)
        {
            Singleton<PlayerDataSystem>.Instance.NoobStep = NoobStepName.Unlock_5th_Place;
        }
        // Steps that are only left through a public callback are moved one step on here, so they
        // don't stay stuck after loading. Each if re-reads NoobStep, so a step moved by one check
        // is also seen by the checks below it.
        if (Singleton<PlayerDataSystem>.Instance.NoobStep == NoobStepName.Close_Add_Mode)
        {
            Singleton<PlayerDataSystem>.Instance.NoobStep += 1;
        }
        if (Singleton<PlayerDataSystem>.Instance.NoobStep == NoobStepName.Close_ShopPage)
        {
            Singleton<PlayerDataSystem>.Instance.NoobStep += 1;
        }
        if (Singleton<PlayerDataSystem>.Instance.NoobStep == NoobStepName.Close_ShopPage_TimeSkip)
        {
            Singleton<PlayerDataSystem>.Instance.NoobStep += 1;
        }
        if (Singleton<PlayerDataSystem>.Instance.NoobStep == NoobStepName.Finish_Bullhorn)
        {
            Singleton<PlayerDataSystem>.Instance.NoobStep += 1;
        }
        // && binds tighter than ||, so Finish_Monkey always advances. Finish_WildReleaseBack
        // advances only while the PopupPageWildReleaseBack popup is not open.
        if (Singleton<PlayerDataSystem>.Instance.NoobStep == NoobStepName.Finish_Monkey || Singleton<PlayerDataSystem>.Instance.NoobStep == NoobStepName.Finish_WildReleaseBack && !SingletonMono<PopupPageWildReleaseBack>.Instance.IsOpen)
        {
            Singleton<PlayerDataSystem>.Instance.NoobStep += 1;
        }
        // The banner is brought in only for steps ordered before Clear. At Clear, Update destroys
        // this object on its first frame.
        if (Singleton<PlayerDataSystem>.Instance.NoobStep < NoobStepName.Clear)
        {
            StartCoroutine(AwakeTipsMove());
        }
    }

    /// <summary>
    /// Parks the banner above its anchor and waits 1 s. It then slides the banner in over 0.25 s,
    /// which schedules the background fade, and places the hand for the current step.
    /// </summary>
    private IEnumerator AwakeTipsMove()
    {
        RectTransformTips.anchoredPosition = Vector2.up * 100f;
        yield return new WaitForSeconds(1f);
        RectTransformTips.DOAnchorPos(Vector2.zero, 0.25f).OnComplete(() =>
        {
            StartCoroutine(BackWaitToClear());
        });
        SwitchImageTipsPos();
        // Update never enables the left group at Add_5_Elephant or the right group at
        // Buy_Elephant_Auto, so these calls are what reveal them at those steps. Nothing here
        // hides them again once they are shown.
        if (Singleton<PlayerDataSystem>.Instance.NoobStep == NoobStepName.Add_5_Elephant)
        {
            ActiveLeftButtonGroup();
        }
        if (Singleton<PlayerDataSystem>.Instance.NoobStep == NoobStepName.Buy_Elephant_Auto)
        {
            ActiveRightButtonGroup();
        }
        // The info group appears 1 s after the banner starts moving. Update hides it on every
        // frame where the step is not Collect_1K_Money.
        if(Singleton<PlayerDataSystem>.Instance.NoobStep == NoobStepName.Collect_1K_Money)
        {
            yield return new WaitForSeconds(1f);
            ActiveGameObjectTipsInfoGroup();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Each case reveals elements through the Active* helpers, which only check activeSelf once
        // an element is on, so repeating them every frame is cheap. Steps with no case, such as
        // the Close_* and Finish_* steps, wait here until a public method advances them.
        switch (Singleton<PlayerDataSystem>.Instance.NoobStep)
        {
            case NoobStepName.Unlock_1st_Place:
                SetLocalizationText(2100001);
                break;
            case NoobStepName.Select_1st:
                CheckPlace(0);
                break;
            // For example, once Money reaches 20, CheckMoney(20) moves the step to the next value.
            case NoobStepName.Collect_20_Moeny:
                SetLocalizationText(2100002);
                CheckMoney(20);
                break;
            case NoobStepName.Add_5_Elephant:
                SetLocalizationText(2100003);
                // Advances when slot 0 of ZooGroup.AnimalObjects exists and its Count is at least
                // 6.
                CheckAnimalCount(0, 6);
                break;
            case NoobStepName.Unlock_2nd_Place:
                ActiveLeftButtonGroup();
                SetLocalizationText(2100004);
                // Step4CheckMoney can jump two steps at once or point the hand at a target once 60
                // money is available.
                Step4CheckMoney();
                break;
            case NoobStepName.Select_2nd:
                ActiveLeftButtonGroup();
                CheckPlace(1);
                break;
            case NoobStepName.Collect_1K_Money:
                ActiveLeftButtonGroup();
                SetLocalizationText(2100005);
                CheckMoney(1000);
                break;
            case NoobStepName.Buy_Elephant_Auto:
                ActiveLeftButtonGroup();
                SetLocalizationText(2100006);
                // Advances once item 1000001 appears in the player's shop purchase list.
                CheckMoneyBuy(1000001);
                break;
            case NoobStepName.Close_ShopPage:
                ActiveLeftButtonGroup();
                ActiveButtonDaimond();
                break;
            case NoobStepName.Use_Bullhorn:
                ActiveLeftButtonGroup();
                ActiveRightButtonGroup();
                ActiveButtonDaimond();
                ImageBullhorn.raycastTarget = true;
                SetLocalizationText(2100007);
                break;
            case NoobStepName.Unlock_4th_Place:
                ActiveLeftButtonGroup();
                ActiveRightButtonGroup();
                ActiveButtonDaimond();
                ImageBullhorn.raycastTarget = true;
                SetLocalizationText(2100012);
                break;
            case NoobStepName.Select_4th:
                ActiveLeftButtonGroup();
                ActiveRightButtonGroup();
                ActiveButtonDaimond();
                ImageBullhorn.raycastTarget = true;
                CheckPlace(3);
                SetLocalizationText(2100012);
                break;
            case NoobStepName.Collect_100K_Money:
                ActiveLeftButtonGroup();
                ActiveRightButtonGroup();
                ActiveButtonDaimond();
                ImageBullhorn.raycastTarget = true;
                SetLocalizationText(2100008);
                CheckMoney(100000);
                break;
            case NoobStepName.Unlock_5th_Place:
                ActiveLeftButtonGroup();
                ActiveRightButtonGroup();
                ActiveButtonDaimond();
                ImageBullhorn.raycastTarget = true;
                ImageMonkey.raycastTarget = true;
                SetLocalizationText(2100010);
                break;
            case NoobStepName.Select_5th:
                ActiveLeftButtonGroup();
                ActiveRightButtonGroup();
                ActiveButtonDaimond();
                ImageBullhorn.raycastTarget = true;
                ImageMonkey.raycastTarget = true;
                SetLocalizationText(2100010);
                CheckPlace(4);
                break;
            case NoobStepName.Buy_TimeSkip:
                ActiveLeftButtonGroup();
                ActiveRightButtonGroup();
                ActiveButtonDaimond();
                ImageBullhorn.raycastTarget = true;
                ImageMonkey.raycastTarget = true;
                SetLocalizationText(2100013);
                break;
            case NoobStepName.Use_Monkey:
                ActiveLeftButtonGroup();
                ActiveRightButtonGroup();
                ActiveMonkey();
                ActiveButtonDaimond();
                ActiveButtonOption();
                ImageBullhorn.raycastTarget = true;
                ImageMonkey.raycastTarget = true;
                SetLocalizationText(2100009);
                break;
            case NoobStepName.Do_Wild_Release:
                ActiveLeftButtonGroup();
                ActiveRightButtonGroup();
                ActiveMonkey();
                ActiveButtonDaimond();
                ActiveButtonOption();
                ImageBullhorn.raycastTarget = true;
                ImageMonkey.raycastTarget = true;
                SetLocalizationText(2100011);
                break;
            case NoobStepName.Clear:
                ActiveLeftButtonGroup();
                ActiveRightButtonGroup();
                ActiveButtonQuest();
                ActiveButtonDaily();
                ActiveMonkey();
                ActiveButtonDaimond();
                ActiveButtonSeed();
                ActiveButtonOption();
                ImageBullhorn.raycastTarget = true;
                ImageMonkey.raycastTarget = true;
                // Leaves every HUD element enabled and clickable, then removes this object, so no
                // tutorial code runs after Clear.
                Destroy(gameObject);
                break;
        }

        // This runs after the switch, so the info group is hidden on any frame outside
        // Collect_1K_Money.
        if (Singleton<PlayerDataSystem>.Instance.NoobStep != NoobStepName.Collect_1K_Money)
        {
            InActiveGameObjectTipsInfoGroup();
        }

        // While Do_Wild_Release is active, the hand and mask are hidden on any frame where a page,
        // a popup or the add-count display is showing.
        if(Singleton<PlayerDataSystem>.Instance.NoobStep == NoobStepName.Do_Wild_Release)
        {
            if (SingletonMono<UIPageManager>.Instance.HavePageOpen() || SingletonMono<UIPageManager>.Instance.HavePopupOpen() || SingletonMono<GameUIButton>.Instance.IsShowAddCount)
            {
                FalseTips();
            }
        }
    }

    /// <summary>
    /// While the completion animation runs, the text is not changed. On the first Update after
    /// IsRunMove clears, the new step's text is written.
    /// </summary>
    void SetLocalizationText(int id)
    {
        if(IsRunMove == false)
        {
            TextLocalizationNowStep.SetLocalization(id);
        }
        
    }

    /// <summary>
    /// A non-null entry at index means that place is filled. NoobStep changes at once, so Update
    /// won't run this check again on the next frame.
    /// </summary>
    void CheckPlace(int index)
    {
        if (SingletonMono<ZooGroup>.Instance.AnimalObjects[index] != null)
        {
            Singleton<PlayerDataSystem>.Instance.NoobStep += 1;
            FalseTips();
            StartCoroutine(RunTipsMove());
        }
    }

    /// <summary>
    /// Compares PlayerDataSystem.Money with the target. On success it advances the step, hides the
    /// hand and starts the completion animation.
    /// </summary>
    void CheckMoney(int target)
    {
        if (Singleton<PlayerDataSystem>.Instance.Money >= target)
        {
            Singleton<PlayerDataSystem>.Instance.NoobStep += 1;
            FalseTips();
            StartCoroutine(RunTipsMove());
        }
    }

    /// <summary>
    /// The null check comes first, so Count is read only for a slot that exists.
    /// </summary>
    void CheckAnimalCount(int index, int target)
    {
        if (SingletonMono<ZooGroup>.Instance.AnimalObjects[index] != null && SingletonMono<ZooGroup>.Instance.AnimalObjects[index].Count >= target)
        {
            Singleton<PlayerDataSystem>.Instance.NoobStep += 1;
            FalseTips();
            StartCoroutine(RunTipsMove());
        }
    }

    /// <summary>
    /// Advances without RunTipsMove, so this step gives no sound, reward or banner animation. Only
    /// the hand is moved for the new step.
    /// </summary>
    void CheckMoneyBuy(int id)
    {
        if (Singleton<PlayerDataSystem>.Instance.GetShopMoneyBuyList().Contains(id))
        {
            Singleton<PlayerDataSystem>.Instance.NoobStep += 1;
            FalseTips();
            SwitchImageTipsPos();
        }
    }

    /// <summary>
    /// Advances only from Finish_Bullhorn, so repeated calls at other steps do nothing.
    /// </summary>
    public void AddStepBullhorn()
    {
        if(Singleton<PlayerDataSystem>.Instance.NoobStep == NoobStepName.Finish_Bullhorn)
        {
            Singleton<PlayerDataSystem>.Instance.NoobStep += 1;
            FalseTips();
            StartCoroutine(RunTipsMove());
        }
    }

    /// <summary>
    /// Advances only from Finish_Monkey.
    /// </summary>
    public void AddStepMokey()
    {
        if (Singleton<PlayerDataSystem>.Instance.NoobStep == NoobStepName.Finish_Monkey)
        {
            Singleton<PlayerDataSystem>.Instance.NoobStep += 1;
            FalseTips();
            StartCoroutine(RunTipsMove());
        }
    }

    /// <summary>
    /// Called when a page closes. It advances from any of the five listed waiting steps and does
    /// nothing at other steps.
    /// </summary>
    public void CheckClosePage()
    {
        if(Singleton<PlayerDataSystem>.Instance.NoobStep == NoobStepName.Close_Add_Mode || Singleton<PlayerDataSystem>.Instance.NoobStep == NoobStepName.Close_ShopPage || Singleton<PlayerDataSystem>.Instance.NoobStep == NoobStepName.Close_ShopPage_TimeSkip || Singleton<PlayerDataSystem>.Instance.NoobStep == NoobStepName.Finish_Bullhorn || Singleton<PlayerDataSystem>.Instance.NoobStep == NoobStepName.Finish_Monkey)
        {
            Singleton<PlayerDataSystem>.Instance.NoobStep += 1;
            FalseTips();
            StartCoroutine(RunTipsMove());
        }
    }

    /// <summary>
    /// Advances and hides the hand with no completion animation. SwitchImageTipsPos is not called,
    /// so the new step's hand position is not set here.
    /// </summary>
    public void CheckBuyTimeSkip()
    {
        if (Singleton<PlayerDataSystem>.Instance.NoobStep == NoobStepName.Buy_TimeSkip)
        {
            Singleton<PlayerDataSystem>.Instance.NoobStep += 1;
            FalseTips();
        }
    }

    /// <summary>
    /// Started by SwitchImageTipsPos at Use_Monkey. It waits up to 30 × 0.1 s (about 3 s) and exits
    /// as soon as the step changes. It then shows the hand at (-450,180) only if no page is open.
    /// </summary>
    IEnumerator WaitMonkeyShow()
    {
        for(int i = 0; i < 30; i++)
        {
            if(Singleton<PlayerDataSystem>.Instance.NoobStep != NoobStepName.Use_Monkey)
            {
                yield break;
            }
            yield return new WaitForSeconds(0.1f);
            if (Singleton<PlayerDataSystem>.Instance.NoobStep != NoobStepName.Use_Monkey)
            {
                yield break;
            }
        }

        if (Singleton<PlayerDataSystem>.Instance.NoobStep != NoobStepName.Use_Monkey)
        {
            yield break;
        }
        if (SingletonMono<UIPageManager>.Instance.HavePageOpen() == false)
        {
            SetTipsHandPos(new Vector2(-450f, 180f));
        }
    }

    /// <summary>
    /// Advances from Do_Wild_Release and repositions the hand. There is no RunTipsMove, so no
    /// reward or sound is given.
    /// </summary>
    public void AddStepWildRelease()
    {
        if(Singleton<PlayerDataSystem>.Instance.NoobStep == NoobStepName.Do_Wild_Release)
        {
            Singleton<PlayerDataSystem>.Instance.NoobStep += 1;
            SwitchImageTipsPos();
        }
    }

    /// <summary>
    /// If place 1 is already filled, the step jumps two enum values in one go. Otherwise, with at
    /// least 60 money and no page or popup open, the hand is pointed at (360,-300). When neither
    /// holds, the hand is left as it is.
    /// </summary>
    void Step4CheckMoney()
    {
        if (SingletonMono<ZooGroup>.Instance.AnimalObjects[1] != null)
        {
            Singleton<PlayerDataSystem>.Instance.NoobStep+=2;
            FalseTips();
            StartCoroutine(RunTipsMove());
        }
        else if (Singleton<PlayerDataSystem>.Instance.Money >= 60 && SingletonMono<UIPageManager>.Instance.HavePageOpen() == false && SingletonMono<UIPageManager>.Instance.HavePopupOpen() == false)
        {
            SetTipsHandPos(new Vector2(360f, -300f));
        }
    }

    /// <summary>
    /// Runs after a step has already been advanced, so OtherAward and CheckRate see the new step.
    /// For example, finishing Select_1st enters Collect_20_Moeny, which pays 16.
    /// </summary>
    IEnumerator RunTipsMove()
    {
        IsRunMove = true;

        // No completion sound plays when the step just entered is Unlock_2nd_Place.
        if(Singleton<PlayerDataSystem>.Instance.NoobStep != NoobStepName.Unlock_2nd_Place)
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.NoobFinish);
        }
        OtherAward();


        // DOKill stops any fade still running on the background from BackWaitToClear before it is
        // recoloured.
        ImageTipsBack.DOKill();
        ImageTipsBack.color = Color.green;
        // The green banner stays on screen for 3 s. The banner then shrinks over 0.1 s, and the
        // 0.25 s wait covers that tween before the state is reset.
        yield return new WaitForSeconds(3f);
        CheckRate();
        RectTransformTips.DOScale(Vector3.zero, 0.1f);
        yield return new WaitForSeconds(0.25f);

        // Restores the banner, its colour, its scale, its parked position and the money icon, so
        // the next step starts from the same state AwakeTipsMove uses.
        IsRunMove = false;
        ImageTipsBack.color = Color.white;
        RectTransformTips.localScale = Vector3.one;
        RectTransformTips.anchoredPosition = Vector2.up * 100f;
        RectTransformImageMoney.anchoredPosition = new Vector2(-90f, 150f);


        // These waiting steps have no banner text of their own. The banner stays parked off-screen
        // and only the hand is placed until a callback advances the step.
        if(Singleton<PlayerDataSystem>.Instance.NoobStep == NoobStepName.Close_Add_Mode || Singleton<PlayerDataSystem>.Instance.NoobStep == NoobStepName.Close_ShopPage || Singleton<PlayerDataSystem>.Instance.NoobStep == NoobStepName.Finish_Bullhorn || Singleton<PlayerDataSystem>.Instance.NoobStep == NoobStepName.Finish_Monkey)
        {
            SwitchImageTipsPos();
            yield break;
        }

            // Slides the banner back in over 0.25 s, then schedules the background fade.
            RectTransformTips.DOAnchorPos(Vector2.zero, 0.25f).OnComplete(() =>
            {
                StartCoroutine(BackWaitToClear());
            });

        // After 0.1 s the hand is placed for the new step. The group and info reveals that follow
        // match those in AwakeTipsMove.
        yield return new WaitForSeconds(0.1f);
        SwitchImageTipsPos();
        if (Singleton<PlayerDataSystem>.Instance.NoobStep == NoobStepName.Add_5_Elephant)
        {
            ActiveLeftButtonGroup();
        }
        if (Singleton<PlayerDataSystem>.Instance.NoobStep == NoobStepName.Buy_Elephant_Auto)
        {
            ActiveRightButtonGroup();
        }
        if (Singleton<PlayerDataSystem>.Instance.NoobStep == NoobStepName.Collect_1K_Money)
        {
            yield return new WaitForSeconds(0.5f);
            ActiveGameObjectTipsInfoGroup();
        }
    }

    /// <summary>
    /// Waits 0.75 s after the banner arrives, then fades the background alpha to 0 over 1 s.
    /// RunTipsMove restores full white on the next completion.
    /// </summary>
    IEnumerator BackWaitToClear()
    {
        yield return new WaitForSeconds(0.75f);
        ImageTipsBack.DOFade(0f, 1f);
    }

    /// <summary>
    /// The rating popup opens only when the step just entered is Collect_100K_Money and
    /// PlayerPrefsManager.IsRate is false.
    /// </summary>
    void CheckRate()
    {
        if(Singleton<PlayerDataSystem>.Instance.NoobStep == NoobStepName.Collect_100K_Money)
        {
            if(PlayerPrefsManager.IsRate == false)
            {
                SingletonMono<PopupPageRate>.Instance.OpenPage();
            }
        }
    }

    /// <summary>
    /// Pays the reward for the step just entered. It adds the amount to GameMainSystem.Money and
    /// TotalAwardMoney, shows it as "+" plus the formatted amount, and slides the money icon down
    /// over 0.5 s. Steps without a case pay nothing.
    /// </summary>
    void OtherAward()
    {
        // The icon is reset first, so each payout slides down from the same start point.
        RectTransformImageMoney.anchoredPosition = new Vector2(-90f, 150f);
        switch (Singleton<PlayerDataSystem>.Instance.NoobStep)
        {
            case NoobStepName.Collect_20_Moeny:
                SingletonMono<GameMainSystem>.Instance.Money += 16;
                Singleton<PlayerDataSystem>.Instance.TotalAwardMoney += 16;
                TextAddMoney.text = "+" + GameStringSystem.BigNameberString(16);
                RectTransformImageMoney.DOAnchorPos(new Vector2(-90f, -110f), 0.5f);
                break;
            case NoobStepName.Collect_1K_Money:
                SingletonMono<GameMainSystem>.Instance.Money += 600;
                Singleton<PlayerDataSystem>.Instance.TotalAwardMoney += 600;
                TextAddMoney.text = "+" + GameStringSystem.BigNameberString(600);
                RectTransformImageMoney.DOAnchorPos(new Vector2(-90f, -110f), 0.5f);
                break;
            case NoobStepName.Unlock_4th_Place:
                SingletonMono<GameMainSystem>.Instance.Money += 35000;
                Singleton<PlayerDataSystem>.Instance.TotalAwardMoney += 35000;
                TextAddMoney.text = "+" + GameStringSystem.BigNameberString(35000);
                RectTransformImageMoney.DOAnchorPos(new Vector2(-90f, -110f), 0.5f);
                break;
            case NoobStepName.Collect_100K_Money:
                SingletonMono<GameMainSystem>.Instance.Money += 70000;
                Singleton<PlayerDataSystem>.Instance.TotalAwardMoney += 70000;
                TextAddMoney.text = "+" + GameStringSystem.BigNameberString(70000);
                RectTransformImageMoney.DOAnchorPos(new Vector2(-90f, -110f), 0.5f);
                break;
            case NoobStepName.Unlock_5th_Place:
                SingletonMono<GameMainSystem>.Instance.Money += 20900000;
                Singleton<PlayerDataSystem>.Instance.TotalAwardMoney += 20900000;
                TextAddMoney.text = "+" + GameStringSystem.BigNameberString(20900000);
                RectTransformImageMoney.DOAnchorPos(new Vector2(-90f, -110f), 0.5f);
                break;
            case NoobStepName.Do_Wild_Release:
                // 3,000,000,000 is larger than int.MaxValue (2,147,483,647). The amount is
                // therefore given as a long and wrapped in StdBigNumber, while the other cases use
                // int literals.
                SingletonMono<GameMainSystem>.Instance.Money += new BigNumber.StdBigNumber(3000000000L);
                Singleton<PlayerDataSystem>.Instance.TotalAwardMoney += new BigNumber.StdBigNumber(3000000000L);
                TextAddMoney.text = "+" + GameStringSystem.BigNameberString(new BigNumber.StdBigNumber(3000000000L));
                RectTransformImageMoney.DOAnchorPos(new Vector2(-90f, -110f), 0.5f);
                break;
        }
    }

    /// <summary>
    /// This and the helpers below call SetActive only when the state would change. That keeps
    /// Update's per-frame calls from repeating activation.
    /// </summary>
    void ActiveLeftButtonGroup()
    {
        if(GameObjectLeftButtonGroup.activeSelf == false)
        {
            GameObjectLeftButtonGroup.SetActive(true);
        }
    }

    void ActiveRightButtonGroup()
    {
        if (GameObjectRightButtonGroup.activeSelf == false)
        {
            GameObjectRightButtonGroup.SetActive(true);
        }
    }

    void ActiveButtonQuest()
    {
        if (ButtonQuest.activeSelf == false)
        {
            ButtonQuest.SetActive(true);
        }
    }

    void ActiveButtonDaily()
    {
        if (ButtonDaily.activeSelf == false)
        {
            ButtonDaily.SetActive(true);
        }
    }

    void ActiveMonkey()
    {
        if (GameObjectMonkey.activeSelf == false)
        {
            GameObjectMonkey.SetActive(true);
        }
    }

    void ActiveButtonDaimond()
    {
        if (GameObjectButtonDaimond.activeSelf == false)
        {
            GameObjectButtonDaimond.SetActive(true);
        }
    }

    void ActiveButtonSeed()
    {
        if (GameObjectButtonSeed.activeSelf == false)
        {
            GameObjectButtonSeed.SetActive(true);
        }
    }

    /// <summary>
    /// The info group is also turned on by the two coroutines, at Collect_1K_Money only.
    /// </summary>
    void ActiveGameObjectTipsInfoGroup()
    {
        if (GameObjectTipsInfoGroup.activeSelf == false)
        {
            GameObjectTipsInfoGroup.SetActive(true);
        }
    }

    void InActiveGameObjectTipsInfoGroup()
    {
        if (GameObjectTipsInfoGroup.activeSelf == true)
        {
            GameObjectTipsInfoGroup.SetActive(false);
        }
    }

    void ActiveButtonOption()
    {
        if (GameObjectButtonOption.activeSelf == false)
        {
            GameObjectButtonOption.SetActive(true);
        }
    }

    /// <summary>
    /// Places the hand, or hides it, for the current step. GameObjectBlock is always cleared first.
    /// DPI branches give separate coordinates for 4:3, 16:10 and 18:9, with one default for every
    /// other ratio.
    /// </summary>
    void SwitchImageTipsPos()
    {
        GameObjectBlock.SetActive(false);
        switch (Singleton<PlayerDataSystem>.Instance.NoobStep)
        {
            case NoobStepName.Unlock_1st_Place:
                SetTipsHandPos(new Vector2(-105f, -300f));
                break;
            case NoobStepName.Collect_20_Moeny:
                SetTipsHandPos(new Vector2(-105f, -300f));
                // The hand stays at the same spot as in the Unlock_1st_Place case, but the mask is
                // hidden.
                RectTransformTipsMask.gameObject.SetActive(false);
                break;
            case NoobStepName.Add_5_Elephant:
                if (DpiSystem.NowDPI == DPI.DPI_4_3)
                {
                    SetTipsHandPos(new Vector2(-750f, -780f));
                }
                else if (DpiSystem.NowDPI == DPI.DPI_16_10)
                {
                    SetTipsHandPos(new Vector2(-700f, -550f));
                }
                else if (DpiSystem.NowDPI == DPI.DPI_18_9)
                {
                    SetTipsHandPos(new Vector2(-850f, -480f));
                }
                else
                {
                    SetTipsHandPos(new Vector2(-700f, -480f));
                }
                break;
            case NoobStepName.Close_Add_Mode:
                if (DpiSystem.NowDPI == DPI.DPI_4_3)
                {
                    SetTipsHandPos(new Vector2(-750f, -780f));
                }
                else if (DpiSystem.NowDPI == DPI.DPI_16_10)
                {
                    SetTipsHandPos(new Vector2(-700f, -550f));
                }
                else if (DpiSystem.NowDPI == DPI.DPI_18_9)
                {
                    SetTipsHandPos(new Vector2(-850f, -480f));
                }
                else
                {
                    SetTipsHandPos(new Vector2(-700f, -480f));
                }
                break;
            case NoobStepName.Unlock_2nd_Place:
                FalseTips();
                break;
            case NoobStepName.Collect_1K_Money:
                FalseTips();
                break;
            case NoobStepName.Buy_Elephant_Auto:
                // The hand is shown, mirrored, only if Money is at least 1000 when this runs.
                // Otherwise the hand and mask are hidden.
                if (Singleton<PlayerDataSystem>.Instance.Money >= 1000)
                {
                    if (DpiSystem.NowDPI == DPI.DPI_4_3)
                    {
                        SetTipsHandPos(new Vector2(800f, -720f), true);
                    }
                    else if (DpiSystem.NowDPI == DPI.DPI_16_10)
                    {
                        SetTipsHandPos(new Vector2(730f, -520f), true);
                    }
                    else if (DpiSystem.NowDPI == DPI.DPI_18_9)
                    {
                        SetTipsHandPos(new Vector2(850f, -450f), true);
                    }
                    else
                    {
                        SetTipsHandPos(new Vector2(730f, -450f), true);
                    }
                }
                else
                {
                    FalseTips();
                }
                break;
            case NoobStepName.Close_ShopPage:
                if (DpiSystem.NowDPI == DPI.DPI_4_3)
                {
                    // The hand is drawn at 0.75 scale for this step.
                    SetTipsHandPos(new Vector2(-850f, -690), false, Vector3.one * 0.75f);
                }
                else if (DpiSystem.NowDPI == DPI.DPI_16_10)
                {
                    SetTipsHandPos(new Vector2(-790f, -530), false, Vector3.one * 0.75f);
                }
                else if (DpiSystem.NowDPI == DPI.DPI_18_9)
                {
                    SetTipsHandPos(new Vector2(-900f, -460), false, Vector3.one * 0.75f);
                }
                else
                {
                    SetTipsHandPos(new Vector2(-775f, -450), false, Vector3.one * 0.75f);
                }
                break;
            case NoobStepName.Use_Bullhorn:
                // This case has no 16:10 branch, so 16:10 uses the default position (610,200).
                if (DpiSystem.NowDPI == DPI.DPI_4_3)
                {
                    SetTipsHandPos(new Vector2(670f, 380f));
                }
                else if (DpiSystem.NowDPI == DPI.DPI_18_9)
                {
                    SetTipsHandPos(new Vector2(550f, 200f));
                }
                else
                {
                    SetTipsHandPos(new Vector2(610f, 200f));
                }
                break;
            case NoobStepName.Finish_Bullhorn:
                FalseTips();
                break;
            case NoobStepName.Unlock_4th_Place:
                FalseTips();
                break;
            case NoobStepName.Collect_100K_Money:
                FalseTips();
                break;
            case NoobStepName.Unlock_5th_Place:
                FalseTips();
                break;
            case NoobStepName.Buy_TimeSkip:
                if (DpiSystem.NowDPI == DPI.DPI_4_3)
                {
                    SetTipsHandPos(new Vector2(800f, -720f), true);
                }
                else if (DpiSystem.NowDPI == DPI.DPI_16_10)
                {
                    SetTipsHandPos(new Vector2(730f, -520f), true);
                }
                else if (DpiSystem.NowDPI == DPI.DPI_18_9)
                {
                    SetTipsHandPos(new Vector2(850f, -450f), true);
                }
                else
                {
                    SetTipsHandPos(new Vector2(730f, -450f), true);
                }
                break;
            case NoobStepName.Close_ShopPage_TimeSkip:
                FalseTips();
                break;
            case NoobStepName.Use_Monkey:
                // The hand for this step is placed later by WaitMonkeyShow, if the step is still
                // Use_Monkey after about 3 s.
                StartCoroutine(WaitMonkeyShow());
                break;
            case NoobStepName.Finish_Monkey:
                FalseTips();
                break;
            case NoobStepName.Do_Wild_Release:
                FalseTips();
                break;
            case NoobStepName.Clear:
                FalseTips();
                break;
        }
    }

    /// <summary>
    /// Hides the hand, the mask and the click blocker. GameObjectBlock is left unchanged.
    /// </summary>
    public void FalseTips()
    {
        RectTransformTipsHand.gameObject.SetActive(false);
        RectTransformTipsMask.gameObject.SetActive(false);
        GameObjectNotClick.SetActive(false);
    }

    /// <summary>
    /// The default size is the zero vector and is read as "use scale one". For example, size
    /// (0,0,0) becomes (1,1,1). isReverse rotates the hand 180° about Y, which mirrors it
    /// horizontally.
    /// </summary>
    public void SetTipsHandPos(Vector2 pos, bool isReverse = false, Vector3 size = new Vector3())
    {
        RectTransformTipsHand.gameObject.SetActive(true);
        RectTransformTipsHand.anchoredPosition = pos;
        if (isReverse)
        {
            RectTransformTipsHand.localEulerAngles = Vector3.up * 180f;
        }
        else
        {
            RectTransformTipsHand.localEulerAngles = Vector3.zero;
        }
        if(size == new Vector3())
        {
            size = Vector3.one;
        }
        RectTransformTipsHand.localScale = size;
    }
    /// <summary>
    /// A zero size is read as (2,2,2). Showing the mask always turns on the click blocker as well,
    /// and FalseTips turns both off.
    /// </summary>
    public void SetTipsMask(Vector2 pos, Vector3 size = new Vector3())
    {
        if (size == new Vector3())
        {
            size = new Vector3(2f, 2f, 2f);
        }
        RectTransformTipsMask.gameObject.SetActive(true);
        RectTransformTipsMask.anchoredPosition = pos;
        RectTransformTipsMask.localScale = size;
        GameObjectNotClick.SetActive(true);
    }

    public void ActiveBlock()
    {
        GameObjectBlock.SetActive(true);
    }

    public void InactiveBlock()
    {
        GameObjectBlock.SetActive(false);
    }

    /// <summary>
    /// Reports whether the mask is active, based on the mask's activeSelf.
    /// </summary>
    public bool IsShowMask()
    {
        return RectTransformTipsMask.gameObject.activeSelf;
    }

    public bool IsShowBlock()
    {
        return GameObjectBlock.activeSelf;
    }

    /// <summary>
    /// Switches overrideSorting on this object's Canvas on or off.
    /// </summary>
    public void SwitchCanvas(bool isOverride)
    {
        CanvasThis.overrideSorting = isOverride;
    }
}
