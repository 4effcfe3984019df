/*
 * Spawns a short-lived UI icon that pops upward with a spin, scales in and then out, and destroys
 * itself 0.65 seconds later. SetData chooses its sprite from an animal id.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AddCountFly : MonoBehaviour
{
    [SerializeField]
    private RectTransform RectTransformThis = default;

    [SerializeField]
    private Image ImageThis = default;

    [SerializeField]
    private Rigidbody2D Rigidbody2DThis = default;

    [SerializeField]
    private Canvas CanvasThis = default;

    private void Start()
    {
        // Lets this nested canvas use its own sorting order instead of inheriting the parent's.
        CanvasThis.overrideSorting = true;

        // A random horizontal offset in [-75, 75] spreads out icons that are spawned together.
        RectTransformThis.anchoredPosition = Vector2.right * Random.Range(-75f, 75f);

        Rigidbody2DThis.AddForce(new Vector2(0, 50), ForceMode2D.Impulse);
        Rigidbody2DThis.AddTorque(180);

        StartCoroutine(WaitToDestory());
    }

    public void SetData(int id)
    {
        ImageThis.sprite = AssetBundleManager.SmallIcon("Animal_Icon_" + id);
        ImageThis.SetNativeSize();
    }

    System.Collections.IEnumerator WaitToDestory()
    {
        RectTransformThis.localScale = Vector3.zero;
        // The scale-in takes 0.325 s, which matches the wait below, so the shrink tween starts
        // only after the growth has finished.
        RectTransformThis.DOScale(Vector3.one * 0.75f, 0.325f);

        yield return new WaitForSeconds(0.325f);

        RectTransformThis.DOScale(Vector3.zero, 0.325f);

        yield return new WaitForSeconds(0.325f);

        Destroy(this.gameObject);
    }
}
