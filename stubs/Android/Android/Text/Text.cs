// Stands in for Android.Text of Mono.Android, which the code imports without using a type from it.
namespace Android.Text
{
    public static class TextUtils { }
}
