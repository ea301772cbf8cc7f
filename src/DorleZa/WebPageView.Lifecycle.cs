/*
 * Handles lifecycle and view callbacks for a pager page that shows web content and a history of
 * page entries. When a page finishes loading, the newest entry's stored HTML goes into an extra
 * web view added to the page layout. The full-screen callbacks move a view into a dedicated
 * container and switch the window's full-screen flag and the action bar. pause saves state through
 * saveCache, which writes the list adapter's items and the pageEntries history into the shared
 * paramreader buffer. resume reissues any download whose key matches activeDownloadId, and row
 * clicks queue content requests followed by an asynchronous cache save.
 */
using System;
using Android.Views;
using Android.Widget;
using App.Parsing;
using ContentReader;
using static ContentReader.DataFile;
using static ContentReader.DataFile.TitleContentParamReader;
using static ContentReader.ContentDownloadProcess;
using WebView = ContentReader.WebView;
using ListView = ContentReader.ListView;
using ScrollView = ContentReader.ScrollView;

namespace DorleZa
{
	public sealed partial class WebPageView : PagerPageView, IWebViewListener, IListRowListener
	{
		public void OnPageFinish()
		{
			// The null check means the secondary view is created and added only once, even when
			// later page-finish callbacks arrive.
			if(secondaryWebView == null)
			{
				// Only the newest entry is used, and only while activeDownloadId is zero, the
				// value resume also falls back to when no entry holds the tracked key.
				if(activeDownloadId == 0 && pageEntries.Count > 0)
				{
					PageEntry param_m = pageEntries[pageEntries.Count - 1];
					// An entry with null or empty Source gets no secondary view, and because the
					// field stays null a later finish callback can still create one.
					if(param_m.Source != null && param_m.Source.Length > 0)
					{
						secondaryWebView = new WebView(Context, AttributeSetHolder.Value);
						secondaryWebView.initialize(WebView.TYPE_AD);
						secondaryWebView.LoadDataWithBaseURL(param_m.Url, param_m.Source,
							CategoryConfig.HtmlMimeType, CategoryConfig.HtmlEncoding,
							param_m.Language);
						// Full width with content height, so the view stacks below whatever
						// layView already holds.
						secondaryWebView.LayoutParameters =
							new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent,
							ViewGroup.LayoutParams.WrapContent);
						FindViewById<LinearLayout>(Resource.Id.layView).AddView(
							secondaryWebView);
					}
				}
			}
		}

		/// <summary>
		/// Before the new view is shown, at most one other web view that is already full-screened
		/// leaves full screen; the chain checks main, overlay, then secondary, stops at the first
		/// match, and skips the web view that raised the callback.
		/// </summary>
		public void OnShowFullScreenView(WebView webview, View view)
		{
			if(mainWebView != null && !webview.Equals(mainWebView) && mainWebView.FullScreened)
			{
				mainWebView.cancelFullScreen();
			}
			else if(overlayWebView != null && !webview.Equals(overlayWebView) && overlayWebView.FullScreened)
			{
				overlayWebView.cancelFullScreen();
			}
			else if(secondaryWebView != null && !webview.Equals(secondaryWebView) && secondaryWebView.FullScreened)
			{
				secondaryWebView.cancelFullScreen();
			}

			// The view goes into the full-screen container, which is made visible, and the window
			// goes full screen with the action bar hidden; OnHideFullScreenView reverses each of
			// these steps.
			LinearLayout pager_page_view = FindViewById<LinearLayout>(Resource.Id.layFullScreenView);
			ContentReader.Activity activity = ActivityCast.AsActivity(Context);
			pager_page_view.AddView(view);
			pager_page_view.Visibility = ViewStates.Visible;
			activity.Window.AddFlags(WindowManagerFlags.Fullscreen);
			activity.ActionBar.Hide();
		}

		public void OnHideFullScreenView(View view)
		{
			ViewGroup group;
			// Full screen is undone only when the view still has a ViewGroup parent, so a view
			// that is already detached leaves the window flags and action bar unchanged.
			if((group = ViewGroupCast.AsViewGroup(view.Parent)) != null)
			{
				ContentReader.Activity activity = ActivityCast.AsActivity(Context);
				group.RemoveView(view);
				// The container is hidden as well as emptied, matching its being made visible in
				// OnShowFullScreenView.
				group.Visibility = ViewStates.Gone;
				activity.Window.ClearFlags(WindowManagerFlags.Fullscreen);
				activity.ActionBar.Show();
			}

			// Separately from the full-screen view, loadingContainer is detached and hidden
			// whenever it currently has a ViewGroup parent.
			group = loadingContainer != null ? ViewGroupCast.AsViewGroup(loadingContainer.Parent) : null;
			if(group != null)
			{
				group.RemoveView(loadingContainer);
				loadingContainer.Visibility = ViewStates.Gone;
			}
		}

