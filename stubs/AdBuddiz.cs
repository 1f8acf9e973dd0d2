// Stand-in for the AdBuddiz plug-in: no ad network here. An ad is cached at once, and showing it
// says so on standard output and closes it, as a user would.
using System;

public static class AdBuddizBinding
{
	public enum ABLogLevel { Info, Error, Silent }

	public static void SetLogLevel(ABLogLevel level) { }
	public static void SetAndroidPublisherKey(string publisherKey) { }

	public static void CacheAds()
	{
		AdBuddizManager.didCacheAd?.Invoke();
	}

	public static void ShowAd()
	{
		Console.WriteLine("AdBuddiz ad shown");
		AdBuddizManager.didShowAd?.Invoke();
		AdBuddizManager.didHideAd?.Invoke();
	}

	public static void LogNative(string message) { Console.WriteLine("AdBuddiz: " + message); }
}

public static class AdBuddizManager
{
	public static Action<string> didFailToShowAd;
	public static Action didCacheAd, didShowAd, didClick, didHideAd;
}
