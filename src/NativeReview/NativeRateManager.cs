/*
 * Randomly gates review prompts: the Android rate popup opens only when a roll of 0–9 is divisible
 * by RatePriority (4 rolls in 10 at 3).
 */
using MyMonetization.Core;
using NativeReview.Core;

namespace NativeReview
{
    public class NativeRateManager
    {
        public static void RequestReview()
        {
            if (UnityEngine.Random.Range(0, 10) % AdsCoreData.RatePriority == 0)
            {
                Request();
            }
        }
        static void Request()
        {
            NativeAndroidRate.RequestReview();
        }
    }
}
