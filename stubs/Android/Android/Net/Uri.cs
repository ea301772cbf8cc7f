// Stands in for Android.Net of Mono.Android: Uri, parsed leniently like android.net.Uri (any string is accepted).
namespace Android.Net
{
    public abstract class Uri : Java.Lang.Object
    {
        public static Uri Parse(string uriString) => new StringUri(uriString ?? throw new System.ArgumentNullException(nameof(uriString)));
        public abstract string Scheme { get; }
        public abstract string Host { get; }

        sealed class StringUri : Uri
        {
            readonly string text;
            readonly System.Uri parsed;
            public StringUri(string s) { text = s; System.Uri.TryCreate(s, System.UriKind.Absolute, out parsed); }
            public override string Scheme => parsed?.Scheme ?? (text.IndexOf(':') > 0 ? text.Substring(0, text.IndexOf(':')) : null);
            public override string Host => parsed?.Host;
            public override string ToString() => text;
        }
    }
}

namespace Android.Net.Wifi
{
    public class WifiManager : Java.Lang.Object { }
}