		public override void pause(AppParamReader paramreader)
		{
			// The base pause receives AppParamReaderHolder.Value, while saveCache below writes
			// into the paramreader that was passed in, with pauseflg true.
			base.pause(AppParamReaderHolder.Value);
			if(loadingContainer != null)
			{
				// The loading web view inside loadingContainer is paused here, which pairs it with
				// the resume call at the end of resume.
				loadingContainer.FindViewById<LoadingWebView>(Resource.Id.pager_page_view_webview_root
					).pause(AppParamReaderHolder.Value);
			}
			saveCache(paramreader, true);
		}

		/// <summary>
		/// Writes the page history as tag/value pairs after any bytes already in paramreader. Each
		/// field is the item-type text, CharConstant51, the value, then CharConstant50. Boolean
		/// flags are written as FlagTrueChar for true and CharConstant07 for false.
		/// </summary>
		public override void saveCache(AppParamReader paramreader, bool pauseflg)
		{
			// Tag texts for every field come from appexecuter's PARAMITEMTYPES_TEXT table, indexed
			// by ApplicationExecuter constants.
			ApplicationExecuter appexecuter = paramreader as ApplicationExecuter;

			// The adapter appends its items to the end of the buffer, so the starting length is
			// remembered in order to cut those bytes out again.
			int lengthtmp = paramreader.Length;
			String param = "";
			if(pageList != null)
			{
				if(pageList.Adapter != null)
					(pageList.Adapter as PageListAdapter).SerializeItems(paramreader, pauseflg);
			}
			// The adapter output is read back as a string and the buffer is truncated to its old
			// length, so that output is written once, through convertParam, as a
			// PARAMITEMTYPE_PARAM field after all entries. For example, with 40 bytes before and
			// 25 written by the adapter, param holds those 25 and Length returns to 40.
			param = paramreader.getParam(lengthtmp);
			paramreader.Length = lengthtmp;
			paramreader.append(appexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_COUNT]);
			paramreader.append(AppConstants.CharConstant51);
			// The entry count comes first so a reader knows how many entry records follow.
			paramreader.append(pageEntries.Count);
			paramreader.append(AppConstants.CharConstant50);
			// Each entry writes its fields in a fixed order and ends with a PARAMITEMTYPE_BREAK
			// tag followed only by CharConstant51, with no value or CharConstant50 after it.
			for(int i = 0, count = pageEntries.Count; i < count; i++)
			{
				PageEntry param_m = pageEntries[i];
				paramreader.append(appexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_FITEXISTSFLG]);
				paramreader.append(AppConstants.CharConstant51);
				paramreader.append(param_m.ShowNext ? AppConstants.FlagTrueChar : AppConstants.CharConstant07);
				paramreader.append(AppConstants.CharConstant50);
				paramreader.append(appexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_FITFLG]);
				paramreader.append(AppConstants.CharConstant51);
				paramreader.append(param_m.IsPinned ? AppConstants.FlagTrueChar : AppConstants.CharConstant07);
				paramreader.append(AppConstants.CharConstant50);
				paramreader.append(appexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_MEMBERFLG]);
				paramreader.append(AppConstants.CharConstant51);
				paramreader.append(param_m.IsRead ? AppConstants.FlagTrueChar : AppConstants.CharConstant07);
				paramreader.append(AppConstants.CharConstant50);
				paramreader.append(appexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_COLUMNFLG]);
				paramreader.append(AppConstants.CharConstant51);
				paramreader.append(param_m.IsFavorite ? AppConstants.FlagTrueChar : AppConstants.CharConstant07);
				paramreader.append(AppConstants.CharConstant50);
				paramreader.append(appexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_VIDEOFLG]);
				paramreader.append(AppConstants.CharConstant51);
				paramreader.append(param_m.IsHidden ? AppConstants.FlagTrueChar : AppConstants.CharConstant07);
				paramreader.append(AppConstants.CharConstant50);
				paramreader.append(appexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_LOCALID]);
				paramreader.append(AppConstants.CharConstant51);
				paramreader.append(param_m.Rank);
				paramreader.append(AppConstants.CharConstant50);
				paramreader.append(appexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_PAGENO]);
				paramreader.append(AppConstants.CharConstant51);
				paramreader.append(param_m.Score);
				paramreader.append(AppConstants.CharConstant50);
				paramreader.append(appexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_UNIQUEID]);
				paramreader.append(AppConstants.CharConstant51);
				paramreader.append(param_m.Timestamp);
				paramreader.append(AppConstants.CharConstant50);
				paramreader.append(appexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_HASH]);
				paramreader.append(AppConstants.CharConstant51);
				// Hash values are appended through ToChars rather than as numbers.
				paramreader.append(param_m.PrimaryHash.ToChars());
				paramreader.append(AppConstants.CharConstant50);
				paramreader.append(appexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_FIRSTHASH]);
				paramreader.append(AppConstants.CharConstant51);
				paramreader.append(param_m.FirstHash.ToChars());
				paramreader.append(AppConstants.CharConstant50);
				paramreader.append(appexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_DOMAINHASH]);
				paramreader.append(AppConstants.CharConstant51);
				paramreader.append(param_m.DomainHash.ToChars());
				paramreader.append(AppConstants.CharConstant50);
				paramreader.append(appexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_URL]);
				paramreader.append(AppConstants.CharConstant51);
				// Text fields pass through convertParam before being appended, while flags and
				// numbers are appended directly.
				paramreader.append(paramreader.convertParam(param_m.Url));
				paramreader.append(AppConstants.CharConstant50);
				paramreader.append(appexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_REFERER]);
				paramreader.append(AppConstants.CharConstant51);
				paramreader.append(paramreader.convertParam(param_m.Referer));
				paramreader.append(AppConstants.CharConstant50);
				paramreader.append(appexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_TITLE]);
				paramreader.append(AppConstants.CharConstant51);
				paramreader.append(paramreader.convertParam(param_m.Title));
				paramreader.append(AppConstants.CharConstant50);
				paramreader.append(appexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_DOMAINNAME]);
				paramreader.append(AppConstants.CharConstant51);
				paramreader.append(paramreader.convertParam(param_m.DomainName));
				paramreader.append(AppConstants.CharConstant50);
				paramreader.append(appexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_THUMBNAILIMAGEURL]);
				paramreader.append(AppConstants.CharConstant51);
				paramreader.append(paramreader.convertParam(param_m.Summary));
				paramreader.append(AppConstants.CharConstant50);
				// Author and Category are written only when not null, so a reader must treat those
				// two fields as optional; every other field appears in every entry.
				if(param_m.Author != null)
				{
					paramreader.append(appexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_COOKIE]);
					paramreader.append(AppConstants.CharConstant51);
					paramreader.append(paramreader.convertParam(param_m.Author));
					paramreader.append(AppConstants.CharConstant50);
				}
				if(param_m.Category != null)
				{
					paramreader.append(appexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_HTMLTEXT]);
					paramreader.append(AppConstants.CharConstant51);
					paramreader.append(paramreader.convertParam(param_m.Category));
					paramreader.append(AppConstants.CharConstant50);
				}
				paramreader.append(appexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_UPDATEDATE]);
				paramreader.append(AppConstants.CharConstant51);
				paramreader.append(param_m.Position);
				paramreader.append(AppConstants.CharConstant50);
				paramreader.append(appexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_BREAK]);
				paramreader.append(AppConstants.CharConstant51);
			}
			if(param != null)
			{
				paramreader.append(appexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_PARAM]);
				paramreader.append(AppConstants.CharConstant51);
				paramreader.append(paramreader.convertParam(param));
				paramreader.append(AppConstants.CharConstant50);
			}
			// When CategorySettingItems is set, a change-category field with the true flag is
			// added at the very end.
			if(CategoryConfig.CategorySettingItems != null)
			{
				paramreader.append(appexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_CHANGECATEGORYFLG]);
				paramreader.append(AppConstants.CharConstant51);
				paramreader.append(AppConstants.FlagTrueChar);
				paramreader.append(AppConstants.CharConstant50);
			}
		}

		public override void resume()
		{
			base.resume();
			ScrollView scroll = FindViewById<ScrollView>(Resource.Id.scrView);
			ViewPager pager = ContentReader.Activity.FindViewParentById<ViewPager>(this, Resource.Id.vpgView);
			// Touch is switched off on the scroll view, and on the enclosing pager only when pager
			// swiping is enabled in CategoryConfig and a vpgView ancestor is found.
			scroll.TouchEnabled = false;
			if(CategoryConfig.IsPagerSwipeEnabled)
			{
				if(pager != null)
					pager.TouchEnabled = false;
			}

			// A nonzero activeDownloadId is matched against entry Timestamps, newest first. On a
			// match the download is requested again from that entry's data, and the new request
			// key replaces the old one on both the field and the entry, so the two stay equal.
			if(activeDownloadId != 0)
			{
				bool seekflg = false;
				for(int i = pageEntries.Count - 1; i >= 0; i--)
				{
					PageEntry param_m = pageEntries[i];
					if(param_m.Timestamp == activeDownloadId)
					{
						OnPageStart();
						// Pinned entries are requested with DOWNLOADTYPE_FIT, all others with
						// DOWNLOADTYPE_NORMAL.
						long requestKeytmp = ContentDownloadProcess.requestContent(param_m.Url, param_m.Referer, null, param_m.Rank,
							param_m.Score, param_m.FirstHash, param_m.DomainHash, ActivityCast.AsActivity(
							Context).UniqueId, UniqueId, param_m.IsPinned ? ContentDownloadProcess.DOWNLOADTYPE_FIT : ContentDownloadProcess.DOWNLOADTYPE_NORMAL);
						seekflg = true;
						hasPendingRequest = false;
						activeDownloadId = requestKeytmp;
						param_m.Timestamp = requestKeytmp;
						break;
					}
				}
				// No entry holds the key, so the id is reset to zero, which also allows
				// OnPageFinish to add the secondary view.
				if(!seekflg)
				{
					activeDownloadId = 0;
				}
			}

			// Thumbnail preloading runs only when both the list and its adapter exist.
			if(pageList != null)
			{
				if(pageList.Adapter != null)
					(pageList.Adapter as PageListAdapter).PreloadThumbnails(pageList);
			}

			if(loadingContainer != null)
			{
				loadingContainer.FindViewById<LoadingWebView>(Resource.Id.pager_page_view_webview_root
					).resume();
			}
		}

		public void OnRowClick(ListView view, int position)
		{
			// Clicks on pageList queue a request built from the adapter item. Clicks on
			// contentList queue the linked URL, using the history entry whose Timestamp equals the
			// key that the relation adapter returns.
			if((view == pageList))
			{
				// Pinned entries are never marked as short. Otherwise an entry counts as short
				// when its bodylength is below CategoryConfig.ColumnMinBodyLength.
				ContentParamItem param = (pageList.Adapter as PageListAdapter).GetItem2(position);
				// For example, with ColumnMinBodyLength 200, an item without memberflg and with
				// bodylength 150 passes true, one with 250 passes false, and an item with
				// memberflg passes false whatever its length.
				QueueContentRequest(param.url, param.referer, null, param.memberflg,
					param.memberflg ? false : (param.bodylength < CategoryConfig.ColumnMinBodyLength ? true : false),
					param.videoflg, param.localid, EmbeddedResourceReader.ReadInt32(2068),
					param.hash, param.firsthash, param.domainhash,
					param.updatedate, ContentDownloadProcess.DOWNLOADTYPE_NORMAL);
				// A cache save is started after each handled click.
				ContentReader.Activity.saveCacheAsync();
			}
			else if(view == contentList)
			{
				ContentRelationItem link = (contentList.Adapter as RelationListAdapter).GetItem3(position, out long requestKeytmp);
				// The search runs newest first and stops at the first match; if no entry matches,
				// nothing is queued and no cache save is started.
				for(int i = pageEntries.Count - 1; i >= 0; i--)
				{
					PageEntry param_m = pageEntries[i];
					if(param_m.Timestamp == requestKeytmp)
					{
						// Most arguments come from the matched entry, but the URL and localid come
						// from the link, and the first hash is computed from the link URL with
						// CityHash.
						QueueContentRequest(link.url, param_m.Referer, null, param_m.IsRead,
							param_m.IsFavorite, param_m.IsHidden, link.localid, EmbeddedResourceReader.ReadInt32(2076),
							param_m.PrimaryHash, CityHash.ComputeHash(link.url), param_m.DomainHash,
							param_m.Position, ContentDownloadProcess.DOWNLOADTYPE_NORMAL);
						ContentReader.Activity.saveCacheAsync();
						break;
					}
				}
			}
		}

		/// <summary>
		/// Long clicks and check changes are accepted from the list listener and do nothing.
		/// </summary>
		public void OnRowLongClick(ListView view, int position)
		{
		}

		public void OnCheckChange(ListView view, int position, bool @checked)
		{
		}
	}
}
