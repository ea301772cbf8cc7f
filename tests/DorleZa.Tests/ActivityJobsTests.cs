using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Views;
using Android.Widget;
using App.Parsing;
using ContentReader;
using Xunit;

namespace DorleZa.Tests
{
    // The application and its screen, the message page, the ads start-up and the settings menu items.
    public class ActivityJobsTests
    {
        static MainApp app;

        static MainApp StartApp() => app = Host.StartApp();

        // After the start the host creates MainActivity; ContentReader.Activity's row-view index is a hidden constant.
        [Fact]
        public void ActivityCreationStopsAtTheFirstHiddenConstant()
        {
            StartApp();
            Host.StopsAt(() => new MainActivity(), 38012, "ContentReader.Activity..ctor");
        }

        // The date alarm with no screen showing first schedules the server-list refresh, which reads the clock.
        [Fact]
        public void DateAlarmWithoutScreenStopsInTheServerRefresh()
        {
            StartApp();
            Assert.Null(ContentReader.App.Instance.Activity);
            Host.StopsAt(() => new DateAlarmReceiver().OnReceive(app, new Intent(app, typeof(DateAlarmReceiver))), 4748, "RefreshServerProcess.ScheduleRefresh");
        }

        // A stop broadcast while no screen is showing ends the process (recorded by the host), with no paused screen.
        [Fact]
        public void StopBroadcastWithoutScreenKillsTheProcess()
        {
            StartApp();
            int before = Android.OS.Process.KilledProcesses.Count;
            new StopReceiver().OnReceive(app, new Intent(app, typeof(StopReceiver)));
            Assert.Equal(before + 1, Android.OS.Process.KilledProcesses.Count);
            Assert.Equal(Android.OS.Process.MyPid(), Android.OS.Process.KilledProcesses.Last());
        }

        // On pause the expired cookies are dropped and the rest saved; the cookie store's constants are hidden.
        [Fact]
        public void CookiePurgeStopsAtTheCookieStoreConstants()
        {
            StartApp();
            Host.StopsAt(() => ResponseCallback.PurgeExpiredCookies(), 35416, "ResponseCallback.PurgeExpiredCookies");
        }

        // A WebView torn down for good (Destroy(false)) stops loading, then takes a unique marker id for its parking.
        [Fact]
        public void WebViewTeardownStopsAtTheMarkerId()
        {
            StartApp();
            Host.StopsAt(() => new ContentReader.WebView(app, null).Destroy(false), 4668, "ContentReader.WebView.Destroy");
        }

        // The message page pushed with a param item chooses its button layout by hidden resource ids.
        [Fact]
        public void MessagePageInitializeStopsAtTheButtonLayoutChoice()
        {
            StartApp();
            var page = new MessagePageView(app, null);
            page.setParamItem(new MessagePageView.ParamItem { resourceid = Resource.String.imagesavedas });
            Host.StopsAt(() => page.initialize(null, null), 3152, "MessagePageView.initialize");
        }

        // The ads start-up job is scheduled on the background job table, whose lock mode is hidden.
        [Fact]
        public void AdsInitScheduleStopsAtTheJobTable()
        {
            StartApp();
            Host.StopsAt(() => AdsInitProcess.ScheduleAdsInit(1), 8252, "AdsInitProcess.ScheduleAdsInit");
        }

        // The ad page's "more apps" and the bookmark page's "update" open ACTION_VIEW on the store link + package;
        // with no app to open it the error is swallowed and nothing starts.
        [Theory]
        [InlineData(true, true)]
        [InlineData(true, false)]
        [InlineData(false, true)]
        [InlineData(false, false)]
        public void StoreItemOpensTheStorePageOrSwallowsNoActivity(bool adPage, bool storeInstalled)
        {
            StartApp();
            PageView page = adPage ? new AdPageView(app, null) : new BookmarkPageView(app, null);
            IMenuItem item = new MenuBuilder().Add(0, adPage ? Resource.Id.moreapps : Resource.Id.updateversionitem, 0, "store");
            int before = HostContext.StartedActivities.Count;
            HostContext.ActivityResolver = intent => storeInstalled;
            try
            {
                Assert.False(page.OnMenuItemSelected(item));
            }
            finally
            {
                HostContext.ActivityResolver = null;
            }
            Assert.Equal(before + (storeInstalled ? 1 : 0), HostContext.StartedActivities.Count);
            if (storeInstalled)
            {
                Intent started = HostContext.StartedActivities.Last();
                Assert.Equal(Intent.ActionView, started.Action);
                Assert.Equal(CategoryConfig.StoreUrlPrefix + app.PackageName, started.Data.ToString());
            }
        }

        sealed class ProbeResult : ContentReader.App.DisplayResultItem
        {
            public int Destroyed;
            public override void Destroy() => Destroyed++;
        }

