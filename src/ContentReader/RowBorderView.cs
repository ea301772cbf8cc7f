/*
 * Gives this layout a theme background of its own, the rowback drawable when
 * CategoryConfig.IsDarkTheme is set and layer otherwise, both at construction and whenever
 * refreshStyle runs.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Util;
using Android.Widget;
using App.Parsing;
using Resource = DorleZa.Resource;

namespace ContentReader {
	public sealed class RowBorderView : LinearLayout, IStyleRefreshable {
		public RowBorderView (Context context, IAttributeSet attrs) : base (context, attrs) {
			setBackground ();
			}
			
		public RowBorderView (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) {
			setBackground ();
			}
			
		public void refreshStyle () {
			setBackground ();
			Invalidate ();
			}
			
		/// <summary>
		/// Below API level 23 the drawable is read through Context.Resources, and from 23 on
		/// through Context.GetDrawable; either way the drawable chosen depends only on the theme
		/// flag.
		/// </summary>
		private void setBackground () {
			if (CategoryConfig.IsDarkTheme) {
				if ((int)Android.OS.Build.VERSION.SdkInt < 23)
					this.Background = this.Context.Resources.GetDrawable (Resource.Drawable.rowback);
				else
					this.Background = this.Context.GetDrawable (Resource.Drawable.rowback);
				}
			else {
				if ((int)Android.OS.Build.VERSION.SdkInt < 23)
					this.Background = this.Context.Resources.GetDrawable (Resource.Drawable.layer);
				else
					this.Background = this.Context.GetDrawable (Resource.Drawable.layer);
				}
			}
		}
	}
