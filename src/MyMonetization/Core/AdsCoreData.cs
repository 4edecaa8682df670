/*
 * Shared ad and rating switches; MyMonetizationManager overwrites the three static fields from
 * remote settings.
 */
namespace MyMonetization.Core
{
    public static class AdsCoreData
    {
        public const bool IsInterstitialUseInGame = true;
        public const bool IsRewardVideoUseInGame = true;
        public static bool IsAdsShow = true;
        public static int AdsPriority = 3;
        public static int RatePriority = 3;
    }
}
