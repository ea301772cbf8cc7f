// Stands in for Android.Net of Mono.Android: Uri, which keeps the string it was parsed from (any string is accepted, as by android.net.Uri).
namespace Android.Net
{
    public abstract class Uri : Java.Lang.Object
    {
        public static Uri Parse(string uriString) => new StringUri(uriString ?? throw new System.ArgumentNullException(nameof(uriString)));

        sealed class StringUri : Uri
        {
            readonly string text;
            public StringUri(string s) { text = s; }
            public override string ToString() => text;
        }
    }
}

namespace Android.Net.Wifi
{
    public class WifiManager : Java.Lang.Object { }
}
