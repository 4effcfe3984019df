/*
 * Game settings held in static members. The mute, language and rating flags are saved to Unity
 * PlayerPrefs as ints, and the rest live only in memory for the current run.
 */
using BigNumber;
using UnityEngine;

public class PlayerPrefsManager
{
    public static bool IsMuteBGM
    {
        // Booleans are stored as 1 or 0; a missing key reads as 0, which means false.
        get { return PlayerPrefs.GetInt("IsMuteBGM", 0) == 1; }
        set { PlayerPrefs.SetInt("IsMuteBGM", value ? 1 : 0); }
    }

    public static bool IsMuteSound
    {
        get { return PlayerPrefs.GetInt("IsMuteSound", 0) == 1; }
        set { PlayerPrefs.SetInt("IsMuteSound", value ? 1 : 0); }
    }

    public static Language NowLanguage
    {
        // With no saved key, the language is Language.EN.
        get { return (Language)PlayerPrefs.GetInt("NowLanguage", (int)Language.EN); }
        set { PlayerPrefs.SetInt("NowLanguage", (int)value); }
    }

    public static bool IsRate
    {
        get { return PlayerPrefs.GetInt("IsRate", 0) == 1; }
        set { PlayerPrefs.SetInt("IsRate", value ? 1 : 0); }
    }

    /// <summary>
    /// The properties from here down are not saved, so they reset whenever the app starts.
    /// </summary>
    public static bool IsLoading { get; set; }

    public static bool IsBackFromWildRelease { get; set; }

    public static bool IsPauseSeeAds { get; set; }

    public static string LastPageName { get; set; } = string.Empty;

    /// <summary>
    /// Starts at zero through StdBigNumber's conversion from int.
    /// </summary>
    public static StdBigNumber SeedBack { get; set; } = 0;

    public static StdBigNumber DoubleSpeedEarn { get; set; } = 0;
}
