// Stands in for Google Mobile Ads (Android.Gms.Ads of the Play Services Ads binding, before
// SDK 20). It serves no ads: every LoadAd ends, later on the main loop, in the listener's
// OnAdFailedToLoad with ErrorCodeNoFill, and MobileAds.Initialize does nothing.
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.Gms.Ads
{
	public static class MobileAds
	{
		public static void Initialize(Context context, string applicationCode)
		{
		}
	}

	public abstract class AdListener : Java.Lang.Object
	{
		public virtual void OnAdLoaded()
		{
		}

		public virtual void OnAdFailedToLoad(int errorCode)
		{
		}
	}

	public sealed class AdRequest : Java.Lang.Object
	{
		public const string DeviceIdEmulator = "B3EEABB8EE11C2BE770B684D95219ECB";
		public const int ErrorCodeNoFill = 3;

		private AdRequest()
		{
		}

		public sealed class Builder : Java.Lang.Object
		{
			public Builder AddTestDevice(string deviceId)
			{
				return this;
			}

			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public sealed class AdSize : Java.Lang.Object
	{
		private AdSize()
		{
		}

		public static AdSize Banner { get; } = new AdSize();
		public static AdSize MediumRectangle { get; } = new AdSize();
	}

	public abstract class BaseAdView : ViewGroup
	{
		private static readonly Handler main = new Handler(Looper.MainLooper);
		private bool destroyed;

		protected BaseAdView(Context context) : base(context)
		{
		}

		public AdListener AdListener { get; set; }
		public AdSize AdSize { get; set; }
		public string AdUnitId { get; set; }

		/// <summary>The listener set when the answer comes is told that no ad was found.</summary>
		public void LoadAd(AdRequest request)
		{
			main.Post(() =>
			{
				if (!destroyed)
					AdListener?.OnAdFailedToLoad(AdRequest.ErrorCodeNoFill);
			});
		}

		public void Pause()
		{
		}

		public void Resume()
		{
		}

		public void Destroy()
		{
			destroyed = true;
		}
	}

	public sealed class AdView : BaseAdView
	{
		public AdView(Context context) : base(context)
		{
		}
	}
}
