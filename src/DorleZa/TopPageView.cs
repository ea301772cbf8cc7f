/*
 * Runs the top screen: a ViewPager with an ad page at position 0, then one list or bookmark page
 * per category item, and a tab strip above it. The nested adapter has three modes. In list mode
 * only the tabs show. In web or category mode one extra page follows the tab that opened it, and
 * the tab strip is hidden. saveCache writes the mode, position, anchor tab and category list into
 * the param text, and the adapter's constructor reads them back when initialize builds it. Pages
 * are loaded through TitleContentProcess, BookmarkProcess or CategoryProcess when shown, selected,
 * resumed or refreshed, and lastUpdate throttles full headline refreshes.
 */
using System;

using Android.Content;
using Android.Util;
using Android.Views;

using ContentReader;
using static ContentReader.DataFile;

using App.Parsing;

using Message = ContentReader.DataFile.Message;

namespace DorleZa
{
    /// <summary>
    /// Page view that holds the pager (vpgView) and its tab strip (pstView) and hands most work to
    /// TopPagerAdapter; every lookup below finds these views again by id rather than caching them.
    /// </summary>
    public sealed class TopPageView : PageView
    {
        public TopPageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {

        }
        public TopPageView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {

        }
        /// <summary>
        /// The base initialization runs first, so the child views looked up below already exist.
        /// valuetext is the saved state; it may be null, in which case the adapter starts from
        /// CategoryReader's default category list.
        /// </summary>
        public override void initialize(AppParamReader paramreader, string valuetext)
        {
            base.initialize(paramreader, valuetext);

            ViewPager view = FindViewById<ViewPager>(Resource.Id.vpgView);
            PagerSlidingTabStrip tab = FindViewById<PagerSlidingTabStrip>(Resource.Id.pstView);

            int position;
            // The adapter reports through position which pager page to open on, taken from the
            // saved state or 0 when there is none.
            TopPagerAdapter adapter = new TopPagerAdapter(view, paramreader, valuetext, out position);

            tab.initialize(view, adapter);
            // The jump to the start page animates only in web mode; other modes switch without a
            // scroll animation.
            view.SetCurrentItem(position, adapter.ViewType == TopPagerAdapter.VIEWTYPE_WEB);
        }
        /// <summary>
        /// Only pages the pager currently has as children are searched, so a page that exists in
        /// the adapter but is not attached yet gives null.
        /// </summary>
        public override PageView getPageView(long uniqueid)
        {
            ViewPager view = FindViewById<ViewPager>(Resource.Id.vpgView);

            for (int i = 0, count = view.ChildCount; i < count; i += 1)
            {
                PagerPageView pageview = view.GetChildAt(i) as PagerPageView;
                if (pageview != null && pageview.UniqueId == uniqueid) return pageview;
            }
            return null;
        }
        /// <summary>
        /// Matches by the adapter's system id: the ad page answers Message.TOP_SYSTEM_ID, a tab
        /// answers its sitecontentid, and the extra web or category page answers -99999.
        /// </summary>
        public override PageView getPageView(int systemid)
        {
            ViewPager view = FindViewById<ViewPager>(Resource.Id.vpgView);
            TopPagerAdapter adapter = view.Adapter as TopPagerAdapter;

            for (int i = 0, count = view.ChildCount; i < count; i += 1)
            {
                PagerPageView pageview;

                if ((pageview = view.GetChildAt(i) as PagerPageView) != null)
                {
                    if (adapter.getSystemId(pageview.Position) == systemid) return pageview;
                }
            }
            return null;
        }
        /// <summary>
        /// Finds the attached child whose Position equals the pager's CurrentItem; null if that
        /// page is not attached.
        /// </summary>
        public override PageView getCurrentPageView()
        {
            ViewPager view = FindViewById<ViewPager>(Resource.Id.vpgView);
            int position = view.CurrentItem;

            for (int i = 0, count = view.ChildCount; i < count; i += 1)
            {
                PagerPageView pageview;

                if ((pageview = view.GetChildAt(i) as PagerPageView) != null)
                {
                    if (pageview.Position == position) return pageview;
                }
            }
            return null;
        }
        /// <summary>
        /// True means the back press was consumed by leaving web or category mode; false (list
        /// mode) lets the caller handle it.
        /// </summary>
        public override bool canBack()
        {
            ViewPager view = FindViewById<ViewPager>(Resource.Id.vpgView);
            return (view.Adapter as TopPagerAdapter).canBack(view);
        }
        /// <summary>
        /// The tab strip needs its own resume and pause calls, made after the base page handling.
        /// </summary>
        public override void resume()
        {
            base.resume();

            PagerSlidingTabStrip strip = FindViewById<PagerSlidingTabStrip>(Resource.Id.pstView);
            strip.OnResume();
        }
        public override void pause(AppParamReader paramreader)
        {
            base.pause(paramreader);

            PagerSlidingTabStrip strip = FindViewById<PagerSlidingTabStrip>(Resource.Id.pstView);
            strip.OnPause();
        }
        /// <summary>
        /// Pager adapter whose position layout depends on currentViewType and categoryPosition. Tab
        /// position p maps to categoryItems[p - 1], because position 0 (POSITION_AD) is the ad
        /// page; for example, position 3 shows categoryItems[2].
        /// </summary>
        public sealed class TopPagerAdapter : PagerAdapter
        {
            /// <summary>
            /// The three pager modes: tabs only, tabs plus a web page, or tabs plus the category
            /// editor page.
            /// </summary>
            public static readonly int VIEWTYPE_LIST = 0;
            public static readonly int VIEWTYPE_WEB = 1;
            public static readonly int VIEWTYPE_CATEGORY = 2;

