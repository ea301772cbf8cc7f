/*
 * Shows a pager page that hosts the activity's shared large ad view and handles the page's options
 * menu. The ad view belongs to the activity and moves between pages. When this page is selected,
 * the ad is detached from any other parent and added to this page's container. On destroy, it is
 * removed and paused only if it sits inside this page. Menu items switch the theme, refresh or
 * pick a category through the enclosing ViewPager's adapter, set the requested screen orientation,
 * or open a store page. Theme and orientation choices are written out through SettingExecuter.
 */
using System;
using System.Linq;
using Android;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Webkit;
using Android.Widget;
using Android.Net;
using ContentReader;
using App.Parsing;

namespace DorleZa
{
	public sealed class AdPageView : PagerPageView
	{
		public AdPageView(Android.Content.Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
		public AdPageView(Android.Content.Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
		}
		/// <summary>
		/// Reloads the shared ad after base setup, wherever it is currently attached; when
		/// AdViewBig is null the reload is skipped.
		/// </summary>
		public override void initialize(AppParamReader paramreader, string valuetext)
		{
			base.initialize(paramreader, valuetext);
			AdView adView = (Context as Activity).AdViewBig;
			if (adView != null)
			{
				adView.reload();
			}
		}
		public override void OnSelectChange(bool selected)
		{
			base.OnSelectChange(selected);
			if (selected)
			{
				AdView adView = (Context as Activity).AdViewBig;
				if (adView != null)
				{
					// The page layout's second child is the container that receives the ad.
					ViewGroup viewGroup = this.GetChildAt(1) as ViewGroup;
					// An Android view can have only one parent, so the ad is removed from its old
					// parent before being added here; if it is already here it is only reloaded.
					if (!viewGroup.Equals(adView.Parent))
					{
						if (adView.Parent != null)
						{
							(adView.Parent as ViewGroup).RemoveView(adView);
						}
						adView.reload();
						viewGroup.AddView(adView);
					}
					else
					{
						adView.reload();
					}
				}
			}
		}
		/// <summary>
		/// Each option's visibility comes from a system value compared with the exact string
		/// "true", so any other value hides the item. Only the background item that matches the
		/// current theme is adjusted.
		/// </summary>
		public override void beforeShowMenu(IMenu menu)
		{
			base.beforeShowMenu(menu);
			IMenuItem menuItemStyle = menu.FindItem(Resource.Id.mnuSetting);
			if (!CategoryConfig.IsDarkTheme)
			{
				menu.FindItem(Resource.Id.stylelightbackground).SetVisible(AppParamReader.ReadSystemValue(AppParamReader.INSTANCE.TIME_SWITCH_BACKGROUND, false).Equals("true"));
			}
			else
			{
				menu.FindItem(Resource.Id.styledarkbackground).SetVisible(AppParamReader.ReadSystemValue(AppParamReader.INSTANCE.TIME_SWITCH_BACKGROUND_DARK, false).Equals("true"));
			}
			menu.FindItem(Resource.Id.auto).SetVisible(AppParamReader.ReadSystemValue(AppParamReader.INSTANCE.SUPPORT_AUTO_THEME).Equals("true"));
			menu.FindItem(Resource.Id.discover).SetVisible(AppParamReader.ReadSystemValue(AppParamReader.INSTANCE.SUPPORT_DISCOVER_FEED).Equals("true"));
			menuItemStyle = menu.FindItem(Resource.Id.mnuOrientation);
			(menuItemStyle.SubMenu).GetItem(CategoryConfig.ScreenOrientationType).SetChecked(AppParamReader.ReadSystemValue(AppParamReader.INSTANCE.SUPPORT_SET_ORIENTATION).Equals("true"));
			menuItemStyle.SetVisible(AppParamReader.ReadSystemValue(AppParamReader.INSTANCE.SUPPORT_SET_ORIENTATION).Equals("true"));
			menu.FindItem(Resource.Id.moreapps).SetVisible(AppParamReader.ReadSystemValue(AppParamReader.INSTANCE.SHOW_SETTING_MORE_APPS).Equals("true"));
		}
		public override void Destroy(bool recycled)
		{
			AdView adView = (Context as Activity).AdViewBig;
			if (adView != null)
			{
				if (adView.Parent != null)
				{
					// The ad is detached only when it lies inside this page, so destroying a page
					// that no longer holds it leaves the ad running where it is.
					if (Activity.isParentView(adView.Parent as View, this))
					{
						(adView.Parent as ViewGroup).RemoveView(adView);
						adView.pause(null);
					}
				}
			}
			base.Destroy(recycled);
		}
		public override bool OnMenuItemSelected(IMenuItem item)
		{
			if (item.ItemId == Resource.Id.darkbackground || item.ItemId == Resource.Id.lightbackground)
			{
				Activity activity = Context as Activity;
				// Applies the theme, saves the settings, then rebuilds the menu for this layout so
				// the next beforeShowMenu reads the new IsDarkTheme.
				CategoryConfig.IsDarkTheme = (item.ItemId == Resource.Id.darkbackground);
				activity.refreshStyle();
				new ContentReader.DataFile.SettingExecuter().output();
				activity.refreshMenu(LayoutId);
				return true;
			}
			else if (item.ItemId == Resource.Id.mnuRefresh)
			{
				// If no ViewPager ancestor is found, this item falls through to the base handler
				// instead of returning true.
				ViewPager viewPager = Activity.FindViewParentById<ViewPager>(this, Resource.Id.vpgView);
				if (viewPager != null)
				{
					(viewPager.Adapter as TopPageView.TopPagerAdapter).refresh(viewPager);
					return true;
				}
			}
			else if (item.ItemId == Resource.Id.mnuSelectCategory)
			{
				ViewPager viewPager = Activity.FindViewParentById<ViewPager>(this, Resource.Id.vpgView);
				(viewPager.Adapter as TopPageView.TopPagerAdapter).requestCategory(viewPager);
				return true;
			}
			else if (item.ItemId == Resource.Id.stylelightbackground || item.ItemId == Resource.Id.styledarkbackground || item.ItemId == Resource.Id.auto)
			{
				// ScreenOrientationType keeps the position, in the orientation sub-menu, of the orientation
				// the item sets (0 unspecified, 1 portrait, 2 landscape); beforeShowMenu checks it.
				int orientation = 0;
				if (item.ItemId == Resource.Id.stylelightbackground)
				{
					orientation = 1;
					(Context as Activity).RequestedOrientation = ScreenOrientation.Portrait;
				}
				else if (item.ItemId == Resource.Id.styledarkbackground)
				{
					orientation = 1;
					(Context as Activity).RequestedOrientation = ScreenOrientation.Portrait;
				}
				else if (item.ItemId == Resource.Id.auto)
				{
					orientation = 0;
					(Context as Activity).RequestedOrientation = ScreenOrientation.Sensor;
				}
				CategoryConfig.ScreenOrientationType = orientation;
				// Writes the settings out after ScreenOrientationType changes, in the same way the
				// theme branch does.
				new ContentReader.DataFile.SettingExecuter().output();
				return true;
			}
			else if (item.ItemId == Resource.Id.moreapps)
			{
				Intent intentExternal = null;
				try
				{
					// The store link is StoreUrlPrefix followed by this package name; if no app can
					// open it the exception is swallowed and nothing opens.
					intentExternal = new Intent(Intent.ActionView, Android.Net.Uri.Parse(string.Concat(CategoryConfig.StoreUrlPrefix, Context.PackageName)));
					Context.StartActivity(intentExternal);
				}
				catch (ActivityNotFoundException)
				{
				}
				finally
				{
					// The intent is disposed whether or not the activity started.
					if (intentExternal != null)
					{
						intentExternal.Dispose();
					}
				}
			}
			// Items not handled above, including moreapps after its attempt, go to the base
			// implementation, which decides the return value.
			return base.OnMenuItemSelected(item);
		}
	}
}
