/*
 * Flies an animal's spray sprite from the clicked animal to a fixed world point over 0.5 s. It
 * then shrinks the sprite, pulses the car image to 1.1x and back, and destroys itself.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class WildReleaseFlyAnimal : MonoBehaviour
{
    [SerializeField]
    SpriteRenderer SpriteRendererThis = default;

    RectTransform RectTransformImageCar = default;

    void Start()
    {
        // SetData runs right after Instantiate, before Start. The car reference is still safe,
        // because IntoCar reads it only after the 0.5 s move, when Start has already run.
        RectTransformImageCar = SingletonMono<GameMainSystem>.Instance.RectTransformImageCar;
    }

    public void SetData(int id, Vector3 pos)
    {
        transform.position = pos;

        SpriteRendererThis.sprite = AssetBundleManager.Spary("Animal_Spary_" + id);
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Fly);
        transform.DOMove(new Vector2(-22.5f, -9.5f), 0.5f).OnComplete(() => StartCoroutine(IntoCar()));
    }

    IEnumerator IntoCar()
    {
        transform.DOScale(Vector3.zero, 0.1f);

        // Killing the car's earlier tweens makes overlapping arrivals restart the pulse from the
        // car's current scale.
        RectTransformImageCar.DOKill();
        RectTransformImageCar.DOScale(Vector3.one * 1.1f, 0.1f);

        yield return new WaitForSeconds(0.1f);

        RectTransformImageCar.DOScale(Vector3.one, 0.1f);

        yield return new WaitForSeconds(0.1f);

        Destroy(gameObject);
    }
}
