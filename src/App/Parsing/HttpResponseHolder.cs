/*
 * Holds one static OkHttp response body and one static Android paint; both stay null until some
 * code in the assembly assigns them.
 */
namespace App.Parsing{
    internal sealed class HttpResponseHolder {
        internal static Square.OkHttp3.ResponseBody CachedResponseBody;
    }
    internal sealed class PaintHolder {
        internal static Android.Graphics.Paint SharedPaint;
    }
}
