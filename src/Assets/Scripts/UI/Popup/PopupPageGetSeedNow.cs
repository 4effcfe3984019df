/*
 * Plays a car animation over a dimmed background. The car drives in from 5000 units right and
 * honks, then stops with its animator frozen while PopupPageWildReleaseBack is opened with false.
 * It then drives off to -2500 and the page hides. The sequence takes 3.5 seconds, and IsOpen is
 * true throughout.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupPageGetSeedNow : SingletonMono<PopupPageGetSeedNow>
{
    [SerializeField] private RectTransform RectTransformThisPage;

    [SerializeField] private Image ImageFade;

    [SerializeField] private RectTransform RectTransformCar;
    [SerializeField] private Animator AnimatorCar;

    public bool IsOpen { get; private set; }

    // Start is called before the first frame update
    void Start()
    {
        RectTransformThisPage.anchoredPosition = Vector2.up * 3000;
    }

    public void ShowGetSeed()
    {
        RectTransformThisPage.anchoredPosition = Vector2.zero;
        ImageFade.gameObject.SetActive(true);
        ImageFade.DOFade(0.8f, 0.25f);

        IsOpen = true;

        StartCoroutine(PlayCar());
    }

    private IEnumerator PlayCar()
    {
        // The car is moved back to the far right on every run, so each drive-in starts from the
        // same place.
        RectTransformCar.anchoredPosition = Vector2.right * 5000;
        RectTransformCar.DOAnchorPos(Vector2.zero, 1);
        yield return new WaitForSeconds(0.3f);
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.CarHorn);
        yield return new WaitForSeconds(0.7f);
        // Setting the animator speed to 0 freezes the car's animation while it is stopped; it is
        // set back to 1 half a second later.
        AnimatorCar.speed = 0;
        // The 0.3 + 0.7 second waits match the 1 second drive-in, so the other popup opens just as
        // the car arrives.
        SingletonMono<PopupPageWildReleaseBack>.Instance.OpenPage(false);
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.PuzzleFind);
        yield return new WaitForSeconds(0.5f);
        AnimatorCar.speed = 1;
        RectTransformCar.DOAnchorPos(Vector2.right * -2500, 2);
        // The 2 second wait matches the drive-off tween before the fade resets and the page is
        // parked.
        yield return new WaitForSeconds(2);

        ImageFade.gameObject.SetActive(false);
        ImageFade.color = Color.clear;
        RectTransformThisPage.anchoredPosition = Vector2.up * 3000;

        IsOpen = false;
    }
}
