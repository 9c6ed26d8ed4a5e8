// Stand-in for the Heyzap ads SDK (not the SDK itself): no ad network is reached. Fetch makes an ad
// available; Show plays it at once, the listener hears that it completed, and the ad is used up.
namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;
        /// <summary>Set when the game asked for the mediation test suite (stand-in only).</summary>
        public static bool testSuiteShown;

        public static void Start(string publisherId, int options) { }

        public static void ShowMediationTestSuite() { testSuiteShown = true; }
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string state, string tag);

        static AdDisplayListener listener;
        static bool available;

        public static void SetDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }
        public static void Fetch() { available = true; }
        public static bool IsAvailable() { return available; }

        public static void Show()
        {
            if (!available) return;
            available = false;
            if (listener != null) listener("incentivized_result_complete", "default");
        }
    }
}
