/*
 * Wraps the tab strip with fixed colors and ties a ViewPager and its PagerAdapter together.
 * initialize installs the adapter, then binds the strip. Destroy unbinds the strip first, then
 * destroys, detaches and disposes the adapter. canBack defers back handling to the adapter for the
 * current page.
 */
using Com.Refractored;

using Android.Content;
using Android.Util;
using Android.Runtime;
using App.Parsing;

namespace ContentReader
{
	public sealed class PagerSlidingTabStrip : Com.Refractored.PagerSlidingTabStrip, IDestroyable, IBackHandler
	{
		public PagerSlidingTabStrip(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			init();
		}
		public PagerSlidingTabStrip(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			init();
		}

		private void init()
		{
			this.SetBackgroundColor(AppConstants.ColorConstant01);
			IndicatorColor = AppConstants.ColorConstant02.ToArgb();
		}

		public void initialize(ViewPager view, PagerAdapter pager)
		{
			view.Adapter = pager;
			SetViewPager(view);
		}

		public void Destroy(bool recycled)
		{
			// The pager is captured before SetViewPager(null) so its adapter can still be reached
			// for cleanup.
			var view = base.ViewPager as ViewPager;
			SetViewPager(null);

			Destroy();

			if (view != null) {
				var pager = view.Adapter as PagerAdapter;
				if (pager != null) {
					pager.Destroy();
					try {
						// Detach errors are swallowed so the adapter is still cleared and
						// disposed.
						view.RemoveAllViewsInLayout();
					}
					catch {}
					view.Adapter = null;
					pager.Dispose();
				}
			}
		}
		public bool canBack()
		{
			var view = base.ViewPager as ViewPager;
			if (view != null) {
				// The current page index is passed so the adapter decides back handling per page.
				return (view.Adapter as PagerAdapter).canBack(view, view.CurrentItem);
			}
			return false;
		}
	}
}
