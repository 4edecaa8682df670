/*
 * On iOS, RequestReview performs no work and returns immediately.
 */
namespace NativeReview.Core
{
    public static class NativeIosRate
    {
        public static void RequestReview()
        {

        }
    }
}
