// Stands in for Android.App.Activity of Mono.Android. The lifecycle is driven by the launcher through the
// Perform* methods (in Android's order: Create, Start, Resume, Pause, Stop, Destroy); Finish pauses, stops and destroys it on the
// main looper as Android does. The content view is inflated through the Android.Views stand-in and searched by id.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public class Activity : ContextWrapper
    {
        readonly ActionBar actionBar = new ActionBar();
        readonly Handler handler = new Handler(Looper.MainLooper);
        View contentView;
        Window window;
        MenuInflater menuInflater;
        IMenu optionsMenu;

        public Activity() : base((Context)null) { }

        public bool IsCreated { get; private set; }
        public bool IsStarted { get; private set; }
        public bool IsResumed { get; private set; }
        public bool IsFinishing { get; private set; }
        public bool IsDestroyed { get; private set; }

        public virtual ActionBar ActionBar => actionBar;
        public virtual MenuInflater MenuInflater => menuInflater ??= new MenuInflater(this);
        public virtual ScreenOrientation RequestedOrientation { get; set; } = ScreenOrientation.Unspecified;
        public virtual Window Window => window ??= new Window();

        public virtual void SetContentView(int layoutResID) => SetContentView(((LayoutInflater)GetSystemService(LayoutInflaterService)).Inflate(layoutResID, null));
        public virtual void SetContentView(View view) => contentView = view;
        public T FindViewById<T>(int id) where T : View => contentView?.FindViewById<T>(id);

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;
        public virtual bool OnPrepareOptionsMenu(IMenu menu) => true;
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        // No key reaches this host.
        public virtual bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e) => false;
        // This host has no task stack; true as on Android.
        public virtual bool MoveTaskToBack(bool nonRoot) => true;

        public virtual void Finish()
        {
            if (IsFinishing) return;
            IsFinishing = true;
            handler.Post(() => { if (IsResumed) PerformPause(); if (IsStarted) PerformStop(); if (IsCreated && !IsDestroyed) PerformDestroy(); });
        }

        // The menu is built again on the main looper, as on Android.
        public virtual void InvalidateOptionsMenu()
        {
            if (optionsMenu != null) handler.Post(() => { if (optionsMenu != null && !IsDestroyed) PerformPrepareOptionsMenu(); });
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }

        // Asks the host's user (HostPermissions) for each permission; the answer arrives on the main looper.
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            var results = new Permission[permissions.Length];
            for (int i = 0; i < permissions.Length; i++) results[i] = HostPermissions.Request(permissions[i]);
            handler.Post(() => OnRequestPermissionsResult(requestCode, permissions, results));
        }

        public void PerformCreate(Bundle savedInstanceState) { IsCreated = true; OnCreate(savedInstanceState); }
        public void PerformStart() { IsStarted = true; OnStart(); }
        public void PerformResume() { IsResumed = true; OnResume(); }
        public void PerformPause() { IsResumed = false; OnPause(); }
        public void PerformStop() { IsStarted = false; OnStop(); }
        public void PerformDestroy() { IsDestroyed = true; OnDestroy(); }
        // The host hands the activity its options menu once; the activity fills it and prepares it.
        public bool PerformCreateOptionsMenu(IMenu menu)
        {
            optionsMenu = menu;
            return OnCreateOptionsMenu(menu) && OnPrepareOptionsMenu(menu);
        }
        public bool PerformPrepareOptionsMenu() => optionsMenu != null && OnPrepareOptionsMenu(optionsMenu);
    }

    // The runtime permissions of this host: what is granted. The host's user allows every request, so none is refused.
    public static class HostPermissions
    {
        static readonly object sync = new object();
        static readonly HashSet<string> granted = new HashSet<string>();

        public static Permission Check(string permission) { lock (sync) return granted.Contains(permission) ? Permission.Granted : Permission.Denied; }
        public static bool WasDenied(string permission) => false;

        internal static Permission Request(string permission)
        {
            lock (sync) granted.Add(permission);
            return Permission.Granted;
        }
    }
}
