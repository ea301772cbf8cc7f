/*
 * Wraps a platform bitmap and frees it in Destroy depending on two flags and on whether the caller
 * is the viewing side or the other side.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Runtime;
using Android.Views;
using Android.Graphics;
using Android.Webkit;
using Android.Locations;
using Android.Provider;
using Android.Preferences;
using Android.Graphics.Drawables;

namespace ContentReader
{
    public sealed class Bitmap
    {
		private bool _setcache = false;
		private bool _saved = false;
		private Android.Graphics.Bitmap _bitmap;

		public Bitmap(Android.Graphics.Bitmap bitmap)
		{
			_bitmap = bitmap;
		}

		public Android.Graphics.Bitmap getBitmap()
		{
			return _bitmap;
		}

		public void Destroy(bool viewed)
		{
			if (_bitmap != null)
			{
				// The bitmap is freed when called unviewed and not saved, or viewed and cached;
				// otherwise an unviewed call clears _setcache and a viewed call clears _saved.
				if (!viewed && !_saved || viewed && _setcache)
				{
					// A failure in Recycle is swallowed so that Dispose and the flag reset still
					// run.
					try
					{
						_bitmap.Recycle();
					}
					catch
					{
					}
					_bitmap.Dispose();
					_bitmap = null;
					_setcache = false;
					_saved = false;
				}
				else if (!viewed)
				{
					_setcache = false;
				}
				else
				{
					_saved = false;
				}
			}
		}
    }
}
