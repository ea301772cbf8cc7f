/*
 * A linear layout that keeps its own copy of CategoryConfig.IsDarkTheme, taken when built from
 * attributes and again on each refreshStyle call, and exposes that copy as StyleHighlightFlg.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using App.Parsing;

namespace ContentReader
{
    public class RowView : LinearLayout, IStyleRefreshable
    {

        public RowView(Android.Content.Context context, Android.Util.IAttributeSet attrs)
            : base(context, attrs)
        {
            _styleHighlight = CategoryConfig.IsDarkTheme;
        }

        public RowView(Android.Content.Context context, Android.Util.IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
        }

        /// <summary>
        /// Always true here; a subclass can override it.
        /// </summary>
        public virtual bool Childed
        {
            get { return true; }
        }

        bool _styleHighlight;
        /// <summary>
        /// Returns the cached copy, so it can differ from CategoryConfig.IsDarkTheme until
        /// refreshStyle runs.
        /// </summary>
        public bool StyleHighlightFlg
        {
            get { return _styleHighlight; }
        }

        public void refreshStyle()
        {
            _styleHighlight = CategoryConfig.IsDarkTheme;
        }
    }
}
