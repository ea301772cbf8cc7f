// Stands in for Android.Support.V4.Widget of the Android Support v4 binding, which the code imports without using a type from it.
using Android.Content;
using Android.Util;

namespace Android.Support.V4.Widget
{
    public class NestedScrollView : Android.Widget.FrameLayout
    {
        public NestedScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}
