/*
 * Each frame, copies a transform's world position onto a UI RectTransform so it follows.
 */
using UnityEngine;

public class MoveMonkeyButton : MonoBehaviour {

    [SerializeField] private RectTransform RectTransformThis;
    [SerializeField] private Transform TransformMonkey;

    void Start () {

    }

    void Update () {
        RectTransformThis.position = TransformMonkey.position;
    }
}
