/*
 * Applies a theme background to the first child of this layout: when refreshStyle runs,
 * setBackground picks the rowback drawable if CategoryConfig.IsDarkTheme is set and layer
 * otherwise, then the view is invalidated so it redraws.
 */
using Android.Content;
using Android.Views;
using Android.Util;
using Android.Widget;
using App.Parsing;
using Resource = DorleZa.Resource;

namespace ContentReader {
	public sealed class BorderView : LinearLayout, IStyleRefreshable {
		public BorderView (Context context, IAttributeSet attrs) : base (context, attrs) {
			}
			
		public BorderView (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) {
			}
		
		public void refreshStyle () {
			setBackground ();
			Invalidate ();
			}
			
		/// <summary>
		/// Nothing is applied at construction, and the layout must have a child at index 0 when
		/// this runs, since GetChildAt returns null for an empty layout.
		/// </summary>
		private void setBackground () {
			if (CategoryConfig.IsDarkTheme) {
				if ((int)Android.OS.Build.VERSION.SdkInt < 23)
					this.GetChildAt (0).Background = this.Context.Resources.GetDrawable (Resource.Drawable.rowback);
				else
					this.GetChildAt (0).Background = this.Context.GetDrawable (Resource.Drawable.rowback);
				}
			else {
				if ((int)Android.OS.Build.VERSION.SdkInt < 23)
					this.GetChildAt (0).Background = this.Context.Resources.GetDrawable (Resource.Drawable.layer);
				else
					this.GetChildAt (0).Background = this.Context.GetDrawable (Resource.Drawable.layer);
				}
			}
		}
	}
