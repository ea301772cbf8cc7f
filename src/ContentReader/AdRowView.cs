/*
 * A RowView variant whose two constructors pass straight through to the base and whose only change
 * is that Childed always reports true.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Com.Google.Android.Gms.Ads;

using App.Parsing;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Support.V4.View;
using Android.Util;

namespace ContentReader
{
    public sealed class AdRowView : RowView
    {
        public AdRowView(Context context, IAttributeSet attrs) : 
            base(context, attrs)
        {
        }

        public AdRowView(Context context, IAttributeSet attrs, int defStyle) : 
            base(context, attrs, defStyle)
        {
        }

        public override bool Childed
        {
            get { return true; }
        }
    }
}
