using System;
using Android.Views;
using App.Parsing;
using ContentReader;
using static ContentReader.CityHash;
using static ContentReader.DataFile;
using static ContentReader.ContentDownloadProcess;
using WebView = ContentReader.WebView;

namespace DorleZa
{
	public sealed partial class WebPageView : PagerPageView, IWebViewListener, IListRowListener
	{
		/// <summary>
		/// Opens an article picked from a bookmark. Like the list path, but the request carries the
		/// bookmark's own flags and download type, and the page list, when the bookmark kept one,
		/// starts on the entry whose hash was opened.
		/// </summary>
		public void initialize(string url, string referer, bool memberflg, bool columnflg, bool videoflg, int localid, int pageno,
			uint128 hash, uint128 firsthash, uint128 domainhash, int updatedate, int downloadtype,
			TitleContentParamReader.ContentParamItem[] contentparamitems)
		{
			contentList.Adapter = new RelationListAdapter(contentList.UniqueId);
			contentList.LayoutParameters = new ViewGroup.LayoutParams(EmbeddedResourceReader.ReadInt32(1680), EmbeddedResourceReader.ReadInt32(1684));
			contentList.refreshStyle();

			// A bookmark saved without a page list stores null, so only the relation list is set
			// up then.
			if(contentparamitems != null && contentparamitems.Length > EmbeddedResourceReader.ReadInt32(1688))
			{
				pageList.Adapter = new PageListAdapter(
					pageList.UniqueId, ActivityCast.AsActivity(Context).UniqueId, UniqueId, hash, contentparamitems);
				pageList.LayoutParameters = new ViewGroup.LayoutParams(EmbeddedResourceReader.ReadInt32(1692), EmbeddedResourceReader.ReadInt32(1696));
				pageList.refreshStyle();
				pageList.refreshSize();
			}
			topBorder.refreshStyle();
			bottomBorder.refreshStyle();
			sideBorder.refreshStyle();

			QueueContentRequest(url, referer, null, memberflg, columnflg, videoflg, localid, pageno, hash, firsthash, domainhash, updatedate, downloadtype);
		}

		/// <summary>
		/// Puts the views built in InitializeViews into the page's column, between the article and
		/// the ad: the related links and the page list between the borders, then the video row.
		/// The column exists only once the layout is inflated, so the pager's initialize does
		/// this, once per page view.
		/// </summary>
		private void AttachLists()
		{
			if(contentList.Parent != null)
			{
				return;
			}
			View ad = FindViewById(Resource.Id.layView);
			ViewGroup column = (ViewGroup)ad.Parent;
			int index = column.IndexOfChild(ad);
			foreach(View view in new View[] { topBorder, contentList, sideBorder, pageList, bottomBorder, contentLayout })
			{
				column.AddView(view, index++);
			}
		}

		/// <summary>
		/// Adds a history entry for the page and asks ContentDownloadProcess for it. The entry is
		/// stamped with the request id, which marks it as the download in flight until its result
		/// arrives. A request still in flight is superseded: its entry is dropped, so its late
		/// result finds no entry and is ignored.
		/// </summary>
		private void QueueContentRequest(string url, string referer, string cookie, bool memberflg, bool columnflg, bool videoflg,
			int localid, int pageno, uint128 hash, uint128 firsthash, uint128 domainhash, int updatedate, int downloadtype)
		{
			if(activeDownloadId != 0)
			{
				for(int i = pageEntries.Count - 1; i >= 0; i--)
				{
					if(pageEntries[i].Timestamp == activeDownloadId)
					{
						pageEntries.RemoveAt(i);
						break;
					}
				}
			}
			OnPageStart();
			long requestid = ContentDownloadProcess.requestContent(url, referer, cookie, localid, pageno, firsthash, domainhash,
				ActivityCast.AsActivity(Context).UniqueId, UniqueId, downloadtype);
			pageEntries.Add(new PageEntry{IsPinned = (downloadtype & DOWNLOADTYPE_FIT) == DOWNLOADTYPE_FIT, IsRead = memberflg,
				IsFavorite = columnflg, IsHidden = videoflg, Rank = localid, Score = pageno, Timestamp = requestid, PrimaryHash = hash,
				FirstHash = firsthash, DomainHash = domainhash, Url = url, Referer = referer, Author = cookie, Position = updatedate});
			hasPendingRequest = false;
			activeDownloadId = requestid;
		}

