/*
 * Hosts web content in one of three modes, a normal page, an ad slot or a popup window, and
 * reports what happens to the nearest ancestor view that implements IWebViewListener. One of the
 * initialize overloads must run before any load, because it installs the chrome and page clients
 * whose callbacks lead back into the private handlers here. Progress is judged from two signals,
 * the page-finished callback and the first draw at a real height. A normal page reports
 * OnPageFinish, and an ad runs AdScript, only once both signals have arrived, in either order.
 * Destroy(false) retires the view by giving mCalledHeight a nonzero id, after which many methods
 * return at once. It then loads a marker page whose finish hands the view to App.displayResult,
 * and the result item does the final teardown.
 */
using System;
using System.Globalization;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Webkit;
using App.Parsing;
using WebView = Android.Webkit.WebView;

namespace ContentReader
{
	public sealed class WebView : Android.Webkit.WebView, IDestroyable, IPausable, IDestroyForce
	{
		/// <summary>
		/// The three type values are read from embedded resources, and mType is compared against
		/// them throughout to choose settings and callback behaviour.
		/// </summary>
		public static readonly int TYPE_NORMAL = EmbeddedResourceReader.ReadInt32(40216);
		public static readonly int TYPE_AD = EmbeddedResourceReader.ReadInt32(40220);
		public static readonly int TYPE_WINDOW = EmbeddedResourceReader.ReadInt32(40224);
		private bool mPaused;
		private bool mLoaded;
		/// <summary>
		/// Makes sure OnExecuteScript is sent once per load, by whichever of OnDraw, setSize or
		/// onPageFinished reaches it first.
		/// </summary>
		private bool mFinished;
		/// <summary>
		/// Set by the first draw that OnDraw accepts as a real height, and cleared again by each
		/// new LoadDataWithBaseURL.
		/// </summary>
		private bool mScriptExecuted;
		/// <summary>
		/// Set by LoadUrl and EvaluateJavascript so that the next setSize is accepted and restarts
		/// the mOptheight count at 0.
		/// </summary>
		private bool mLoadingUrl;
		/// <summary>
		/// True from Destroy(false) until the marker page's finish callback is matched in
		/// onPageFinished.
		/// </summary>
		private bool mBridgeUrlRecall;
		private int mType;
		private System.Action mLoadingTimeout;
		private FullScreenChromeClient mChrome;
		private PageViewClient mClient;
		/// <summary>
		/// True means mLoadingTimeout is not posted on the handler right now. pause sets it when it
		/// removes the callback, and resume reposts the callback and clears it.
		/// </summary>
		private bool mHideLoadingDialog;
		/// <summary>
		/// Counts the setSize calls since the last LoadUrl or EvaluateJavascript. Once it reaches
		/// MAX_OPTHEIGHT, resizing stops until the next script, so one such call allows
		/// MAX_OPTHEIGHT + 1 resizes.
		/// </summary>
		private int mOptheight;
		private static readonly int MAX_OPTHEIGHT = EmbeddedResourceReader.ReadInt32(40228);
		/// <summary>
		/// Zero while the view is live. Destroy(false) gives it a unique random value, which marks
		/// the view as retired and also names the marker page.
		/// </summary>
		private long mCalledHeight;

