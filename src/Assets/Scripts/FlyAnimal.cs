/*
 * Shows an animal's spray sprite that physics launches upward with a random sideways push and
 * spin. It plays the fly sound and destroys itself after 0.65 s. SetData chooses the sprite by
 * animal id.
 */
using System.Collections;
using UnityEngine;

public class FlyAnimal : MonoBehaviour
{
    [SerializeField]
    SpriteRenderer SpriteRendererThis = default;

    [SerializeField]
    Rigidbody2D Rigidbody2DThis = default;

    void Start()
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Fly);

        // The impulse has x in [-10, 10] and y fixed at 50. The torque uses the int overload, so
        // it is a whole number from 180 to 359.
        Rigidbody2DThis.AddForce(new Vector2(Random.Range(-10f, 10f), 50), ForceMode2D.Impulse);
        Rigidbody2DThis.AddTorque(Random.Range(180, 360));

        StartCoroutine(WaitToDestory());
    }

    public void SetData(int id)
    {
        SpriteRendererThis.sprite = AssetBundleManager.Spary("Animal_Spary_" + id);
    }

    IEnumerator WaitToDestory()
    {
        yield return new WaitForSeconds(0.65f);
        Destroy(gameObject);
    }
}
