/*
 * Static wrapper around Firebase Analytics. It runs the dependency check once, tags the user with
 * the device identifier, and logs gameplay events. Every Send method attaches the device
 * identifier and the system language. The three tutorial events also send the current NoobStep,
 * both as its integer value and as its enum name. The Send methods do not consult IsInit.
 */
using Firebase;
using Firebase.Analytics;
using UnityEngine;

public class AnalyticsManager
{
    /// <summary>
    /// Set only inside the dependency-check continuation, and only after a successful check. Both
    /// entry points return early once it is true.
    /// </summary>
    static bool IsInit = false;

    public static void InitAnalytics()
    {
        if (IsInit == true)
        {
            return;
        }

        // The continuation runs after the async check has completed, so reading task.Result there
        // does not block.
        FirebaseApp.CheckDependenciesAsync().ContinueWith(task =>
        {
            var dependencyStatus = task.Result;

            if (dependencyStatus == DependencyStatus.Available)
            {
                // InitFirebase must run before IsInit becomes true. Otherwise its own IsInit guard
                // would make it return without setting the user property.
                InitFirebase();
                IsInit = true;
            }
            else
            {
                // On failure IsInit stays false, so a later InitAnalytics call runs the dependency
                // check again.
                Debug.LogError(string.Format("Could not resolve all Firebase dependencies: {0}", dependencyStatus));
            }
        });
    }

    static void InitFirebase()
    {
        if (IsInit == true)
        {
            return;
        }

        FirebaseAnalytics.SetUserProperty("DevicesID", SystemInfo.deviceUniqueIdentifier);
    }

    public static void SendNoobStep()
    {
        // StepID casts the NoobStep enum to int and StepName sends its member name, so both fields
        // identify the same tutorial step.
        FirebaseAnalytics.LogEvent("NoobStep", new Parameter[]
        {
            new Parameter("DevicesID", SystemInfo.deviceUniqueIdentifier),
            new Parameter("Language", Application.systemLanguage.ToString()),
            new Parameter("StepID", (int)Singleton<PlayerDataSystem>.Instance.NoobStep),
            new Parameter("StepName", Singleton<PlayerDataSystem>.Instance.NoobStep.ToString())
        });
    }

    public static void SendQuitNoobStep()
    {
        FirebaseAnalytics.LogEvent("QuitNoobStep", new Parameter[]
        {
            new Parameter("DevicesID", SystemInfo.deviceUniqueIdentifier),
            new Parameter("Language", Application.systemLanguage.ToString()),
            new Parameter("StepID", (int)Singleton<PlayerDataSystem>.Instance.NoobStep),
            new Parameter("StepName", Singleton<PlayerDataSystem>.Instance.NoobStep.ToString())
        });
    }

    public static void SendPauseNoobStep()
    {
        FirebaseAnalytics.LogEvent("PauseNoobStep", new Parameter[]
        {
            new Parameter("DevicesID", SystemInfo.deviceUniqueIdentifier),
            new Parameter("Language", Application.systemLanguage.ToString()),
            new Parameter("StepID", (int)Singleton<PlayerDataSystem>.Instance.NoobStep),
            new Parameter("StepName", Singleton<PlayerDataSystem>.Instance.NoobStep.ToString())
        });
    }

    /// <summary>
    /// Reports the given save-file identifier along with the device and language fields.
    /// </summary>
    public static void SendSaveFuckUp(string fileID)
    {
        FirebaseAnalytics.LogEvent("SaveFuckUp", new Parameter[]
        {
            new Parameter("DevicesID", SystemInfo.deviceUniqueIdentifier),
            new Parameter("Language", Application.systemLanguage.ToString()),
            new Parameter("FileID", fileID),
        });
    }

    public static void SendDaimondCost(string shopType)
    {
        FirebaseAnalytics.LogEvent("DaimondCost", new Parameter[]
        {
            new Parameter("DevicesID", SystemInfo.deviceUniqueIdentifier),
            new Parameter("Language", Application.systemLanguage.ToString()),
            new Parameter("ShopTyps", shopType)
        });
    }

    public static void SendUseMonkey()
    {
        // Time is UnbiasedTime's DateTime converted with the default ToString, so its format
        // follows the current culture.
        FirebaseAnalytics.LogEvent("UseMonkey", new Parameter[]
        {
            new Parameter("DevicesID", SystemInfo.deviceUniqueIdentifier),
            new Parameter("Language", Application.systemLanguage.ToString()),
            new Parameter("Time", UnbiasedTime.Instance.Now().ToString())
        });
    }

    public static void SendUseBulhorn()
    {
        FirebaseAnalytics.LogEvent("UseBulhorn", new Parameter[]
        {
            new Parameter("DevicesID", SystemInfo.deviceUniqueIdentifier),
            new Parameter("Language", Application.systemLanguage.ToString()),
            new Parameter("Time", UnbiasedTime.Instance.Now().ToString())
        });
    }
}
