// Stands in for android.webkit.WebViewClient, WebChromeClient (with ICustomViewCallback),
// IValueCallback, IWebResourceRequest, ConsoleMessage and JsResult (Mono.Android Android.Webkit):
// the overridable members the app overrides, with WebKit's default answers.
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.Webkit
{
	/// <summary>
	/// Android's JsResult has no such property; it exists here only to read what Confirm recorded.
	/// </summary>
	public class WebViewClient : Java.Lang.Object
	{
		public virtual void OnPageFinished(WebView view, string url)
		{
		}

		public virtual bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
		{
			return ShouldOverrideUrlLoading(view, request.Url.ToString());
		}

		public virtual bool ShouldOverrideUrlLoading(WebView view, string url)
		{
			return false;
		}
	}

	public class WebChromeClient : Java.Lang.Object
	{
		public virtual View VideoLoadingProgressView => null;

		public virtual bool OnConsoleMessage(ConsoleMessage consoleMessage)
		{
			return false;
		}

		public virtual bool OnCreateWindow(WebView view, bool isDialog, bool isUserGesture, Message resultMsg)
		{
			return false;
		}

		public virtual bool OnJsAlert(WebView view, string url, string message, JsResult result)
		{
			return false;
		}

		public virtual void OnShowCustomView(View view, ICustomViewCallback callback)
		{
		}

		public virtual void OnShowCustomView(View view, [GeneratedEnum] ScreenOrientation requestedOrientation, ICustomViewCallback callback)
		{
		}

		public virtual void OnHideCustomView()
		{
		}

		public interface ICustomViewCallback : IJavaObject
		{
			void OnCustomViewHidden();
		}
	}

	public interface IValueCallback : IJavaObject
	{
		void OnReceiveValue(Java.Lang.Object value);
	}

	public interface IWebResourceRequest : IJavaObject
	{
		Android.Net.Uri Url { get; }
	}

	public class ConsoleMessage : Java.Lang.Object
	{
	}

	/// <summary>The answer to a script dialog; the stand-in records it.</summary>
	public class JsResult : Java.Lang.Object
	{
		public bool IsConfirmed { get; private set; }

		public void Confirm()
		{
			IsConfirmed = true;
		}
	}
}
