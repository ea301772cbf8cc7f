using System;
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using Android.Widget;
using App.Parsing;
using ContentReader;
using Xunit;

namespace DorleZa.Tests
{
    // Jobs B–F of JOBS.md: top page and tabs, headline list, bookmarks, categories, article page.
    public class PageJobsTests
    {
        // The app as Android starts it: OnCreate sets the context and the UI handler, then stops at
        // its first hidden constant (see StartTests).
        static MainApp StartApp()
        {
            var app = new MainApp(IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer);
            Assert.Throws<InvalidOperationException>(() => app.OnCreate());
            return app;
        }

        // The job's entry runs app code up to a hidden constant: the offset is named in the message
        // and the given methods are on the way there.
        static void StopsAt(Action entry, int offset, params string[] methods)
        {
            Exception e = Assert.ThrowsAny<Exception>(entry);
            Exception hidden = e is TypeInitializationException ? e.InnerException : e;
            Assert.IsType<InvalidOperationException>(hidden);
            Assert.Contains("offset " + offset + " ", hidden.Message);
            foreach (string method in methods) Assert.Contains(method, e.ToString());
        }

        // J14: a fresh top page builds its tabs from the stored category list (no restore text).
        [Fact]
        public void J14_TopPageReadsTheCategoryListForItsTabs()
        {
            var app = StartApp();
            StopsAt(() => new TopPageView(app, null).initialize(null, null), 45028,
                "DataFile.CategoryReader..ctor", "TopPagerAdapter..ctor", "TopPageView.initialize");
        }

        // J15: swiping and tapping tabs run through the app's ViewPager, which stops when it is made.
        [Fact]
        public void J15_TabPagerStopsWhenCreated()
        {
            var app = StartApp();
            StopsAt(() => new ContentReader.ViewPager(app, null), 39812, "ViewPager..ctor");
        }

        // J17: a manual refresh re-queues the headline lists of every category tab.
        [Fact]
        public void J17_ManualRefreshQueuesTheHeadlineLists()
        {
            StartApp();
            var items = new[] { new DataFile.CategoryReader.CategoryItem { sitecontentid = 1, category = "a" } };
            StopsAt(() => TitleContentProcess.UpdateSites(1, items, 0, TitleContentProcess.ContiguousFlag), 46472,
                "TitleContentExecuter..cctor", "TitleContentProcess.UpdateSites");
        }

        // J17 error path: "refresh" on a bookmark page that is not inside the top pager is left to
        // the base handler (not handled).
        [Fact]
        public void J17_BookmarkRefreshOutsideThePagerIsNotHandled()
        {
            var app = StartApp();
            var page = new BookmarkPageView(app, null);
            new FrameLayout(app, null).AddView(page);
            IMenuItem refresh = new MenuBuilder().Add(0, Resource.Id.mnuRefresh, 0, "refresh");
            Assert.False(page.OnMenuItemSelected(refresh));
        }

        // J18: a headline result reaches the list page, which looks up its list view.
        [Fact]
        public void J18_HeadlineResultReachesTheListPage()
        {
            var app = StartApp();
            var result = new TitleContentProcess.ResultValue { Message = "none" };
            StopsAt(() => new ListPageView(app, null).displayResult(CategoryConfig.IconSize, 1, result), 1308,
                "ListPageView.displayResult");
        }

        // J19: a thumbnail download is keyed by the image hash as text.
        [Fact]
        public void J19_ThumbnailDownloadIsKeyedByTheImageHash()
        {
            StartApp();
            StopsAt(() => ImageDownloadProcess.EnqueueDownload(CityHash.ComputeHash("img"), "http://127.0.0.1/i.png", null,
                CityHash.ComputeHash("first"), 1, 2, 3, 0), 4528, "Codec.ToHexString", "ImageDownloadProcess.EnqueueDownload");
        }

        // J20/J23/J24: headline and bookmark row taps come from the app's ListView, which stops
        // when it is made (its unique id).
        [Fact]
        public void J20_RowListStopsWhenCreated()
        {
            var app = StartApp();
            StopsAt(() => new ContentReader.ListView(app, null), 4668, "Codec.UniqueRandomLong", "ListView.init");
        }

