// Stands in for Java.Util, Java.Util.Concurrent(.Atomic), Java.Util.Zip, Java.Math and Java.Interop of Mono.Android.
// Only TimeUnit is used; the other namespaces are imported by the code and hold one type each so the imports bind.
namespace Java.Util.Concurrent
{
    public sealed class TimeUnit : Java.Lang.Object
    {
        readonly long nanos;
        TimeUnit(long nanosPerUnit) { nanos = nanosPerUnit; }
        public static TimeUnit Seconds { get; } = new TimeUnit(1_000_000_000L);
        public long ToMillis(long duration) => duration * (nanos / 1_000_000L);
    }
}

namespace Java.Util.Concurrent.Atomic
{
    public class AtomicBoolean : Java.Lang.Object { }
}

namespace Java.Util.Zip
{
    public class CRC32 : Java.Lang.Object { }
}

namespace Java.Math
{
    public enum RoundingMode { }
}

namespace Java.Interop
{
    public static class JavaObjectExtensions { }
}
