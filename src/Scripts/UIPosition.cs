/*
 * Converts a world point into a canvas-centred UI position through the main camera's viewport.
 */
using UnityEngine;

public class UIPosition
{
    public static Vector2 WorldToUI(RectTransform rectTransformCanvas, Vector3 worldPosition)
    {
        Vector3 viewportPosition = Camera.main.WorldToViewportPoint(worldPosition);
        // Viewport coordinates run from 0 to 1, so subtracting 0.5 puts the screen centre at
        // (0,0). For example, viewport (0.75, 0.5) on a 1080x1920 canvas gives (270, 0).
        return new Vector2((viewportPosition.x - 0.5f) * rectTransformCanvas.sizeDelta.x, (viewportPosition.y - 0.5f) * rectTransformCanvas.sizeDelta.y);
    }
}
