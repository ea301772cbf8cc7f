// Stands in for android.webkit.WebSettings, CookieManager and the enums CacheModes and
// MixedContentHandling (Mono.Android Android.Webkit, at an API level that still has the app
// cache and plugin settings). There is no engine to apply the settings to.

namespace Android.Webkit
{
	public enum CacheModes
	{
		Default = -1,
		CacheElseNetwork = 1,
	}

	public enum MixedContentHandling
	{
		NeverAllow = 1,
		CompatibilityMode = 2,
	}

	public class WebSettings : Java.Lang.Object
	{
		internal WebSettings()
		{
		}

		public bool AllowContentAccess { get; set; } = true;
		public bool AllowFileAccess { get; set; } = true;
		public bool AllowFileAccessFromFileURLs { get; set; }
		public bool AllowUniversalAccessFromFileURLs { get; set; }
		public CacheModes CacheMode { get; set; } = CacheModes.Default;
		public bool DisplayZoomControls { get; set; } = true;
		public bool DomStorageEnabled { get; set; }
		public bool JavaScriptCanOpenWindowsAutomatically { get; set; }
		public bool JavaScriptEnabled { get; set; }
		public bool LoadWithOverviewMode { get; set; }
		public MixedContentHandling MixedContentMode { get; set; } = MixedContentHandling.NeverAllow;
		public bool SaveFormData { get; set; } = true;
		public bool SavePassword { get; set; } = true;
		public bool UseWideViewPort { get; set; }
		public void SetAppCacheEnabled(bool flag)
		{
		}

		public void SetAppCachePath(string appCachePath)
		{
		}

		public void SetPluginState(PluginState state)
		{
		}

		public void SetSupportMultipleWindows(bool support)
		{
		}

		public sealed class PluginState : Java.Lang.Object
		{
			private PluginState()
			{
			}

			public static PluginState Off { get; } = new PluginState();
		}
	}

	// There is no engine here to send cookies, so the manager takes them and keeps none.
	public class CookieManager : Java.Lang.Object
	{
		private CookieManager()
		{
		}

		public static CookieManager Instance { get; } = new CookieManager();

		public bool AcceptCookie()
		{
			return true;
		}

		public void SetAcceptThirdPartyCookies(WebView webview, bool accept)
		{
		}

		public void SetCookie(string url, string value)
		{
		}
	}
}
