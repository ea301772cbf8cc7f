/*
 * A scroll view whose touch handling stays off until TouchEnabled is set true, and whose
 * background colour follows CategoryConfig.IsDarkTheme, both when built from attributes and on
 * each refreshStyle call.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Util;
using App.Parsing;

namespace ContentReader
{
    public sealed class ScrollView : Android.Widget.ScrollView, IStyleRefreshable
    {
        bool _TouchOk;
        public bool TouchEnabled
        {
            get { return _TouchOk; }
            set { _TouchOk = value; }

        }

        public ScrollView(Android.Content.Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            init();
        }

        public ScrollView(Android.Content.Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
        }

        void init()
        {
            _TouchOk = false;
            applyStyle();
        }

        /// <summary>
        /// While touch is off, both handlers return false without calling the base, so this view
        /// neither intercepts nor consumes touches and does not scroll by touch.
        /// </summary>
        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            if (!_TouchOk)
                return false;
            return base.OnInterceptTouchEvent(ev);
        }

        public override bool OnTouchEvent(MotionEvent ev)
        {
            if (!_TouchOk)
                return false;
            return base.OnTouchEvent(ev);
        }

        public void refreshStyle()
        {
            applyStyle();
            Invalidate();
        }

        void applyStyle()
        {
            // Dark theme gives ColorConstant04 and light gives ColorConstant03, the reverse of
            // TextView's default text pair.
            SetBackgroundColor(CategoryConfig.IsDarkTheme ? AppConstants.ColorConstant04 : AppConstants.ColorConstant03);
        }
    }
}