		/// <summary>
		/// Builds nothing by itself, so one of the initialize overloads must follow before the view
		/// is used.
		/// </summary>
		public WebView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		/// <summary>
		/// Sets up a normal or ad view. The settings shared with the window overload are repeated
		/// here, and only the type branches differ.
		/// </summary>
		public void initialize(int type)
		{
			mType = type;
			mChrome = new FullScreenChromeClient(
				(param_view)=>{
					this.onShowFullScreenView(param_view);
                },
				(param_view)=>{
					this.onHideFullScreenView(param_view);
				},
				() => {
					return onBuildLoadingView();
				});
			mClient = new PageViewClient();
			SetBackgroundColor(CategoryConfig.IsDarkTheme ? AppConstants.ColorConstant04 : AppConstants.ColorConstant03);
			Settings.SetAppCachePath(CategoryConfig.CacheDirectory + CategoryConfig.WebViewAppCacheDirectoryName);
			Settings.SetAppCacheEnabled(true);
			Settings.DomStorageEnabled = true;
			// Only the ad type gets file access. Any other value besides normal leaves the WebView
			// default in place.
			if (mType == TYPE_NORMAL)
			{
				Settings.CacheMode = CacheModes.CacheElseNetwork;
				Settings.AllowFileAccess = false;
			}
			else if (mType == TYPE_AD)
			{
				Settings.CacheMode = CacheModes.CacheElseNetwork;
				Settings.AllowFileAccess = true;
			}
			Settings.AllowContentAccess = false;
			Settings.AllowFileAccessFromFileURLs = false;
			Settings.AllowUniversalAccessFromFileURLs = false;
			Settings.DisplayZoomControls = false;
			Settings.SaveFormData = false;
			Settings.SavePassword = false;
			Settings.JavaScriptEnabled = true;
			Settings.SetPluginState(WebSettings.PluginState.Off);
			if (mType == TYPE_NORMAL)
			{
				// MixedContentMode and SetAcceptThirdPartyCookies need API 21, so older devices
				// skip them.
				if ((int)Build.VERSION.SdkInt >= 21)
				{
					Settings.MixedContentMode = MixedContentHandling.CompatibilityMode;
					CookieManager.Instance.SetAcceptThirdPartyCookies(this, true);
				}
			}
			else if (mType == TYPE_AD)
			{
				Settings.JavaScriptCanOpenWindowsAutomatically = true;
				Settings.SetSupportMultipleWindows(false);
				// Below API 19 the ad view falls back to software rendering.
				if ((int)Build.VERSION.SdkInt < 19)
					this.SetLayerType(LayerType.Software,null);
			}
			// The scale is a percentage, so a DipUnit of 2.0 gives 200.
			SetInitialScale((int)(App.Instance.DipUnit * 100f));
			SetWebChromeClient(mChrome);
			SetWebViewClient(mClient);
		}

		public void initialize(Message message)
		{
			var transport = message.Obj as WebViewTransport;
			mType = TYPE_WINDOW;
			mHideLoadingDialog = true;
			mScriptExecuted = false;
			mLoaded = false;
			mLoadingUrl = false;
			mOptheight = MAX_OPTHEIGHT;
			mChrome = new FullScreenChromeClient(
				(param_view)=>{
                    this.onShowFullScreenView(param_view);
                },
                (param_view)=>{
                    this.onHideFullScreenView(param_view);
                },
                () => {
					return onBuildLoadingView();
				});
			mClient = new PageViewClient();
			SetBackgroundColor(CategoryConfig.IsDarkTheme ? AppConstants.ColorConstant04 : AppConstants.ColorConstant03);
			Settings.SetAppCachePath(CategoryConfig.CacheDirectory + CategoryConfig.WebViewAppCacheDirectoryName);
			Settings.SetAppCacheEnabled(true);
			Settings.DomStorageEnabled = true;
			Settings.CacheMode = CacheModes.CacheElseNetwork;
			Settings.AllowFileAccess = false;
			Settings.AllowContentAccess = false;
			Settings.AllowFileAccessFromFileURLs = false;
			Settings.AllowUniversalAccessFromFileURLs = false;
			Settings.DisplayZoomControls = false;
			Settings.SaveFormData = false;
			Settings.SavePassword = false;
			Settings.JavaScriptEnabled = true;
			Settings.SetPluginState(WebSettings.PluginState.Off);
			Settings.UseWideViewPort = true;
			Settings.LoadWithOverviewMode = true;
			if ((int)Build.VERSION.SdkInt < 19)
				this.SetLayerType(LayerType.Software,null);
			SetWebChromeClient(mChrome);
			SetWebViewClient(mClient);
			// Both values of -1 mean match parent, so the popup fills its container.
			LayoutParameters = new ViewGroup.LayoutParams(-1, -1);
			// Setting the transport's WebView and sending the message gives this view to the
			// engine that asked for the window. The clients are installed first so the new view's
			// callbacks arrive from its first load.
			transport.WebView = this;
			message.SendToTarget();
		}

		/// <summary>
		/// Does something only after a pause. A timeout that pause held back is posted again with
		/// the longer IntSetting08 * 350 delay, not the initial * 100.
		/// </summary>
		public void resume()
		{
			if (mPaused)
			{
				mPaused = false;
				OnResume();
				Settings.JavaScriptEnabled = true;
				if(mHideLoadingDialog && mLoadingTimeout != null)
				{
					mHideLoadingDialog = false;
					App.Instance.Handler.PostDelayed(mLoadingTimeout, AppConstants.IntSetting08 * 350);
				}
			}
		}