            /// <summary>
            /// Pager position of the ad page; every other tab position is shifted one past its
            /// categoryItems index.
            /// </summary>
            public static readonly int POSITION_AD = 0;
            public static readonly int REFRESHLISTTYPE_LIST = 0;
            public static readonly int REFRESHLISTTYPE_BOOKMARK = 1;
            /// <summary>
            /// No position: the mode's anchor tab and the last page before any is recorded.
            /// </summary>
            public static readonly int INVALID_POSITION = -1;
            /// <summary>
            /// Display result code of the category list that CategoryProcess reads for the editor
            /// page. A hidden code like the other display result codes; no value is known.
            /// </summary>
            public static readonly int DISPLAYRESULTTYPE_PAGER_WRITE;

            /// <summary>
            /// Current mode, one of the VIEWTYPE_ values; set by the constructor from saved state
            /// and changed only by setViewType.
            /// </summary>
            private int currentViewType;
            /// <summary>
            /// One entry per category tab, in tab order; sitecontentid below
            /// Message.BOOKMARK_SITECONTENTID marks a bookmark page, otherwise a headline list
            /// page.
            /// </summary>
            private CategoryReader.CategoryItem[] categoryItems;

            /// <summary>
            /// Pager position seen before the latest selection; comparing it with the new position
            /// picks the BackwardFlag or ForwardFlag for queued loads.
            /// </summary>
            private int lastPosition = INVALID_POSITION;
            /// <summary>
            /// Tab position from which the web or category page was opened; that page sits at
            /// categoryPosition + 1. It is INVALID_POSITION in list mode.
            /// </summary>
            private int categoryPosition = INVALID_POSITION;
            /// <summary>
            /// Unix time in seconds of the last headline load, compared with
            /// CategoryConfig.HeadlineRefreshInterval in resume.
            /// </summary>
            private int lastUpdate = INVALID_POSITION;
            /// <summary>
            /// Parses saved state of the form key, CharConstant51, value, CharConstant50, as
            /// saveCache writes it. Each key text is binary-searched in PARAMITEMTYPES_TEXT to get
            /// its item type.
            /// </summary>
            public TopPagerAdapter(ViewPager view,
                AppParamReader paramreader, string valuetext,
                out int position)
            {
                position = 0;
                // Without saved text the adapter starts in list mode at position 0, with the
                // default category list.
                if (paramreader != null && valuetext != null)
                {
                    int offsettext = 0;
                    int length = valuetext.Length;
                    int i = 0;
                    int sequenceno = 0;
                    string category = StringHolder.Value;

                    ApplicationExecuter global = paramreader as ApplicationExecuter;

                    do
                    {
                        // indextext ends the key; the key text between offsettext and indextext
                        // selects the item type through the sorted PARAMITEMTYPES_TEXT table.
                        int indextext = paramreader.indexofParam(valuetext, AppConstants.CharConstant51, offsettext);
                        int typevalue = global.PARAMITEMTYPES_INDEX[Codec.BinarySearchRange(global.PARAMITEMTYPES_TEXT, valuetext, offsettext, indextext - offsettext)];

                        offsettext = indextext + 1;

                        // A BREAK key has no value after it. It closes one category entry from the
                        // sitecontentid and category read since the previous BREAK, then resets
                        // both. The COUNT item must come earlier, because it allocates
                        // categoryItems; saveCache writes COUNT before any entry.
                        if (typevalue == ApplicationExecuter.PARAMITEMTYPE_BREAK)
                        {
                            CategoryReader.CategoryItem item = new CategoryReader.CategoryItem();

                            item.sitecontentid = sequenceno;
                            item.category = category;

                            categoryItems[i] = item;

                            i = i + 1;
                            sequenceno = 0;
                            category = StringHolder.Value;
                        }
                        else
                        {
                            // Every other key carries a value, which runs up to the next
                            // CharConstant50.
                            indextext = paramreader.indexofParam(valuetext, AppConstants.CharConstant50, offsettext);

                            if (typevalue == ApplicationExecuter.PARAMITEMTYPE_VIEWTYPE)
                            {
                                currentViewType = Codec.ParseIntRange(valuetext, offsettext, indextext);
                            }
                            else if (typevalue == ApplicationExecuter.PARAMITEMTYPE_POSITION)
                            {
                                position = Codec.ParseIntRange(valuetext, offsettext, indextext);
                            }
                            else if (typevalue == ApplicationExecuter.PARAMITEMTYPE_CATEGORYPOSITION)
                            {
                                categoryPosition = Codec.ParseIntRange(valuetext, offsettext, indextext);
                            }
                            else if (typevalue == ApplicationExecuter.PARAMITEMTYPE_COUNT)
                            {
                                categoryItems = new CategoryReader.CategoryItem[Codec.ParseIntRange(valuetext, offsettext, indextext)];
                            }
                            else if (typevalue == ApplicationExecuter.PARAMITEMTYPE_SITECONTENTID)
                            {
                                sequenceno = Codec.ParseIntRange(valuetext, offsettext, indextext);
                            }
                            else if (typevalue == ApplicationExecuter.PARAMITEMTYPE_CATEGORY)
                            {
                                category = paramreader.substringParam(valuetext, offsettext, indextext);
                            }
                            else if (typevalue == ApplicationExecuter.PARAMITEMTYPE_PARAM)
                            {
                                initialize(paramreader, paramreader.substringParam(valuetext, offsettext, indextext));
                            }

                            offsettext = indextext + 1;
                        }
                    } while (offsettext < length);
                }
                else
                {
                    categoryItems = new CategoryReader().getCategoryItems();
                }

                // Works out initposition, the categoryItems index of the tab to load first. In
                // list mode the current tab gives it, and a start on the ad page moves position to
                // -1. Otherwise categoryPosition gives it; for example, categoryPosition 4 gives
                // index 3.
                int initposition = position;
                if (currentViewType == VIEWTYPE_LIST && position == POSITION_AD) position = position - 1;

                lastPosition = position;
                if (currentViewType == VIEWTYPE_LIST)
                {
                    initposition = position < POSITION_AD ? position : position - 1;
                }
                else
                {
                    initposition = categoryPosition < POSITION_AD ? categoryPosition : categoryPosition - 1;
                }
                // In web mode, swiping between pages follows the config setting; list and category
                // modes leave the pager's touch setting as it is.
                if (currentViewType == VIEWTYPE_WEB) view.TouchEnabled = CategoryConfig.IsPagerSwipeEnabled;

                // A restore counts as a fresh update, so resume does not start another full update
                // until CategoryConfig.HeadlineRefreshInterval seconds have passed.
                if (paramreader != null && valuetext != null) lastUpdate = Codec.UnixTimeNow();

                long categoryid = (view.Context as Activity).UniqueId;
                CategoryReader.CategoryItem[] items = categoryItems;
                // The first index is used only for restored state that lands on a real tab;
                // anything else, including the ad page (-1), starts the update at index 0.
                int p = (paramreader != null && valuetext != null && initposition >= 0 && (initposition < categoryItems.Length)) ? initposition : 0;

                TitleContentProcess.UpdateSites(categoryid, items, p, TitleContentProcess.ReplaceFlag);
            }
            /// <summary>
            /// List mode shows the ad page plus one page per category. Other modes show positions 0
            /// through categoryPosition plus the extra page; for example, categoryPosition 4 gives
            /// 6 pages, with the web or category page at position 5.
            /// </summary>
            protected override int getCount()
            {
                if (currentViewType == VIEWTYPE_LIST)
                {
                    return categoryItems.Length + 1;
                }
                return categoryPosition + 2;
            }
            /// <summary>
            /// Positions up to categoryPosition are the ad or tab pages in every mode. Past that
            /// the page is a WebPageView or a CategoryPageView, depending on the mode.
            /// </summary>
            protected override int getLayoutId(int position)
            {
                if (currentViewType == VIEWTYPE_LIST || categoryPosition + 1 > position)
                {
                    if (position == POSITION_AD) return Resource.Layout.AdPageView;
                    // An id at or above BOOKMARK_SITECONTENTID gets a headline list layout, and a
                    // lower id gets a bookmark layout; the load paths below use the same split.
                    return categoryItems[position < POSITION_AD ? position : position - 1].sitecontentid >= Message.BOOKMARK_SITECONTENTID ? Resource.Layout.ListPageView : Resource.Layout.BookmarkPageView;
                }
                else if (currentViewType == VIEWTYPE_WEB)
                {
                    return Resource.Layout.WebPageView;
                }
                return Resource.Layout.CategoryPageView;
            }
            public override int getSystemId(int position)
            {
                if (currentViewType == VIEWTYPE_LIST || position <= categoryPosition)
                {
                    if (position == POSITION_AD) return Message.TOP_SYSTEM_ID;
                    return categoryItems[position < POSITION_AD ? position : position - 1].sitecontentid;
                }
                return -99999;
            }
            protected override string getPageTitle(int position)
            {
                // Titles are given only in list mode, since the tab strip is hidden in the other
                // modes.
                if (currentViewType != VIEWTYPE_LIST) return null;
                if (position == POSITION_AD) return ContentReader.App.Context.GetString(Resource.String.top_ad);
                return categoryItems[position < POSITION_AD ? position : position - 1].category;
            }
            /// <summary>
            /// All page layouts except the ad page may be reused by the base adapter.
            /// </summary>
            protected override bool isRecycle(int layoutid)
            {
                return layoutid == Resource.Layout.ListPageView || layoutid == Resource.Layout.BookmarkPageView || layoutid == Resource.Layout.WebPageView || layoutid == Resource.Layout.CategoryPageView;
            }
            public int ViewType { get { return currentViewType; } }
            public CategoryReader.CategoryItem[] CategoryItems { get { return categoryItems; } }
            /// <summary>
            /// After the base teardown, categoryItems is replaced with
            /// CategoryItemArrayHolder.Value.
            /// </summary>
            public override void Destroy()
            {
                base.Destroy();
                categoryItems = CategoryItemArrayHolder.Value;
            }
            /// <summary>
            /// In web mode the tab strip's canBack decides whether to return to the list, but the
            /// back press counts as handled either way. Category mode always returns to the list,
            /// with a scroll back to the anchor tab, and saves state.
            /// </summary>
            public bool canBack(ViewPager view)
            {
                if (currentViewType == VIEWTYPE_WEB)
                {
                    PagerSlidingTabStrip tab = Activity.FindViewParentChildById<PagerSlidingTabStrip>(view, Resource.Id.pstView);

                    if (tab.canBack())
                    {
                        view.TouchEnabled = true;
                        setViewType(view, VIEWTYPE_LIST, true);
                        Activity.saveCacheAsync();
                    }
                    return true;
                }
                else if (currentViewType == VIEWTYPE_CATEGORY)
                {
                    setViewType(view, VIEWTYPE_LIST, true);
                    Activity.saveCacheAsync();
                    return true;
                }
                return false;
            }
            /// <summary>
            /// Called as each page view is set up. Only the page under CurrentItem (loadingflg) may
            /// show or hide the spinner, set tab strip visibility and refresh the menu, so pages
            /// set up off-screen by the pager leave the shared UI alone.
            /// </summary>
            public override void initializeView(PagerPageView view, int position, AppParamReader paramreader, string valuetext)
            {
                base.initializeView(view, position, paramreader, valuetext);

                ViewPager pager = Activity.FindViewParentById<ViewPager>(view, Resource.Id.vpgView);
                bool loadingflg = pager.CurrentItem == position;
                Activity activity = view.Context as Activity;

                if (currentViewType == VIEWTYPE_LIST || position <= categoryPosition)
                {
                    bool initflg = false;
                    int index = position < POSITION_AD ? position : position - 1;
                    int siteid = 0;

                    // The ad page has no site, so siteid stays 0 and initflg false; it only hides
                    // the spinner.
                    if (position != POSITION_AD)
                    {
                        siteid = categoryItems[index].sitecontentid;
                        if (siteid < Message.BOOKMARK_SITECONTENTID) initflg = (view as BookmarkPageView).IsLoading;
                        else initflg = (view as ListPageView).IsLoading;
                    }

                    if (initflg)
                    {
                        // The spinner size is 64 dp, turned into pixels by multiplying by the
                        // app's DipUnit.
                        if (loadingflg) Activity.FindViewParentChildById<LoadingView>(view, Resource.Id.viwLoading).show((int)(64 * ContentReader.App.Instance.DipUnit));

                        if (siteid < Message.BOOKMARK_SITECONTENTID)
                        {
                            BookmarkProcess.ScheduleBookmarkOpen(activity.UniqueId, siteid);
                        }
                        else
                        {
                            lastUpdate = Codec.UnixTimeNow();
                            // The queued load carries the site ids of every attached list page
                            // from getSiteIds, not just this one. BackwardFlag is chosen when the
                            // pager moved forward or stayed (lastPosition <= CurrentItem), and
                            // ForwardFlag otherwise.
                            TitleContentProcess.QueueSites(activity.UniqueId, siteid, getSiteIds(pager), index, lastPosition <= pager.CurrentItem ? TitleContentProcess.BackwardFlag : TitleContentProcess.ForwardFlag);
                        }
                    }
                    else
                    {
                        if (loadingflg) Activity.FindViewParentChildById<LoadingView>(view, Resource.Id.viwLoading).hide();
                    }
                }
                else if (currentViewType == VIEWTYPE_CATEGORY)
                {
                    // A category editor page not yet loaded is filled through CategoryProcess,
                    // keyed by the activity and the page's own UniqueId.
                    if ((view as CategoryPageView).IsLoading)
                    {
                        if (loadingflg) Activity.FindViewParentChildById<LoadingView>(view, Resource.Id.viwLoading).show((int)(64 * ContentReader.App.Instance.DipUnit));

                        CategoryProcess.QueueCategoryLoad(activity.UniqueId, view.UniqueId);
                    }
                    else
                    {
                        if (loadingflg) Activity.FindViewParentChildById<LoadingView>(view, Resource.Id.viwLoading).hide();
                    }
                }
                if (loadingflg)
                {
                    ContentReader.PagerSlidingTabStrip tab = Activity.FindViewParentChildById<ContentReader.PagerSlidingTabStrip>(view, Resource.Id.pstView);

                    // The tab strip is shown only in list mode, and the menu follows the layout of
                    // the visible page.
                    if (currentViewType == VIEWTYPE_LIST) tab.Visibility = ViewStates.Visible;
                    else tab.Visibility = ViewStates.Gone;

                    activity.refreshMenu(view.LayoutId);
                }

                lastPosition = pager.CurrentItem;
            }
            /// <summary>
            /// Writes the adapter's state in the layout the constructor parses. The base state is
            /// appended first, read back as one string from the old length, and cut off. It is then
            /// written again at the end as a PARAM item, so on restore it comes back last and goes
            /// to initialize.
            /// </summary>
            public override void saveCache(AppParamReader paramreader, ViewGroup container, bool pauseflg)
            {
                int length = paramreader.Length;
                string category = StringHolder.Value;
                ApplicationExecuter global = paramreader as ApplicationExecuter;

                base.saveCache(paramreader, container, pauseflg);

                category = paramreader.getParam(length);
                paramreader.Length = length;

                paramreader.append(global.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_VIEWTYPE]);
                paramreader.append(AppConstants.CharConstant51);
                paramreader.append(currentViewType);
                paramreader.append(AppConstants.CharConstant50);
                paramreader.append(global.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_POSITION]);
                paramreader.append(AppConstants.CharConstant51);
                paramreader.append((container as ViewPager).CurrentItem);
                paramreader.append(AppConstants.CharConstant50);
                // CATEGORYPOSITION is written only outside list mode; in list mode it is
                // INVALID_POSITION and the constructor keeps that default.
                if (currentViewType != VIEWTYPE_LIST)
                {
                    paramreader.append(global.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_CATEGORYPOSITION]);
                    paramreader.append(AppConstants.CharConstant51);
                    paramreader.append(categoryPosition);
                    paramreader.append(AppConstants.CharConstant50);
                }

