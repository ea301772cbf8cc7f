/*
 * Wraps a Google Mobile Ads banner in a RelativeLayout that builds the ad lazily, pauses and
 * resumes it, and rebuilds it after a failed load. initialize must run before load, which creates
 * the inner ad view once, requests an ad and attaches a listener whose result feeds pausedate.
 * pause and resume toggle displayflg so the inner view gets at most one Pause per Resume. reload
 * uses pausedate to choose between resuming and tearing down for a refresh, and Destroy releases
 * the inner view with its nested WebViews.
 */
using Android.App;
using Android.Content;
using Android.Gms.Ads;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using App.Parsing;

namespace ContentReader
{
	public sealed class AdView : RelativeLayout, IPausable
	{
		/// <summary>
		/// Only TYPE_SMALL changes behaviour in load; TYPE_BIG and TYPE_FILL both get the 300x250
		/// medium rectangle.
		/// </summary>
		public static readonly int TYPE_SMALL = 0;
		public static readonly int TYPE_BIG = 1;
		public static readonly int TYPE_FILL = 2;

		/// <summary>
		/// True while the inner ad view is paused; it guards pause, resume and reload so Pause and
		/// Resume calls stay balanced.
		/// </summary>
		private bool displayflg;
		private int requesttype;
		/// <summary>
		/// Codec.UnixTimeNow value of the last failed load, or 0 after a successful load or before
		/// any result arrives.
		/// </summary>
		private int pausedate;
		private string adunitid;
		private Android.Gms.Ads.AdView adview;

		public AdView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public AdView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
		}

		public void initialize(string unitid, int type)
		{
			adunitid = unitid;
			requesttype = type;
		}

		public void load()
		{
			// Does nothing when an ad view already exists; removeAdView must clear it before a new
			// one can be built.
			if (adview == null)
			{
				// Converts dip to pixels: TYPE_SMALL gives 320x50 dip and other types give
				// 300x250, so at density 2.0 a small banner is 640x100 px.
				int width = (int)(TypedValue.ApplyDimension(ComplexUnitType.Dip, requesttype != TYPE_SMALL ? 300 : 320, Context.Resources.DisplayMetrics));
				int height = (int)(TypedValue.ApplyDimension(ComplexUnitType.Dip, requesttype != TYPE_SMALL ? 250 : 50, Context.Resources.DisplayMetrics));

				AdRequest.Builder builder = new AdRequest.Builder();
				// Requests from the emulator and from each id in
				// AppConstants.StringArrayConstant04 are marked as test requests.
				builder.AddTestDevice(AdRequest.DeviceIdEmulator);
				for (int i = 0, size = AppConstants.StringArrayConstant04.Length; i < size; ++i)
				{
					builder.AddTestDevice(AppConstants.StringArrayConstant04[i]);
				}
				AdRequest adrequest;
				adrequest = builder.Build();
				builder.Dispose();

				// A new view starts unpaused with no failure recorded.
				displayflg = false;
				pausedate = 0;
				adview = new Android.Gms.Ads.AdView(Context)
				{
					AdUnitId = adunitid,
					AdSize = requesttype != TYPE_SMALL ? AdSize.MediumRectangle : AdSize.Banner
				};

				// Below API level 11 the ad view is switched to software rendering.
				if ((int)Build.VERSION.SdkInt < 11)
				{
					adview.SetLayerType(Android.Views.LayerType.Software, null);
				}
				adview.LoadAd(adrequest);

				// The listener reports success or failure to onLoadResult, which sets pausedate.
				adview.AdListener = new AdLoadListener(new AdLoadListener.LoadResultHandler(onLoadResult));

				LayoutParams layoutparams = new LayoutParams(width, height);
				AddView(adview, layoutparams);

				adrequest.Dispose();
			}
		}

		private void removeAdView()
		{
			if (adview != null)
			{
				// A paused view is resumed first, so its Pause is matched before it is destroyed.
				if (displayflg)
				{
					displayflg = false;
					adview.Resume();
				}
				RemoveView(adview);

				// The listener's handler is cleared, and the listener is unhooked and disposed
				// before the view is destroyed.
				AdLoadListener adlistener = adview.AdListener as AdLoadListener;
				if (adlistener != null)
				{
					adlistener.Detach();
					adview.AdListener = null;
					adlistener.Dispose();
				}
				// Stops and destroys every WebView nested inside the ad before the ad view itself.
				removeAdViewLoop(adview);

				// Exceptions from clearing the children are ignored, so teardown still reaches
				// Destroy.
				try
				{
					adview.RemoveAllViewsInLayout();
				}
				catch
				{
				}

				adview.Destroy();

				adview.Dispose();
				adview = null;
			}
		}

		private void removeAdViewLoop(ViewGroup viewgroup)
		{
			// Walks children from last to first, descending into any ViewGroup that is not a
			// WebView.
			for (int i = viewgroup.ChildCount - 1; i >= 0; --i)
			{
				View view = viewgroup.GetChildAt(i);
				WebView webview;
				if ((webview = view as WebView) != null)
				{
					webview.StopLoading();
					webview.SetWebChromeClient(null);
					webview.SetWebViewClient(null);
					try
					{
						webview.RemoveAllViewsInLayout();
					}
					catch
					{
					}
					webview.DestroyDrawingCache();
					webview.Destroy();
					webview.Dispose();
				}
				else
				{
					ViewGroup viewgroup2;
					if ((viewgroup2 = view as ViewGroup) != null)
					{
						removeAdViewLoop(viewgroup2);
					}
				}
			}
		}

		public void resume()
		{
			if (displayflg)
			{
				displayflg = false;
				if (adview != null)
				{
					adview.Resume();
				}
			}
		}

		public void pause(AppParamReader paramreader)
		{
			if (!displayflg)
			{
				displayflg = true;
				if (adview != null)
				{
					adview.Pause();
				}
			}
		}

		public void reload()
		{
			if (adview != null)
			{
				// After a failed load, once AppConstants.IntSetting07 has passed since the failure
				// in UnixTimeNow units, the banner is removed and the Context, cast to Activity,
				// is asked to refreshAd. Otherwise a paused view is resumed.
				if (pausedate != 0)
				{
					if ((Codec.UnixTimeNow() - AppConstants.IntSetting07) >= pausedate)
					{
						removeAdView();
						((Activity)Context).refreshAd();
						return;
					}
				}
				if (displayflg)
				{
					displayflg = false;
					adview.Resume();
				}
			}
		}

		private void onLoadResult(bool loadflg)
		{
			// Success clears the failure time, and failure records the current time for reload.
			pausedate = (loadflg ? 0 : Codec.UnixTimeNow());
		}

		public void Destroy()
		{
			removeAdView();
		}

		/// <summary>
		/// Forwards the SDK's loaded and failed callbacks as a single bool to the delegate given at
		/// construction.
		/// </summary>
		private sealed class AdLoadListener : AdListener
		{
			private LoadResultHandler loadresulthandler;

			public AdLoadListener(LoadResultHandler loadresulthandler)
			{
				this.loadresulthandler = loadresulthandler;
			}

			public void Detach()
			{
				loadresulthandler = null;
			}

			public override void OnAdLoaded()
			{
				base.OnAdLoaded();
				loadresulthandler.Invoke(true);
			}

			public override void OnAdFailedToLoad(int errorCode)
			{
				base.OnAdFailedToLoad(errorCode);
				loadresulthandler.Invoke(false);
			}

			public delegate void LoadResultHandler(bool loadflg);
		}
	}
}
