// Stands in for Android.Media of Mono.Android: the media scanner, whose scans are recorded (there is no media store here).
using System.Collections.Generic;
using Android.Content;

namespace Android.Media
{
    public class MediaScannerConnection : Java.Lang.Object
    {
        public interface IOnScanCompletedListener : Android.Runtime.IJavaObject { void OnScanCompleted(string path, Android.Net.Uri uri); }

        static readonly List<string> scanned = new List<string>();
        public static IReadOnlyList<string> ScannedPaths { get { lock (scanned) return scanned.ToArray(); } }

        public static void ScanFile(Context context, string[] paths, string[] mimeTypes, IOnScanCompletedListener callback)
        {
            foreach (string path in paths)
            {
                lock (scanned) scanned.Add(path);
                callback?.OnScanCompleted(path, null);
            }
        }
    }
}
