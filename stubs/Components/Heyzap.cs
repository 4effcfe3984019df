// Stand-in for the Heyzap ad service: a fetched rewarded ad is available, showing it reports "show", "audio_finished", the reward result, "hide"; failure and a skipped ad can be simulated.
namespace Heyzap
{
    public class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;

        /// <summary>
        /// Ignores its arguments and initializes nothing; the real call starts the Heyzap SDK with
        /// this publisher id.
        /// </summary>
        public static void Start(string publisherId, int flags)
        {
        }
    }

    public class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);

        private const string DefaultTag = "default";

        // Stand-in only: when true, Fetch reports "fetch_failed" and Show reports "failed".
        public static bool SimulateFailure;

        // Stand-in only: when true, Show reports the ad as skipped, without the reward.
        public static bool SimulateSkip;

        private static AdDisplayListener listener;
        private static bool available;

        public static void SetDisplayListener(AdDisplayListener displayListener)
        {
            listener = displayListener;
        }

        public static void Fetch()
        {
            if (SimulateFailure)
            {
                available = false;
                Report("fetch_failed");
                return;
            }
            available = true;
        }

        public static bool IsAvailable()
        {
            return available;
        }

        // Plays the ad through at once; it is used up afterwards.
        public static void Show()
        {
            if (SimulateFailure || !available)
            {
                Report("failed");
                return;
            }
            available = false;
            Report("show");
            Report("audio_finished");
            Report(SimulateSkip ? "incentivized_result_incomplete" : "incentivized_result_complete");
            Report("hide");
        }

        private static void Report(string adState)
        {
            AdDisplayListener l = listener;
            if (l != null) l(adState, DefaultTag);
        }
    }
}
