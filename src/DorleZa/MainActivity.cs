/*
 * Launcher activity that supplies layout, menu, version and parameter-reader values to the
 * ContentReader.Activity base and owns two banner ad views. initialize() inflates both banners,
 * then refreshAd() schedules ad initialization for this activity's UniqueId. When displayResult
 * later receives AdsInitializedResultType, both banners load. On devices below API level N, a
 * wake-up alarm to DateAlarmReceiver is cancelled at startup and on resume and re-armed on pause,
 * so it can fire only after the activity has paused. The lifecycle overrides pass the
 * canPause()/canResume() flags to the base and forward pause, resume and teardown to both banners.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using static ContentReader.DataFile;
using App.Parsing;
using AdView = ContentReader.AdView;
using AppParamReader = ContentReader.AppParamReader;

namespace DorleZa
{
    [Activity(Label = "無料新聞", MainLauncher = true, ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize, Theme = "@style/Theme", StateNotNeeded = true, HardwareAccelerated = true)]
    public sealed class MainActivity : ContentReader.Activity
    {
        /// <summary>
        /// Both banner fields are created in initialize() and set back to null in OnDestroy(). The
        /// null checks in OnPause, OnResume and OnDestroy cover the time outside that span.
        /// </summary>
        private AdView adViewSampleSmall = null;
        private AdView adViewSampleBig = null;
        public MainActivity() : base()
        {
        }

        protected override int ViewRootId => Resource.Id.viwRoot;
        protected override int ActivityLayoutId => Resource.Layout.MainActivity;
        protected override int TopPageLayoutId => Resource.Layout.TopPageView;
        protected override int MenuId => Resource.Menu.main;
        protected override int ApplicationVersion => CategoryConfig.ApplicationVersion;
        /// <summary>
        /// Each read builds a new ApplicationExecuter; nothing here caches it.
        /// </summary>
        protected override AppParamReader AppParamReader => new ApplicationExecuter();
        public override AdView AdViewSmall=> adViewSampleSmall;
        public override AdView AdViewBig => adViewSampleBig;


        public override bool displayResult(int displayresulttype, long uniqueid, object value)
        {
            // A AdsInitializedResultType result reloads both banners and is consumed here. The base never sees
            // it. Both fields must already be set by initialize().
            if (displayresulttype == CategoryConfig.AdsInitializedResultType)
            {
                adViewSampleSmall.load();
                adViewSampleBig.load();
                return true;
            }

            // Every other result type goes to the base handler unchanged.
            return base.displayResult(displayresulttype, uniqueid, value);
        }

        public override void refreshAd()
        {
            AdsInitProcess.ScheduleAdsInit(UniqueId);
        }

        protected override void initialize()
        {
            var inflater = (Android.Views.LayoutInflater)GetSystemService(Context.LayoutInflaterService);
            // Runs only on devices older than API level N. The PendingIntent is built from the
            // same receiver Intent and request code 1525 as the one armed in OnPause, so it
            // matches that one and Cancel removes that pending alarm.
            if ((int)Android.OS.Build.VersionCodes.N > (int)Build.VERSION.SdkInt)
            {
                //通知を消さない。
                Intent pendingSwitchIntent = new Intent(this, typeof(DateAlarmReceiver));
                PendingIntent p_sw = PendingIntent.GetBroadcast(this, 1525, pendingSwitchIntent, PendingIntentFlags.UpdateCurrent);
                AlarmManager alarmManager = (AlarmManager)GetSystemService(AlarmService);

                alarmManager.Cancel(p_sw);
                p_sw.Dispose();
                pendingSwitchIntent.Dispose();
            }

            // Inflated with a null root, so neither banner has a parent yet. OnDestroy removes
            // each banner from any parent it gains later.
            adViewSampleSmall = inflater.Inflate(Resource.Layout.AdView, null).JavaCast<AdView>();
            adViewSampleSmall.initialize(CategoryConfig.SmallAdUnitId, AdView.TYPE_SMALL);
            adViewSampleBig = inflater.Inflate(Resource.Layout.AdViewFill, null).JavaCast<AdView>();
            adViewSampleBig.initialize(CategoryConfig.FillAdUnitId, AdView.TYPE_FILL);
            // This only schedules ad initialization. Loading waits for the
            // AdsInitializedResultType result in displayResult, which calls load() on both fields,
            // so this call must come after the two banners above are set.
            refreshAd();

            //共通処理。
            base.initialize();

            // ScreenOrientationType works as an orientation code here: 0 no sensor, 1 portrait, 2 landscape.
            // Any other value leaves the orientation as it is.
            if (CategoryConfig.ScreenOrientationType == 0)
            {
                RequestedOrientation = ScreenOrientation.Nosensor;
            }
            else if(CategoryConfig.ScreenOrientationType == 1)
            { 
                RequestedOrientation = ScreenOrientation.Portrait;
            }
            else if(CategoryConfig.ScreenOrientationType == 2)
            { 
                RequestedOrientation = ScreenOrientation.Landscape;
            }
        }

        protected override void OnPause()
        {
            // canPause() decides whether the full pause work runs. The same flag is handed to the
            // base and gates the cookie purge and alarm re-arming below, while the banners are
            // paused either way.
            var f = canPause();
            base.OnPause(f);
            if (adViewSampleSmall != null)
                adViewSampleSmall.pause(null);
            if (adViewSampleBig != null)
                adViewSampleBig.pause(null);
            if(f)
            {
                // Expired cookies are purged only when the pause is allowed.
                ResponseCallback.PurgeExpiredCookies();
                if ((int)Android.OS.Build.VersionCodes.N > (int)Build.VERSION.SdkInt)
                {
                    //通知を復帰する。
                    Intent pendingSwitchIntent = new Intent(this, typeof(DateAlarmReceiver));
                    PendingIntent p_sw = PendingIntent.GetBroadcast(this, 1525, pendingSwitchIntent, PendingIntentFlags.UpdateCurrent);
                    AlarmManager alarmManager = (AlarmManager)GetSystemService(AlarmService);
                    alarmManager.Cancel(p_sw);
                    // Cancel first, so only one alarm is pending. It fires CategoryConfig.HeadlineRefreshInterval
                    // seconds from now, so a HeadlineRefreshInterval of 60 means 60000 ms later. The 1000L keeps
                    // the multiplication in long.
                    alarmManager.Set(AlarmType.RtcWakeup, Java.Lang.JavaSystem.CurrentTimeMillis() + CategoryConfig.HeadlineRefreshInterval * 1000L, p_sw);
                    p_sw.Dispose();
                    pendingSwitchIntent.Dispose();
                }
            }
        }
        protected override void OnResume()
        {
            // Mirrors OnPause. When canResume() allows it, the pre-N alarm armed on pause is
            // cancelled before the base resume runs. The flag is then passed to the base.
            var f = canResume();
            if(f)
            {
                if ((int)Android.OS.Build.VersionCodes.N > (int)Build.VERSION.SdkInt)
                {
                    //通知を消さない。
                    Intent pendingSwitchIntent = new Intent(this, typeof(DateAlarmReceiver));
                    PendingIntent p_sw = PendingIntent.GetBroadcast(this, 1525, pendingSwitchIntent, PendingIntentFlags.UpdateCurrent);
                    AlarmManager alarmManager = (AlarmManager)GetSystemService(AlarmService);

                    alarmManager.Cancel(p_sw);
                    p_sw.Dispose();
                    pendingSwitchIntent.Dispose();
                }
            }
            base.OnResume(f);
            // Banners resume whatever the flag says, just as they pause unconditionally in
            // OnPause.
            if (adViewSampleSmall != null)
                adViewSampleSmall.resume();
            if (adViewSampleBig != null)
                adViewSampleBig.resume();
            if(f)
            {
                // A server refresh and a cache resize are scheduled only when canResume() allowed
                // the resume.
                RefreshServerProcess.ScheduleRefresh();
                CacheProcess.ScheduleResize();
            }
        }
        protected override void OnDestroy()
        {
            // Each banner is detached from its parent view, destroyed, disposed and nulled before
            // base.OnDestroy runs. Nulling the field makes a repeated teardown, or a later pause
            // or resume, skip that banner.
            if (adViewSampleSmall != null)
            {
                if (adViewSampleSmall.Parent != null)
                    ((ViewGroup)adViewSampleSmall.Parent).RemoveView(adViewSampleSmall);
                adViewSampleSmall.Destroy();
                adViewSampleSmall.Dispose();
                adViewSampleSmall = null;
            }
            if (adViewSampleBig != null)
            {
                if (adViewSampleBig.Parent != null)
                    ((ViewGroup)adViewSampleBig.Parent).RemoveView(adViewSampleBig);
                adViewSampleBig.Destroy();
                adViewSampleBig.Dispose();
                adViewSampleBig = null;
            }
            base.OnDestroy();
        }
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            // Only the save-image request code produces a toast. Other codes are left to the base
            // call above.
            if(requestCode == CategoryConfig.SaveImagePermissionRequestCode)
            {
                // A null or empty grantResults counts as not granted, and only the first entry is
                // checked. For example, results of [Granted, Denied] still show the granted toast.
                if(grantResults != null && grantResults.Length > 0 && grantResults[0] == Permission.Granted)
                {
                    Toast.MakeText(this, ContentReader.App.Context.GetString(Resource.String.str_permission_granted), ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(this, ContentReader.App.Context.GetString(Resource.String.str_permission_not_granted), ToastLength.Short).Show();
                }
            }
        }

        public override bool refreshMenu(int layoutid)
        {
            // If the base refuses the layout, the back state is left as it was and false is
            // returned.
            if(!base.refreshMenu(layoutid))
            {
                return false;
            }

            // Back is enabled for layout ids 0 and 1 and for the web page layout. Every other
            // layout disables it, and true is returned in both cases.
            if (layoutid == 0 || layoutid == 1 || layoutid == Resource.Layout.WebPageView)
            {
                setBackEnable(true);
            }
            else
            {
                setBackEnable(false);
            }
            return true;
        }
    }

}
