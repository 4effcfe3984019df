/*
 * Plays a short timed income animation over a dimmed background and then hides itself; it has no
 * buttons. OpenPage snaps the page into place, starts the fade and starts PlayIncome. PlayIncome
 * times three drop sounds and one find sound against the IncomeDrop animation. After 1.7 seconds
 * in total, it resets the fade, parks the page 3000 units up and clears IsOpen.
 */
using BigNumber;
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PopupPageAllIncome : SingletonMono<PopupPageAllIncome>
{

    [SerializeField] private RectTransform RectTransformThisPage;
    [SerializeField] private Image ImageFade;
    [SerializeField] private Animator AnimatorIncome;

    public bool IsOpen { get; private set; }

    // Start is called before the first frame update
    void Start()
    {
        RectTransformThisPage.anchoredPosition = Vector2.up * 3000;
    }

    public void OpenPage()
    {
        RectTransformThisPage.SetAsLastSibling();

        // The page is placed instantly rather than tweened, so the animation timing starts from
        // the moment OpenPage runs.
        RectTransformThisPage.anchoredPosition = Vector2.zero;

        ImageFade.gameObject.SetActive(true);
        ImageFade.DOFade(0.8f, 0.25f);

        IsOpen = true;

        StartCoroutine(PlayIncome());
    }

    private IEnumerator PlayIncome()
    {
        AnimatorIncome.Play("IncomeDrop");
        yield return new WaitForSeconds(0.05f);
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Drop);
        yield return new WaitForSeconds(0.1f);
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Drop);
        yield return new WaitForSeconds(0.1f);
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Drop);
        // The waits add up to 0.05 + 0.1 + 0.1 + 0.3 = 0.55 seconds before the last sound, and 1.7
        // seconds before the page hides.
        yield return new WaitForSeconds(0.3f);
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.PuzzleFind);



        yield return new WaitForSeconds(1.15f);

        ImageFade.gameObject.SetActive(false);
        // Resetting the color to clear sets alpha back to zero, so the next DOFade to 0.8 starts
        // again from transparent.
        ImageFade.color = Color.clear;
        RectTransformThisPage.anchoredPosition = Vector2.up * 3000;

        IsOpen = false;
    }

}
