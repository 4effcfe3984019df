/*
 * Gives its GameObject a fixed 2.5-second lifetime: a coroutine started in Start waits and then
 * destroys it.
 */
using System.Collections;
using UnityEngine;

public class MagazineFly : MonoBehaviour
{
    private void Start()
    {
        StartCoroutine(WaiyToDestroy());
    }

    IEnumerator WaiyToDestroy()
    {
        yield return new WaitForSeconds(2.5f);
        Destroy(gameObject);
    }
}