                // COUNT comes before the entries so the constructor can allocate categoryItems
                // before the first BREAK. Category names are passed through convertParam so their
                // text can be stored inside the param.
                paramreader.append(global.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_COUNT]);
                paramreader.append(AppConstants.CharConstant51);
                paramreader.append(categoryItems.Length);
                paramreader.append(AppConstants.CharConstant50);

                for (int i = 0, count = categoryItems.Length; i < count; i += 1)
                {
                    CategoryReader.CategoryItem item = categoryItems[i];

                    paramreader.append(global.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_SITECONTENTID]);
                    paramreader.append(AppConstants.CharConstant51);
                    paramreader.append(item.sitecontentid);
                    paramreader.append(AppConstants.CharConstant50);

                    paramreader.append(global.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_CATEGORY]);
                    paramreader.append(AppConstants.CharConstant51);
                    paramreader.append(paramreader.convertParam(item.category));
                    paramreader.append(AppConstants.CharConstant50);

                    // BREAK ends each entry and takes a CharConstant51 but no value or
                    // CharConstant50, matching the constructor's BREAK branch.
                    paramreader.append(global.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_BREAK]);
                    paramreader.append(AppConstants.CharConstant51);
                }
                if (category != null)
                {
                    paramreader.append(global.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_PARAM]);
                    paramreader.append(AppConstants.CharConstant51);
                    paramreader.append(paramreader.convertParam(category));
                }
                // The final CharConstant50 closes the PARAM value. When there is no base text, it
                // follows the last BREAK on its own.
                paramreader.append(AppConstants.CharConstant50);
            }
            /// <summary>
            /// On resume, the visible page gets a load if it still needs one. After that comes the
            /// throttled full headline refresh. Nothing happens while the pager has no children.
            /// </summary>
            public override void resume(ViewGroup container)
            {
                base.resume(container);

                ViewPager pager = container as ViewPager;
                if (pager.ChildCount == 0) return;

                int position = pager.CurrentItem;
                int now = Codec.UnixTimeNow();
                PagerPageView view = getPagerPageView(pager, position);

                if (currentViewType == VIEWTYPE_LIST || position <= categoryPosition)
                {
                    bool initflg = false;
                    int index = position < POSITION_AD ? position : position - 1;
                    int siteid = 0;

                    if (position != POSITION_AD)
                    {
                        siteid = categoryItems[index].sitecontentid;
                        if (siteid < Message.BOOKMARK_SITECONTENTID) initflg = (view as BookmarkPageView).IsLoading;
                        else initflg = (view as ListPageView).IsLoading;
                    }

                    if (initflg)
                    {
                        Activity.FindViewParentChildById<LoadingView>(view, Resource.Id.viwLoading).show((int)(64 * ContentReader.App.Instance.DipUnit));

                        if (siteid < Message.BOOKMARK_SITECONTENTID)
                        {
                            BookmarkProcess.ScheduleBookmarkOpen((container.Context as Activity).UniqueId, siteid);
                        }
                        else
                        {
                            lastUpdate = now;

                            int[] siteids = new int[] { siteid };

                            // Unlike initializeView, resume queues only the visible site, with
                            // ContiguousFlag instead of a direction flag.
                            TitleContentProcess.QueueSites((container.Context as Activity).UniqueId, siteid, siteids, index, TitleContentProcess.ContiguousFlag);
                        }
                    }
                    else
                    {
                        Activity.FindViewParentChildById<LoadingView>(view, Resource.Id.viwLoading).hide();
                    }
                }
                else if (currentViewType == VIEWTYPE_CATEGORY)
                {
                    if ((view as CategoryPageView).IsLoading)
                    {
                        Activity.FindViewParentChildById<LoadingView>(view, Resource.Id.viwLoading).show((int)(64 * ContentReader.App.Instance.DipUnit));

                        CategoryProcess.QueueCategoryLoad((container.Context as Activity).UniqueId, view.UniqueId);
                    }
                    else
                    {
                        Activity.FindViewParentChildById<LoadingView>(view, Resource.Id.viwLoading).hide();
                    }
                }

                // Headlines are fully refreshed at most once every CategoryConfig.HeadlineRefreshInterval seconds,
                // counted from the last load. With a value of 600, a resume 500 seconds after a
                // load skips this step.
                if (now - CategoryConfig.HeadlineRefreshInterval >= lastUpdate)
                {
                    int offtop = 0;

                    // offtop is the categoryItems index of the visible tab in list mode, or of the
                    // anchor tab otherwise. The ad page gives -1 and fails the range check, so a
                    // resume on it never triggers the full refresh.
                    if (currentViewType == VIEWTYPE_LIST) offtop = position < POSITION_AD ? position : position - 1;
                    else offtop = categoryPosition < POSITION_AD ? categoryPosition : categoryPosition - 1;
                    if (offtop >= 0 && offtop < categoryItems.Length)
                    {
                        lastUpdate = now;
                        TitleContentProcess.UpdateSites((container.Context as Activity).UniqueId, categoryItems, offtop, TitleContentProcess.ClearFlag);
                    }
                }
            }
            /// <summary>
            /// Reloads the visible tab on demand. A page already loading is left alone, so repeated
            /// calls do not queue duplicate loads. The ad page and the extra web or category page
            /// are ignored.
            /// </summary>
            public void refresh(ViewPager view)
            {
                int position = view.CurrentItem;

                if (currentViewType == VIEWTYPE_LIST || position <= categoryPosition)
                {
                    bool initflg = false;
                    int index = position < POSITION_AD ? position : position - 1;
                    int siteid = 0;

                    if (position != POSITION_AD)
                    {
                        siteid = categoryItems[index].sitecontentid;
                        if (siteid < Message.BOOKMARK_SITECONTENTID)
                        {
                            BookmarkPageView pageview = getPagerPageView<BookmarkPageView>(view, position);
                            if (!pageview.IsLoading)
                            {
                                initflg = true;
                                pageview.IsLoading = true;
                            }
                        }
                        else
                        {
                            ListPageView pageview = getPagerPageView<ListPageView>(view, position);
                            if (!pageview.IsLoading)
                            {
                                initflg = true;
                                pageview.IsLoading = true;
                            }
                        }
                    }
                    if (initflg)
                    {
                        Activity activity = view.Context as Activity;
                        // A started refresh also updates every category from index 0 with
                        // ContiguousFlag, queues the visible site, and scrolls its list back to
                        // the top.
                        TitleContentProcess.UpdateSites(activity.UniqueId, categoryItems, 0, TitleContentProcess.ContiguousFlag);

                        Activity.FindViewParentChildById<LoadingView>(view, Resource.Id.viwLoading).show((int)(64 * ContentReader.App.Instance.DipUnit));

                        if (siteid < Message.BOOKMARK_SITECONTENTID)
                        {
                            BookmarkProcess.ScheduleBookmarkOpen(activity.UniqueId, siteid);
                        }
                        else
                        {
                            lastUpdate = Codec.UnixTimeNow();
                            TitleContentProcess.QueueSites(activity.UniqueId, siteid, new int[] { siteid }, index, TitleContentProcess.ContiguousFlag);
                        }

                        (getPagerPageView(view, position).FindViewById<ContentReader.ListView>(Resource.Id.lstView)).SetSelectionFromTop(0, 0);
                    }
                }
            }
            /// <summary>
            /// Opens a web page from a list tab: it works only in list mode and not from the ad
            /// page. The swipe setting follows the config, the page is filled with
            /// contentparamitems, and state is saved.
            /// </summary>
            public void requestWeb(ViewPager view, TitleContentParamReader.ContentParamItem[] contentparamitems)
            {
                if (currentViewType == VIEWTYPE_LIST)
                {
                    if (view.CurrentItem != POSITION_AD)
                    {
                        view.TouchEnabled = CategoryConfig.IsPagerSwipeEnabled;
                        setViewType(view, VIEWTYPE_WEB, true);
                        // setViewType records the current tab as categoryPosition and moves the
                        // pager onto the web page after it.
                        getPagerPageView<WebPageView>(view, view.CurrentItem).initialize(contentparamitems);
                        Activity.saveCacheAsync();
                    }
                }
            }
            /// <summary>
            /// Same as the overload above, but the web page is initialized from a full set of page
            /// details (URL, referer, flags, ids, hashes, date and download type) instead of only
            /// contentparamitems.
            /// </summary>
            public void requestWeb(ViewPager view,
                string url, string referer,
                bool memberflg, bool columnflg, bool videoflg,
                int localid, int pageno,
                ContentReader.CityHash.uint128 hash, ContentReader.CityHash.uint128 firsthash, ContentReader.CityHash.uint128 domainhash,
                int updatedate, int downloadtype,
                TitleContentParamReader.ContentParamItem[] contentparamitems)
            {
                if (currentViewType == VIEWTYPE_LIST)
                {
                    if (view.CurrentItem != POSITION_AD)
                    {
                        view.TouchEnabled = CategoryConfig.IsPagerSwipeEnabled;
                        setViewType(view, VIEWTYPE_WEB, true);
                        getPagerPageView<WebPageView>(view, view.CurrentItem).initialize(url, referer, memberflg, columnflg, videoflg, localid, pageno, hash, firsthash, domainhash, updatedate, downloadtype, contentparamitems);
                        Activity.saveCacheAsync();
                    }
                }
            }
            /// <summary>
            /// Opens the category editor page after the current tab; ignored unless in list mode.
            /// </summary>
            public void requestCategory(ViewPager view)
            {
                if (currentViewType == VIEWTYPE_LIST)
                {
                    setViewType(view, VIEWTYPE_CATEGORY, true);
                    Activity.saveCacheAsync();
                }
            }
            /// <summary>
            /// Switches modes and keeps the pager, tab strip, spinner and menu consistent.
            /// scrollflg moves the pager to the matching page; OnSelectPage passes false because
            /// the user has already swiped there.
            /// </summary>
            private void setViewType(ViewPager pager, int newviewtype, bool scrollflg)
            {
                if (newviewtype == VIEWTYPE_LIST)
                {
                    bool categoryflg = false;
                    int viewtype = this.currentViewType;
                    PagerSlidingTabStrip tab = Activity.FindViewParentChildById<ContentReader.PagerSlidingTabStrip>(pager, Resource.Id.pstView);
                    Activity activity = pager.Context as Activity;


                    // 対象がVIEWTYPE_CATEGORYまたはeventflgの場合は、カテゴリー項目が編集されているかを確認する
                    if (viewtype == VIEWTYPE_CATEGORY || CategoryConfig.CategorySettingItems != null)
                    {
                        CategoryReader.CategorySettingItem[] categorysettingitems = null;

                        // Edited settings come from the editor page at categoryPosition + 1 when
                        // leaving category mode, and from CategoryConfig otherwise. A null result
                        // from CategoryReader.output means no change, and the current list stays.
                        categorysettingitems = viewtype == VIEWTYPE_CATEGORY ? getPagerPageView<CategoryPageView>(pager, categoryPosition + 1).CategorySettingItems : CategoryConfig.CategorySettingItems;

                        if (categorysettingitems != null)
                        {
                            CategoryReader.CategoryItem[] categoryitems = new CategoryReader().output(this.categoryItems, categorysettingitems);

                            if (categoryitems != null)
                            {
                                categoryflg = true;
                                this.categoryItems = categoryitems;
                            }
                        }
                        // The pending settings in CategoryConfig are cleared whenever this branch
                        // runs, so they are applied at most once.
                        CategoryConfig.CategorySettingItems = CategorySettingArrayHolder.Value;
                    }

                    // The mode changes before refresh and NotifyDataSetChanged run, so the page
                    // count and layouts they read belong to list mode.
                    currentViewType = newviewtype;
                    if (categoryflg) refresh(ApplicationExecuter.INIT_POSITION_CATEGORY + 1); // カテゴリー項目あり
                    else refresh(categoryPosition + 1);

                    tab.Visibility = ViewStates.Visible;
                    tab.NotifyDataSetChanged();

                    // After a category edit the pager always jumps to INIT_POSITION_CATEGORY, even
                    // without scrollflg, because the old anchor tab may no longer match. Otherwise
                    // a scroll returns to the anchor tab.
                    if (scrollflg || categoryflg)
                    {
                        if (categoryflg) pager.setCurrentItem(ApplicationExecuter.INIT_POSITION_CATEGORY);
                        else pager.setCurrentItem(categoryPosition);
                        lastPosition = pager.CurrentItem;
                    }

                    // In list mode categoryPosition goes back to INVALID_POSITION (-1), so
                    // position <= categoryPosition checks elsewhere are false for every page.
                    categoryPosition = INVALID_POSITION;

                    bool initflg = false;
                    int index = pager.CurrentItem < POSITION_AD ? pager.CurrentItem : pager.CurrentItem - 1;
                    int siteid = 0;

                    if (pager.CurrentItem != POSITION_AD)
                    {
                        siteid = categoryItems[index].sitecontentid;
                        if (siteid < Message.BOOKMARK_SITECONTENTID) initflg = getPagerPageView<BookmarkPageView>(pager, pager.CurrentItem).IsLoading;
                        else initflg = getPagerPageView<ListPageView>(pager, pager.CurrentItem).IsLoading;
                    }

                    if (initflg)
                    {
                        // When the categories changed, every site is updated from index 0 with
                        // ResetFlag before the visible tab's own load is queued.
                        if (categoryflg)
                        {
                            TitleContentProcess.UpdateSites(activity.UniqueId, categoryItems, 0, TitleContentProcess.ResetFlag);
                        }
                        Activity.FindViewParentChildById<LoadingView>(pager, Resource.Id.viwLoading).show((int)(64 * ContentReader.App.Instance.DipUnit));

                        if (siteid < Message.BOOKMARK_SITECONTENTID)
                        {
                            BookmarkProcess.ScheduleBookmarkOpen(activity.UniqueId, siteid);
                        }
                        else
                        {
                            lastUpdate = Codec.UnixTimeNow();
                            TitleContentProcess.QueueSites(activity.UniqueId, siteid, new int[] { siteid }, index, TitleContentProcess.ContiguousFlag);
                        }
                    }
                    else
                    {
                        Activity.FindViewParentChildById<LoadingView>(pager, Resource.Id.viwLoading).hide();
                    }

                    activity.refreshMenu(getLayoutId(pager.CurrentItem));

                    return;
                }
                if (newviewtype == VIEWTYPE_WEB || newviewtype == VIEWTYPE_CATEGORY)
                {
                    int viewtype = this.currentViewType;
                    PagerSlidingTabStrip tab = Activity.FindViewParentChildById<ContentReader.PagerSlidingTabStrip>(pager, Resource.Id.pstView);
                    Activity activity = pager.Context as Activity;

                    currentViewType = newviewtype;
                    // The anchor tab is recorded only when coming from list mode, so moving
                    // between web and category modes keeps the tab that was first left.
                    if (viewtype == VIEWTYPE_LIST) categoryPosition = pager.CurrentItem;
                    refresh(categoryPosition + 1);
                    tab.Visibility = ViewStates.Gone;
                    tab.NotifyDataSetChanged();

                    if (scrollflg)
                    {
                        pager.setCurrentItem(categoryPosition + 1);
                        lastPosition = pager.CurrentItem;
                    }

                    // The web page is filled by the requestWeb caller; only the category page
                    // loads here, once it has become the current page.
                    if (newviewtype == VIEWTYPE_CATEGORY)
                    {
                        CategoryPageView view = getPagerPageView<CategoryPageView>(pager, pager.CurrentItem);
                        if (view.IsLoading)
                        {
                            Activity.FindViewParentChildById<LoadingView>(pager, Resource.Id.viwLoading).show((int)(64 * ContentReader.App.Instance.DipUnit));

                            CategoryProcess.QueueCategoryLoad(activity.UniqueId, view.UniqueId);
                        }
                        else
                        {
                            Activity.FindViewParentChildById<LoadingView>(pager, Resource.Id.viwLoading).hide();
                        }
                    }

                    activity.refreshMenu(getLayoutId(pager.CurrentItem));
                }
            }
            /// <summary>
            /// List mode: a newly selected tab gets its load if it still needs one, the direction
            /// flag is chosen from lastPosition, and state is saved. Web or category mode: swiping
            /// back onto the anchor tab or any earlier page returns to list mode without a further
            /// scroll.
            /// </summary>
            public override void OnSelectPage(ViewPager view, int position)
            {
                base.OnSelectPage(view, position);

                if (currentViewType == VIEWTYPE_LIST)
                {
                    bool initflg = false;
                    int index = position < POSITION_AD ? position : position - 1;
                    int siteid = 0;
                    int now = Codec.UnixTimeNow();

                    if (position != POSITION_AD)
                    {
                        siteid = categoryItems[index].sitecontentid;
                        if (siteid < Message.BOOKMARK_SITECONTENTID)
                        {
                            initflg = getPagerPageView<BookmarkPageView>(view, position).IsLoading;
                        }
                        else
                        {
                            initflg = getPagerPageView<ListPageView>(view, position).IsLoading;
                        }
                    }
                    if (initflg)
                    {
                        Activity.FindViewParentChildById<LoadingView>(view, Resource.Id.viwLoading).show((int)(64 * ContentReader.App.Instance.DipUnit));

                        if (siteid < Message.BOOKMARK_SITECONTENTID)
                        {
                            BookmarkProcess.ScheduleBookmarkOpen((view.Context as Activity).UniqueId, siteid);
                        }
                        else
                        {
                            lastUpdate = now;

                            int[] siteids = new int[] { siteid };

                            TitleContentProcess.QueueSites((view.Context as Activity).UniqueId, siteid, siteids, index, lastPosition <= position ? TitleContentProcess.BackwardFlag : TitleContentProcess.ForwardFlag);
                        }
                    }
                    else
                    {
                        Activity.FindViewParentChildById<LoadingView>(view, Resource.Id.viwLoading).hide();
                    }
                    Activity.saveCacheAsync();
                }
                else if (currentViewType == VIEWTYPE_WEB || currentViewType == VIEWTYPE_CATEGORY)
                {
                    if (position <= categoryPosition)
                    {
                        setViewType(view, VIEWTYPE_LIST, false);
                        Activity.saveCacheAsync();
                    }
                }
                // lastPosition is updated last, so the comparison above sees the previous page.
                lastPosition = position;
            }
            /// <summary>
            /// Collects the sitecontentid of each attached list or bookmark page in child order,
            /// skipping the ad page and the extra page. It starts from IntArrayHolder.Value and
            /// grows the array one element per id, creating it on the first id when that value is
            /// null.
            /// </summary>
            private int[] getSiteIds(ViewPager pager)
            {
                int[] siteids = IntArrayHolder.Value;

                for (int i = 0, count = pager.ChildCount; i < count; i += 1)
                {
                    PagerPageView view;

                    if ((view = pager.GetChildAt(i) as PagerPageView) != null)
                    {
                        int pos = view.Position;

                        if (currentViewType == VIEWTYPE_LIST || pos <= categoryPosition)
                        {
                            if (pos != POSITION_AD)
                            {
                                if (siteids == null)
                                {
                                    siteids = new int[] { categoryItems[pos < POSITION_AD ? pos : pos - 1].sitecontentid };
                                }
                                else
                                {
                                    Array.Resize<int>(ref siteids, siteids.Length + 1);
                                    siteids[siteids.Length - 1] = categoryItems[pos < POSITION_AD ? pos : pos - 1].sitecontentid;
                                }
                            }
                        }
                    }
                }
                return siteids;
            }
        }
    }
}
