/*
 * Handles two entry points of the web page screen. One runs when the screen becomes active again,
 * where the newest page entry not tied to the running download is saved as a bookmark. The other
 * runs for command URLs sent by the web views, which redirectUrl matches by exact text or by
 * prefix and then carries out. The two share pageEntries and activeDownloadId. Reload and
 * next-page write a request number into an entry's Timestamp, OnActive skips the entry whose
 * Timestamp equals activeDownloadId, and next-page finds its entry by that Timestamp. Each command
 * exits early on an active download, on no entries or on a null web view, and still reports the
 * URL as handled.
 */
using System;
using System.Text;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Ads;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using App.Parsing;
using ContentReader;
using static ContentReader.DataFile;
using static ContentReader.ContentDownloadProcess;

namespace DorleZa
{
    //Webページ画面
    public sealed partial class WebPageView : ContentReader.PagerPageView, IWebViewListener, IListRowListener
    {
        //アクティベート時に呼ばれます。

        public override void OnActive(int previouslayoutid, int resulttype, PageView.ParamItem paramitem)
        {
            // Only a return from one particular layout with one particular result type creates a
            // bookmark; every other activation does nothing here.
            if (previouslayoutid == EmbeddedResourceReader.ReadInt32(2088))
            {
                if (resulttype == AppConstants.IntConstant14)
                {
                    bool found = false;

                    PageEntry pitem = null;
                    // Scans from the newest entry backwards and takes the first one whose
                    // Timestamp differs from activeDownloadId. For example, with Timestamps 5 then
                    // 9 and activeDownloadId 9, the last entry is skipped and the one stamped 5 is
                    // used. With activeDownloadId 0, the newest entry is taken unless its
                    // Timestamp is also 0.
                    for (var i = pageEntries.Count - 1; i >= 0; i--)
                    {
                        pitem = pageEntries[i];
                        if (pitem.Timestamp != activeDownloadId)
                        {
                            found = true;

                            break;
                        }
                    }

                    // If every entry belongs to the active download, or the list is empty, pitem
                    // is not usable and no bookmark is made.
                    if (!found)
                    {
                        return;
                    }

                    if (pitem.Title == null)
                    {
                        return;
                    }
                    // Title and summary are stored in modified UTF-7 form. The list items come
                    // from the page list adapter, or an empty array when the list or its adapter
                    // is missing.
                    BookmarkExecuter.BookmarkItem bitem = new BookmarkExecuter.BookmarkItem
                    {
                        memberflg = pitem.IsRead,
                        columnflg = pitem.IsFavorite,
                        videoflg = pitem.IsHidden,
                        localid = pitem.Rank,
                        pageno = pitem.Score,
                        hash = pitem.PrimaryHash,
                        firsthash = pitem.FirstHash,
                        domainhash = pitem.DomainHash,
                        url = pitem.Url,
                        referer = pitem.Referer,
                        title = ModifiedUtf7.EncodeModifiedUtf7(pitem.Title),
                        domainname = pitem.DomainName,
                        thumbnailimageurl = ModifiedUtf7.EncodeModifiedUtf7(pitem.Summary),
                        contentparamitems = pageList != null && pageList.Adapter != null ? ((PageListAdapter)pageList.Adapter).GetItems() : new TitleContentParamReader.ContentParamItem[0],
                        updatedate = pitem.Position
                    };
                    // The second argument is always true at this point, because the enclosing
                    // branch already required that result type.
                    BookmarkProcess.AddBookmark(bitem, resulttype == AppConstants.IntConstant14);
                    Toast.MakeText(Context, ContentReader.App.Context.GetString(EmbeddedResourceReader.ReadInt32(2116)), ToastLength.Short).Show();
                }
            }
        }

