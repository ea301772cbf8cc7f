// Stands in for android.webkit.WebView (Mono.Android Android.Webkit.WebView). Nothing is rendered
// and no script runs: the view keeps the URL and the data it loads, and its clients, and calls the
// page client as WebKit would,
// later on the main loop: a load ends in WebViewClient.OnPageFinished unless StopLoading, Destroy
// or a newer load comes first.
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Widget;

namespace Android.Webkit
{
	public class WebView : AbsoluteLayout
	{
		private static readonly Handler main = new Handler(Looper.MainLooper);
		private readonly WebSettings settings = new WebSettings();
		private WebViewClient client;
		private WebChromeClient chromeClient;
		private int load;

		public WebView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public virtual WebSettings Settings => settings;

		/// <summary>The URL of the last page load.</summary>
		public string Url { get; private set; }

		/// <summary>The data, MIME type and encoding of the last LoadDataWithBaseURL.</summary>
		public string Data { get; private set; }
		public string MimeType { get; private set; }
		public string Encoding { get; private set; }

		public virtual void SetWebViewClient(WebViewClient client)
		{
			this.client = client;
		}

		// No page here runs a script, opens a window or shows a video, so the chrome client is kept but not called.
		public virtual void SetWebChromeClient(WebChromeClient client)
		{
			chromeClient = client;
		}

		public virtual void LoadUrl(string url)
		{
			if (!url.StartsWith("javascript:", System.StringComparison.OrdinalIgnoreCase))
				Load(url);
		}

		public virtual void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
		{
			Data = data;
			MimeType = mimeType;
			Encoding = encoding;
			Load(baseUrl ?? "about:blank");
		}

		/// <summary>A result callback gets "null", as for a script without a value.</summary>
		public virtual void EvaluateJavascript(string script, IValueCallback resultCallback)
		{
			if (resultCallback != null)
				main.Post(() => resultCallback.OnReceiveValue(new Java.Lang.String("null")));
		}

		public virtual void StopLoading()
		{
			load++;
		}

		public virtual void OnPause()
		{
		}

		public virtual void OnResume()
		{
		}

		public virtual void SetInitialScale(int scaleInPercent)
		{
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
			chromeClient = null;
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

		public class WebViewTransport : Java.Lang.Object
		{
			public WebView WebView { get; set; }
		}
	}
}
