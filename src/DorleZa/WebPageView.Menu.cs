/*
 * Handles the page view's options menu: each selected item id is matched against ids read through
 * EmbeddedResourceReader, and the matching branch acts on the current page entry, the shared
 * CategoryConfig settings or other apps. GetCurrentUrl and the bookmark and category branches pick
 * the newest entry in pageEntries whose Timestamp differs from activeDownloadId, so an entry that
 * is still downloading is skipped. The two download branches store the new request id in both
 * activeDownloadId and that entry's Timestamp, which is what later hides it from that scan.
 * Branches that change settings write them to CategoryConfig and then persist them with
 * SettingExecuter.output(). Any id that matches no branch, or a branch whose preconditions fail,
 * goes to the base implementation.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using System.Runtime.CompilerServices;
using Android.Content.Res;
using Android.Views;
using Android.Widget;
using App.Parsing;
using ContentReader;
using static ContentReader.DataFile;

namespace DorleZa {
	public sealed partial class WebPageView: ContentReader.PagerPageView, IWebViewListener, IListRowListener {

		/// <summary>
		/// Returns true when a branch handled the item. Several branches return only when their
		/// precondition holds and otherwise reach the base call at the end.
		/// </summary>
		public override bool OnMenuItemSelected(IMenuItem item) {
			if (item.ItemId == EmbeddedResourceReader.ReadInt32(2660)) {
				// A new download starts only when none is in flight (activeDownloadId is 0) and
				// there is at least one entry. The last entry is the one re-requested.
				if (activeDownloadId == 0 && pageEntries.Count > 0) {
					PageEntry request = pageEntries[pageEntries.Count - 1];
					this.OnPageStart();
					// Pinned entries are requested with the FIT and REFRESH flags together, and
					// all other entries with REFRESH alone.
					long requestid = ContentDownloadProcess.requestContent(request.Url, request.Referer, null, request.Rank, request.Score, request.FirstHash, request.DomainHash, ActivityCast.AsActivity(this.Context).UniqueId, this.UniqueId, (request.IsPinned ? ContentDownloadProcess.DOWNLOADTYPE_FIT | ContentDownloadProcess.DOWNLOADTYPE_REFRESH : ContentDownloadProcess.DOWNLOADTYPE_REFRESH));
					this.hasPendingRequest = EmbeddedResourceReader.ReadInt32(2672) != 0;
					// Recording the id both here and in the entry's Timestamp makes GetCurrentUrl
					// and the other scans skip this entry until activeDownloadId changes.
					this.activeDownloadId = requestid;
					request.Timestamp = requestid;
					return true;
				}
			} else if ((item.ItemId == EmbeddedResourceReader.ReadInt32(2680)) || (item.ItemId == EmbeddedResourceReader.ReadInt32(2684)) || (item.ItemId == EmbeddedResourceReader.ReadInt32(2688)) || (item.ItemId == EmbeddedResourceReader.ReadInt32(2692)) || (item.ItemId == EmbeddedResourceReader.ReadInt32(2696))) {
				// Starts from a default value, which the matching id below may replace. The result
				// is stored in RowSpan and also passed on as a page setting.
				int defSort = EmbeddedResourceReader.ReadInt32(2700);
				if (item.ItemId == EmbeddedResourceReader.ReadInt32(2704)) {
					defSort = EmbeddedResourceReader.ReadInt32(2708);
				} else if (item.ItemId == EmbeddedResourceReader.ReadInt32(2712)) {
					defSort = EmbeddedResourceReader.ReadInt32(2716);
				} else if (item.ItemId == EmbeddedResourceReader.ReadInt32(2720)) {
					defSort = EmbeddedResourceReader.ReadInt32(2724);
				} else if (item.ItemId == EmbeddedResourceReader.ReadInt32(2728)) {
					defSort = EmbeddedResourceReader.ReadInt32(2732);
				} else if (item.ItemId == EmbeddedResourceReader.ReadInt32(2736)) {
					defSort = EmbeddedResourceReader.ReadInt32(2740);
				}
				CategoryConfig.RowSpan = defSort;
				// The invariant culture keeps the number's text form the same whatever the device
				// locale is.
				ApplyPageSetting(CategoryConfig.PageSettingChangedResultType, defSort.ToString(CultureInfo.InvariantCulture));
				(new ContentReader.DataFile.SettingExecuter()).output();
				return true;
			} else if (item.ItemId == EmbeddedResourceReader.ReadInt32(2748)) {
				string url = this.GetCurrentUrl();
				if (url != null) {
					// The intent stays null if its construction throws. The null-conditional
					// Dispose below covers that case, and any exception from parsing or starting
					// the activity is swallowed while the item still counts as handled.
					Intent intent = null;
					try {
						intent = new Intent(ResourceStrings.ReadString(1), global::Android.Net.Uri.Parse(url));
						this.Context.StartActivity(intent);
					} catch {
					}
					intent?.Dispose();
					return true;
				}
			} else if (item.ItemId == EmbeddedResourceReader.ReadInt32(2756)) {
				string url = this.GetCurrentUrl();
				if (url != null) {
					Intent intent = null;
					try {
						// The stored URL is decoded with DecodeModifiedUtf7 and appended to
						// CategoryConfig.SearchLabel, and the combined string becomes the intent's
						// URI.
						intent = new Intent(ResourceStrings.ReadString(1), global::Android.Net.Uri.Parse(StringConcatenator.Concat(CategoryConfig.SearchLabel, ModifiedUtf7.DecodeModifiedUtf7(url))));
						this.Context.StartActivity(intent);
					} catch {
					}
					intent?.Dispose();
					return true;
				}
			} else if (item.ItemId == EmbeddedResourceReader.ReadInt32(2764)) {
				string url = this.GetCurrentUrl();
				if (url != null) {
					// Sends the URL as a text extra to the single package named by
					// CategoryConfig.ShareTargetPackage. Only ActivityNotFoundException is caught
					// and shown as a toast, so other exceptions are not handled here.
					Intent intent = new Intent();
					intent.SetAction(ResourceStrings.ReadString(179));
					intent.SetPackage(CategoryConfig.ShareTargetPackage);
					intent.SetType(CategoryConfig.ShareMimeType);
					intent.PutExtra(ResourceStrings.ReadString(232), url);
					try {
						this.Context.StartActivity(intent);
					} catch (Android.Content.ActivityNotFoundException) {
						global::Android.Widget.Toast.MakeText(this.Context, ContentReader.App.Context.GetString(EmbeddedResourceReader.ReadInt32(2768)), (global::Android.Widget.ToastLength)EmbeddedResourceReader.ReadInt32(2772)).Show();
					}
					intent?.Dispose();
					return true;
				}
			} else if (item.ItemId == EmbeddedResourceReader.ReadInt32(2780)) {
				string url = this.GetCurrentUrl();
				if (url != null) {
					Intent intent = null;
					try {
						// Builds the URI like the search branch but with
						// CategoryConfig.NotificationLabel as the prefix. A missing handler
						// produces a toast instead of being swallowed silently.
						intent = new Intent(ResourceStrings.ReadString(1), global::Android.Net.Uri.Parse(StringConcatenator.Concat(CategoryConfig.NotificationLabel, ModifiedUtf7.DecodeModifiedUtf7(url))));
						this.Context.StartActivity(intent);
					} catch (Android.Content.ActivityNotFoundException) {
						global::Android.Widget.Toast.MakeText(this.Context, ContentReader.App.Context.GetString(EmbeddedResourceReader.ReadInt32(2784)), (global::Android.Widget.ToastLength)EmbeddedResourceReader.ReadInt32(2788)).Show();
					}
					intent?.Dispose();
					return true;
				}
			} else if (item.ItemId == EmbeddedResourceReader.ReadInt32(2796)) {
				string url = this.GetCurrentUrl();
				if (url != null) {
					Android.Content.ClipData.Item clipItem = new global::Android.Content.ClipData.Item(url);
					// The MIME array's size and the slot that gets filled are both read from
					// resources, and the description is labelled with
					// CategoryConfig.ClipboardLabel.
					string[] mimeTypes = new string[EmbeddedResourceReader.ReadInt32(2800)];
					mimeTypes[EmbeddedResourceReader.ReadInt32(2804)] = ResourceStrings.ReadString(283);
					Android.Content.ClipData clipData = new global::Android.Content.ClipData(new global::Android.Content.ClipDescription(CategoryConfig.ClipboardLabel, mimeTypes), clipItem);
					ClipboardManagerCaster.AsClipboardManager(this.Context.GetSystemService(ResourceStrings.ReadString(310))).PrimaryClip = clipData;
					global::Android.Widget.Toast.MakeText(this.Context, ContentReader.App.Context.GetString(EmbeddedResourceReader.ReadInt32(2808)), (global::Android.Widget.ToastLength)EmbeddedResourceReader.ReadInt32(2812)).Show();
					// The clip data is disposed only after being assigned to the clipboard
					// manager.
					clipData?.Dispose();
					clipItem?.Dispose();
					return true;
				}
			} else if (item.ItemId == EmbeddedResourceReader.ReadInt32(2820)) {
				string url = this.GetCurrentUrl();
				if (url != null) {
					// Unlike the package-specific share above, no package is set here, and the
					// intent is wrapped in a chooser so the user picks the target. Failures are
					// swallowed.
					Intent intent = new Intent();
					intent.SetAction(ResourceStrings.ReadString(179));
					intent.SetType(CategoryConfig.ShareMimeType);
					intent.PutExtra(ResourceStrings.ReadString(232), url);
					try {
						this.Context.StartActivity(Intent.CreateChooser(intent, ContentReader.App.Context.GetString(EmbeddedResourceReader.ReadInt32(2824))));
					} catch {
					}
					intent?.Dispose();
					return true;
				}
			} else if ((item.ItemId == EmbeddedResourceReader.ReadInt32(2832)) || (item.ItemId == EmbeddedResourceReader.ReadInt32(2836)) || (item.ItemId == EmbeddedResourceReader.ReadInt32(2840))) {
				// Each of the three ids sets both the stored screen type and the activity's
				// requested orientation, so the change is applied at once and also persisted.
				int screentype = EmbeddedResourceReader.ReadInt32(2844);
				if (item.ItemId == EmbeddedResourceReader.ReadInt32(2848)) {
					screentype = EmbeddedResourceReader.ReadInt32(2852);
					ActivityCast.AsActivity(this.Context).RequestedOrientation = (ScreenOrientation)EmbeddedResourceReader.ReadInt32(2856);
				} else if (item.ItemId == EmbeddedResourceReader.ReadInt32(2860)) {
					screentype = EmbeddedResourceReader.ReadInt32(2864);
					ActivityCast.AsActivity(this.Context).RequestedOrientation = (ScreenOrientation)EmbeddedResourceReader.ReadInt32(2868);
				} else if (item.ItemId == EmbeddedResourceReader.ReadInt32(2872)) {
					screentype = EmbeddedResourceReader.ReadInt32(2876);
					ActivityCast.AsActivity(this.Context).RequestedOrientation = (ScreenOrientation)EmbeddedResourceReader.ReadInt32(2880);
				}
				CategoryConfig.ScreenOrientationType = screentype;
				(new ContentReader.DataFile.SettingExecuter()).output();
				return true;
			} else if (item.ItemId == EmbeddedResourceReader.ReadInt32(2888)) {
				bool hit = false;
				PageEntry r = null;
				// Same backward scan as GetCurrentUrl. If every entry matches activeDownloadId, or
				// the list is empty, hit stays false.
				for (int n = this.pageEntries.Count - 1; n >= 0; n--) {
					r = ((IList<PageEntry>)this.pageEntries)[n];
					if (r.Timestamp != this.activeDownloadId) {
						hit = true;
						break;
					}
				}
				// Entries without a title are not bookmarked, and the item still counts as
				// handled.
				if ((!hit) || (r.Title == null)) {
					return true;
				}
				
				BookmarkExecuter.BookmarkItem writeItem = new BookmarkExecuter.BookmarkItem();
				writeItem.fitflg = r.IsPinned;
				writeItem.memberflg = r.IsRead;
				writeItem.columnflg = r.IsFavorite;
				writeItem.videoflg = r.IsHidden;
				writeItem.localid = r.Rank;
				writeItem.pageno = r.Score;
				writeItem.hash = r.PrimaryHash;
				writeItem.firsthash = r.FirstHash;
				writeItem.domainhash = r.DomainHash;
				writeItem.url = r.Url;
				writeItem.referer = r.Referer;
				// The title and the summary are stored encoded with EncodeModifiedUtf7, the
				// inverse of the decoding used for URLs in the search branches.
				writeItem.title = ModifiedUtf7.EncodeModifiedUtf7(r.Title);
				writeItem.domainname = r.DomainName;
				writeItem.thumbnailimageurl = ModifiedUtf7.EncodeModifiedUtf7(r.Summary);
				// The list's current items are saved with the bookmark when the list and its
				// adapter exist, and null is saved otherwise.
				writeItem.contentparamitems = ((this.pageList != null) && (this.pageList.Adapter != null) ? (this.pageList.Adapter as PageListAdapter).GetItems() : null);
				writeItem.updatedate = r.Position;
				// On success a message page is opened with a resource id. On failure a toast is
				// shown instead.
				if (BookmarkProcess.AddBookmark(writeItem, EmbeddedResourceReader.ReadInt32(2916) != 0)) {
					MessagePageView.ParamItem param = new MessagePageView.ParamItem() { resourceid = EmbeddedResourceReader.ReadInt32(2920) };
					ActivityCast.AsActivity(this.Context).addPage(EmbeddedResourceReader.ReadInt32(2924), param);
				} else {
					global::Android.Widget.Toast.MakeText(this.Context, ContentReader.App.Context.GetString(EmbeddedResourceReader.ReadInt32(2928)), (global::Android.Widget.ToastLength)EmbeddedResourceReader.ReadInt32(2932)).Show();
				}
			} else if (item.ItemId == EmbeddedResourceReader.ReadInt32(2936)) {
				bool hit = false;
				PageEntry r = null;
				for (int n = this.pageEntries.Count - 1; n >= 0; n--) {
					r = ((IList<PageEntry>)this.pageEntries)[n];
					if (r.Timestamp != this.activeDownloadId) {
						hit = true;
						break;
					}
				}
				if ((!hit) || (r.Title == null)) {
					return true;
				}
				
				// The entry's DomainHash is mapped to a site content id. A result of 0 means there
				// is no such id, and nothing is added.
				int domainsitecontentid = (new DomainSiteContentIdReader()).getDomainSiteContentId(r.DomainHash);
				if (domainsitecontentid == 0) {
					return true;
				}
				CategoryReader.CategorySettingItem[] readItems = null;
				// The thumbnail URL is used when present, and the domain name otherwise.
				// addCategory also returns the category list through readItems.
				bool ret = (new CategoryReader()).addCategory(domainsitecontentid, ((r.ThumbnailUrl != null) ? r.ThumbnailUrl : r.DomainName), out readItems);
				// The success or failure text is chosen from ret, and
				// CategoryConfig.DomainNamePlaceholder in it is replaced with the entry's domain
				// name.
				global::Android.Widget.Toast.MakeText(this.Context, ContentReader.App.Context.GetString(ret ? EmbeddedResourceReader.ReadInt32(2968) : EmbeddedResourceReader.ReadInt32(2972)).Replace(CategoryConfig.DomainNamePlaceholder, r.DomainName), (global::Android.Widget.ToastLength)EmbeddedResourceReader.ReadInt32(2976)).Show();
				// The shared category settings are replaced with whatever addCategory returned
				// through readItems, whatever ret was.
				CategoryConfig.CategorySettingItems = readItems;
			} else if (item.ItemId == EmbeddedResourceReader.ReadInt32(2980)) {
				// The new flag is true only when the old flag's 0/1 form equals the number read
				// from resources.
				CategoryConfig.IsCategoryEnabled = (CategoryConfig.IsCategoryEnabled ? 1 : 0) == EmbeddedResourceReader.ReadInt32(2984);
				bool ret = (new ContentReader.DataFile.SettingExecuter()).output();
				return true;
			} else if (item.ItemId == EmbeddedResourceReader.ReadInt32(2992)) {
				// Finds the ViewPager ancestor of this view by id, so the changed swipe setting
				// can be applied to it at once.
				var v = ContentReader.Activity.FindViewParentById<ContentReader.ViewPager>(this, EmbeddedResourceReader.ReadInt32(2996));
				CategoryConfig.IsPagerSwipeEnabled = (CategoryConfig.IsPagerSwipeEnabled ? 1 : 0) == EmbeddedResourceReader.ReadInt32(3000);
				if (v != null) {
					// When no ViewPager ancestor is found, the setting is still saved and takes
					// effect wherever it is read next.
					v.TouchEnabled = CategoryConfig.IsPagerSwipeEnabled;
				}
				(new ContentReader.DataFile.SettingExecuter()).output();
				return true;
			}  else if (item.ItemId == EmbeddedResourceReader.ReadInt32(3008)) {
				if (activeDownloadId == 0 && pageEntries.Count > 0) {
					PageEntry request = pageEntries[pageEntries.Count - 1];
					this.OnPageStart();
					// Same preconditions and bookkeeping as the refresh branch, but always
					// requests with DOWNLOADTYPE_FIT alone, whether or not the entry is pinned.
					long requestid = ContentDownloadProcess.requestContent(request.Url, request.Referer, null, request.Rank, request.Score, request.FirstHash, request.DomainHash, ActivityCast.AsActivity(this.Context).UniqueId, this.UniqueId, ContentDownloadProcess.DOWNLOADTYPE_FIT);
					this.hasPendingRequest = EmbeddedResourceReader.ReadInt32(3020) != 0;
					this.activeDownloadId = requestid;
					request.Timestamp = requestid;
					return true;
				}
			}
			// Reached for unmatched ids and for matched branches whose precondition failed, such
			// as a null URL or a download already in flight.
			return base.OnMenuItemSelected(item);
		}

		/// <summary>
		/// Returns the URL of the newest entry that is not the active download. For example, with
		/// entries A, B, C where C.Timestamp equals activeDownloadId, it returns B's Url. If
		/// activeDownloadId is 0 and C.Timestamp is non-zero, it returns C's Url. It returns null
		/// when the list is empty or every entry matches.
		/// </summary>
		string GetCurrentUrl() {
			for (int n = this.pageEntries.Count - 1; n >= 0; n--) {
				PageEntry request = ((IList<PageEntry>)this.pageEntries)[n];
				if (request.Timestamp != this.activeDownloadId) {
					return request.Url;
				}
			}
			return null;
		}
	}
}
