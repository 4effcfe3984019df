/*
 * Celebrates getting the first magazine. The magazine appears at a given world position converted
 * into popup-canvas coordinates and rises 150 units. A light appears behind it for 2 seconds, and
 * then the magazine grows to 1.5x and shrinks away. The sequence takes 3 seconds, after which
 * ClosePage hides the light, tells GameUIButton to check the first magazine and parks the page.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PopupPageGetFirstMagazine : SingletonMono<PopupPageGetFirstMagazine>
{

    [SerializeField] private RectTransform RectTransformThisPage;
    [SerializeField] private RectTransform RectTransformMagazine;
    [SerializeField] private RectTransform RectTransformCanvasPopupPage;
    [SerializeField] private RectTransform RectTransformImageLight;

    [SerializeField] private Image ImageFade;
    [SerializeField] private Animator AnimatorLight;

    public bool IsOpen { get; private set; }

    // Start is called before the first frame update
    void Start()
    {
        RectTransformThisPage.anchoredPosition = Vector2.up * 3000;
    }

    public void OpenPage(Vector3 pos)
    {
        RectTransformThisPage.SetAsLastSibling();

        RectTransformThisPage.anchoredPosition = Vector2.zero;
        // The scale is reset because the previous run ended at zero scale.
        RectTransformMagazine.localScale = Vector3.one;
        // WorldToUI converts pos relative to RectTransformCanvasPopupPage, so the magazine starts
        // where the given world position appears on that canvas.
        RectTransformMagazine.anchoredPosition = UIPosition.WorldToUI(RectTransformCanvasPopupPage, pos);

        ImageFade.gameObject.SetActive(true);
        ImageFade.DOFade(0.8f, 0.25f);

        IsOpen = true;

        StartCoroutine(PlayMagazine());
    }

    private IEnumerator PlayMagazine()
    {
        RectTransformMagazine.DOAnchorPosY(RectTransformMagazine.anchoredPosition.y + 150, 0.5f);
        yield return new WaitForSeconds(0.5f);
        // The light is placed only after the 0.5 second rise has finished, so it lands on the
        // magazine's final position.
        RectTransformImageLight.anchoredPosition = RectTransformMagazine.anchoredPosition;
        RectTransformImageLight.gameObject.SetActive(true);
        yield return new WaitForSeconds(2f);
        // The light's Hide animation starts as the magazine scales; ClosePage deactivates the
        // light 0.5 seconds later.
        AnimatorLight.Play("Hide");
        RectTransformMagazine.DOScale(Vector3.one * 1.5f, 0.25f);
        yield return new WaitForSeconds(0.25f);
        RectTransformMagazine.DOScale(Vector3.zero, 0.25f);
        yield return new WaitForSeconds(0.25f);
        ClosePage();
    }

    private void ClosePage()
    {
        // IsOpen is already false when GameUIButton.CheckIsGetFirstMagazine runs.
        IsOpen = false;

        RectTransformImageLight.gameObject.SetActive(false);
        SingletonMono<GameUIButton>.Instance.CheckIsGetFirstMagazine();

        ImageFade.gameObject.SetActive(false);
        ImageFade.color = Color.clear;
        RectTransformThisPage.anchoredPosition = Vector2.up * 3000;

    }
}
