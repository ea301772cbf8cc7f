/*
 * Shows a row image and releases its bitmap when the list pauses or is destroyed; setBitmap swaps
 * images, and refreshStyle applies the theme background again, the one chosen by
 * CategoryConfig.IsDarkTheme.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Util;
using Android.Widget;
using App.Parsing;
using Resource = DorleZa.Resource;

namespace ContentReader {
	/// <summary>
	/// Row image whose bitmap this view owns; pause and Destroy free it, and both constructors
	/// apply the themed background at creation.
	/// </summary>
	public sealed class ImageUrlRowView : ImageView, IListLifecycle, IChildHost, IStyleRefreshable {
		private Bitmap mBitmap;
		public ImageUrlRowView (Context context, IAttributeSet attrs) : base (context, attrs) {
			setBackground ();
			}
			
		public ImageUrlRowView (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) {
			setBackground ();
			}
			
		public bool Childed { get { return true; } }
		
		public void Destroy (ListView lstView) {
			// The view drops its image and drawing cache before the bitmap is destroyed, so it
			// holds no reference to released pixels; mBitmap is set to null so a later call does
			// nothing.
			if (mBitmap != null)
				{
				SetImageBitmap (null);
				SetImageDrawable (null);
				this.DestroyDrawingCache ();
				mBitmap.Destroy (true);
				mBitmap = null;
				}
			}
			
		/// <summary>
		/// Nothing is reloaded here: after pause the row stays empty until setBitmap is called
		/// again.
		/// </summary>
		public void resume (ListView lstView) {
			}
			
		public void pause (ListView lstView) {
			if (mBitmap != null)
				{
				SetImageBitmap (null);
				SetImageDrawable (null);
				this.DestroyDrawingCache ();
				mBitmap.Destroy (true);
				mBitmap = null;
				}
			}
			
		public void setBitmap (Bitmap bitmap) {
			// The old bitmap is destroyed only after the view shows the new one or has been
			// cleared, so the view never displays a destroyed bitmap; passing null just empties
			// the view.
			Bitmap oldBitmap = mBitmap;
			mBitmap = bitmap;
			if (bitmap != null)
				SetImageBitmap (bitmap.getBitmap ());
			else
				{
				SetImageBitmap (null);
				SetImageDrawable (null);
				this.DestroyDrawingCache ();
				}
			if (oldBitmap != null)
				oldBitmap.Destroy (true);
			}
			
		public void refreshStyle () {
			setBackground ();
			Invalidate ();
			}
			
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
