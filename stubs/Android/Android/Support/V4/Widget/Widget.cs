// Stands in for Android.Support.V4.Widget of the Android Support v4 binding, which the code imports without using a type from it.
namespace Android.Support.V4.Widget
{
    public class NestedScrollView : Java.Lang.Object { }
}
