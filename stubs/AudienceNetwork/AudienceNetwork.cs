// Stand-in for the parts of the Audience Network SDK that src/AudienceNetwork needs: plain, no device and no ad service here.
using System;

namespace AudienceNetwork
{
	public class NativeAd
	{
		public Action NativeAdWillLogImpression;

		public void executeOnMainThread(Action action)
		{
			action();
		}
	}
}

namespace AudienceNetwork.Utility
{
	public interface IAdUtilityBridge
	{
		double deviceWidth();
		double deviceHeight();
		double width();
		double height();
		double convert(double deviceSize);
		void prepare();
	}

	// The Android bridge asks the device for its screen and density; there is no device, so it answers with the player's screen and a density of 1.
	public class AdUtilityBridgeAndroid : IAdUtilityBridge
	{
		public double deviceWidth() { return UnityEngine.Screen.width; }
		public double deviceHeight() { return UnityEngine.Screen.height; }
		public double width() { return convert(deviceWidth()); }
		public double height() { return convert(deviceHeight()); }
		public double convert(double deviceSize) { return deviceSize; }
		public void prepare() { }
	}
}
