/*
 * Draws a trail behind the mouse with a LineRenderer. Each frame, every point takes the position
 * of the next one, and the last point takes the cursor's world position, so the tail lags by one
 * frame per point. A mouse click collapses all points onto the cursor.
 */
using System.Collections;
using UnityEngine;

public class LineRendererFollowMouse : MonoBehaviour
{
    [SerializeField]
    private LineRenderer LineRenderer;
    private Color ColorStart = Color.white;
    private Color ColorEnd = Color.white;

    private void Start()
    {
        this.StartCoroutine(this.MathLine());
    }

    IEnumerator MathLine()
    {
        // Waits until the mouse position is no longer zero before seeding the line from it.
        while (Input.mousePosition == Vector3.zero)
        {
            yield return null;
        }

        SetMousePosInAllPos();

        while (true)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Collapsing every point onto the cursor stops the trail from stretching from the
                // old position to the click point.
                SetMousePosInAllPos();
            }
            MovePos();
            yield return null;
        }
    }

    private void SetMousePosInAllPos()
    {
        for (int i = 0; i < LineRenderer.positionCount; i++)
        {
            Vector3 newMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            newMousePosition.z = 0.0f;
            LineRenderer.SetPosition(i, newMousePosition);
        }
    }

    private void MovePos()
    {
        for (int i = 0; i < LineRenderer.positionCount - 1; i++)
        {
            Vector3 newMousePosition = LineRenderer.GetPosition(i + 1);
            // Z is kept at zero so the line stays on a single plane.
            newMousePosition.z = 0.0f;
            LineRenderer.SetPosition(i, newMousePosition);
        }
        Vector3 endMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        endMousePosition.z = 0.0f;
        LineRenderer.SetPosition(LineRenderer.positionCount - 1, endMousePosition);
    }

    private void SetRandomColor()
    {
        // The previous end color becomes the new start color, so the line's gradient carries on
        // from its last color.
        this.ColorStart = this.ColorEnd;
        this.ColorEnd = new Color(Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f));
        LineRenderer.startColor = this.ColorStart;
        LineRenderer.endColor = this.ColorEnd;
    }
}