		/// <summary>
		/// Shows a history entry: the page list hides the entry now shown, and its text goes into
		/// the main web view, which is built on first use. An entry without text was still
		/// downloading when the state was saved; it becomes the download in flight again, so
		/// resume asks for it anew.
		/// </summary>
		private void LoadPageContent(PageEntry entry)
		{
			if(pageList != null && pageList.Adapter != null)
			{
				PageListAdapter adapter = pageList.Adapter as PageListAdapter;
				adapter.SelectByHash(entry.PrimaryHash);
				adapter.ResetCache(pageList);
			}
			if(entry.Category == null)
			{
				activeDownloadId = entry.Timestamp;
				return;
			}
			if(mainWebView == null)
			{
				mainWebView = new WebView(Context, AttributeSetHolder.Value);
				mainWebView.initialize(WebView.TYPE_NORMAL);
				mainWebView.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent,
					ViewGroup.LayoutParams.WrapContent);
				FindViewById<ViewGroup>(Resource.Id.pager_page_view_webview_root).AddView(mainWebView);
			}
			OnPageStart();
			mainWebView.LoadDataWithBaseURL(entry.Url, entry.Category, CategoryConfig.HtmlMimeType, CategoryConfig.HtmlEncoding, entry.Author);
		}

		/// <summary>
		/// Hands a page setting to this page's result handling as a display result, so it is
		/// applied on the UI loop once the menu has closed.
		/// </summary>
		private void ApplyPageSetting(int displayresulttype, string value)
		{
			ContentReader.App.displayResult(new ContentReader.App.DisplayResultItem{displayresulttype = displayresulttype,
				activityuniqueid = ActivityCast.AsActivity(Context).UniqueId, pageviewuniqueid = UniqueId, value = value});
		}

		public override bool displayResult(int displayresulttype, long uniqueid, object value)
		{
			if(displayresulttype == CategoryConfig.ContentLoadedResultType)
			{
				// The article of a request: the entry stamped with its id takes the downloaded
				// text and details and is shown; a result whose entry was superseded is dropped.
				ContentItem item = value as ContentItem;
				for(int i = pageEntries.Count - 1; i >= 0; i--)
				{
					PageEntry entry = pageEntries[i];
					if(entry.Timestamp == uniqueid)
					{
						entry.ShowNext = item.fitexistsflg;
						entry.IsPinned = item.fitflg;
						entry.IsHidden = item.videoflg;
						entry.Author = item.cookie;
						entry.Title = item.title;
						entry.DomainName = item.domainname;
						entry.ThumbnailUrl = item.domainnameshort;
						entry.Summary = item.thumbnailimageurl;
						entry.Language = item.adcookie;
						// The first text is the page, a second one the ad markup that
						// OnPageFinish loads into the ad web view.
						entry.Category = item.htmltexts[0];
						entry.Source = item.htmltexts.Length > 1 ? item.htmltexts[1] : null;
						if(activeDownloadId == uniqueid)
						{
							activeDownloadId = 0;
						}
						(contentList.Adapter as RelationListAdapter).SetItems(contentList, uniqueid, item.contentrelationitems);
						LoadPageContent(entry);
						ActivityCast.AsActivity(Context).refreshMenu(LayoutId);
						break;
					}
				}
				return true;
			}
			else if(displayresulttype == CategoryConfig.ThumbnailLoadedResultType)
			{
				if(pageList.Adapter != null)
				{
					return (pageList.Adapter as PageListAdapter).ApplyLoadedThumbnail(pageList, value as ImageDownloadProcess.DownloadResult);
				}
				return false;
			}
			else if(displayresulttype == CategoryConfig.PageSettingChangedResultType)
			{
				// A setting changed again before this result ran is left to its own result. The
				// page shown is rendered again from its cached copy so the setting takes effect;
				// a page still downloading picks it up when it arrives.
				string setting = value as string;
				if(Codec.ParseIntRange(setting, 0, setting.Length) == CategoryConfig.RowSpan && activeDownloadId == 0 && pageEntries.Count > 0)
				{
					PageEntry request = pageEntries[pageEntries.Count - 1];
					OnPageStart();
					long requestid = ContentDownloadProcess.requestContent(request.Url, request.Referer, null, request.Rank, request.Score,
						request.FirstHash, request.DomainHash, ActivityCast.AsActivity(Context).UniqueId, UniqueId,
						request.IsPinned ? DOWNLOADTYPE_FIT : DOWNLOADTYPE_NORMAL);
					hasPendingRequest = false;
					activeDownloadId = requestid;
					request.Timestamp = requestid;
				}
				return true;
			}
			return true;
		}

