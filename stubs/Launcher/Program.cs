// Launcher: stands in for the Android host's start of the app. It does what Android would do and
// no more: create the Application (DorleZa.MainApp) and call OnCreate, then create the launcher
// Activity (DorleZa.MainActivity) and run it through OnCreate, OnStart and OnResume, hand it its
// options menu (OnCreateOptionsMenu, then OnPrepareOptionsMenu), run the main loop's posted work,
// and end with OnPause, OnStop and OnDestroy. A crash is printed with its inner
// exceptions, as Android's crash log would show it, and the exit code is 1.
using System;
using Android.OS;

static class Program
{
    static int Main()
    {
        try
        {
            var app = new DorleZa.MainApp(IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer);
            app.OnCreate();
            var activity = new DorleZa.MainActivity();
            activity.PerformCreate(null);
            activity.PerformStart();
            activity.PerformResume();
            activity.PerformCreateOptionsMenu(new Android.Views.MenuBuilder());
            Looper.MainLooper.RunPending(1000);
            activity.PerformPause();
            activity.PerformStop();
            activity.PerformDestroy();
            Looper.MainLooper.RunPending();
            Console.WriteLine("The app started and stopped.");
            return 0;
        }
        catch (Exception e)
        {
            Console.Error.WriteLine("FATAL EXCEPTION: main");
            for (Exception inner = e; inner != null; inner = inner.InnerException)
            {
                Console.Error.WriteLine((inner == e ? "" : "Caused by: ") + inner.GetType().FullName + ": " + inner.Message);
                Console.Error.WriteLine(inner.StackTrace);
            }
            return 1;
        }
    }
}
