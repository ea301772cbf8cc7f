/*
 * Shows a scrollable list of bookmarks inside one page of a ViewPager and keeps that list, its
 * scroll position and its thumbnails in step with the page's lifecycle. initialize builds a
 * BookmarkAdapter that rebuilds the list and scroll position from a saved parameter text. pause
 * writes the list back into that text through WriteState, and resume and OnSelectChange start
 * thumbnail downloads for the visible rows. Results from other components arrive through
 * displayResult, which either swaps in a new bookmark array or stores a finished thumbnail in a
 * bounded cache keyed by thumbnail hash. Row clicks open the bookmarked page through
 * TopPagerAdapter.requestWeb, and a long click opens a delete page whose outcome OnActive turns
 * into a bookmark removal.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using ContentReader;
using static ContentReader.DataFile;
using static DorleZa.TopPageView;
using App.Parsing;

namespace DorleZa
{
    /// <summary>
    /// A PagerPageView that owns one ListView (lstView) and hands nearly all list work to the
    /// nested BookmarkAdapter. Every method below that reaches the adapter casts it to
    /// BookmarkAdapter, so initialize must have run before any of them is called.
    /// </summary>
    public sealed class BookmarkPageView : PagerPageView, IListRowListener
    {
        /// <summary>
        /// Both constructors only pass through to PagerPageView; the list and its adapter are set
        /// up in initialize.
        /// </summary>
        public BookmarkPageView(Context context, global::Android.Util.IAttributeSet attrs) : base(context, attrs)
        {

        }
        public BookmarkPageView(Context context, global::Android.Util.IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {

        }

        /// <summary>
        /// Creates the adapter from the saved parameter text and then applies the scroll position
        /// that the adapter's constructor hands back through its out parameter. The system id
        /// passed in is the one TopPagerAdapter reports for this page's Position.
        /// </summary>
        public override void initialize(AppParamReader paramreader, string valuetext)
        {
            base.initialize(paramreader, valuetext);

            var listview = FindViewById<ListView>(Resource.Id.lstView);

            BookmarkPageView.ScrollPosition scrollposition;

            // The adapter's constructor takes the list id, the activity id and the system id in
            // that order, and stores the activity id in its cachemaxsize field and the system id
            // in its screenwidth field. Those fields therefore hold ids, whatever their names say.
            listview.Adapter = new BookmarkPageView.BookmarkAdapter(listview.UniqueId, ((Activity)Context).UniqueId, ((TopPagerAdapter)Activity.FindViewParentById<ViewPager>(this, Resource.Id.vpgView).Adapter).getSystemId(Position), paramreader, valuetext, out scrollposition);
            listview.refreshStyle();
            listview.Invalidate();

            // When the text held no FIRSTVISIBLEPOSITION or TOP entry, or when paramreader or
            // valuetext was null, both fields of scrollposition are still 0 and the list opens at
            // its top.
            listview.SetSelectionFromTop(scrollposition.FirstPosition, scrollposition.TopOffset);

            // Long clicks are turned on only after the adapter and scroll position are in place.
            listview.enableLongClick();
        }

        /// <summary>
        /// Passes the selection state to SetThumbnailLoading, which stores it as the adapter's
        /// visibleflg. Thumbnail downloads are queued only while that flag is set, so pages that
        /// are not selected do not start downloads.
        /// </summary>
        public override void OnSelectChange(bool selected)
        {
            base.OnSelectChange(selected);

            var listview = FindViewById<ListView>(Resource.Id.lstView);

            ((BookmarkPageView.BookmarkAdapter)listview.Adapter).SetThumbnailLoading(listview, selected);
        }

        /// <summary>
        /// The base pause receives null, while paramreader goes to saveCache with pauseflg set.
        /// With pauseflg set, WriteState appends the whole bookmark list and scroll position and
        /// frees every cached thumbnail bitmap.
        /// </summary>
        public override void pause(AppParamReader paramreader)
        {
            base.pause(null);

            saveCache(paramreader, true);
        }

        /// <summary>
        /// Appends the adapter's state to paramreader. With pauseflg false only the loading flag
        /// entry is written, and it is always written as true; with pauseflg true the full list and
        /// scroll position follow it.
        /// </summary>
        public override void saveCache(AppParamReader paramreader, bool pauseflg)
        {
            var listview = FindViewById<ListView>(Resource.Id.lstView);

            ((BookmarkPageView.BookmarkAdapter)listview.Adapter).WriteState(paramreader, listview, pauseflg);
        }

        /// <summary>
        /// Requests thumbnails again for the rows on screen, because a pause with pauseflg set
        /// emptied the thumbnail cache. LoadVisibleThumbnails queues nothing unless the page is
        /// marked visible.
        /// </summary>
        public override void resume()
        {
            base.resume();

            var listview = FindViewById<ListView>(Resource.Id.lstView);

            ((BookmarkPageView.BookmarkAdapter)listview.Adapter).LoadVisibleThumbnails(listview);
        }

        /// <summary>
        /// BookmarksLoadedResultType and BookmarkRemovedResultType carry a new bookmark list, and BookmarkRemovedResultType also keeps the
        /// scroll position. ThumbnailLoadedResultType carries a finished thumbnail download.
        /// </summary>
        public override bool displayResult(int displayresulttype, long uniqueid, object value)
        {
            // The value is cast with as, so a value of another type reaches ReplaceItems as null;
            // ReplaceItems then stores null and getCount reports no rows at all.
            if (displayresulttype == CategoryConfig.BookmarksLoadedResultType || displayresulttype == CategoryConfig.BookmarkRemovedResultType)
            {
                var listview = FindViewById<ListView>(Resource.Id.lstView);

                var pagerview = Activity.FindViewParentById<ViewPager>(this, Resource.Id.vpgView);

                ((BookmarkPageView.BookmarkAdapter)listview.Adapter).ReplaceItems(listview, value as BookmarkExecuter.BookmarkItem[], displayresulttype == CategoryConfig.BookmarkRemovedResultType);

                // The shared loading overlay is hidden only when the pager shows the list view
                // type and this page is the current item, so a page filling in the background
                // leaves the overlay of the page on screen alone.
                if (((TopPagerAdapter)pagerview.Adapter).ViewType == TopPagerAdapter.VIEWTYPE_LIST)
                {
                    if (pagerview.CurrentItem == Position)
                    {
                        Activity.FindViewParentChildById<LoadingView>(pagerview, Resource.Id.viwLoading).hide();
                    }
                }

                // Both list result types are reported as handled whether or not the overlay was
                // hidden.
                return true;
            }
            else if (displayresulttype == CategoryConfig.ThumbnailLoadedResultType)
            {
                var listview = FindViewById<ListView>(Resource.Id.lstView);

                // ApplyThumbnail returns false when the download no longer matches the current
                // list, so such a result is reported as not handled.
                return ((BookmarkPageView.BookmarkAdapter)listview.Adapter).ApplyThumbnail(listview, value as ImageDownloadProcess.DownloadResult);
            }

            // Any other result type is reported as not handled.
            return false;
        }

        /// <summary>
        /// List adapter for the bookmark rows. Its items come either from the parsed parameter text
        /// or from ReplaceItems, and each list row maps to an item through an offset that depends
        /// on whether a banner row is present. Thumbnails are kept in cachehashs, which owns the
        /// bitmaps and destroys them when they are evicted, replaced or cleared.
        /// </summary>
        internal sealed class BookmarkAdapter : BaseAdapter
        {
            /// <summary>
            /// Starts from a value read from EmbeddedResourceReader and compared with zero; a
            /// LOADINGFLG entry in the saved text overrides it, and ReplaceItems always clears it.
            /// </summary>
            private bool loadingflg = EmbeddedResourceReader.ReadInt32(41088) != 0;

            /// <summary>
            /// False until SetThumbnailLoading(true) is called. showItem and LoadVisibleThumbnails
            /// check it before queuing any download, and showItem also checks it before placing the
            /// banner view.
            /// </summary>
            private bool visibleflg = false;

            /// <summary>
            /// Holds the system id given to the constructor. Every check for a banner row tests
            /// whether it lies between AdRowMinSystemId and AdRowMaxSystemId, and it is also passed
            /// on to ImageDownloadProcess.EnqueueDownload.
            /// </summary>
            private int screenwidth;

            /// <summary>
            /// Holds the activity id given to the constructor; it is only passed on to
            /// ImageDownloadProcess.EnqueueDownload.
            /// </summary>
            private long cachemaxsize;

            /// <summary>
            /// Maps a thumbnail hash to its bitmap and the item index it was loaded for. The
            /// bitmaps belong to this dictionary, which destroys them on eviction, on replacement,
            /// in ReplaceItems, in WriteState during pause and in Destroy. Destroy is the only
            /// place that sets the field to null.
            /// </summary>
            private Dictionary<CityHash.uint128, CachedThumbnail> cachehashs = new Dictionary<CityHash.uint128, CachedThumbnail>();

            /// <summary>
            /// Null until the constructor parses a COUNT entry or ReplaceItems supplies a list.
            /// ReplaceItems swaps the whole array rather than editing it.
            /// </summary>
            private BookmarkExecuter.BookmarkItem[] mldataitems;

            /// <summary>
            /// Index is the item index in mldataitems, not the list row; ApplyThumbnail adds the
            /// row offset before comparing it with visible positions.
            /// </summary>
            public sealed class CachedThumbnail
            {
                public int Index;

                public Bitmap Thumbnail;
            }

            /// <summary>
            /// A short-lived pair built only during eviction in ApplyThumbnail, so that cache
            /// entries can be sorted by item index.
            /// </summary>
            public sealed class HashPosition
            {
                public int Position;

                public CityHash.uint128 Hash;
            }

            /// <summary>
            /// Caches the row's child views in the row's Tag, so showItem and ApplyThumbnail can
            /// reach them without a FindViewById call each time the row is bound. Run clears all
            /// eight view references.
            /// </summary>
            private sealed class RowHolder : Java.Lang.Object, IRunnableDisposable
            {
                public TextView titleText;

                public ImageRowView memberBadge;

                public ImageRowView columnBadge;

                public ImageRowView videoBadge;

                public TextView contentCountText;

                public TextView domainText;

                public ImageUrlRowView thumbnailView;

                public TextView dateText;

                public void Run()
                {
                    titleText = null;
                    memberBadge = null;
                    columnBadge = null;
                    videoBadge = null;
                    contentCountText = null;
                    domainText = null;
                    thumbnailView = null;
                    dateText = null;
                }
            }

            private sealed class PositionComparer : IComparer<HashPosition>
            {
                public int Compare(HashPosition x, HashPosition y)
                {
                    // Sorts in ascending order of Position. Positions are item indexes that
                    // already passed the array lookup in ApplyThumbnail, so they are never
                    // negative and the subtraction cannot overflow.
                    return x.Position - y.Position;
                }
            }

            /// <summary>
            /// Parses valuetext, a run of entries that each look like name, CharConstant51, value,
            /// CharConstant50. BREAK entries are written as the name and CharConstant51 only, with
            /// no value. The first COUNT allocates the bookmark array. A COUNT met while bookmarks
            /// are being filled allocates the nested content list of the current bookmark. BREAK
            /// entries close first the nested item being filled, and otherwise the bookmark being
            /// filled. The scroll position found in the text is returned through scrollposition.
            /// </summary>
            public BookmarkAdapter(long uniqueid, long activityuniqueid, int systemid, AppParamReader paramreader, string valuetext, out BookmarkPageView.ScrollPosition scrollposition) : base(uniqueid)
            {
                cachemaxsize = activityuniqueid;

                screenwidth = systemid;

                scrollposition = new ScrollPosition();

                // If either argument is null nothing is parsed: mldataitems stays null, both
                // scroll fields stay 0 and NotifyDataSetChanged is not called.
                if ((paramreader != null) && (valuetext != null))
                {
                    // contentrefererflg is true while top-level bookmarks are being filled;
                    // titleflg further down is true while the nested content items of the current
                    // bookmark are being filled.
                    bool contentrefererflg = false;

                    bool titleflg = false;

                    bool fitflg = false;

                    bool memberflg = false;

                    bool titlememberflg = false;

                    bool columnflg = false;

                    bool videoflg = false;

                    bool titlevideoflg = false;

                    // index is the read cursor into valuetext; the loop ends once it reaches
                    // valueend.
                    int index = 0;

                    int valueend = valuetext.Length;

                    int localid = 0;

                    int pageno = 0;

                    int updatedate = 0;

                    int titlelocalid = 0;

                    int bodylength = 0;

                    int titleupdatedate = 0;

                    // itemindex is the next free slot in mldataitems and c the next free slot in
                    // contentparamitems; each goes back to 0 when its array is full.
                    int itemindex = 0;

                    int c = 0;

                    // These locals gather the fields of the bookmark being parsed, and the
                    // title-prefixed ones further down gather the fields of the nested content
                    // item being parsed. All of them are reset after each BREAK that stores their
                    // item.
                    CityHash.uint128 hash = new CityHash.uint128();

                    CityHash.uint128 firsthash = new CityHash.uint128();

                    CityHash.uint128 domainhash = new CityHash.uint128();

                    CityHash.uint128 thumbnailimagehash = new CityHash.uint128();

                    CityHash.uint128 titlehash = new CityHash.uint128();

                    CityHash.uint128 titlefirsthash = new CityHash.uint128();

                    CityHash.uint128 titledomainhash = new CityHash.uint128();

                    string url = null;

                    string referer = null;

                    string title = null;

                    string domainname = null;

                    string thumbnailimageurl = null;

                    string titleurl = null;

                    string titlereferer = null;

                    string titletitle = null;

                    string titledomainname = null;

                    string titlethumbnailimageurl = null;

                    // The table lookups below use this cast result, so paramreader must be an
                    // ApplicationExecuter for parsing to work.
                    var applicationexecuter = paramreader as ApplicationExecuter;

                    TitleContentParamReader.ContentParamItem[] contentparamitems = null;

                    while (true)
                    {
                        // prev is the position of the CharConstant51 that ends the entry name
                        // starting at index.
                        int prev = paramreader.indexofParam(valuetext, AppConstants.CharConstant51, index);

                        // The entry name between index and prev is found in PARAMITEMTYPES_TEXT by
                        // binary search, and PARAMITEMTYPES_INDEX turns the match into a
                        // PARAMITEMTYPE constant.
                        int paramitemtype = applicationexecuter.PARAMITEMTYPES_INDEX[Codec.BinarySearchRange(applicationexecuter.PARAMITEMTYPES_TEXT, valuetext, index, (prev - index))];

                        // The cursor moves past the name separator. A BREAK has no value, so for a
                        // BREAK the cursor now sits on the next entry; for any other type the
                        // value starts here.
                        index = (prev + 1);

                        // A BREAK closes the nested item while titleflg is set, and otherwise
                        // closes the current bookmark while contentrefererflg is set. A BREAK met
                        // with neither flag set changes nothing.
                        if (paramitemtype == ApplicationExecuter.PARAMITEMTYPE_BREAK)
                        {
                            if (titleflg)
                            {
                                // Built from the title-prefixed locals, except for bodylength,
                                // which has no title-prefixed copy and is only ever stored on
                                // nested items.
                                var contentparamitem = new TitleContentParamReader.ContentParamItem { memberflg = titlememberflg, videoflg = titlevideoflg, localid = titlelocalid, bodylength = bodylength, hash = titlehash, firsthash = titlefirsthash, domainhash = titledomainhash, url = titleurl, referer = titlereferer, title = titletitle, domainname = titledomainname, thumbnailimageurl = titlethumbnailimageurl, updatedate = titleupdatedate };

                                contentparamitems[c] = contentparamitem;

                                c = (c + 1);

                                titlememberflg = false;

                                titlevideoflg = false;

                                titlelocalid = 0;

                                bodylength = 0;

                                titlehash = new CityHash.uint128();

                                titlefirsthash = new CityHash.uint128();

                                titledomainhash = new CityHash.uint128();

                                titleurl = null;

                                titlereferer = null;

                                titletitle = null;

                                titledomainname = null;

                                titlethumbnailimageurl = null;

                                titleupdatedate = 0;

                                // When the declared number of nested items has been filled,
                                // titleflg drops so that the next BREAK closes the outer bookmark.
                                // Example for a bookmark with two nested items: fields, COUNT 2,
                                // fields, BREAK (c becomes 1), fields, BREAK (c reaches 2,
                                // titleflg false, c reset to 0), BREAK, and the last BREAK stores
                                // the bookmark.
                                if (c >= contentparamitems.Length)
                                {
                                    titleflg = false;

                                    c = 0;
                                }
                            }
                            else if (contentrefererflg)
                            {
                                // contentparamitems is null when this bookmark had no nested
                                // COUNT, and an empty array when its nested COUNT was 0; showItem
                                // treats those two cases differently.
                                var mldataitem = new BookmarkExecuter.BookmarkItem { fitflg = fitflg, memberflg = memberflg, columnflg = columnflg, videoflg = videoflg, localid = localid, pageno = pageno, hash = hash, firsthash = firsthash, domainhash = domainhash, url = url, referer = referer, title = title, domainname = domainname, thumbnailimageurl = thumbnailimageurl, thumbnailimagehash = thumbnailimagehash, updatedate = updatedate, contentparamitems = contentparamitems };

                                mldataitems[itemindex] = mldataitem;

                                itemindex = (itemindex + 1);

                                fitflg = false;

                                memberflg = false;

                                columnflg = false;

                                videoflg = false;

                                localid = 0;

                                pageno = 0;

                                hash = new CityHash.uint128();

                                firsthash = new CityHash.uint128();

                                domainhash = new CityHash.uint128();

                                url = null;

                                referer = null;

                                title = null;

                                domainname = null;

                                thumbnailimageurl = null;

                                thumbnailimagehash = new CityHash.uint128();

                                updatedate = 0;

                                // Cleared so the next bookmark does not share this bookmark's
                                // nested array.
                                contentparamitems = null;

                                // After the last declared bookmark is stored, contentrefererflg
                                // drops; a later COUNT would then start a fresh bookmark array,
                                // and later BREAK entries do nothing.
                                if (itemindex >= mldataitems.Length)
                                {
                                    contentrefererflg = false;

                                    itemindex = 0;
                                }
                            }
                        }
                        else
                        {
                            // prev now points at the CharConstant50 that ends the value, so every
                            // value below is read from the range index to prev.
                            prev = paramreader.indexofParam(valuetext, AppConstants.CharConstant50, index);

                            if (paramitemtype == ApplicationExecuter.PARAMITEMTYPE_LOADINGFLG)
                            {
                                // Flags are a single character: FlagTrueChar means true and any
                                // other character means false. WriteState writes CharConstant07
                                // for false.
                                loadingflg = (valuetext[index] == AppConstants.FlagTrueChar);
                            }
                            else if (paramitemtype == ApplicationExecuter.PARAMITEMTYPE_COUNT)
                            {
                                // The first COUNT starts the bookmark list. A COUNT met while
                                // bookmarks are being filled but no nested list is open starts the
                                // nested list. A COUNT met while a nested list is open is ignored.
                                if (!contentrefererflg)
                                {
                                    contentrefererflg = true;

                                    mldataitems = new BookmarkExecuter.BookmarkItem[Codec.ParseIntRange(valuetext, index, prev)];
                                }
                                else if (!titleflg)
                                {
                                    contentparamitems = new TitleContentParamReader.ContentParamItem[Codec.ParseIntRange(valuetext, index, prev)];

                                    // A nested count of 0 leaves titleflg false, so the fields
                                    // that follow still go to the outer bookmark and its next
                                    // BREAK closes it.
                                    titleflg = contentparamitems.Length > 0;
                                }
                            }
                            else if (paramitemtype == ApplicationExecuter.PARAMITEMTYPE_LOCALID)
                            {
                                if (!titleflg)
                                {
                                    localid = Codec.ParseIntRange(valuetext, index, prev);
                                }
                                else
                                {
                                    titlelocalid = Codec.ParseIntRange(valuetext, index, prev);
                                }
                            }
                            else if (paramitemtype == ApplicationExecuter.PARAMITEMTYPE_PAGENO)
                            {
                                // PAGENO has no nested copy and is always stored on the outer
                                // bookmark, even inside a nested block; THUMBNAILIMAGEHASH, FITFLG
                                // and COLUMNFLG behave the same way.
                                pageno = Codec.ParseIntRange(valuetext, index, prev);
                            }
                            else if (paramitemtype == ApplicationExecuter.PARAMITEMTYPE_HASH)
                            {
                                if (!titleflg)
                                {
                                    // The hash travels as hex text; PackHexBytesRange turns it
                                    // into bytes for uint128, and WriteState writes it back out
                                    // with ToChars.
                                    hash = new CityHash.uint128(Codec.PackHexBytesRange(valuetext, index, prev));
                                }
                                else
                                {
                                    titlehash = new CityHash.uint128(Codec.PackHexBytesRange(valuetext, index, prev));
                                }
                            }
                            else if (paramitemtype == ApplicationExecuter.PARAMITEMTYPE_FIRSTHASH)
                            {
                                if (!titleflg)
                                {
                                    firsthash = new CityHash.uint128(Codec.PackHexBytesRange(valuetext, index, prev));
                                }
                                else
                                {
                                    titlefirsthash = new CityHash.uint128(Codec.PackHexBytesRange(valuetext, index, prev));
                                }
                            }
                            else if (paramitemtype == ApplicationExecuter.PARAMITEMTYPE_DOMAINHASH)
                            {
                                if (!titleflg)
                                {
                                    domainhash = new CityHash.uint128(Codec.PackHexBytesRange(valuetext, index, prev));
                                }
                                else
                                {
                                    titledomainhash = new CityHash.uint128(Codec.PackHexBytesRange(valuetext, index, prev));
                                }
                            }
                            else if (paramitemtype == ApplicationExecuter.PARAMITEMTYPE_URL)
                            {
                                if (!titleflg)
                                {
                                    // String values are read with substringParam here, and
                                    // WriteState writes them with convertParam.
                                    url = paramreader.substringParam(valuetext, index, prev);
                                }
                                else
                                {
                                    titleurl = paramreader.substringParam(valuetext, index, prev);
                                }
                            }
                            else if (paramitemtype == ApplicationExecuter.PARAMITEMTYPE_REFERER)
                            {
                                if (!titleflg)
                                {
                                    referer = paramreader.substringParam(valuetext, index, prev);
                                }
                                else
                                {
                                    titlereferer = paramreader.substringParam(valuetext, index, prev);
                                }
                            }
                            else if (paramitemtype == ApplicationExecuter.PARAMITEMTYPE_TITLE)
                            {
                                if (!titleflg)
                                {
                                    title = paramreader.substringParam(valuetext, index, prev);
                                }
                                else
                                {
                                    titletitle = paramreader.substringParam(valuetext, index, prev);
                                }
                            }
                            else if (paramitemtype == ApplicationExecuter.PARAMITEMTYPE_DOMAINNAME)
                            {
                                if (!titleflg)
                                {
                                    domainname = paramreader.substringParam(valuetext, index, prev);
                                }
                                else
                                {
                                    titledomainname = paramreader.substringParam(valuetext, index, prev);
                                }
                            }
                            else if (paramitemtype == ApplicationExecuter.PARAMITEMTYPE_THUMBNAILIMAGEURL)
                            {
                                if (!titleflg)
                                {
                                    thumbnailimageurl = paramreader.substringParam(valuetext, index, prev);
                                }
                                else
                                {
                                    titlethumbnailimageurl = paramreader.substringParam(valuetext, index, prev);
                                }
                            }
                            else if (paramitemtype == ApplicationExecuter.PARAMITEMTYPE_THUMBNAILIMAGEHASH)
                            {
                                thumbnailimagehash = new CityHash.uint128(Codec.PackHexBytesRange(valuetext, index, prev));
                            }
                            else if (paramitemtype == ApplicationExecuter.PARAMITEMTYPE_UPDATEDATE)
                            {
                                if (!titleflg)
                                {
                                    updatedate = Codec.ParseIntRange(valuetext, index, prev);
                                }
                                else
                                {
                                    titleupdatedate = Codec.ParseIntRange(valuetext, index, prev);
                                }
                            }
                            else if (paramitemtype == ApplicationExecuter.PARAMITEMTYPE_FITFLG)
                            {
                                // FITFLG only exists on outer bookmarks; OnRowClick uses it to
                                // choose between DOWNLOADTYPE_FIT and DOWNLOADTYPE_NORMAL.
                                fitflg = (valuetext[index] == AppConstants.FlagTrueChar);
                            }
                            else if (paramitemtype == ApplicationExecuter.PARAMITEMTYPE_MEMBERFLG)
                            {
                                if (!titleflg)
                                {
                                    memberflg = (valuetext[index] == AppConstants.FlagTrueChar);
                                }
                                else
                                {
                                    titlememberflg = (valuetext[index] == AppConstants.FlagTrueChar);
                                }
                            }
                            else if (paramitemtype == ApplicationExecuter.PARAMITEMTYPE_COLUMNFLG)
                            {
                                columnflg = (valuetext[index] == AppConstants.FlagTrueChar);
                            }
                            else if (paramitemtype == ApplicationExecuter.PARAMITEMTYPE_VIDEOFLG)
                            {
                                if (!titleflg)
                                {
                                    videoflg = (valuetext[index] == AppConstants.FlagTrueChar);
                                }
                                else
                                {
                                    titlevideoflg = (valuetext[index] == AppConstants.FlagTrueChar);
                                }
                            }
                            else if (paramitemtype == ApplicationExecuter.PARAMITEMTYPE_BODYLENGTH)
                            {
                                // BODYLENGTH has a single slot whichever level is being filled,
                                // and that slot is only copied into nested items.
                                bodylength = Codec.ParseIntRange(valuetext, index, prev);
                            }
                            else if (paramitemtype == ApplicationExecuter.PARAMITEMTYPE_FIRSTVISIBLEPOSITION)
                            {
                                // The two scroll entries are written by WriteState after the
                                // bookmark list, and initialize passes them to
                                // SetSelectionFromTop.
                                scrollposition.FirstPosition = Codec.ParseIntRange(valuetext, index, prev);
                            }
                            else if (paramitemtype == ApplicationExecuter.PARAMITEMTYPE_TOP)
                            {
                                scrollposition.TopOffset = Codec.ParseIntRange(valuetext, index, prev);
                            }

                            // Moves past CharConstant50 to the start of the next entry name.
                            index = (prev + 1);
                        }

                        // The end test runs only after a whole entry has been handled, so the text
                        // has to end exactly at an entry boundary.
                        if (index >= valueend)
                        {
                            break;
                        }
                    }

                    // Tells the list to read getCount and the rows again now that mldataitems is
                    // filled.
                    NotifyDataSetChanged();
                }
            }

            /// <summary>
            /// Turns a list row position into a bookmark, skipping the header row and, past the
            /// banner row, the banner too. OnRowClick and OnActive look up bookmarks through this
            /// method.
            /// </summary>
            public BookmarkExecuter.BookmarkItem GetBookmarkItem(int position)
            {
                var items = mldataitems;

                int index = position;

                int positionoffset;

                // The row-to-item mapping depends on whether screenwidth lies in the range
                // AdRowMinSystemId..AdRowMaxSystemId, where a banner row is placed in the list. Rows
                // past that point are shifted by a different offset than rows before it. The same
                // test and offsets recur in getCount, showItem and the thumbnail methods, so they
                // must all be changed together.
                if ((CategoryConfig.AdRowMinSystemId <= screenwidth) && (screenwidth <= CategoryConfig.AdRowMaxSystemId) && (position >= (CategoryConfig.AdRowPosition + EmbeddedResourceReader.ReadInt32(40620))))
                {
                    positionoffset = EmbeddedResourceReader.ReadInt32(40628);
                }
                else
                {
                    positionoffset = EmbeddedResourceReader.ReadInt32(40624);
                }

                // The array index is the row position minus the offset chosen above; the index is
                // not checked against the array bounds.
                return items[index - positionoffset];
            }

            /// <summary>
            /// The row count is the item count plus extra rows. The extra rows are the header at
            /// position 0, plus the banner row when screenwidth is in range and there are at least
            /// AdRowPosition items. An empty but non-null list still returns a fixed row count so
            /// that the header can show.
            /// </summary>
            protected override int getCount()
            {
                // A null list shows no rows at all, not even the header.
                if (null == mldataitems)
                {
                    return 0;
                }

                if (0 == mldataitems.Length)
                {
                    return EmbeddedResourceReader.ReadInt32(40636);
                }

                if ((CategoryConfig.AdRowMinSystemId > screenwidth) || (screenwidth > CategoryConfig.AdRowMaxSystemId) || (mldataitems.Length < CategoryConfig.AdRowPosition))
                {
                    return (mldataitems.Length + EmbeddedResourceReader.ReadInt32(40640));
                }

                return (mldataitems.Length + EmbeddedResourceReader.ReadInt32(40644));
            }

            /// <summary>
            /// Backs the page's public IsLoading property.
            /// </summary>
            public bool IsLoading2
            {
                get
                {
                    return this.loadingflg;
                }
                set
                {
                    this.loadingflg = value;
                }
            }

            /// <summary>
            /// Serializes state in the format the constructor parses. The loading flag entry is
            /// always written; the bookmark list, the scroll position and the freeing of cached
            /// bitmaps happen only when pauseflg is set.
            /// </summary>
            public void WriteState(AppParamReader paramreader, ListView view, bool pauseflg)
            {
                var applicationexecuter = paramreader as ApplicationExecuter;

                paramreader.append(applicationexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_LOADINGFLG]);

                paramreader.append(AppConstants.CharConstant51);

                // Written as true whenever pauseflg is false; when pausing, the stored flag is
                // written as it is.
                paramreader.append((this.loadingflg || (!pauseflg)) ? AppConstants.FlagTrueChar : AppConstants.CharConstant07);

                paramreader.append(AppConstants.CharConstant50);

                // Only a pause writes the items and scroll position and empties the thumbnail
                // cache; other callers get only the loading flag.
                if (pauseflg)
                {
                    if (null != mldataitems)
                    {
                        paramreader.append(applicationexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_COUNT]);

                        paramreader.append(AppConstants.CharConstant51);

                        paramreader.append(mldataitems.Length);

                        paramreader.append(AppConstants.CharConstant50);

                        // Each bookmark writes its own fields first, then its optional nested
                        // block, then a closing BREAK. The order matters because once the parser
                        // has seen a nested COUNT, fields that have nested copies go to the nested
                        // item until the nested list is full.
                        for (int i = 0, n = mldataitems.Length; i < n; i = (i + 1))
                        {
                            var mldataitem = mldataitems[i];

                            paramreader.append(applicationexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_FITFLG]);

                            paramreader.append(AppConstants.CharConstant51);

                            paramreader.append(mldataitem.fitflg ? AppConstants.FlagTrueChar : AppConstants.CharConstant07);

                            paramreader.append(AppConstants.CharConstant50);

                            paramreader.append(applicationexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_MEMBERFLG]);

                            paramreader.append(AppConstants.CharConstant51);

                            paramreader.append(mldataitem.memberflg ? AppConstants.FlagTrueChar : AppConstants.CharConstant07);

                            paramreader.append(AppConstants.CharConstant50);

                            paramreader.append(applicationexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_COLUMNFLG]);

                            paramreader.append(AppConstants.CharConstant51);

                            paramreader.append(mldataitem.columnflg ? AppConstants.FlagTrueChar : AppConstants.CharConstant07);

                            paramreader.append(AppConstants.CharConstant50);

                            paramreader.append(applicationexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_VIDEOFLG]);

                            paramreader.append(AppConstants.CharConstant51);

                            paramreader.append(mldataitem.videoflg ? AppConstants.FlagTrueChar : AppConstants.CharConstant07);

                            paramreader.append(AppConstants.CharConstant50);

                            paramreader.append(applicationexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_LOCALID]);

                            paramreader.append(AppConstants.CharConstant51);

                            paramreader.append(mldataitem.localid);

                            paramreader.append(AppConstants.CharConstant50);

                            paramreader.append(applicationexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_PAGENO]);

                            paramreader.append(AppConstants.CharConstant51);

                            paramreader.append(mldataitem.pageno);

                            paramreader.append(AppConstants.CharConstant50);

                            paramreader.append(applicationexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_HASH]);

                            paramreader.append(AppConstants.CharConstant51);

                            paramreader.append(mldataitem.hash.ToChars());

                            paramreader.append(AppConstants.CharConstant50);

                            paramreader.append(applicationexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_FIRSTHASH]);

                            paramreader.append(AppConstants.CharConstant51);

                            paramreader.append(mldataitem.firsthash.ToChars());

                            paramreader.append(AppConstants.CharConstant50);

                            paramreader.append(applicationexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_DOMAINHASH]);

                            paramreader.append(AppConstants.CharConstant51);

                            paramreader.append(mldataitem.domainhash.ToChars());

                            paramreader.append(AppConstants.CharConstant50);

                            paramreader.append(applicationexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_URL]);

                            paramreader.append(AppConstants.CharConstant51);

                            paramreader.append(paramreader.convertParam(mldataitem.url));

                            paramreader.append(AppConstants.CharConstant50);

                            paramreader.append(applicationexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_REFERER]);

                            paramreader.append(AppConstants.CharConstant51);

                            paramreader.append(paramreader.convertParam(mldataitem.referer));

                            paramreader.append(AppConstants.CharConstant50);

                            paramreader.append(applicationexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_TITLE]);

                            paramreader.append(AppConstants.CharConstant51);

                            paramreader.append(paramreader.convertParam(mldataitem.title));

                            paramreader.append(AppConstants.CharConstant50);

                            paramreader.append(applicationexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_DOMAINNAME]);

                            paramreader.append(AppConstants.CharConstant51);

                            paramreader.append(paramreader.convertParam(mldataitem.domainname));

                            paramreader.append(AppConstants.CharConstant50);

                            // The thumbnail URL and hash are written only when a URL exists. On
                            // restore an item without them keeps a null URL and a freshly
                            // constructed hash, and showItem hides its thumbnail view.
                            if (mldataitem.thumbnailimageurl != null)
                            {
                                paramreader.append(applicationexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_THUMBNAILIMAGEURL]);

                                paramreader.append(AppConstants.CharConstant51);

                                paramreader.append(paramreader.convertParam(mldataitem.thumbnailimageurl));

                                paramreader.append(AppConstants.CharConstant50);

                                paramreader.append(applicationexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_THUMBNAILIMAGEHASH]);

                                paramreader.append(AppConstants.CharConstant51);

                                paramreader.append(mldataitem.thumbnailimagehash.ToChars());

                                paramreader.append(AppConstants.CharConstant50);
                            }

                            paramreader.append(applicationexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_UPDATEDATE]);

                            paramreader.append(AppConstants.CharConstant51);

                            paramreader.append(mldataitem.updatedate);

                            paramreader.append(AppConstants.CharConstant50);

                            var contentparamitems = mldataitem.contentparamitems;

                            // The nested block is written only for a non-null array, so a bookmark
                            // restored from text has a null contentparamitems exactly when it had
                            // one before saving.
                            if (contentparamitems != null)
                            {
                                paramreader.append(applicationexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_COUNT]);

                                paramreader.append(AppConstants.CharConstant51);

                                paramreader.append(contentparamitems.Length);

                                paramreader.append(AppConstants.CharConstant50);

                                for (int j = 0, count = contentparamitems.Length; j < count; j = (j + 1))
                                {
                                    var contentparamitem = contentparamitems[j];

                                    paramreader.append(applicationexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_MEMBERFLG]);

                                    paramreader.append(AppConstants.CharConstant51);

                                    paramreader.append(contentparamitem.memberflg ? AppConstants.FlagTrueChar : AppConstants.CharConstant07);

                                    paramreader.append(AppConstants.CharConstant50);

                                    paramreader.append(applicationexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_VIDEOFLG]);

                                    paramreader.append(AppConstants.CharConstant51);

                                    paramreader.append(contentparamitem.videoflg ? AppConstants.FlagTrueChar : AppConstants.CharConstant07);

                                    paramreader.append(AppConstants.CharConstant50);

                                    paramreader.append(applicationexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_LOCALID]);

                                    paramreader.append(AppConstants.CharConstant51);

                                    paramreader.append(contentparamitem.localid);

                                    paramreader.append(AppConstants.CharConstant50);

                                    paramreader.append(applicationexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_BODYLENGTH]);

                                    paramreader.append(AppConstants.CharConstant51);

                                    paramreader.append(contentparamitem.bodylength);

                                    paramreader.append(AppConstants.CharConstant50);

                                    paramreader.append(applicationexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_HASH]);

                                    paramreader.append(AppConstants.CharConstant51);

                                    paramreader.append(contentparamitem.hash.ToChars());

                                    paramreader.append(AppConstants.CharConstant50);

                                    paramreader.append(applicationexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_FIRSTHASH]);

                                    paramreader.append(AppConstants.CharConstant51);

                                    paramreader.append(contentparamitem.firsthash.ToChars());

                                    paramreader.append(AppConstants.CharConstant50);

                                    paramreader.append(applicationexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_DOMAINHASH]);

                                    paramreader.append(AppConstants.CharConstant51);

                                    paramreader.append(contentparamitem.domainhash.ToChars());

                                    paramreader.append(AppConstants.CharConstant50);

                                    paramreader.append(applicationexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_URL]);

                                    paramreader.append(AppConstants.CharConstant51);

                                    paramreader.append(paramreader.convertParam(contentparamitem.url));

                                    paramreader.append(AppConstants.CharConstant50);

                                    paramreader.append(applicationexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_REFERER]);

                                    paramreader.append(AppConstants.CharConstant51);

                                    paramreader.append(paramreader.convertParam(contentparamitem.referer));

                                    paramreader.append(AppConstants.CharConstant50);

                                    paramreader.append(applicationexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_TITLE]);

                                    paramreader.append(AppConstants.CharConstant51);

                                    paramreader.append(paramreader.convertParam(contentparamitem.title));

                                    paramreader.append(AppConstants.CharConstant50);

                                    // Nested items save a thumbnail URL but no thumbnail hash
                                    // entry.
                                    if (contentparamitem.thumbnailimageurl != null)
                                    {
                                        paramreader.append(applicationexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_THUMBNAILIMAGEURL]);

                                        paramreader.append(AppConstants.CharConstant51);

                                        paramreader.append(paramreader.convertParam(contentparamitem.thumbnailimageurl));

                                        paramreader.append(AppConstants.CharConstant50);
                                    }

                                    paramreader.append(applicationexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_DOMAINNAME]);

                                    paramreader.append(AppConstants.CharConstant51);

                                    paramreader.append(paramreader.convertParam(contentparamitem.domainname));

                                    paramreader.append(AppConstants.CharConstant50);

                                    paramreader.append(applicationexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_UPDATEDATE]);

                                    paramreader.append(AppConstants.CharConstant51);

                                    paramreader.append(contentparamitem.updatedate);

                                    paramreader.append(AppConstants.CharConstant50);

                                    // Each nested item ends with its own BREAK, which makes the
                                    // parser store it and advance to the next slot.
                                    paramreader.append(applicationexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_BREAK]);

                                    paramreader.append(AppConstants.CharConstant51);
                                }
                            }

                            // The bookmark's closing BREAK; when the bookmark has a nested block,
                            // it arrives after titleflg has dropped and so stores the outer
                            // bookmark.
                            paramreader.append(applicationexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_BREAK]);

                            paramreader.append(AppConstants.CharConstant51);
                        }
                    }

                    // The scroll position is saved only if the list has rows attached.
                    // GetChildAt(0).Top is the pixel offset of the first visible row, which
                    // initialize passes back to SetSelectionFromTop.
                    if (view.ChildCount > 0)
                    {
                        paramreader.append(applicationexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_FIRSTVISIBLEPOSITION]);

                        paramreader.append(AppConstants.CharConstant51);

                        paramreader.append(view.FirstVisiblePosition);

                        paramreader.append(AppConstants.CharConstant50);

                        paramreader.append(applicationexecuter.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_TOP]);

                        paramreader.append(AppConstants.CharConstant51);

                        paramreader.append(view.GetChildAt(0).Top);

                        paramreader.append(AppConstants.CharConstant50);
                    }

                    // Thumbnails are not saved into the text, so after saving they are destroyed
                    // and the cache is emptied; resume loads them again through
                    // LoadVisibleThumbnails.
                    foreach (var cacheitem in ((IEnumerable<CachedThumbnail>)cachehashs.Values))
                    {
                        cacheitem.Thumbnail.Destroy(true);
                    }

                    cachehashs.Clear();
                }
            }

            /// <summary>
            /// Queues downloads for every visible bookmark row that has a thumbnail URL but no
            /// cached bitmap. Row 0 is the header, so the walk starts at 1: with visible rows 0 to
            /// 5 it checks rows 1 to 5. The banner row is skipped.
            /// </summary>
            public void LoadVisibleThumbnails(ListView view)
            {
                if (null != mldataitems)
                {
                    int firstitemposition = (view.FirstVisiblePosition == 0) ? 1 : view.FirstVisiblePosition;

                    int lastitemposition = view.LastVisiblePosition;

                    for (int position = firstitemposition; position <= lastitemposition; position += 1)
                    {
                        if ((CategoryConfig.AdRowMinSystemId <= screenwidth) && (screenwidth <= CategoryConfig.AdRowMaxSystemId) && (position == CategoryConfig.AdRowPosition + EmbeddedResourceReader.ReadInt32(40680)))
                        {
                            continue;
                        }

                        // The same row-to-item offset rule that GetBookmarkItem uses.
                        var positionoffset = ((CategoryConfig.AdRowMinSystemId <= screenwidth) && (screenwidth <= CategoryConfig.AdRowMaxSystemId) && (position >= CategoryConfig.AdRowPosition + EmbeddedResourceReader.ReadInt32(40684))) ? EmbeddedResourceReader.ReadInt32(40692) : EmbeddedResourceReader.ReadInt32(40688);

                        var mldataitem = mldataitems[position - (positionoffset)];

                        if (null != mldataitem.thumbnailimageurl)
                        {
                            if (!cachehashs.ContainsKey(mldataitem.thumbnailimagehash))
                            {
                                // The visibility check comes after the URL and cache tests, so
                                // while the page is not visible nothing is queued.
                                if (!visibleflg)
                                {
                                    continue;
                                }

                                // The last argument is the item index; it comes back as
                                // DisplayIndex in the download result that ApplyThumbnail checks.
                                ImageDownloadProcess.EnqueueDownload(mldataitem.thumbnailimagehash, mldataitem.thumbnailimageurl, mldataitem.url, mldataitem.firsthash, cachemaxsize, EmbeddedResourceReader.ReadInt32(40696), screenwidth, position - (positionoffset));
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Installs a new bookmark array. It frees the thumbnail cache, takes the shared banner
            /// view out of this list, reverses the new items and, with keepposition, moves the
            /// saved scroll position past bookmarks that were added or removed above it before
            /// applying it.
            /// </summary>
            public void ReplaceItems(ListView view, BookmarkExecuter.BookmarkItem[] items, bool keepposition = false)
            {
                var scrollposition = new ScrollPosition();

                // AdViewSmall is the activity's single small banner view and may be attached to a
                // row of this list. It is removed here so the rebuilt rows do not hold it, and
                // showItem or SetThumbnailLoading puts it back into the banner row.
                var adview = ((Activity)view.Context).AdViewSmall;

                if (keepposition)
                {
                    if (view.ChildCount > 0)
                    {
                        scrollposition.FirstPosition = view.FirstVisiblePosition;

                        scrollposition.TopOffset = view.GetChildAt(0).Top;
                    }
                }

                // The cache is emptied even when the position is kept; visible rows download their
                // thumbnails again as they are bound.
                if (null != cachehashs)
                {
                    foreach (var cacheitem in ((IEnumerable<CachedThumbnail>)cachehashs.Values))
                    {
                        cacheitem.Thumbnail.Destroy(true);
                    }

                    cachehashs.Clear();
                }

                if (null != adview)
                {
                    if (null != adview.Parent)
                    {
                        if (Activity.isParentView((View)adview.Parent, view))
                        {
                            ((ViewGroup)adview.Parent).RemoveView(adview);
                        }
                    }
                }

                // Every new list clears the loading flag.
                loadingflg = false;

                if (null != items)
                {
                    // Array.Reverse works in place, so the list shows the items in the reverse of
                    // the order received, and the array the caller passed in is reversed as well.
                    Array.Reverse(items);

                    // The scroll position is adjusted only when it is being kept and there is an
                    // older list to compare against.
                    if (keepposition && (null != mldataitems))
                    {
                        // Walks the new items from the top. Each item whose URL is not in the old
                        // list and whose index is at or above the first position pushes the first
                        // position down by one. Example: first position 3, with new items 0 and 2
                        // unknown: i=0 moves it to 4, i=2 moves it to 5, and the walk stops at
                        // i=6.
                        for (int i = 0, n = items.Length; i < n; i = (i + 1))
                        {
                            bool found = false;

                            var item = items[i];

                            for (int j = 0, count = mldataitems.Length; j < count; j = (j + 1))
                            {
                                // The comparison kind is a value read from EmbeddedResourceReader
                                // and cast to StringComparison.
                                if (item.url.Equals(mldataitems[j].url, (StringComparison)EmbeddedResourceReader.ReadInt32(40732)))
                                {
                                    found = true;

                                    break;
                                }
                            }

                            // The test uses the current, already shifted first position, so each
                            // added item can push the position past further items that are then
                            // checked as well.
                            if ((!found) && (scrollposition.FirstPosition >= i))
                            {
                                scrollposition.FirstPosition += 1;
                            }

                            // Once the first position lies above index i, no later item can shift
                            // it, so the walk stops.
                            if (scrollposition.FirstPosition < i)
                            {
                                break;
                            }
                        }

                        // Old items before the first position with no match in the new list
                        // are treated as removed, and each one pulls the first position up by one.
                        // When the first position is already 0, the top offset is cleared instead,
                        // so the list is not left scrolled into the header.
                        for (int k = mldataitems.Length - 1; k >= 0; k = (k - 1))
                        {
                            // Example: first position 2, and old items 0 and 1 are missing from
                            // the new list. The walk goes from the last old item down, so k=1
                            // moves the position to 1 and k=0 moves it to 0. The loop then stops
                            // if the top offset is also 0.
                            bool found = false;

                            var olditem = mldataitems[k];

                            for (int j = 0, count = items.Length; j < count; j = (j + 1))
                            {
                                if (olditem.url.Equals(items[j].url, (StringComparison)EmbeddedResourceReader.ReadInt32(40764)))
                                {
                                    found = true;

                                    break;
                                }
                            }

                            if ((!found) && (scrollposition.FirstPosition > k))
                            {
                                if (scrollposition.FirstPosition > 0)
                                {
                                    scrollposition.FirstPosition -= 1;
                                }
                                else if (scrollposition.TopOffset > 0)
                                {
                                    scrollposition.TopOffset = 0;
                                }
                            }

                            if ((scrollposition.FirstPosition == 0) && (scrollposition.TopOffset == 0))
                            {
                                break;
                            }
                        }
                    }
                }

                // Stored even when items is null, which leaves getCount reporting no rows.
                mldataitems = items;

                // The list is refreshed before SetSelectionFromTop, so the selection is applied to
                // the new rows.
                NotifyDataSetChanged(view);

                if (keepposition)
                {
                    view.SetSelectionFromTop(scrollposition.FirstPosition, scrollposition.TopOffset);
                }
            }

            /// <summary>
            /// Takes the shared banner view out of this list, runs the base cleanup, drops the
            /// items and destroys all cached bitmaps. cachehashs is left null afterwards, which is
            /// the case ReplaceItems checks for.
            /// </summary>
            public override void Destroy(ListView view)
            {
                var adview = ((Activity)view.Context).AdViewSmall;

                if (null != adview)
                {
                    if (null != adview.Parent)
                    {
                        if (Activity.isParentView((View)adview.Parent, view))
                        {
                            ((ViewGroup)adview.Parent).RemoveView(adview);
                        }
                    }
                }

                base.Destroy(view);

                mldataitems = null;

                if (null != cachehashs)
                {
                    foreach (var cacheitem in ((IEnumerable<CachedThumbnail>)cachehashs.Values))
                    {
                        cacheitem.Thumbnail.Destroy(true);
                    }

                    cachehashs.Clear();

                    cachehashs = null;
                }
            }

            /// <summary>
            /// Stores a finished download and shows it if its row is on screen. The result is
            /// accepted only while its DisplayIndex still points at an item with the same thumbnail
            /// hash, because the list may have been replaced since the download was queued. A new
            /// hash is added to the cache, first evicting entries if the cache is full; a hash
            /// already cached has its bitmap swapped.
            /// </summary>
            public bool ApplyThumbnail(ListView view, ImageDownloadProcess.DownloadResult result)
            {
                if ((null == mldataitems) || (mldataitems.Length <= result.DisplayIndex) || (!mldataitems[result.DisplayIndex].thumbnailimagehash.Equals(result.RequestKey)))
                {
                    return false;
                }

                Bitmap oldbitmap = null;

                CachedThumbnail newcacheitem;

                if (!cachehashs.TryGetValue(result.RequestKey, out newcacheitem))
                {
                    // When the cache is full, entries are evicted from both ends of the
                    // position-sorted list. Items above the first visible row are removed from the
                    // head, and items below the last visible row from the tail. Eviction stops
                    // once MaxCacheEntries minus ThumbnailCacheKeepCount entries are gathered, or when both
                    // ends reach the visible range.
                    if (cachehashs.Count >= CategoryConfig.MaxCacheEntries)
                    {
                        // These are list row positions, while cache entries hold item indexes; the
                        // head and tail offsets below convert between the two.
                        int firstindex = view.FirstVisiblePosition;

                        int lastindex = view.LastVisiblePosition;

                        int i = 0;

                        int count = cachehashs.Count;

                        // The entries are copied into an array so they can be sorted by item
                        // index. Removals are gathered in a separate list and applied after the
                        // walk, because the dictionary cannot change while it is being enumerated.
                        var cacheitems = new HashPosition[count];

                        var removehashs = new List<CityHash.uint128>();

                        foreach (var kvp in ((IEnumerable<KeyValuePair<CityHash.uint128, CachedThumbnail>>)cachehashs))
                        {
                            cacheitems[i] = new HashPosition { Hash = kvp.Key, Position = kvp.Value.Index };

                            i = (i + 1);
                        }

                        if (cacheitems.Length > 1)
                        {
                            Array.Sort(cacheitems, new PositionComparer());
                        }

                        // n walks the sorted entries from the head and k from the tail, one entry
                        // from each end per pass. Example: if MaxCacheEntries were 40 and
                        // ThumbnailCacheKeepCount 30, at most 10 entries would be removed for each
                        // overflow.
                        int n = 0;

                        int k = (count - 1);

                        while (true)
                        {
                            if (n < count)
                            {
                                HashPosition head = cacheitems[n];

                                int headoffset = ((CategoryConfig.AdRowMinSystemId <= screenwidth) && (screenwidth <= CategoryConfig.AdRowMaxSystemId) && (head.Position >= CategoryConfig.AdRowPosition)) ? EmbeddedResourceReader.ReadInt32(40832) : EmbeddedResourceReader.ReadInt32(40828);

                                // Once the head entry's row is at or below the first visible row,
                                // n is set to count so the head side takes no more entries.
                                if ((head.Position + headoffset) >= firstindex)
                                {
                                    n = count;

                                    if (k < 0)
                                    {
                                        break;
                                    }
                                }
                                else
                                {
                                    removehashs.Add(head.Hash);

                                    if ((removehashs.Count) >= (CategoryConfig.MaxCacheEntries - CategoryConfig.ThumbnailCacheKeepCount))
                                    {
                                        break;
                                    }

                                    n = (n + 1);
                                }
                            }

                            if (k >= 0)
                            {
                                HashPosition tail = cacheitems[k];

                                int tailoffset = ((CategoryConfig.AdRowMinSystemId <= screenwidth) && (screenwidth <= CategoryConfig.AdRowMaxSystemId) && (tail.Position >= CategoryConfig.AdRowPosition)) ? EmbeddedResourceReader.ReadInt32(40852) : EmbeddedResourceReader.ReadInt32(40848);

                                // Once the tail entry's row is at or above the last visible row,
                                // the tail side stops; k is set to a value read from
                                // EmbeddedResourceReader, and the loop goes on only while the head
                                // side is still running.
                                if ((tail.Position + tailoffset) <= lastindex)
                                {
                                    k = EmbeddedResourceReader.ReadInt32(40856);

                                    if (n < count)
                                    {
                                        continue;
                                    }

                                    break;
                                }

                                removehashs.Add(tail.Hash);

                                if ((removehashs.Count) >= (CategoryConfig.MaxCacheEntries - CategoryConfig.ThumbnailCacheKeepCount))
                                {
                                    break;
                                }

                                k = (k - 1);
                            }
                        }

                        var array = removehashs.ToArray();

                        removehashs.Clear();

                        // Each evicted bitmap is destroyed before its entry is dropped, since the
                        // cache is the only holder this adapter keeps for it.
                        for (int j = 0; j < array.Length; j = (j + 1))
                        {
                            var removehash = array[j];

                            var cacheitem = cachehashs[removehash];

                            cacheitem.Thumbnail.Destroy(true);

                            cachehashs.Remove(removehash);
                        }
                    }

                    // Index records the item index, which drives the position ordering in later
                    // evictions.
                    newcacheitem = new CachedThumbnail { Index = result.DisplayIndex, Thumbnail = result.Image };

                    cachehashs.Add(result.RequestKey, newcacheitem);
                }
                else
                {
                    // A second result for a hash that is already cached replaces the bitmap; the
                    // old one is destroyed only after the row has been pointed at the new one.
                    oldbitmap = newcacheitem.Thumbnail;

                    newcacheitem.Thumbnail = result.Image;
                }

                // Converts the item index back into a row position. The banner test here compares
                // the item index with AdRowPosition itself, while GetBookmarkItem compares a row
                // position with AdRowPosition plus a further value.
                int positionoffset = ((CategoryConfig.AdRowMinSystemId <= screenwidth) && (screenwidth <= CategoryConfig.AdRowMaxSystemId) && (result.DisplayIndex >= CategoryConfig.AdRowPosition)) ? EmbeddedResourceReader.ReadInt32(40880) : EmbeddedResourceReader.ReadInt32(40876);

                if ((view.FirstVisiblePosition <= (result.DisplayIndex + positionoffset)) && ((result.DisplayIndex + positionoffset) <= view.LastVisiblePosition))
                {
                    // Child views are numbered from the first visible row, so the child index is
                    // the row position minus FirstVisiblePosition.
                    var child = (RowView)view.GetChildAt(result.DisplayIndex + positionoffset - view.FirstVisiblePosition);

                    var holder = child.Tag as RowHolder;

                    // A row that showItem has not bound yet has no RowHolder in its Tag, so the
                    // thumbnail view is then looked up by id.
                    if ((null != holder) && (null != holder.thumbnailView))
                    {
                        holder.thumbnailView.setBitmap(result.Image);
                    }
                    else
                    {
                        child.FindViewById<ImageUrlRowView>(Resource.Id.imgTitle).setBitmap(result.Image);
                    }
                }

                // The replaced bitmap is destroyed only after the row has been given the new one.
                if (null != oldbitmap)
                {
                    oldbitmap.Destroy(true);
                }

                return true;
            }

            /// <summary>
            /// Acts only when the visibility actually changes. On the change to visible it queues
            /// thumbnail downloads for the visible bookmark rows and moves the shared banner view
            /// into the banner row if that row is on screen. On the change to hidden it only clears
            /// the flag.
            /// </summary>
            public void SetThumbnailLoading(ListView view, bool visibleflg)
            {
                if (visibleflg != this.visibleflg)
                {
                    this.visibleflg = visibleflg;

                    if ((this.visibleflg) && (null != mldataitems))
                    {
                        int firstitemposition = (view.FirstVisiblePosition == 0) ? 1 : view.FirstVisiblePosition;

                        int lastitemposition = view.LastVisiblePosition;

                        for (int position = firstitemposition; position <= lastitemposition; position += 1)
                        {
                            // Every visible row except the banner row is handled as a bookmark
                            // row; the loop starts at row 1, so the header is skipped.
                            if ((CategoryConfig.AdRowMinSystemId > screenwidth) || (screenwidth > CategoryConfig.AdRowMaxSystemId) || (position != CategoryConfig.AdRowPosition + EmbeddedResourceReader.ReadInt32(40904)))
                            {
                                var positionoffset = ((CategoryConfig.AdRowMinSystemId <= screenwidth) && (screenwidth <= CategoryConfig.AdRowMaxSystemId) && (position >= CategoryConfig.AdRowPosition + EmbeddedResourceReader.ReadInt32(40908))) ? EmbeddedResourceReader.ReadInt32(40916) : EmbeddedResourceReader.ReadInt32(40912);

                                var mldataitem = mldataitems[position - (positionoffset)];

                                if (null != mldataitem.thumbnailimageurl)
                                {
                                    if (!cachehashs.ContainsKey(mldataitem.thumbnailimagehash))
                                    {
                                        ImageDownloadProcess.EnqueueDownload(mldataitem.thumbnailimagehash, mldataitem.thumbnailimageurl, mldataitem.url, mldataitem.firsthash, cachemaxsize, EmbeddedResourceReader.ReadInt32(40920), screenwidth, position - (positionoffset));
                                    }
                                }
                            }
                            else
                            {
                                var adview = ((Activity)view.Context).AdViewSmall;

                                if (null != adview)
                                {
                                    Android.Widget.LinearLayout layout;

                                    // The banner container is found at fixed child indexes read
                                    // from EmbeddedResourceReader, within the child of the list at
                                    // position minus FirstVisiblePosition. If the view found there
                                    // is not a LinearLayout, the banner is left where it is.
                                    if (null != (layout = ((ViewGroup)((ViewGroup)view.GetChildAt(position - (view.FirstVisiblePosition))).GetChildAt(EmbeddedResourceReader.ReadInt32(40924))).GetChildAt(EmbeddedResourceReader.ReadInt32(40928)) as Android.Widget.LinearLayout))
                                    {
                                        // The banner is moved only when it is not already in this
                                        // layout: it is detached from its old parent, reloaded and
                                        // then added here.
                                        if (!layout.Equals(adview.Parent))
                                        {
                                            if (null != adview.Parent)
                                            {
                                                ((ViewGroup)adview.Parent).RemoveView(adview);
                                            }

                                            adview.reload();

                                            layout.AddView(adview);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            #region [protected]
            /// <summary>
            /// Row 0 uses the header layout and the banner row, when one exists, uses the banner
            /// layout; every other row is a bookmark row.
            /// </summary>
            protected override int getItemLayoutId(int position)
            {
                if (0 == position)
                {
                    return Resource.Layout.HeaderRowView;
                }

                if ((CategoryConfig.AdRowMinSystemId <= screenwidth) && (screenwidth <= CategoryConfig.AdRowMaxSystemId) && (position == CategoryConfig.AdRowPosition + EmbeddedResourceReader.ReadInt32(40940)))
                {
                    return Resource.Layout.AdRowView;
                }

                return Resource.Layout.TitleRowView;
            }

            /// <summary>
            /// Must choose types with the same position rules as getItemLayoutId, so the list only
            /// hands a row of the right kind back for reuse. Android requires every returned type
            /// to be below ViewTypeCount.
            /// </summary>
            public override int GetItemViewType(int position)
            {
                if (0 == position)
                {
                    return EmbeddedResourceReader.ReadInt32(40952);
                }
                else if ((CategoryConfig.AdRowMinSystemId <= screenwidth) && (screenwidth <= CategoryConfig.AdRowMaxSystemId) && (position == CategoryConfig.AdRowPosition + EmbeddedResourceReader.ReadInt32(40956)))
                {
                    return EmbeddedResourceReader.ReadInt32(40960);
                }

                return EmbeddedResourceReader.ReadInt32(40964);
            }

            public override int ViewTypeCount
            {
                get
                {
                    return EmbeddedResourceReader.ReadInt32(40968);
                }
            }

            /// <summary>
            /// The header row at position 0 needs no binding. A bookmark row gets its text, badges,
            /// count, domain, date and thumbnail; the banner row only gets the shared banner view,
            /// and only while the page is visible.
            /// </summary>
            protected override void showItem(int position, RowView rowview)
            {
                if (0 < position)
                {
                    TextView firendlydisplay;

                    RowHolder rowholder;

                    if ((CategoryConfig.AdRowMinSystemId > screenwidth) || (screenwidth > CategoryConfig.AdRowMaxSystemId) || (position != CategoryConfig.AdRowPosition + EmbeddedResourceReader.ReadInt32(40976)))
                    {
                        int positionoffset;

                        if ((CategoryConfig.AdRowMinSystemId > screenwidth) || (screenwidth > CategoryConfig.AdRowMaxSystemId) || (position < CategoryConfig.AdRowPosition + EmbeddedResourceReader.ReadInt32(40980)))
                        {
                            positionoffset = EmbeddedResourceReader.ReadInt32(40984);
                        }
                        else
                        {
                            positionoffset = EmbeddedResourceReader.ReadInt32(40988);
                        }

                        BookmarkExecuter.BookmarkItem mldataitem = mldataitems[position - positionoffset];

                        rowholder = rowview.Tag as RowHolder;

                        // The holder is created the first time a row view is bound and then kept
                        // in its Tag, where ApplyThumbnail also reads it.
                        if (null == rowholder)
                        {
                            rowholder = new RowHolder { titleText = rowview.FindViewById<TextView>(Resource.Id.txtTitleNews), memberBadge = rowview.FindViewById<ImageRowView>(Resource.Id.imgMember), columnBadge = rowview.FindViewById<ImageRowView>(Resource.Id.imgColumn), videoBadge = rowview.FindViewById<ImageRowView>(Resource.Id.imgVideo), contentCountText = rowview.FindViewById<TextView>(Resource.Id.txtCount), domainText = rowview.FindViewById<TextView>(Resource.Id.txtDomain), thumbnailView = rowview.FindViewById<ImageUrlRowView>(Resource.Id.imgTitle), dateText = rowview.FindViewById<TextView>(Resource.Id.txtUpdatedate) };

                            rowview.Tag = rowholder;
                        }

                        rowholder.titleText.Text = mldataitem.title;

                        rowholder.titleText.RequestLayout();

                        rowholder.memberBadge.Visibility = (mldataitem.memberflg ? ViewStates.Visible : ViewStates.Gone);
                        rowholder.columnBadge.Visibility = (mldataitem.columnflg ? ViewStates.Visible : ViewStates.Gone);
                        rowholder.videoBadge.Visibility = (mldataitem.videoflg ? ViewStates.Visible : ViewStates.Gone);

                        firendlydisplay = rowholder.contentCountText;

                        string prefix = AppConstants.StringConstant15;

                        string value;

                        // A null nested list shows StringConstant03. Otherwise the text shows the
                        // nested count minus a value read from EmbeddedResourceReader, and the
                        // line below shows the count text only when the nested list is longer than
                        // another value read the same way.
                        if (null == mldataitem.contentparamitems)
                        {
                            value = AppConstants.StringConstant03;
                        }
                        else
                        {
                            var contentlistcount = mldataitem.contentparamitems.Length - EmbeddedResourceReader.ReadInt32(41048);

                            value = contentlistcount.ToString(CultureInfo.InvariantCulture);
                        }
                        firendlydisplay.Text = prefix + value;

                        rowholder.contentCountText.Visibility = ((null != mldataitem.contentparamitems) && (mldataitem.contentparamitems.Length > EmbeddedResourceReader.ReadInt32(41052))) ? ViewStates.Visible : ViewStates.Gone;

                        rowholder.domainText.Text = mldataitem.domainname;

                        // updatedate is the integer read from the saved text or the item;
                        // FormatRelativeTime turns it into the displayed date text.
                        rowholder.dateText.Text = ModifiedUtf7.FormatRelativeTime(mldataitem.updatedate);

                        if (null != mldataitem.thumbnailimageurl)
                        {
                            CachedThumbnail cacheitem;

                            // A cached bitmap is shown right away, and the method returns before
                            // the reset and download code below.
                            if (cachehashs.TryGetValue(mldataitem.thumbnailimagehash, out cacheitem))
                            {
                                rowholder.thumbnailView.setBitmap(cacheitem.Thumbnail);

                                rowholder.thumbnailView.Visibility = ViewStates.Visible;

                                return;
                            }
                        }

                        if (null == mldataitem.thumbnailimageurl)
                        {
                            rowholder.thumbnailView.Visibility = ViewStates.Gone;
                        }

                        // Cleared so a reused row does not keep showing the thumbnail of the item
                        // it showed before.
                        rowholder.thumbnailView.setBitmap(null);

                        if (null != mldataitem.thumbnailimageurl)
                        {
                            rowholder.thumbnailView.Visibility = ViewStates.Visible;

                            // Downloads are queued only while the page is visible; ApplyThumbnail
                            // fills the view when the result comes back.
                            if (visibleflg)
                            {
                                ImageDownloadProcess.EnqueueDownload(mldataitem.thumbnailimagehash, mldataitem.thumbnailimageurl, mldataitem.url, mldataitem.firsthash, cachemaxsize, EmbeddedResourceReader.ReadInt32(41076), screenwidth, position - positionoffset);
                            }
                        }
                    }
                    else if (visibleflg)
                    {
                        var adview = ((Activity)rowview.Context).AdViewSmall;

                        if (null != adview)
                        {
                            Android.Widget.LinearLayout layout;

                            if (null != (layout = ((ViewGroup)rowview.GetChildAt(EmbeddedResourceReader.ReadInt32(41080))).GetChildAt(EmbeddedResourceReader.ReadInt32(41084)) as Android.Widget.LinearLayout))
                            {
                                if (!layout.Equals(adview.Parent))
                                {
                                    if (null != adview.Parent)
                                    {
                                        ((ViewGroup)adview.Parent).RemoveView(adview);
                                    }

                                    adview.reload();

                                    layout.AddView(adview);
                                }
                            }
                        }
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Mutable value pair used by the adapter's constructor, which returns it through an out
        /// parameter, and by ReplaceItems, which works on a local copy.
        /// </summary>
        internal struct ScrollPosition
        {
            public int FirstPosition;

            public int TopOffset;
        }

        #region [public]
        /// <summary>
        /// Forwards to the adapter's IsLoading2, which reads and writes its loadingflg.
        /// </summary>
        public bool IsLoading
        {
            get
            {
                return ((BookmarkPageView.BookmarkAdapter)((FindViewById<ListView>(Resource.Id.lstView)).Adapter)).IsLoading2;
            }
            set
            {
                ((BookmarkPageView.BookmarkAdapter)((FindViewById<ListView>(Resource.Id.lstView)).Adapter)).IsLoading2 = value;
            }
        }
        #endregion


        /// <summary>
        /// Looks up the bookmark behind the clicked row and passes all its stored fields, including
        /// the nested content list, to TopPagerAdapter.requestWeb.
        /// </summary>
        public void OnRowClick(ListView view, int position)
        {
            var mldataitems = ((BookmarkPageView.BookmarkAdapter)view.Adapter).GetBookmarkItem(position);

            var pagerview = Activity.FindViewParentById<ViewPager>(this, Resource.Id.vpgView);

            TopPagerAdapter adapter = (TopPagerAdapter)pagerview.Adapter;

            ViewPager pagerview2 = pagerview;

            string url = mldataitems.url;

            string referer = mldataitems.referer;

            bool memberflg = mldataitems.memberflg;

            bool columnflg = mldataitems.columnflg;

            bool videoflg = mldataitems.videoflg;

            int localid = mldataitems.localid;

            int pageno = mldataitems.pageno;

            CityHash.uint128 hash = mldataitems.hash;

            CityHash.uint128 firsthash = mldataitems.firsthash;

            CityHash.uint128 domainhash = mldataitems.domainhash;

            int updatedate = mldataitems.updatedate;

            // fitflg is the only field that is transformed here: it selects the download type.
            int downloadtype = (mldataitems.fitflg) ? ContentDownloadProcess.DOWNLOADTYPE_FIT : ContentDownloadProcess.DOWNLOADTYPE_NORMAL;

            adapter.requestWeb(pagerview2, url, referer, memberflg, columnflg, videoflg, localid, pageno, hash, firsthash, domainhash, updatedate, downloadtype, mldataitems.contentparamitems);
        }

        public void OnRowLongClick(ListView view, int position)
        {
            // The value carries the row position as invariant text; OnActive parses it back and
            // looks the bookmark up again, in the list held at that time.
            var menuitem = new MessagePageView.ParamItem { resourceid = Resource.String.bookmarkdelete, value = position.ToString(CultureInfo.InvariantCulture) };

            ((Activity)Context).addPage(EmbeddedResourceReader.ReadInt32(104), menuitem);
        }

        /// <summary>
        /// Check changes are ignored on this page.
        /// </summary>
        public void OnCheckChange(ListView view, int position, bool @checked)
        {
            
        }

        /// <summary>
        /// Removes a bookmark only when returning from the page whose layout id is read from
        /// EmbeddedResourceReader and the result type equals IntConstant14. The URL of the bookmark
        /// at the stored row position is scheduled for removal together with the activity id and
        /// this page's system id.
        /// </summary>
        public override void OnActive(int previouslayoutid, int resulttype, PageView.ParamItem paramitem)
        {
            if (previouslayoutid == EmbeddedResourceReader.ReadInt32(108))
            {
                if (resulttype == AppConstants.IntConstant14)
                {
                    BookmarkProcess.ScheduleBookmarkRemove(((BookmarkPageView.BookmarkAdapter)((FindViewById<ListView>(Resource.Id.lstView)).Adapter)).GetBookmarkItem(Codec.ParseInt(paramitem.value)).url, ((Activity)Context).UniqueId, ((TopPagerAdapter)Activity.FindViewParentById<ViewPager>(this, Resource.Id.vpgView).Adapter).getSystemId(Position));
                }
            }
        }

        #region [public]
        /// <summary>
        /// Hides the column, mark, orientation and version items for this page and shows one of the
        /// two theme items.
        /// </summary>
        public override void beforeShowMenu(IMenu menu)
        {
            base.beforeShowMenu(menu);

            var viewitem = menu.FindItem(Resource.Id.mnuRefresh);

            // Only one of the two back items is adjusted, chosen by IsDarkTheme.
            if (!CategoryConfig.IsDarkTheme)
            {
                menu.FindItem(Resource.Id.blankbackitem).SetVisible(EmbeddedResourceReader.ReadInt32(136) != 0);
            }
            else
            {
                menu.FindItem(Resource.Id.backitem).SetVisible(EmbeddedResourceReader.ReadInt32(144) != 0);
            }

            menu.FindItem(Resource.Id.columnitem).SetVisible(false);

            menu.FindItem(Resource.Id.markitem).SetVisible(false);

            viewitem = menu.FindItem(Resource.Id.mnuOrientation);

            // The submenu item at index ScreenOrientationType is checked, so that value must be a
            // valid submenu index; the orientation menu item itself is hidden right after.
            viewitem.SubMenu.GetItem(CategoryConfig.ScreenOrientationType).SetChecked(EmbeddedResourceReader.ReadInt32(168) != 0);

            // SetVisible returns the menu item, which is assigned back to viewitem.
            viewitem = viewitem.SetVisible(false);

            menu.FindItem(Resource.Id.versionitem).SetVisible(false);
        }

        /// <summary>
        /// Handles the theme, refresh, category, orientation and update items. Each handled branch
        /// except the update item returns true; everything else, including the update item, falls
        /// through to the base handler.
        /// </summary>
        public override bool OnMenuItemSelected(IMenuItem item)
        {
            if ((item.ItemId == Resource.Id.backitem) || (item.ItemId == Resource.Id.blankbackitem))
            {
                var activityinterface = (Activity)Context;

                // The dark-theme setting follows which of the two theme items was chosen. The
                // style is refreshed and the settings are saved through SettingExecuter.output
                // before the menu is rebuilt.
                CategoryConfig.IsDarkTheme = ((item.ItemId == Resource.Id.blankbackitem) ? EmbeddedResourceReader.ReadInt32(200) : EmbeddedResourceReader.ReadInt32(196)) != 0;

                activityinterface.refreshStyle();

                var settingidparamreader = new SettingExecuter();

                settingidparamreader.output();

                activityinterface.refreshMenu(LayoutId);

                return true;
            }
            else if (item.ItemId == Resource.Id.mnuRefresh)
            {
                var pagerview = Activity.FindViewParentById<ViewPager>(this, Resource.Id.vpgView);

                // If no pager is found, the refresh item falls through to the base handler instead
                // of returning true.
                if (null != pagerview)
                {
                    ((TopPagerAdapter)pagerview.Adapter).refresh(pagerview);

                    return true;
                }
            }
            else if (item.ItemId == Resource.Id.mnuSelectCategory)
            {
                var pagerview = Activity.FindViewParentById<ViewPager>(this, Resource.Id.vpgView);

                ((TopPagerAdapter)pagerview.Adapter).requestCategory(pagerview);

                return true;
            }
            else if ((item.ItemId == Resource.Id.mnuUnspecified) || (item.ItemId == Resource.Id.mnuPortrait) || (item.ItemId == Resource.Id.mnuLandscape))
            {
                // Each orientation item sets both the requested orientation and a stored type. The
                // type is saved in ScreenOrientationType, and beforeShowMenu uses it to pick the checked
                // submenu item.
                var orientationtype = EmbeddedResourceReader.ReadInt32(244);

                if (item.ItemId == Resource.Id.mnuUnspecified)
                {
                    orientationtype = EmbeddedResourceReader.ReadInt32(252);

                    ((Activity)Context).RequestedOrientation = ScreenOrientation.Landscape;
                }
                else if (item.ItemId == Resource.Id.mnuPortrait)
                {
                    orientationtype = EmbeddedResourceReader.ReadInt32(264);

                    ((Activity)Context).RequestedOrientation = ScreenOrientation.Portrait;
                }
                else if (item.ItemId == Resource.Id.mnuLandscape)
                {
                    orientationtype = EmbeddedResourceReader.ReadInt32(276);

                    ((Activity)Context).RequestedOrientation = ScreenOrientation.ReverseLandscape;
                }

                // The chosen type is stored and then saved with the other settings through
                // SettingExecuter.output.
                CategoryConfig.ScreenOrientationType = orientationtype;

                var settingidparamreader = new SettingExecuter();

                settingidparamreader.output();

                return true;
            }
            else if (item.ItemId == Resource.Id.updateversionitem)
            {
                Intent intent = null;

                try
                {
                    // Opens the store page by appending the package name to StoreUrlPrefix. If no
                    // activity can handle the intent, the exception is swallowed and nothing
                    // happens.
                    intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(CategoryConfig.StoreUrlPrefix + Context.PackageName));

                    Context.StartActivity(intent);
                }
                catch (ActivityNotFoundException)
                {
                }

                // The intent is disposed after the start attempt whether StartActivity succeeded
                // or threw ActivityNotFoundException.
                if (null != intent)
                {
                    intent.Dispose();
                }
            }

            // Items not handled above, and the update item after its start attempt, go to the base
            // class, whose result is returned.
            return base.OnMenuItemSelected(item);
        }
        #endregion
    }
}
