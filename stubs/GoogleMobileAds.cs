// Stand-in for the AdMob plug-in (GoogleMobileAds.Api): no ad network here. An ad loads at once, and
// each step says on standard output what a player would see.
using System;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top, Bottom }

	public enum Gender { Unknown, Male, Female }

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}

	public class AdRequest
	{
		public class Builder
		{
			public Builder AddTestDevice(string deviceId) { return this; }
			public Builder AddKeyword(string keyword) { return this; }
			public Builder SetGender(Gender gender) { return this; }
			public Builder SetBirthday(DateTime birthday) { return this; }
			public Builder TagForChildDirectedTreatment(bool tag) { return this; }
			public Builder AddExtra(string key, string value) { return this; }
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	// What the banner and the interstitial share.
	public class Ad
	{
		public event EventHandler<EventArgs> AdLoaded, AdOpened, AdClosing, AdClosed, AdLeftApplication;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		protected string what;
		protected bool loaded;

		public void LoadAd(AdRequest request)
		{
			loaded = true;
			Console.WriteLine(what + " loaded");
			AdLoaded?.Invoke(this, EventArgs.Empty);
		}

		// Shown, and closed at once by the user.
		protected void Shown()
		{
			Console.WriteLine(what + " shown");
			AdOpened?.Invoke(this, EventArgs.Empty);
			AdClosing?.Invoke(this, EventArgs.Empty);
			AdClosed?.Invoke(this, EventArgs.Empty);
		}
	}

	public class BannerView : Ad
	{
		public BannerView(string adUnitId, AdSize size, AdPosition position)
		{
			what = "AdMob banner " + adUnitId + " at the " + position;
		}

		public void Destroy() { Console.WriteLine(what + " taken down"); }
	}

	public class InterstitialAd : Ad
	{
		public InterstitialAd(string adUnitId)
		{
			what = "AdMob interstitial " + adUnitId;
		}

		public bool IsLoaded() { return loaded; }

		public void Destroy()
		{
			loaded = false;
			Console.WriteLine(what + " destroyed");
		}

		public void Show()
		{
			loaded = false;
			Shown();
		}
	}
}
