// Stands in for Android.App of Mono.Android (except Activity, in Activity.cs): Application, ActionBar, the manifest
// attributes, AlarmManager and PendingIntent. Alarms are taken, never scheduled.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;

namespace Android.App
{
    public class Application : ContextWrapper
    {
        static Application current;
        // The application object of this process: the last one created.
        public static Application Current => current;

        public Application(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { current = this; }
        public override Context ApplicationContext => this;
        public virtual void OnCreate() { }
    }

    // The bar stands alone (no window decor here): nothing is shown.
    public class ActionBar : Java.Lang.Object
    {
        public virtual void Hide() { }
        public virtual void Show() { }
        public virtual void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public ConfigChanges ConfigurationChanges { get; set; }
        public bool HardwareAccelerated { get; set; }
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public bool StateNotNeeded { get; set; }
        public string Theme { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
        public bool AllowBackup { get; set; }
        public bool HardwareAccelerated { get; set; }
        public bool LargeHeap { get; set; }
    }

    public enum AlarmType { RtcWakeup = 0 }

    [Flags]
    public enum PendingIntentFlags { UpdateCurrent = 134217728 }

    public sealed class PendingIntent : Java.Lang.Object
    {
        PendingIntent() { }
        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent();
    }

    // No alarm goes off on this host.
    public class AlarmManager : Java.Lang.Object
    {
        public virtual void Set(AlarmType type, long triggerAtMillis, PendingIntent operation) { }
        public virtual void Cancel(PendingIntent operation) { }
    }
}