		/// <summary>
		/// Leaves full screen first, even if the view is already paused. The timeout is then
		/// removed so it can't fire while the view is paused.
		/// </summary>
		public void pause(AppParamReader paramreader)
		{
			if(mChrome != null)
			{
				if(mChrome.IsCustomViewShown)
				{
					mChrome.OnHideCustomView();
				}
			}
			if (!mPaused)
			{
				mPaused = true;
				if(!mHideLoadingDialog && mLoadingTimeout != null)
				{
					App.Instance.Handler.RemoveCallbacks(mLoadingTimeout);
					mHideLoadingDialog = true;
				}
				OnPause();
				Settings.JavaScriptEnabled = false;
			}
		}

		protected override void OnDraw(Canvas canvas)
		{
			base.OnDraw(canvas);
			// The first draw at a real height counts as "drawn". Ad slots ignore heights that
			// match a placeholder size from ColorPalette, normal pages ignore heights below
			// MinPageDrawHeight dips, and windows ignore zero height.
			if(!mScriptExecuted)
			{
				// The ad and normal checks are covered by the comment above. With a DipUnit of 2,
				// for instance, a ColorPalette entry of 50 makes a height of 100 count as a
				// placeholder.
				if(mType == TYPE_AD)
				{
					var size = CategoryConfig.ColorPalette;
					for(var i = 0; i < size.Length; i += 1)
					{
						if (this.Height == (int)(size[i] * App.Instance.DipUnit))
						{
							return;
						}
					}
				}
				else if(mType == TYPE_NORMAL)
				{
					if (this.Height < (int)(CategoryConfig.MinPageDrawHeight * App.Instance.DipUnit))
					{
						return;
					}
				}
				else
				{
					if (this.Height == 0)
					{
						return;
					}
				}
				// A real draw means the page showed up, so the pending loading timeout is
				// cancelled. It is removed from the handler only if it is posted right now.
				if(mLoadingTimeout != null)
				{
					if(!mHideLoadingDialog)
					{
						App.Instance.Handler.RemoveCallbacks(mLoadingTimeout);
					}
					mLoadingTimeout = null;
				}
				mScriptExecuted = true;
				// A retired view marks the draw as seen but reports nothing.
				if (mCalledHeight == 0L)
				{
					if (mType == TYPE_NORMAL)
					{
						var client = getClient(this);
						if (client != null)
						{
							client.OnPageDrawFinish();
						}
						if (!mFinished)
						{
							mFinished = true;
							if (client != null)
							{
								client.OnExecuteScript();
							}
						}
						// OnPageFinish goes out here only if onPageFinished already ran. Otherwise
						// onPageFinished sends it when it sees mScriptExecuted.
						if (mLoaded && client != null)
						{
							client.OnPageFinish();
						}
					}
					else if (mType == TYPE_AD)
					{
						if (mLoaded)
						{
							if ((int) Build.VERSION.SdkInt < 19)
							{
								// base.LoadUrl skips this class's override, so the injected script
								// doesn't set mLoadingUrl. Below API 19 the script runs as a
								// javascript-prefixed URL because EvaluateJavascript is
								// unavailable.
								base.LoadUrl(CategoryConfig.JavascriptUrlPrefix + CategoryConfig.AdScript);
							}
							else
							{
								base.EvaluateJavascript(CategoryConfig.AdScript, null);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Sets any cookies, resets all per-load flags and then loads the data. A baseUrl without
		/// UrlSchemeSeparator skips the cookies silently. Even an empty cookie string makes one
		/// SetCookie call with an empty value.
		/// </summary>
		public void LoadDataWithBaseURL(string baseUrl, string data,
			string mimeType, string encoding, string cookie)
		{
			if (cookie != null)
			{
				// Extracts the host part of baseUrl: it starts after UrlSchemeSeparator and ends at
				// the first of UrlQueryMarker, CharConstant54 or CharConstant51, or at the end of
				// the string. A host not starting with CharConstant52 gets CookieDomainPrefix
				// prepended.
				var left = baseUrl.IndexOf(AppConstants.UrlSchemeSeparator,StringComparison.Ordinal);
				if (left >= 0)
				{
					left += AppConstants.UrlSchemeSeparator.Length;
					var length = baseUrl.IndexOf(AppConstants.UrlQueryMarker, left);
					var l = baseUrl.IndexOf(AppConstants.CharConstant54, left);
					if (length < 0)
						length = baseUrl.Length;
					if (l >= 0 && l < length)
						length = l;
					l = baseUrl.IndexOf(AppConstants.CharConstant51, left);
					if (l >= 0 && l < length)
						length = l;
					var length1 = cookie.Length;
					var b = left >= baseUrl.Length || baseUrl[left] != AppConstants.CharConstant52
						? AppConstants.CookieDomainPrefix + baseUrl.Substring(left, length - left)
						: baseUrl.Substring(left, length - left);
					var cookieManager = CookieManager.Instance;
					left = 0;
					// Splits the cookie at each CharConstant50. Each piece keeps its separator,
					// and the character right after the separator is skipped. With X as the
					// separator, "a=1X b=2" sets "a=1X" and then "b=2".
					do
					{
						length = cookie.IndexOf(AppConstants.CharConstant50,left);
						if (length < 0)
							length = length1 - 1;
						cookieManager.SetCookie(b, cookie.Substring(left, length - left + 1));
						left = length + 2;
					} while (left < length1);
					cookieManager.AcceptCookie();
				}
			}
			// Any timeout from the previous load is cancelled before the flags are reset, so it
			// can't report a stop for the new page.
			if (mLoadingTimeout != null)
			{
				if(!mHideLoadingDialog)
				{
					App.Instance.Handler.RemoveCallbacks(mLoadingTimeout);
				}
				mLoadingTimeout = null;
			}
			mHideLoadingDialog = false;
			mLoadingUrl = false;
			mLoaded = false;
			mFinished = false;
			mScriptExecuted = false;
			mOptheight = MAX_OPTHEIGHT;
			// Only normal pages get a loading timeout. When it fires, onLoadingTimeoutRunnable
			// tells the listener OnStopLoading.
			if(mType == TYPE_NORMAL)
			{
				mLoadingTimeout = () => {
					onLoadingTimeoutRunnable();
				};
				App.Instance.Handler.PostDelayed(mLoadingTimeout, AppConstants.IntSetting08 * 100);
			}
			base.LoadDataWithBaseURL(baseUrl, data, mimeType, encoding, null);
		}

		/// <summary>
		/// Once the view is retired, calls are ignored. Otherwise mLoadingUrl is set so the next
		/// setSize applies a height.
		/// </summary>
		public override void LoadUrl(string url)
		{
			if (mCalledHeight != 0L)
			{
				return;
			}
			mLoadingUrl = true;
			base.LoadUrl(url);
		}

		/// <summary>
		/// Works like LoadUrl. Internal script runs call base.EvaluateJavascript so they don't
		/// count as a new script.
		/// </summary>
		public override void EvaluateJavascript(string script, IValueCallback resultCallback)
		{
			if (mCalledHeight != 0L)
			{
				return;
			}
			mLoadingUrl = true;
			base.EvaluateJavascript(script,resultCallback);
		}

		/// <summary>
		/// Applies a height reported by page script. The first call after LoadUrl or
		/// EvaluateJavascript resets the count to 0, and each later call adds one until
		/// MAX_OPTHEIGHT, after which calls are dropped.
		/// </summary>
		public void setSize(int height)
		{
			if (mCalledHeight != 0L || (mOptheight >= MAX_OPTHEIGHT && !mLoadingUrl))
			{
				return;
			}
			if (mLoadingUrl)
			{
				mLoadingUrl = false;
				mOptheight = 0;
			}
			else if (mOptheight < MAX_OPTHEIGHT)
			{
				mOptheight += 1;
			}
			var param = LayoutParameters;
			param.Height = height;
			LayoutParameters = param;
			// A resize also counts as the point where execution starts, if OnDraw or
			// onPageFinished hasn't sent OnExecuteScript yet.
			if(!mFinished)
			{
				var client = getClient(this);
				mFinished = true;
				if (client != null)
				{
					client.OnExecuteScript();
				}
			}
		}
		
		// True means the url is not taken as a command, so the caller does the default.
		bool redirectUrl(string url)
		{
			// A retired view and a view with no listener both take every url as a normal link.
			if (mCalledHeight != 0L)
			{
				return true;
			}
			var client = getClient(this);
			if (client == null)
				return true;
			return !client.redirectUrl(url);
		}

		/// <summary>
		/// A null return lets WebView use its default video loading view.
		/// </summary>
		View onBuildLoadingView()
		{
			if (mCalledHeight != 0L)
			{
				return null;
			}

			var client = getClient(this);
			return client?.LoadingView;
		}

		/// <summary>
		/// The page is told it entered full screen before the listener shows the view.
		/// EvaluateJavascript needs API 19.
		/// </summary>
		void onShowFullScreenView(View view)
		{
			if (mCalledHeight != 0L)
			{
				return;
			}
			if ((int)Build.VERSION.SdkInt >= 19)
			{
				base.EvaluateJavascript(CategoryConfig.EnterFullScreenScript, null);
			}
			var client = getClient(this);
			client?.OnShowFullScreenView(this, view);
		}

		/// <summary>
		/// Runs in reverse order to onShowFullScreenView: the listener removes the view first, and
		/// then the page is told it left full screen.
		/// </summary>
		void onHideFullScreenView(View view)
		{
			if (mCalledHeight != 0L)
			{
				return;
			}
			var client = getClient(this);
			client?.OnHideFullScreenView(view);
			if ((int)Build.VERSION.SdkInt >= 19)
			{
				base.EvaluateJavascript(CategoryConfig.ExitFullScreenScript, null);
			}
		}

		/// <summary>
		/// A popup is built only when the listener's CreateWindowed is false. Otherwise resultMsg
		/// is never sent, and no window opens.
		/// </summary>
		void onCreateWindowed(Message msg)
		{
			if (mCalledHeight != 0L)
			{
				return;
			}
			var client = getClient(this);
			if (client != null && !client.CreateWindowed)
			{
				var webview = new WebView(Context, null);
				webview.initialize(msg);
				client.OnCreateWindow(webview);
			}
		}
		
		/// <summary>
		/// Handles the engine's page-finished callback for both live and retired views.
		/// </summary>
		void onPageFinished(string url)
		{
			if (mLoadingTimeout != null)
			{
				if(!mHideLoadingDialog)
				{
					App.Instance.Handler.RemoveCallbacks(mLoadingTimeout);
				}
				mLoadingTimeout = null;
			}
			if (mCalledHeight == 0L)
			{
				// Only the first finish of each load counts, because redirects and frames can
				// report more than once.
				if (!mLoaded)
				{
					mLoaded = true;
					if (mType == TYPE_NORMAL)
					{
						// There is work only if OnExecuteScript is still owed, or if OnDraw
						// already saw the page drawn so OnPageFinish can go out now.
						if (!mFinished || mScriptExecuted)
						{
							var client = getClient(this);
							if (!mFinished)
							{
								mFinished = true;
								if (client != null)
								{
									client.OnExecuteScript();
								}
							}
							if (mScriptExecuted && client != null)
							{
								client.OnPageFinish();
							}
						}
					}
					else if (mType == TYPE_AD)
					{
						if (mScriptExecuted)
						{
							if ((int) Build.VERSION.SdkInt < 19)
							{
								base.LoadUrl(CategoryConfig.JavascriptUrlPrefix + CategoryConfig.AdScript);
							}
							else
							{
								base.EvaluateJavascript(CategoryConfig.AdScript, null);
							}
						}
					}
					else if(mType == TYPE_WINDOW)
					{
						var client = getClient(this);
						client?.OnFinishWindow();
					}
				}
			}
			else
			{
				// A retired view waits for its marker page. The digits after UrlQueryMarker, at an
				// offset read from resources, must equal mCalledHeight before the view is handed
				// to App.displayResult.
				if(mBridgeUrlRecall)
				{
					var index = url.IndexOf(AppConstants.UrlQueryMarker);
					if (index > -1)
					{
						long cally;
						if(Codec.TryParseLongRange(url,index + EmbeddedResourceReader.ReadInt32(40172),url.Length,out cally) && cally == mCalledHeight)
						{
							var item = new WebViewResultItem();
							mBridgeUrlRecall = false;
							item.value = this;
							App.displayResult(item);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Walks up the parent chain recursively and returns the first ancestor that implements
		/// IWebViewListener. It returns null at the top of the tree.
		/// </summary>
		private IWebViewListener getClient(IViewParent parent)
		{
			IWebViewListener ret;
			if ((ret = parent as IWebViewListener) != null)
			{
				return ret;
			}
			var newparent = parent.Parent;
			if (newparent == null)
				return null;
			return getClient(newparent);
		}

		void onLoadingTimeoutRunnable()
		{
			if (mCalledHeight != 0L)
			{
				return;
			}
			var client = getClient(this);
			client?.OnStopLoading();
		}

		/// <summary>
		/// With recycled true, this only stops loading and resets pause, full-screen and timeout
		/// state. With false, it retires the view as well.
		/// </summary>
		public void Destroy(bool recycled)
		{
			if (mCalledHeight != 0L)
			{
				return;
			}
			StopLoading();
			if (mChrome != null)
			{
				if (mChrome.IsCustomViewShown)
				{
					mChrome.OnHideCustomView();
				}
			}
			if (mLoadingTimeout != null)
			{
				if(!mHideLoadingDialog)
				{
					App.Instance.Handler.RemoveCallbacks(mLoadingTimeout);
				}
				mLoadingTimeout = null;
			}
			// Undoes a pause, so JavaScript and loading are running again before the marker page
			// loads.
			if(mPaused)
			{
				mPaused = false;
				OnResume();
				Settings.JavaScriptEnabled = true;
			}
			if (!recycled)
			{
				// Registers the view with App.addObjectTemp and loads a marker page whose URL ends
				// in the new id. onPageFinished matches that id before it hands the view on.
				mCalledHeight = Codec.UniqueRandomLong();
				App.Instance.addObjectTemp(this);
				mBridgeUrlRecall = true;
				base.LoadDataWithBaseURL(AppConstants.InternalBaseUrlPrefix + AppConstants.StringConstant09 + mCalledHeight.ToString(CultureInfo.InvariantCulture),AppConstants.StringConstant28,CategoryConfig.HtmlMimeType,CategoryConfig.HtmlEncoding,null);
			}
		}

		/// <summary>
		/// Detaches both clients before it disposes them, so no callback reaches a disposed object.
		/// Last, it removes the view from App's temporary list.
		/// </summary>
		public void Destroy()
		{
			StopLoading();
			SetWebChromeClient(null);
			SetWebViewClient(null);
			if(mChrome != null)
			{
				mChrome.ReleaseResources();
				mChrome.Dispose();
				mChrome = null;
			}
			if(mClient != null)
			{
				mClient.Dispose();
				mClient = null;
			}
			if(mLoadingTimeout != null)
			{
				mLoadingTimeout = null;
			}
			try
			{
				this.RemoveAllViewsInLayout();
			}catch(Exception e){}
			this.DestroyDrawingCache();
			base.Destroy();
			base.Dispose();
			App.Instance.removeObjectTemp(this);
		}

		/// <summary>
		/// Runs the same teardown as Destroy() but doesn't remove the view from App's temporary
		/// list.
		/// </summary>
		public void DestroyForce()
		{
			StopLoading();
			SetWebChromeClient(null);
			SetWebViewClient(null);
			if(mChrome != null)
			{
				mChrome.ReleaseResources();
				mChrome.Dispose();
				mChrome = null;
			}
			if(mClient != null)
			{
				mClient.Dispose();
				mClient = null;
			}
			if(mLoadingTimeout != null)
			{
				mLoadingTimeout = null;
			}
			try
			{
				this.RemoveAllViewsInLayout();
			}catch(Exception e){}
			this.DestroyDrawingCache();
			base.Destroy();
			base.Dispose();
		}

		public bool FullScreened { get { return mChrome != null ? mChrome.IsCustomViewShown : false; } }
		
		/// <summary>
		/// Needs mChrome, so it works only between initialize and teardown.
		/// </summary>
		public void cancelFullScreen()
		{
			mChrome.OnHideCustomView();
		}
		
		/// <summary>
		/// Tells the listener the window closed and then retires the view, unless it is already
		/// retired.
		/// </summary>
		public void OnDestory()
		{
			if (mCalledHeight != 0L)
			{
				return;
			}
			var client = getClient(this);
			client?.OnCloseWindow();
			Destroy(false);
		}
		
		/// <summary>
		/// While the view is live this is true, except for a window view that has neither finished
		/// loading nor drawn. A retired view gets false.
		/// </summary>
		private bool tagRedirectUrl
		{
			get
			{
				if (mCalledHeight == 0L)
				{
					if (mType == TYPE_AD && mLoaded && mScriptExecuted)
					{
						return true;
					}
					if (mType == TYPE_WINDOW)
					{
						if (!mLoaded)
							return mScriptExecuted;
						return true;
					}
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Holds a retired view, and its Destroy performs the full teardown and dispose.
		/// </summary>
		internal sealed class WebViewResultItem : App.DisplayResultItem
        {
            public override void Destroy()
            {
				if(value != null)
				{
					var webview = value as WebView;
					webview.Destroy();
					webview.Dispose();
					value = null;
				}
            }
        }
		
		/// <summary>
		/// Tracks one full-screen view at a time and hands show, hide and loading-view requests
		/// back to the owning view through delegates.
		/// </summary>
		private sealed class FullScreenChromeClient : Android.Webkit.WebChromeClient
		{
			public delegate void ShowViewHandler(View view);
			public delegate void HideViewHandler(View view);
			public delegate View LoadingViewProvider();
			/// <summary>
			/// The callback decides IsCustomViewShown, and the surrogate is the view given to the
			/// hide handler.
			/// </summary>
			private View mFullScreenSurrogate;
			private ICustomViewCallback mFullScreenView;
			private LoadingViewProvider mOnBuildLoadingView;
			private HideViewHandler mOnFullScreenHide;
			private ShowViewHandler mOnFullScreenShow;

			public FullScreenChromeClient(ShowViewHandler show, HideViewHandler hide, LoadingViewProvider view)
			{
				mOnFullScreenShow = show;
				mOnFullScreenHide = hide;
				mOnBuildLoadingView = view;
			}

			public bool IsCustomViewShown { get { return mFullScreenView != null; } }

			public override View VideoLoadingProgressView
			{
				get { return mOnBuildLoadingView(); }
			}

			/// <summary>
			/// Returning true marks every console message as handled, so the default logging
			/// doesn't run.
			/// </summary>
			public override bool OnConsoleMessage(ConsoleMessage consoleMessage)
			{
				return true;
			}

			/// <summary>
			/// Hides any current full-screen view first, so a second show never leaves an earlier
			/// one open.
			/// </summary>
			public override void OnShowCustomView(View view, [GeneratedEnum] Android.Content.PM.ScreenOrientation requestedOrientation, ICustomViewCallback callback)
			{
				onHideCustomView();
				base.OnShowCustomView(view, requestedOrientation, callback);
				onShowCustomView(view, callback);
			}

			public override void OnShowCustomView(View view, ICustomViewCallback callback)
			{
				onHideCustomView();
				base.OnShowCustomView(view, callback);
				onShowCustomView(view, callback);
			}

			public override void OnHideCustomView()
			{
				base.OnHideCustomView();
				onHideCustomView();
			}
			
			public override bool OnJsAlert(Android.Webkit.WebView view, string url, string message, JsResult result)
			{
				// If the client takes the alert text as a command, the alert is confirmed
				// silently and no dialog is shown.
				var ret = ((WebView)view).redirectUrl(message);
				if (!ret)
				{
					result.Confirm();
					return true;
				}
				return base.OnJsAlert(view, url, message, result);
			}

			/// <summary>
			/// Asks for the href of the focused node. If there is one, it opens in an external
			/// activity and launch failures are ignored. Otherwise the owning view may build a
			/// popup, and true is returned in every case.
			/// </summary>
			public override bool OnCreateWindow(Android.Webkit.WebView view, bool isDialog, bool isUserGesture, Message resultMsg)
			{
				Message href = view.Handler.ObtainMessage();
				view.RequestFocusNodeHref(href);
				String url =  href.Data.GetString(AppConstants.StringConstant32);
				if (url != null)
				{
					Intent intent = null;
					try
					{
						intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
						view.Context.StartActivity(intent);
					}
					catch(Exception e)
					{
					}
					intent?.Dispose();
				}
				else
				{
					((WebView) view).onCreateWindowed(resultMsg);
				}

				return true;
			}

			void onShowCustomView(View view, ICustomViewCallback callback)
			{
				mOnFullScreenShow(view);
				mFullScreenSurrogate = view;
				mFullScreenView = callback;
			}

			/// <summary>
			/// The callback field is cleared before OnCustomViewHidden runs, so a nested call back
			/// in finds nothing to hide.
			/// </summary>
			void onHideCustomView()
			{
				if (mFullScreenSurrogate != null)
				{
					mOnFullScreenHide?.Invoke(mFullScreenSurrogate);
					mFullScreenSurrogate.Dispose();
					mFullScreenSurrogate = null;
				}
				if (mFullScreenView != null)
				{
					var tmp = mFullScreenView;
					mFullScreenView = null;
					tmp.OnCustomViewHidden();
					{
						var d = tmp as IDisposable;
						if (d != null)
							d.Dispose();
					}
				}
			}

			/// <summary>
			/// Hides any full-screen view and drops the delegates, so later engine callbacks can't
			/// reach the owning view.
			/// </summary>
			public void ReleaseResources()
			{
				onHideCustomView();
				mOnBuildLoadingView = null;
				mOnFullScreenShow = null;
				mOnFullScreenHide = null;
			}
		}
		
		/// <summary>
		/// Both overloads always return true, so the WebView never follows a link by itself. Ad and
		/// window views open non-internal URLs externally once tagRedirectUrl is true, and a window
		/// also closes itself. A normal page opens a URL externally only when the listener doesn't
		/// take it as a command.
		/// </summary>
		private sealed class PageViewClient : WebViewClient
		{
			public override void OnPageFinished(Android.Webkit.WebView view, string url)
			{
				base.OnPageFinished(view, url);
				((WebView)view).onPageFinished(url);
			}

			/// <summary>
			/// Request-based overload, with the same branches as the string overload below.
			/// </summary>
			public override bool ShouldOverrideUrlLoading(Android.Webkit.WebView view, IWebResourceRequest request)
			{
				var webview = (WebView) view;
				if (webview.mType == TYPE_AD)
				{
					if (webview.tagRedirectUrl)
					{
						// URLs with the InternalBaseUrlPrefix prefix stay inside the view; others open
						// externally.
						if (!request.Url.ToString().StartsWith(AppConstants.InternalBaseUrlPrefix, StringComparison.Ordinal))
						{
							Intent intent = null;
							try
							{
								intent = new Intent(Intent.ActionView, request.Url);
								view.Context.StartActivity(intent);
							}
							catch (Exception e1)
							{
							}
							intent?.Dispose();
						}
					}
				}
				else if (webview.mType == TYPE_WINDOW)
				{
					if (webview.tagRedirectUrl)
					{
						if (!request.Url.ToString().StartsWith(AppConstants.InternalBaseUrlPrefix, StringComparison.Ordinal))
						{
							Intent intent = null;
							try
							{
								intent = new Intent(Intent.ActionView, request.Url);
								view.Context.StartActivity(intent);
							}
							catch (Exception e1)
							{
							}
							intent?.Dispose();
							webview.OnDestory();
						}
					}
				}
				else if (webview.redirectUrl(request.Url.ToString()))
				{
					Intent intent = null;
					try
					{
						intent = new Intent(Intent.ActionView, request.Url);
						view.Context.StartActivity(intent);
					}
					catch (Exception e1)
					{
					}
					intent?.Dispose();
				}
				return true;
			}

			public override bool ShouldOverrideUrlLoading(Android.Webkit.WebView view, string url)
			{
				var webview = (WebView) view;
				if (webview.mType == TYPE_AD)
				{
					if (webview.tagRedirectUrl)
					{
						if (!url.StartsWith(AppConstants.InternalBaseUrlPrefix, StringComparison.Ordinal))
						{
							Intent intent = null;
							try
							{
								intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
								view.Context.StartActivity(intent);
							}
							catch (Exception e1)
							{
							}
							intent?.Dispose();
						}
					}
				}
				else if (webview.mType == TYPE_WINDOW)
				{
					if (webview.tagRedirectUrl)
					{
						if (!url.StartsWith(AppConstants.InternalBaseUrlPrefix, StringComparison.Ordinal))
						{
							Intent intent = null;
							try
							{
								intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
								view.Context.StartActivity(intent);
							}
							catch (Exception e1)
							{
							}
							intent?.Dispose();
							webview.OnDestory();
						}
					}
				}
				else if (webview.redirectUrl(url))
				{
					Intent intent = null;
					try
					{
						intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
						view.Context.StartActivity(intent);
					}
					catch (Exception e1)
					{
					}
					intent?.Dispose();
				}
				return true;
			}
		}
	}
}