        // J22: the bookmark tab schedules the reading of the bookmark file.
        [Fact]
        public void J22_BookmarkTabSchedulesTheBookmarkRead()
        {
            StartApp();
            StopsAt(() => BookmarkProcess.ScheduleBookmarkOpen(1, 2), 8252,
                "LockReadWriter..ctor", "ContentProcess..cctor", "BookmarkProcess.ScheduleBookmarkOpen");
        }

        // J24: returning from the confirmation page checks which page it was.
        [Fact]
        public void J24_ConfirmedDeleteChecksTheReturningPage()
        {
            var app = StartApp();
            var param = new PageView.ParamItem { value = "0" };
            StopsAt(() => new BookmarkPageView(app, null).OnActive(1, AppConstants.IntConstant14, param), 108,
                "BookmarkPageView.OnActive");
        }

        // J25: adding a bookmark first counts the stored bookmarks.
        [Fact]
        public void J25_AddBookmarkCountsTheStoredBookmarks()
        {
            StartApp();
            var item = new DataFile.BookmarkExecuter.BookmarkItem { url = "http://127.0.0.1/a" };
            StopsAt(() => BookmarkProcess.AddBookmark(item, false), 28524, "BookmarkReader..ctor", "BookmarkProcess.AddBookmark");
        }

        // J26: the category editor page looks up its list view.
        [Fact]
        public void J26_CategoryEditorLooksUpItsList()
        {
            var app = StartApp();
            StopsAt(() => new CategoryPageView(app, null).initialize(null, null), 0, "CategoryPageView.initialize");
        }

        // J28: adding the article's site as a category reads the site id of its domain.
        [Fact]
        public void J28_AddSiteReadsTheDomainSiteId()
        {
            StartApp();
            StopsAt(() => new DataFile.DomainSiteContentIdReader().getDomainSiteContentId(CityHash.ComputeHash("example")), 29475,
                "DomainSiteContentIdReader..ctor");
        }

        // J29: an article download is queued through the content download process.
        [Fact]
        public void J29_ArticleDownloadIsQueued()
        {
            StartApp();
            StopsAt(() => ContentDownloadProcess.requestContent("http://127.0.0.1/a", null, null, 0, 0, default, default, 1, 2, 0), 8252,
                "ContentProcess..cctor", "ContentDownloadProcess.requestContent");
        }

        // J30–J43 (and J20's end): the article page builds its child views when it is made.
        [Fact]
        public void J30to43_ArticlePageStopsWhenCreated()
        {
            var app = StartApp();
            StopsAt(() => new WebPageView(app, null), 54, "WebPageView.InitializeViews", "WebPageView..ctor");
        }

        // Opening an article or the editor, and closing it: refresh(min) has the pager make the pages from min on
        // again; outside refresh every page stays, and Destroy lets every page go.
        [Fact]
        public void PagerRefreshRebuildsThePagesFromItsMinimumOn()
        {
            var app = StartApp();
            var adapter = new ContentReader.PagerAdapter();
            var pages = new[] { 0, 1, 2 }.Select(position => new PagerPageView(app, null) { Position = position }).ToArray();
            var seen = new List<int[]>();
            adapter.RegisterDataSetObserver(new ChangeObserver { Changed = () => seen.Add(pages.Select(adapter.GetItemPosition).ToArray()) });
            adapter.NotifyDataSetChanged();
            adapter.refresh(1);
            adapter.Destroy();
            const int same = Android.Support.V4.View.PagerAdapter.PositionUnchanged, none = Android.Support.V4.View.PagerAdapter.PositionNone;
            Assert.Equal(new[] { new[] { same, same, same }, new[] { same, none, none }, new[] { none, none, none } }, seen);
        }

        sealed class ChangeObserver : Android.Database.DataSetObserver
        {
            public Action Changed;
            public override void OnChanged() => Changed();
        }

        // J15/J17/J18: the shared loading view shows at the given top margin while a list loads
        // and is gone when the list arrives.
        [Fact]
        public void LoadingViewShowsAtItsMarginAndHides()
        {
            var app = StartApp();
            var loading = new LoadingView(app, null) { LayoutParameters = new ViewGroup.MarginLayoutParams(-2, -2), Visibility = ViewStates.Gone };
            loading.show(64);
            Assert.Equal(ViewStates.Visible, loading.Visibility);
            Assert.Equal(64, ((ViewGroup.MarginLayoutParams)loading.LayoutParameters).TopMargin);
            loading.hide();
            Assert.Equal(ViewStates.Gone, loading.Visibility);
        }
    }
}