        //リダイレクト処理
        public bool redirectUrl(string url)
        {
            // Commands are tested in this order, and the first match handles the URL. Reload and
            // open-externally must match the whole URL, while the later commands only need a
            // matching prefix.
            if (url.Equals(CategoryConfig.ReloadCommand, StringComparison.OrdinalIgnoreCase))
            {
                // A reload is refused while a download is running or when there is no page to
                // reload.
                if (activeDownloadId != 0 || pageEntries.Count == 0)
                {
                    return true;
                }

                PageEntry pitem = pageEntries[pageEntries.Count - 1];

                OnPageStart();

                // The newest entry is requested again with the refresh type. Pinned entries also
                // get the fit type, combined by bitwise or.
                long requestno2 = ContentReader.ContentDownloadProcess.requestContent(pitem.Url, pitem.Referer, null, pitem.Rank, pitem.Score, pitem.FirstHash, pitem.DomainHash, ((ContentReader.Activity)Context).UniqueId, UniqueId, pitem.IsPinned ? DOWNLOADTYPE_FIT | DOWNLOADTYPE_REFRESH : DOWNLOADTYPE_REFRESH);

                // The request number is stored both as the active download and in the entry's
                // Timestamp. That is how OnActive skips this entry and how next-page commands can
                // find it later.
                hasPendingRequest = false;
                activeDownloadId = requestno2;
                pitem.Timestamp = requestno2;

                return true;
            }

            // Opens the newest page's URL in another activity under the same conditions as reload.
            if (url.Equals(CategoryConfig.OpenPageExternallyCommand, StringComparison.OrdinalIgnoreCase))
            {
                if (activeDownloadId != 0 || pageEntries.Count == 0)
                {
                    return true;
                }

                PageEntry pitem = pageEntries[pageEntries.Count - 1];

                // Any failure to build or start the intent is swallowed. The intent is disposed
                // whether the start succeeded or not, and the null-conditional call covers the
                // case where the constructor threw.
                Intent intent = null;
                try
                {
                    intent = new Intent(ResourceStrings.ReadString(1), Android.Net.Uri.Parse(pitem.Url));
                    Context.StartActivity(intent);
                }
                catch
                {
                }
                intent?.Dispose();

                return true;
            }

            // Lock and unlock only toggle touch on the scroll view, and on the pager when
            // IsPagerSwipeEnabled, so the page can keep horizontal swipes to itself.
            if (url.StartsWith(CategoryConfig.UnlockScrollCommandPrefix, StringComparison.OrdinalIgnoreCase))
            {
                if (mainWebView == null)
                {
                    return true;
                }

                ContentReader.ScrollView scrollview = FindViewById<ContentReader.ScrollView>(EmbeddedResourceReader.ReadInt32(2168));
                ContentReader.ViewPager viewpager = ContentReader.Activity.FindViewParentById<ContentReader.ViewPager>(this, EmbeddedResourceReader.ReadInt32(2172));

                scrollview.TouchEnabled = true;

                if (CategoryConfig.IsPagerSwipeEnabled && viewpager != null)
                {
                    viewpager.TouchEnabled = true;
                }
                return true;
            }

            if (url.StartsWith(CategoryConfig.LockScrollCommandPrefix, StringComparison.OrdinalIgnoreCase))
            {
                if (mainWebView == null)
                {
                    return true;
                }

                ContentReader.ScrollView scrollview = FindViewById<ContentReader.ScrollView>(EmbeddedResourceReader.ReadInt32(2196));
                ContentReader.ViewPager viewpager = ContentReader.Activity.FindViewParentById<ContentReader.ViewPager>(this, EmbeddedResourceReader.ReadInt32(2200));

                scrollview.TouchEnabled = false;

                if (CategoryConfig.IsPagerSwipeEnabled && viewpager != null)
                {
                    viewpager.TouchEnabled = false;
                }

                return true;
            }

            if (url.StartsWith(CategoryConfig.PageHeightCommandPrefix, StringComparison.OrdinalIgnoreCase))
            {
                if (mainWebView == null)
                {
                    return true;
                }
                // The number after the prefix is read up to the end of the URL and scaled by
                // DipUnit, then truncated to int. For example, 120 with a DipUnit of 2.5 gives
                // 300.
                mainWebView.setSize((int)(Codec.ParseIntRange(url, CategoryConfig.PageHeightCommandPrefix.Length, url.Length) * ContentReader.App.Instance.DipUnit));

                return true;
            }

            if (url.StartsWith(CategoryConfig.SecondaryViewHeightCommandPrefix, StringComparison.OrdinalIgnoreCase))
            {
                if (secondaryWebView == null)
                {
                    return true;
                }

                // Scaled the same way as the main page height.
                int height = (int)(Codec.ParseIntRange(url, CategoryConfig.SecondaryViewHeightCommandPrefix.Length, url.Length) * ContentReader.App.Instance.DipUnit);

                // Only even indexes of ColorPalette are compared. If the new height equals one of
                // those values after the same scaling, the layout is left unchanged: with
                // ColorPalette[0] = 50 and DipUnit 2, a request for 50 resolves to 100 and is
                // ignored.
                for (int i = 0, m = CategoryConfig.ColorPalette.Length; i < m; i += 2)
                {
                    if (height == (int)(CategoryConfig.ColorPalette[i] * ContentReader.App.Instance.DipUnit))
                    {
                        return true;
                    }
                }

                // The LayoutParameters are fetched, changed and assigned back, so that the new
                // height is set on the view rather than only edited in place.
                ViewGroup.LayoutParams layoutparams = secondaryWebView.LayoutParameters;
                layoutparams.Height = height;
                secondaryWebView.LayoutParameters = layoutparams;

                return true;
            }

            if (url.StartsWith(CategoryConfig.SaveImageCommandPrefix, StringComparison.OrdinalIgnoreCase))
            {
                if (mainWebView == null)
                {
                    return true;
                }

                // The image path is whatever follows the local file prefix, searched from the end
                // of the command prefix. A URL without that prefix saves nothing.
                int tp = url.IndexOf(AppConstants.LocalFileUrlPrefix, CategoryConfig.SaveImageCommandPrefix.Length);
                if (tp < 0)
                {
                    return true;
                }

                // Without the storage permission, the system prompt is requested unless a
                // rationale is due; then a toast is shown. In both cases nothing is saved on this
                // call.
                if (ContextCompat.CheckSelfPermission(Context, ResourceStrings.ReadString(96)) != (int)Permission.Granted)
                {
                    if (!ActivityCompat.ShouldShowRequestPermissionRationale((ContentReader.Activity)Context, ResourceStrings.ReadString(96)))
                    {
                        ActivityCompat.RequestPermissions((ContentReader.Activity)Context, new string[] { ResourceStrings.ReadString(96) }, CategoryConfig.SaveImagePermissionRequestCode);
                    }
                    else
                    {
                        Toast.MakeText(Context, ContentReader.App.Context.GetString(EmbeddedResourceReader.ReadInt32(2280)), ToastLength.Short).Show();
                    }
                    return true;
                }

                // The file name is the layout name plus the current time in SavedImageNameFormat format. The
                // success toast needs both a started copy and ThreadCallRegistry showing
                // IntConstant19.
                if (FileOperations.BeginImageCopy(url.Substring(tp + AppConstants.LocalFileUrlPrefix.Length), CategoryConfig.DownloadsDirectory + DateTime.Now.ToString(CategoryConfig.SavedImageNameFormat), true, false) && ThreadCallRegistry.CurrentValue == AppConstants.IntConstant19)
                {
                    // The target name is DownloadsDirectory joined directly to the formatted
                    // current time, with no separator inserted between them.
                    Toast.MakeText(Context, ContentReader.App.Context.GetString(EmbeddedResourceReader.ReadInt32(2300)), ToastLength.Short).Show();
                }
                return true;
            }

            if (url.StartsWith(CategoryConfig.NextPageCommandPrefix, StringComparison.OrdinalIgnoreCase))
            {
                if (activeDownloadId != 0)
                {
                    return true;
                }
                // The URL after the prefix is expected to hold a request number, a separator
                // character and then the next page's URL. Without the separator the command is
                // ignored.
                int tp = url.IndexOf(AppConstants.CharConstant51, CategoryConfig.NextPageCommandPrefix.Length);
                if (tp < 0)
                {
                    return true;
                }
                // The number sits between the end of the prefix and the separator.
                long requestno1 = Codec.ParseLongRange(url, CategoryConfig.NextPageCommandPrefix.Length, tp);
                PageEntry pitem;
                // Searches from the newest entry and stops at the first entry whose Timestamp
                // equals that number. If no entry matches, nothing is queued.
                for (var i = pageEntries.Count - 1; i >= 0; i--)
                {
                    pitem = pageEntries[i];
                    if (pitem.Timestamp == requestno1)
                    {
                        // The next page is queued with the current entry's URL as the second
                        // argument and its Score increased by one, so page 3 leads to page 4.
                        // Pinned entries keep the fit type, and all other entries use the normal
                        // type.
                        QueueContentRequest(url.Substring(tp + 1), pitem.Url, pitem.Author, pitem.IsRead, pitem.IsFavorite, pitem.IsHidden, pitem.Rank, pitem.Score + 1, pitem.PrimaryHash, pitem.FirstHash, pitem.DomainHash, pitem.Position, pitem.IsPinned ? DOWNLOADTYPE_FIT : DOWNLOADTYPE_NORMAL);
                        // The cache is saved only after a request has been queued.
                        ContentReader.Activity.saveCacheAsync();
                        break;
                    }
                }

                return true;
            }

            if (url.StartsWith(CategoryConfig.OpenUrlExternallyCommandPrefix, StringComparison.OrdinalIgnoreCase))
            {
                if (activeDownloadId != 0)
                {
                    return true;
                }
                // Same layout as next-page, but the part before the separator is not parsed. Only
                // the text after it is opened.
                int tp = url.IndexOf(AppConstants.CharConstant51, CategoryConfig.OpenUrlExternallyCommandPrefix.Length);
                if (tp < 0)
                {
                    return true;
                }

                Intent intent = null;
                try
                {
                    intent = new Intent(ResourceStrings.ReadString(1), Android.Net.Uri.Parse(url.Substring(tp + 1)));
                    Context.StartActivity(intent);
                }
                catch
                {
                }
                intent?.Dispose();

                return true;
            }

            // False tells the caller that the URL is not a command known here.
            return false;
        }
    }
}
