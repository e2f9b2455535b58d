// Stand-in for the Heyzap ad SDK: a plain replacement, no ad service; no ad is ever available unless a test's own call adds its tag.
using System.Collections.Generic;

namespace Heyzap
{
	public class HeyzapAds
	{
		public const int FLAG_DISABLE_AUTOMATIC_FETCHING = 1;
		public delegate void NetworkCallbackListener(string network, string callback);
		public static NetworkCallbackListener networkListener;

		public static void Start(string publisherId, int flags) { }

		public static void SetNetworkCallbackListener(NetworkCallbackListener listener)
		{
			networkListener = listener;
		}
	}

	public class HZShowOptions
	{
		public string Tag { get; set; }
	}

	public class HZIncentivizedShowOptions : HZShowOptions { }

	public class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string state, string tag);
		public static AdDisplayListener listener;
		// Tags a test has made available; nothing else adds to it.
		public static HashSet<string> available = new HashSet<string>();

		public static void Fetch(string tag) { }
		public static bool IsAvailable() { return IsAvailable("default"); }
		public static bool IsAvailable(string tag) { return available.Contains(tag); }
		/// <summary>
		/// Nothing is shown here and no display listener is called, while the Heyzap SDK shows the
		/// ad and reports its states to that listener.
		/// </summary>
		public static void Show() { }
		public static void ShowWithOptions(HZIncentivizedShowOptions options) { }
		public static void SetDisplayListener(AdDisplayListener l) { listener = l; }
	}

	public class HZInterstitialAd
	{
		public delegate void AdDisplayListener(string state, string tag);
		public static AdDisplayListener listener;
		public static HashSet<string> available = new HashSet<string>();

		public static void Fetch(string tag) { }
		public static bool IsAvailable(string tag) { return available.Contains(tag); }
		public static void ShowWithOptions(HZShowOptions options) { }
		public static void SetDisplayListener(AdDisplayListener l) { listener = l; }
	}

	public class HZVideoAd
	{
		public delegate void AdDisplayListener(string state, string tag);
		public static AdDisplayListener listener;

		public static void SetDisplayListener(AdDisplayListener l) { listener = l; }
	}
}
