/*
 * Adds two app-wide behaviours to the ContentReader base app: saved-image results get
 * media-scanned and announced with a toast before normal handling, and a broadcast receiver ends
 * the process when no activity is showing.
 */
using System;
using System.Text;
using Android.App;
using Android.Graphics;
using Android.Media;
using Android.Content;
using Android.Util;
using Android.Widget;
using Android.OS;
using Android.Views;
using Android.Webkit;
using ContentReader;
using Java.IO;
using Uri = Android.Net.Uri;

namespace DorleZa
{
    [Application(AllowBackup = false, LargeHeap = true, HardwareAccelerated = true)]
	public sealed class MainApp : ContentReader.App
	{
        public MainApp(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override bool displayResult(int displayresulttype, long uniqueid, object value)
        {
			if (displayresulttype == App.Parsing.CategoryConfig.ImageSavedResultType)
			{
				// Expects the saved file path at index 0 and its MIME type at index 1.
				string[] res = (string[])value;
				// Scan errors are ignored so the toast and base handling still run.
				try
				{
					string[] data = new string[1];
					data[0] = res[0];
					string[] mime = new string[1];
					mime[0] = res[1];
					MediaScannerConnection.ScanFile(this, data, mime, null);
				}
				catch { }
				Toast.MakeText(this, Context.GetString(Resource.String.imagesavedas), ToastLength.Long).Show();
			}
			return base.displayResult(displayresulttype, uniqueid, value);
		}
	}


	[BroadcastReceiver]
	public sealed class StopReceiver : BroadcastReceiver
    {
		public override void OnReceive(Context context, Intent intent)
		{
			// While an activity is in front, the broadcast does nothing.
			if (ContentReader.App.Instance.Activity == null)
			{
				var activity = ContentReader.App.Instance.PauseActivity;
				if (activity != null)
				{
					activity.Finish();
					activity.MoveTaskToBack(true);
				}

				// Ends this app's own process after any paused activity is finished.
				Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
			}
		}
	}
}
