// Stands in for android.webkit.WebView (Mono.Android Android.Webkit.WebView). Nothing is rendered
// and no script runs: the view records the URL it loads and the scripts it is given, and calls its
// clients as WebKit would, later on the main loop: a load ends in WebViewClient.OnPageFinished
// unless StopLoading, Destroy or a newer load comes first. Navigate, Alert, OpenWindow and
// ShowCustomView let a test play the part of the page.
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Webkit
{
	public class WebView : AbsoluteLayout
	{
		private static readonly Handler main = new Handler(Looper.MainLooper);
		private readonly WebSettings settings = new WebSettings();
		private readonly List<string> scripts = new List<string>();
		private WebViewClient client;
		private WebChromeClient chrome;
		private int load;

		public WebView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public virtual WebSettings Settings => settings;

		/// <summary>The URL of the last page load.</summary>
		public string Url { get; private set; }

		/// <summary>Every script evaluated, in order (javascript: URLs included).</summary>
		public IReadOnlyList<string> Scripts => scripts;

		public bool IsPaused { get; private set; }
		public bool IsDestroyed { get; private set; }
		public int InitialScale { get; private set; }
		internal bool AcceptThirdPartyCookies { get; set; }

		public virtual void SetWebViewClient(WebViewClient client)
		{
			this.client = client;
		}

		public virtual void SetWebChromeClient(WebChromeClient client)
		{
			chrome = client;
		}

		public virtual void LoadUrl(string url)
		{
			if (url.StartsWith("javascript:", System.StringComparison.OrdinalIgnoreCase))
				scripts.Add(url.Substring("javascript:".Length));
			else
				Load(url);
		}

		public virtual void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
		{
			Load(baseUrl ?? "about:blank");
		}

		/// <summary>Records the script; a result callback gets "null", as for a script without a value.</summary>
		public virtual void EvaluateJavascript(string script, IValueCallback resultCallback)
		{
			scripts.Add(script);
			if (resultCallback != null)
				main.Post(() => resultCallback.OnReceiveValue(new Java.Lang.String("null")));
		}

		public virtual void StopLoading()
		{
			load++;
		}

		public virtual void OnPause()
		{
			IsPaused = true;
		}

		public virtual void OnResume()
		{
			IsPaused = false;
		}

		public virtual void SetInitialScale(int scaleInPercent)
		{
			InitialScale = scaleInPercent;
		}

		/// <summary>No element has focus here, so the message goes to its target with no data.</summary>
		public virtual void RequestFocusNodeHref(Message hrefMsg)
		{
			hrefMsg?.SendToTarget();
		}

		public virtual void Destroy()
		{
			load++;
			client = null;
			chrome = null;
			IsDestroyed = true;
		}

		private void Load(string url)
		{
			Url = url;
			int current = ++load;
			main.Post(() =>
			{
				if (current == load)
					client?.OnPageFinished(this, url);
			});
		}

		/// <summary>
		/// A navigation started by the page: the client may take it over (from API 24 through the
		/// request overload); otherwise the view loads the URL. Returns whether the client took it.
		/// </summary>
		public bool Navigate(string url)
		{
			bool taken = client != null && ((int)Build.VERSION.SdkInt >= 24
				? client.ShouldOverrideUrlLoading(this, new WebResourceRequest(Android.Net.Uri.Parse(url)))
				: client.ShouldOverrideUrlLoading(this, url));
			if (!taken)
				Load(url);
			return taken;
		}

		/// <summary>A script alert from the page; returns whether the chrome client handled it.</summary>
		public bool Alert(string message, JsResult result)
		{
			return chrome != null && chrome.OnJsAlert(this, Url, message, result);
		}

		/// <summary>
		/// The page opens a window on url: the chrome client is asked for one with a message holding
		/// a WebViewTransport. When that message is sent back with a view in the transport, the new
		/// view navigates to url. Returns what OnCreateWindow returned.
		/// </summary>
		public bool OpenWindow(string url, bool isDialog, bool isUserGesture)
		{
			if (chrome == null)
				return false;
			var message = new WindowHandler(url).ObtainMessage();
			message.Obj = new WebViewTransport();
			return chrome.OnCreateWindow(this, isDialog, isUserGesture, message);
		}

		/// <summary>Page content (a video) asks for full screen; returns the callback handed over.</summary>
		public CustomViewCallback ShowCustomView(View view)
		{
			var callback = new CustomViewCallback();
			chrome?.OnShowCustomView(view, callback);
			return callback;
		}

		public class WebViewTransport : Java.Lang.Object
		{
			public WebView WebView { get; set; }
		}

		public sealed class CustomViewCallback : Java.Lang.Object, WebChromeClient.ICustomViewCallback
		{
			public bool IsHidden { get; private set; }

			public void OnCustomViewHidden()
			{
				IsHidden = true;
			}
		}

		private sealed class WindowHandler : Handler
		{
			private readonly string url;

			internal WindowHandler(string url) : base(Looper.MainLooper)
			{
				this.url = url;
			}

			public override void HandleMessage(Message msg)
			{
				(msg.Obj as WebViewTransport)?.WebView?.Navigate(url);
			}
		}

		private sealed class WebResourceRequest : Java.Lang.Object, IWebResourceRequest
		{
			internal WebResourceRequest(Android.Net.Uri url)
			{
				Url = url;
			}

			public Android.Net.Uri Url { get; }
		}
	}
}
