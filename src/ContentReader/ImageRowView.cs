/*
 * Shows one of a few drawable resources, chosen by the view id and the theme, and decodes each
 * resource only once into a static cache shared by every instance. setBitmapResource records the
 * resource id and fills or reads that cache. The list lifecycle calls (initialize, resume, pause,
 * Destroy) then detach and reattach the cached bitmap without decoding it again. refreshStyle
 * reruns the theme choice and redraws.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Locations;
using Android.Provider;
using Android.Preferences;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using App.Parsing;
using Resource = DorleZa.Resource;

namespace ContentReader
{
	public sealed class ImageRowView : ImageView, IListInitializable, IListLifecycle, IChildHost, IStyleRefreshable
    {
		public ImageRowView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			loadStyle();
		}

		public ImageRowView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			loadStyle();
		}

		/// <summary>
		/// When true, Destroy keeps _resourceId so that a later initialize or resume can show the
		/// image again; loadStyle sets it to false.
		/// </summary>
		private bool _disabled;
		private int _resourceId;

		public bool Childed
		{
			get
			{
				return false;
			}
		}

		public void refreshStyle()
		{
			this.loadStyle();
			this.Invalidate();
		}

		/// <summary>
		/// Only three ids are handled, and loadStyle runs from both constructors, so the image is
		/// set before the view is first shown.
		/// </summary>
		private void loadStyle()
		{
			// Each known view id picks the black variant when CategoryConfig.IsDarkTheme is
			// set; other ids keep no resource.
			if (this.Id == Resource.Id.AppBarIconView)
			{
				_disabled = false;
				this.setBitmapResource(CategoryConfig.IsDarkTheme ? Resource.Drawable.app_icon_black : Resource.Drawable.icon);
			}
			else if (this.Id == Resource.Id.DialogCloseView)
			{
				_disabled = false;
				this.setBitmapResource(CategoryConfig.IsDarkTheme ? Resource.Drawable.button_close_black : Resource.Drawable.button_close);
			}
			else if (this.Id == Resource.Id.DialogBackView)
			{
				_disabled = false;
				this.setBitmapResource(CategoryConfig.IsDarkTheme ? Resource.Drawable.button_back_black : Resource.Drawable.back);
			}
		}

		/// <summary>
		/// Keyed by resource id. Entries are only added here and never removed, so decoded bitmaps
		/// outlive the views that use them.
		/// </summary>
		private static Dictionary<int, Android.Graphics.Bitmap> _BitmapSource = new Dictionary<int, Android.Graphics.Bitmap>();

		public void initialize(ListView lstView)
		{
			if (_resourceId != 0)
			{
				Android.Graphics.Bitmap bitmap;
				// A cache miss leaves bitmap null, which clears the image.
				_BitmapSource.TryGetValue(_resourceId, out bitmap);
				this.SetImageBitmap(bitmap);
			}
		}

		public void Destroy(ListView lstView)
		{
			if (_resourceId != 0)
			{
				this.SetImageBitmap(null);
				this.SetImageDrawable(null);
				this.DestroyDrawingCache();
				if (!_disabled)
				{
					// With the id cleared, later initialize and resume calls do nothing until
					// setBitmapResource runs again.
					_resourceId = 0;
				}
			}
		}

		public void resume(ListView lstView)
		{
			if (_resourceId != 0)
			{
				Android.Graphics.Bitmap bitmap;
				_BitmapSource.TryGetValue(_resourceId, out bitmap);
				this.SetImageBitmap(bitmap);
			}
		}

		public void pause(ListView lstView)
		{
			// Unlike Destroy, pause always keeps the id, so resume can restore the image.
			if (_resourceId != 0)
			{
				this.SetImageBitmap(null);
				this.SetImageDrawable(null);
				this.DestroyDrawingCache();
			}
		}

		public void setBitmapResource(int resourceid)
		{
			_resourceId = resourceid;
			if (_resourceId != 0)
			{
				Android.Graphics.Bitmap bitmap;
				// The resource is decoded only on the first request for an id; later views reuse
				// that same bitmap.
				if (!_BitmapSource.TryGetValue(_resourceId, out bitmap))
				{
					bitmap = BitmapFactory.DecodeResource(this.Resources, _resourceId);
					_BitmapSource.Add(_resourceId, bitmap);
				}
				this.SetImageBitmap(bitmap);
			}
			else
			{
				this.SetImageBitmap(null);
				this.SetImageDrawable(null);
				this.DestroyDrawingCache();
			}
		}
	}
}
