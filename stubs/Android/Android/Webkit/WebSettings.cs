// Stands in for android.webkit.WebSettings, CookieManager and the enums CacheModes and
// MixedContentHandling (Mono.Android Android.Webkit, at an API level that still has the app
// cache and plugin settings). Settings are stored only: there is no engine to apply them to.
// Cookies are kept per host and given back by GetCookie.
using System;
using System.Collections.Generic;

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
		public bool AppCacheEnabled { get; private set; }
		public string AppCachePath { get; private set; }
		public PluginState Plugins { get; private set; }
		public bool SupportMultipleWindows { get; private set; }

		public void SetAppCacheEnabled(bool flag)
		{
			AppCacheEnabled = flag;
		}

		public void SetAppCachePath(string appCachePath)
		{
			AppCachePath = appCachePath;
		}

		public void SetPluginState(PluginState state)
		{
			Plugins = state;
		}

		public void SetSupportMultipleWindows(bool support)
		{
			SupportMultipleWindows = support;
		}

		public sealed class PluginState : Java.Lang.Object
		{
			private PluginState()
			{
			}

			public static PluginState Off { get; } = new PluginState();
		}
	}

	public class CookieManager : Java.Lang.Object
	{
		private readonly Dictionary<string, List<KeyValuePair<string, string>>> cookies = new Dictionary<string, List<KeyValuePair<string, string>>>(StringComparer.OrdinalIgnoreCase);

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
			webview.AcceptThirdPartyCookies = accept;
		}

		/// <summary>Sets the cookie "name=value[; attributes]" for the host of url.</summary>
		public void SetCookie(string url, string value)
		{
			int end = value.IndexOf(';');
			string pair = (end < 0 ? value : value.Substring(0, end)).Trim();
			int equals = pair.IndexOf('=');
			string name = equals < 0 ? string.Empty : pair.Substring(0, equals);
			lock (cookies)
			{
				if (!cookies.TryGetValue(Host(url), out var list))
					cookies.Add(Host(url), list = new List<KeyValuePair<string, string>>());
				list.RemoveAll(c => c.Key == name);
				list.Add(new KeyValuePair<string, string>(name, pair));
			}
		}

		/// <summary>The cookies of the host of url as "a=1; b=2", or null when it has none.</summary>
		public string GetCookie(string url)
		{
			lock (cookies)
			{
				if (!cookies.TryGetValue(Host(url), out var list) || list.Count == 0)
					return null;
				return string.Join("; ", list.ConvertAll(c => c.Value));
			}
		}

		private static string Host(string url)
		{
			return Uri.TryCreate(url, UriKind.Absolute, out var uri) && uri.Host.Length > 0 ? uri.Host : url.TrimStart('.');
		}
	}
}
