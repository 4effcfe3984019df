/*
 * Wraps Heyzap rewarded ads. Start initialises the SDK and fetches one ad, IsAvailable asks
 * whether one is loaded, and ShowAds shows it while passing every ad event on to the caller's
 * listener.
 */
using Heyzap;

public class AdsSystem : SingletonMono<AdsSystem>
{
    private void Start()
    {
        HeyzapAds.Start("zootown", HeyzapAds.FLAG_NO_OPTIONS);
        HZIncentivizedAd.Fetch();
    }

    public bool IsAvailable()
    {
        return HZIncentivizedAd.IsAvailable();
    }

    public void ShowAds(HZIncentivizedAd.AdDisplayListener adDisplayListener)
    {
        HZIncentivizedAd.SetDisplayListener(delegate (string adState, string adTag)
        {
            // The caller's listener runs before the pause flag is cleared.
            adDisplayListener(adState, adTag);
            if (adState.Equals("hide") || adState.Equals("failed"))
            {
                // The pause flag set just before Show is cleared once the ad hides or fails.
                PlayerPrefsManager.IsPauseSeeAds = false;
            }
            if (adState.Equals("hide"))
            {
                // A replacement ad is fetched only after a hide, not after a failure.
                HZIncentivizedAd.Fetch();
            }
        });
        PlayerPrefsManager.IsPauseSeeAds = true;
        HZIncentivizedAd.Show();
    }
}