		/// <summary>
		/// The pager's loading view, while this page is the one in view; as in TopPagerAdapter,
		/// pages off screen leave it alone.
		/// </summary>
		private ContentReader.LoadingView GetLoadingView()
		{
			ViewPager pager = ContentReader.Activity.FindViewParentById<ViewPager>(this, Resource.Id.vpgView);
			if(pager == null || pager.CurrentItem != Position)
			{
				return null;
			}
			return ContentReader.Activity.FindViewParentChildById<ContentReader.LoadingView>(this, Resource.Id.viwLoading);
		}

		private void OnPageStart()
		{
			ContentReader.LoadingView loading = GetLoadingView();
			if(loading != null)
			{
				loading.show((int)(64 * ContentReader.App.Instance.DipUnit));
			}
		}

		private void HideLoadingView()
		{
			ContentReader.LoadingView loading = GetLoadingView();
			if(loading != null)
			{
				loading.hide();
			}
		}

		/// <summary>
		/// The page has been drawn at a real height, so the loading view goes.
		/// </summary>
		public void OnPageDrawFinish()
		{
			HideLoadingView();
		}

		/// <summary>
		/// The page is loaded or sized; the menu is built again for the entry now shown.
		/// </summary>
		public void OnExecuteScript()
		{
			ActivityCast.AsActivity(Context).refreshMenu(LayoutId);
		}

		/// <summary>
		/// The loading timeout ran out before the page was drawn or finished: loading stops and
		/// the loading view goes.
		/// </summary>
		public void OnStopLoading()
		{
			if(mainWebView != null)
			{
				mainWebView.StopLoading();
			}
			HideLoadingView();
		}

		/// <summary>
		/// Only one pop-up window at a time; WebView creates none while this is true.
		/// </summary>
		public bool CreateWindowed
		{
			get { return overlayWebView != null; }
		}

		/// <summary>
		/// Puts a pop-up window over the page. Its layout parameters fill the page, and as the
		/// last child it is drawn above everything else.
		/// </summary>
		public void OnCreateWindow(WebView view)
		{
			overlayWebView = view;
			AddView(view);
			OnPageStart();
			ActivityCast.AsActivity(Context).refreshMenu(LayoutId);
		}

		public void OnFinishWindow()
		{
			HideLoadingView();
		}

		/// <summary>
		/// The pop-up closes itself: it is only taken off the page here, because the window
		/// destroys itself after this call.
		/// </summary>
		public void OnCloseWindow()
		{
			if(overlayWebView != null)
			{
				RemoveView(overlayWebView);
				overlayWebView = null;
				ActivityCast.AsActivity(Context).refreshMenu(LayoutId);
			}
		}
	}
}
