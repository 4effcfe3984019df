/*
 * Brief clock overlay with no buttons. ShowClock brings the page in over a 0.8 backdrop fade,
 * plays the Clock animation and closes the page by itself 1.5 s later. Start only parks the page
 * 3000 units up.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PopupPageSkipTime : SingletonMono<PopupPageSkipTime>
{

    [SerializeField] private RectTransform RectTransformThisPage;

    [SerializeField] private Image ImageFade;

    [SerializeField] private Animator AnimatorClock;

    public bool IsOpen { get; private set; }

    // Start is called before the first frame update
    void Start()
    {
        RectTransformThisPage.anchoredPosition = Vector2.up * 3000;
    }

    public void ShowClock()
    {
        RectTransformThisPage.SetAsLastSibling();

        // Cancels a close still pending from an earlier ShowClock; calls at 0 s and 1 s close at
        // 2.5 s, not 1.5 s.
        StopAllCoroutines();

        RunOpenPage();

        IsOpen = true;

        StartCoroutine(PlayClock());
    }

    private void RunOpenPage()
    {
        ImageFade.gameObject.SetActive(true);
        ImageFade.DOFade(0.8f, 0.25f);
        RectTransformThisPage.DOAnchorPos(Vector2.zero, 0.25f);
    }

    private IEnumerator PlayClock()
    {
        AnimatorClock.Play("Clock");
        yield return new WaitForSeconds(1.5f);
        // Closing starts the 0.25 s slide-out; IsOpen drops to false immediately.
        ClosePage();
    }

    private void ClosePage()
    {
        ImageFade.gameObject.SetActive(false);
        ImageFade.color = Color.clear;
        RectTransformThisPage.DOAnchorPos(Vector2.up * 3000, 0.25f);

        IsOpen = false;
    }
}