        // Results of the background jobs (saved image, ads start-up): id 0 goes to the application (MainApp scans a saved image, and toasts even when
        // the path is missing), an id of no live screen is dropped; either way nobody keeps the item: destroyed once.
        [Theory]
        [InlineData(0L, 0, true, true)]
        [InlineData(0L, 0, false, true)]
        [InlineData(0L, 1, true, false)]
        [InlineData(77L, 0, true, false)]
        public void ResultsGoToTheApplicationOrAreDroppedAndDestroyed(long activityId, int typeOffset, bool withPath, bool toasted)
        {
            StartApp();
            Looper.MainLooper.RunPending();
            string path = "/saved/" + Guid.NewGuid().ToString("N") + ".jpg";
            int toasts = Toast.Shown.Count;
            var result = new ProbeResult { activityuniqueid = activityId, displayresulttype = CategoryConfig.ImageSavedResultType + typeOffset, value = withPath ? new[] { path, "image/jpeg" } : null };
            ContentReader.App.displayResult(result);
            Assert.Equal(0, result.Destroyed);
            Looper.MainLooper.RunPending();
            Assert.Equal(1, result.Destroyed);
            Assert.Equal(toasted && withPath, MediaScannerConnection.ScannedPaths.Contains(path));
            Assert.Equal(toasts + (toasted ? 1 : 0), Toast.Shown.Count);
            if (toasted) Assert.Equal("Image saved.", Toast.Shown.Last().Text);
        }

        sealed class Probe : View, IDestroyable, IPausable, ICacheSaver, IInitializable
        {
            readonly List<string> log;
            readonly string name;
            public Probe(Context context, List<string> log, string name) : base(context) { this.log = log; this.name = name; }
            public void Destroy(bool recycled) => log.Add("destroy " + name + " " + recycled);
            public void resume() => log.Add("resume " + name);
            public void pause(AppParamReader paramreader) => log.Add("pause " + name + " " + (paramreader != null));
            public void saveCache(AppParamReader paramreader, bool pauseflg) => log.Add("save " + name + " " + pauseflg);
            public void initialize() => log.Add("init " + name);
        }

        sealed class ProbeGroup : LinearLayout, IDestroyable, IPausable, ICacheSaver, IInitializable
        {
            readonly List<string> log;
            public ProbeGroup(Context context, List<string> log) : base(context) { this.log = log; }
            public void Destroy(bool recycled) => log.Add("destroy group");
            public void resume() => log.Add("resume group");
            public void pause(AppParamReader paramreader) => log.Add("pause group");
            public void saveCache(AppParamReader paramreader, bool pauseflg) => log.Add("save group");
            public void initialize() => log.Add("init group");
        }

        // Page life cycle (restore, save, resume, destroy): each walk reaches the nearest handling views
        // through plain groups and leaves their own children to them; destroy runs last to first.
        [Theory]
        [InlineData("initialize", "init a,init b,init group")]
        [InlineData("resume", "resume a,resume b,resume group")]
        [InlineData("pause", "pause a True,pause b True,pause group")]
        [InlineData("saveCache", "save a False,save b False,save group")]
        [InlineData("destroy", "destroy group,destroy b True,destroy a True")]
        public void PageWalksReachTheNearestHandlingViews(string walk, string expected)
        {
            StartApp();
            var log = new List<string>();
            var page = new PageView(app, null);
            var plain = new FrameLayout(app);
            plain.AddView(new Probe(app, log, "a"));
            plain.AddView(new Probe(app, log, "b"));
            var group = new ProbeGroup(app, log);
            group.AddView(new Probe(app, log, "inner"));
            page.AddView(plain);
            page.AddView(group);
            var reader = new AppParamReader();
            switch (walk)
            {
                case "initialize": page.initialize(null, null); break;
                case "resume": page.resume(); break;
                case "pause": page.pause(reader); break;
                case "saveCache": page.saveCache(reader, false); break;
                default: page.Destroy(true); break;
            }
            Assert.Equal(expected, string.Join(",", log));
        }

        // Ad/bookmark page menus find their pager (refresh, category editor) by walking up the parents: the nearest
        // ancestor with the id wins, and a nearest one of another type gives null rather than a farther match.
        [Theory]
        [InlineData(7, 0, "outer")]
        [InlineData(0, 0, null)]
        public void FindViewParentByIdTakesTheNearestAncestorWithTheId(int outerId, int middleId, string expected)
        {
            StartApp();
            var outer = new LinearLayout(app) { Id = outerId };
            var middle = new FrameLayout(app) { Id = middleId };
            var start = new View(app);
            outer.AddView(middle);
            middle.AddView(start);
            Assert.Same(expected == "outer" ? outer : expected == "middle" ? middle : null, ContentReader.Activity.FindViewParentById<ViewGroup>(start, 7));
            Assert.Same(expected == "outer" ? outer : null, ContentReader.Activity.FindViewParentById<LinearLayout>(start, 7));
        }
    }
}
