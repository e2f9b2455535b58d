/*
 * Relays the Android SDK's impression callback for a bridged native ad to the Unity NativeAd,
 * raising its NativeAdWillLogImpression event on the main thread.
 */
using UnityEngine;

namespace AudienceNetwork
{
    internal class NativeAdBridgeImpressionListenerProxy : AndroidJavaProxy
    {
        private NativeAd nativeAd;
        private AndroidJavaObject bridgedNativeAd;

        public NativeAdBridgeImpressionListenerProxy(NativeAd nativeAd,
                AndroidJavaObject bridgedNativeAd)
            : base("com.facebook.ads.ImpressionListener")
        {
            this.nativeAd = nativeAd;
            this.bridgedNativeAd = bridgedNativeAd;
        }

        // METHODS

        void onLoggingImpression(AndroidJavaObject ad)
        {
            // The handler is queued rather than invoked here, and the null check runs when it
            // executes, so an event with no subscribers is skipped.
            nativeAd.executeOnMainThread(() =>
            {
                if (nativeAd.NativeAdWillLogImpression != null)
                {
                    nativeAd.NativeAdWillLogImpression();
                }
            });
        }
    }
}
