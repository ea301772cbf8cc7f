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
    // The pages: the top page and its tabs, the headline list, bookmarks, categories and the article page.
    public class PageJobsTests
    {
        static MainApp StartApp() => Host.StartApp();

        static void StopsAt(Action entry, int offset, params string[] methods) => Host.StopsAt(entry, offset, methods);

        // A fresh top page builds its tabs from the stored category list (no restore text).
        [Fact]
        public void TopPageReadsTheCategoryListForItsTabs()
        {
            var app = StartApp();
            StopsAt(() => new TopPageView(app, null).initialize(null, null), 45028,
                "DataFile.CategoryReader..ctor", "TopPagerAdapter..ctor", "TopPageView.initialize");
        }

        // Swiping and tapping tabs run through the app's ViewPager, which stops when it is made.
        [Fact]
        public void TabPagerStopsWhenCreated()
        {
            var app = StartApp();
            StopsAt(() => new ContentReader.ViewPager(app, null), 39812, "ViewPager..ctor");
        }

        // A manual refresh re-queues the headline lists of every category tab.
        [Fact]
        public void ManualRefreshQueuesTheHeadlineLists()
        {
            StartApp();
            var items = new[] { new DataFile.CategoryReader.CategoryItem { sitecontentid = 1, category = "a" } };
            StopsAt(() => TitleContentProcess.UpdateSites(1, items, 0, TitleContentProcess.ContiguousFlag), 46472,
                "TitleContentExecuter..cctor", "TitleContentProcess.UpdateSites");
        }

        // A headline result reaches the list page, which looks up its list view.
        [Fact]
        public void HeadlineResultReachesTheListPage()
        {
            var app = StartApp();
            var result = new TitleContentProcess.ResultValue { Message = "none" };
            StopsAt(() => new ListPageView(app, null).displayResult(CategoryConfig.HeadlinesLoadedResultType, 1, result), 1308,
                "ListPageView.displayResult");
        }

        // A thumbnail download is keyed by the image hash as text.
        [Fact]
        public void ThumbnailDownloadIsKeyedByTheImageHash()
        {
            StartApp();
            StopsAt(() => ImageDownloadProcess.EnqueueDownload(CityHash.ComputeHash("img"), "http://127.0.0.1/i.png", null,
                CityHash.ComputeHash("first"), 1, 2, 3, 0), 4528, "Codec.ToHexString", "ImageDownloadProcess.EnqueueDownload");
        }

        // Headline and bookmark row taps come from the app's ListView, which stops
        // when it is made (its unique id).
        [Fact]
        public void RowListStopsWhenCreated()
        {
            var app = StartApp();
            StopsAt(() => new ContentReader.ListView(app, null), 4668, "Codec.UniqueRandomLong", "ListView.init");
        }

        // The bookmark tab schedules the reading of the bookmark file.
        [Fact]
        public void BookmarkTabSchedulesTheBookmarkRead()
        {
            StartApp();
            StopsAt(() => BookmarkProcess.ScheduleBookmarkOpen(1, 2), 8252,
                "LockReadWriter..ctor", "ContentProcess..cctor", "BookmarkProcess.ScheduleBookmarkOpen");
        }

        // Returning from the confirmation page (bookmark delete) checks which page it was.
        [Fact]
        public void ConfirmedDeleteChecksTheReturningPage()
        {
            var app = StartApp();
            var param = new PageView.ParamItem { value = "0" };
            StopsAt(() => new BookmarkPageView(app, null).OnActive(1, AppConstants.IntConstant14, param), 108,
                "BookmarkPageView.OnActive");
        }

        // Adding a bookmark first counts the stored bookmarks.
        [Fact]
        public void AddBookmarkCountsTheStoredBookmarks()
        {
            StartApp();
            var item = new DataFile.BookmarkExecuter.BookmarkItem { url = "http://127.0.0.1/a" };
            StopsAt(() => BookmarkProcess.AddBookmark(item, false), 28524, "BookmarkReader..ctor", "BookmarkProcess.AddBookmark");
        }

        // The category editor page looks up its list view.
        [Fact]
        public void CategoryEditorLooksUpItsList()
        {
            var app = StartApp();
            StopsAt(() => new CategoryPageView(app, null).initialize(null, null), 0, "CategoryPageView.initialize");
        }

        // Adding the article's site as a category reads the site id of its domain.
        [Fact]
        public void AddSiteReadsTheDomainSiteId()
        {
            StartApp();
            StopsAt(() => new DataFile.DomainSiteContentIdReader().getDomainSiteContentId(CityHash.ComputeHash("example")), 29475,
                "DomainSiteContentIdReader..ctor");
        }

        // An article download is queued through the content download process.
        [Fact]
        public void ArticleDownloadIsQueued()
        {
            StartApp();
            StopsAt(() => ContentDownloadProcess.requestContent("http://127.0.0.1/a", null, null, 0, 0, default, default, 1, 2, 0), 8252,
                "ContentProcess..cctor", "ContentDownloadProcess.requestContent");
        }

        // Opening an article: the article page builds its child views when it is made.
        [Fact]
        public void ArticlePageStopsWhenCreated()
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

        // Loading a tab or a list: the shared loading view shows at the given top margin while a list loads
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
