/*
 * Plays a diamond reward animation over a dimmed background and then hides itself, with no
 * buttons. It pops the spawn area in with a 1.2x overshoot and spawns ten FlyIcon prefabs at
 * random offsets around it, 0.1 seconds apart and with a sound each. It then shrinks the area
 * away. IsOpen stays true for the whole 2.2 second sequence.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PopupPageDaimondAdd : SingletonMono<PopupPageDaimondAdd>
{

    [SerializeField] private RectTransform RectTransformThisPage;
    [SerializeField] private RectTransform RectTransformSpawnRect;
    [SerializeField] private Image ImageFade;

    public bool IsOpen { get; private set; }

    void Start()
    {
    }

    public void OpenPage()
    {
        RectTransformThisPage.SetAsLastSibling();

        // The spawn area starts at zero scale so the overshoot grows it from nothing; the previous
        // run also ends at zero.
        RectTransformSpawnRect.localScale = Vector3.zero;

        IsOpen = true;

        ImageFade.gameObject.SetActive(true);
        ImageFade.DOFade(0.8f, 0.25f);
        RectTransformThisPage.anchoredPosition = Vector2.zero;

        StartCoroutine(WaitAnimate());
    }

    private IEnumerator WaitAnimate()
    {
        // It scales up to 1.2 in 0.1 seconds and settles back to 1 in the next 0.1 seconds,
        // matching the waits.
        RectTransformSpawnRect.DOScale(Vector3.one * 1.2f, 0.1f);
        yield return new WaitForSeconds(0.1f);
        RectTransformSpawnRect.DOScale(Vector3.one, 0.1f);

        yield return new WaitForSeconds(0.1f);

        for (int i = 0; i < 10; i++)
        {
            // The spawn position is read on every pass, in world space.
            Vector3 spawnPos = RectTransformSpawnRect.position;
            Instantiate(AssetBundleManager.Prefab("FlyIcon")).GetComponent<FlyIcon>()
                .FlyDaimond(new Vector2(spawnPos.x + Random.Range(-3f, 3f), spawnPos.y + Random.Range(-3f, 3f)));
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.DailyGet);
            yield return new WaitForSeconds(0.1f);
        }

        // The 1 second shrink matches the following 1 second wait, so the page hides only after
        // the area has vanished.
        RectTransformSpawnRect.DOScale(Vector3.zero, 1f);

        yield return new WaitForSeconds(1f);

        ImageFade.gameObject.SetActive(false);
        ImageFade.color = Color.clear;
        RectTransformThisPage.anchoredPosition = Vector2.up * 3000;

        IsOpen = false;
    }
}
