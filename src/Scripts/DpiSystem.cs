/*
 * Picks a screen-shape bucket from the width-to-height ratio each time NowDPI is read.
 */
using UnityEngine;

public class DpiSystem
{
    public static DPI NowDPI
    {
        get
        {
            // The float cast avoids integer division. For example, 1920x1080 gives 1.78, which is
            // at least 1.7 and below 1.9, so the result is DPI_16_9.
            float ratio = (float)Screen.width / Screen.height;
            if (ratio < 1.45f)
            {
                return DPI.DPI_4_3;
            }
            if (ratio < 1.7f)
            {
                return DPI.DPI_16_10;
            }
            if (ratio < 1.9f)
            {
                return DPI.DPI_16_9;
            }
            return DPI.DPI_18_9;
        }
    }
}
