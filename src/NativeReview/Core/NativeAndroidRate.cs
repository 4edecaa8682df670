/*
 * Shows a native Android rating popup through a Java bridge class, passing a fixed title, message,
 * button labels and hex colours. RequestReview forwards the ten strings to ShowRate. ShowRate
 * creates the bridge, takes Unity's current activity and posts the popup call to the Android UI
 * thread.
 */
using UnityEngine;

namespace NativeReview.Core
{
    public static class NativeAndroidRate
    {
        #region User Strings Customization
        static readonly string Title = "Rate Us";
        static readonly string TitleColor = "#000000";
        static readonly string Message = "If you enjoy using this game, would you mind taking a moment to rate it? It won't take more than few seconds. Thank you for your support!";
        static readonly string MessageColor = "#000000";
        static readonly string PositiveBtn = "Rate Now";
        static readonly string PositiveBtnColor = "#000000";
        static readonly string NegativeBtn = "No thanks";
        static readonly string NegativeBtnColor = "#686868";
        static readonly string StarColor = "#000000";
        static readonly string BackgroundColor = "";
        #endregion

        public static void RequestReview()
        {
            // The argument order is the contract with the Java method: title, its colour, message,
            // its colour, positive button, its colour, negative button, its colour, star colour,
            // background colour.
            ShowRate(Title, TitleColor, Message, MessageColor, PositiveBtn, PositiveBtnColor, NegativeBtn, NegativeBtnColor, StarColor, BackgroundColor);
        }
        static void ShowRate(params object[] args)
        {
            try
            {
                AndroidJavaObject bridge = new AndroidJavaObject("com.rate.rateapp2.PopupManager");
                AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                UnityPlayer
                    .GetStatic<AndroidJavaObject>("currentActivity")
                    .Call("runOnUiThread", new AndroidJavaRunnable(() =>
                    {
                        bridge.CallStatic("ShowRatePopup", args);
                    }));
            }
            catch (System.Exception ex)
            {
                Debug.LogError(ex.Message);
            }
        }
    }
}
