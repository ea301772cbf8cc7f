// Stands in for Android.App of Mono.Android (except Activity, in Activity.cs): Application, ActionBar, the manifest
// attributes, AlarmManager and PendingIntent. Alarms are recorded, not scheduled.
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

    // The bar stands alone (no window decor here): it keeps what the app sets on it.
    public class ActionBar : Java.Lang.Object
    {
        public bool IsShowing { get; private set; } = true;
        public bool DisplayHomeAsUpEnabled { get; private set; }
        public virtual void Hide() => IsShowing = false;
        public virtual void Show() => IsShowing = true;
        public virtual void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => DisplayHomeAsUpEnabled = showHomeAsUp;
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
        PendingIntent(int requestCode, Intent intent) { RequestCode = requestCode; Intent = intent; }
        public int RequestCode { get; }
        public Intent Intent { get; private set; }

        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
            => new PendingIntent(requestCode, intent);

        // Two pending intents are the same when Android's Intent.filterEquals and the request code agree.
        public override bool Equals(object obj) => obj is PendingIntent p && p.RequestCode == RequestCode && p.Intent.Action == Intent.Action
            && p.Intent.Type == Intent.Type && p.Intent.Package == Intent.Package && p.Intent.ComponentType == Intent.ComponentType
            && p.Intent.Data?.ToString() == Intent.Data?.ToString();
        public override int GetHashCode() => HashCode.Combine(RequestCode, Intent.Action, Intent.ComponentType);
    }

    public class AlarmManager : Java.Lang.Object
    {
        public sealed class Alarm { public AlarmType Type; public long TriggerAtMillis; public PendingIntent Operation; }
        readonly List<Alarm> alarms = new List<Alarm>();
        public IReadOnlyList<Alarm> Alarms { get { lock (alarms) return alarms.ToArray(); } }

        // A new alarm replaces any set with the same pending intent, as on Android.
        public virtual void Set(AlarmType type, long triggerAtMillis, PendingIntent operation)
        {
            lock (alarms) { alarms.RemoveAll(a => a.Operation.Equals(operation)); alarms.Add(new Alarm { Type = type, TriggerAtMillis = triggerAtMillis, Operation = operation }); }
        }
        public virtual void Cancel(PendingIntent operation) { lock (alarms) alarms.RemoveAll(a => a.Operation.Equals(operation)); }
    }
}
