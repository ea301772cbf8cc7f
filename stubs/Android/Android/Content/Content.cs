// Stands in for Android.Content of Mono.Android: Context (with HostContext, the machine-backed context every wrapper falls
// back to), ContextWrapper, Intent, BroadcastReceiver, the clipboard types and ActivityNotFoundException.
// Side effects are recorded: StartActivity adds to HostContext.StartedActivities.
using System;
using System.Collections.Generic;
using Android.Content.Res;
using Android.Runtime;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string AlarmService = "alarm";
        public const string ClipboardService = "clipboard";
        public const string LayoutInflaterService = "layout_inflater";
        public const string PowerService = "power";

        protected Context() { }

        public abstract Context ApplicationContext { get; }
        public abstract Java.IO.File CacheDir { get; }
        public abstract string PackageName { get; }
        public abstract Resources Resources { get; }
        public abstract Java.Lang.Object GetSystemService(string name);
        public abstract void StartActivity(Intent intent);

        public string GetString(int resId) => Resources.GetString(resId);
        public Android.Graphics.Drawables.Drawable GetDrawable(int id) => Resources.GetDrawable(id);
    }

    // The context of this machine: folders under DataRoot, one Resources table, the system services, and a record of started activities.
    public sealed class HostContext : Context
    {
        static readonly object sync = new object();
        static readonly List<Intent> started = new List<Intent>();
        static string packageName, dataRoot;

        public static HostContext Default { get; } = new HostContext();
        HostContext() { }

        // The application's package; defaults to the name of the entry assembly.
        public static string HostPackageName => packageName ??= (System.Reflection.Assembly.GetEntryAssembly()?.GetName().Name ?? "app").ToLowerInvariant();
        // The folder that holds this package's data on this machine.
        public static string DataRoot => dataRoot ??= System.IO.Path.Combine(System.IO.Path.GetTempPath(), "android-host", HostPackageName);
        // Decides whether an intent finds an activity; null means every intent does.
        public static Func<Intent, bool> ActivityResolver { get; set; }
        public static IReadOnlyList<Intent> StartedActivities { get { lock (sync) return started.ToArray(); } }

        readonly Dictionary<string, Java.Lang.Object> services = new Dictionary<string, Java.Lang.Object>();

        public override Context ApplicationContext => (Context)Android.App.Application.Current ?? this;
        public override Java.IO.File CacheDir => Folder("cache");
        public override string PackageName => HostPackageName;
        public override Resources Resources => Resources.Host;

        static Java.IO.File Folder(string name) => Android.OS.Environment.Folder(System.IO.Path.Combine(DataRoot, name));

        public override Java.Lang.Object GetSystemService(string name)
        {
            lock (services)
            {
                if (name != null && services.TryGetValue(name, out Java.Lang.Object service)) return service;
                service = name switch
                {
                    AlarmService => new Android.App.AlarmManager(),
                    ClipboardService => new ClipboardManager(),
                    PowerService => new Android.OS.PowerManager(),
                    LayoutInflaterService => new Android.Views.LayoutInflater(this),
                    _ => null,
                };
                if (service != null) services[name] = service;
                return service;
            }
        }

        public override void StartActivity(Intent intent)
        {
            if (intent == null) throw new ArgumentNullException(nameof(intent));
            if (ActivityResolver != null && !ActivityResolver(intent)) throw new ActivityNotFoundException("No Activity found to handle " + intent);
            lock (sync) started.Add(intent);
        }
    }

    public class ContextWrapper : Context
    {
        readonly Context baseContext;
        public ContextWrapper(Context @base) { baseContext = @base; }
        protected ContextWrapper(IntPtr handle, JniHandleOwnership transfer) { }
        // An unattached wrapper stands on the machine's context.
        public Context BaseContext => baseContext ?? HostContext.Default;

        public override Context ApplicationContext => BaseContext.ApplicationContext;
        public override Java.IO.File CacheDir => BaseContext.CacheDir;
        public override string PackageName => BaseContext.PackageName;
        public override Resources Resources => BaseContext.Resources;
        Android.Views.LayoutInflater layoutInflater;
        // The inflater of a wrapper inflates with the wrapper (the activity, the application) as the views' context.
        public override Java.Lang.Object GetSystemService(string name)
            => name == LayoutInflaterService ? (layoutInflater ??= new Android.Views.LayoutInflater(this)) : BaseContext.GetSystemService(name);
        public override void StartActivity(Intent intent) => BaseContext.StartActivity(intent);
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        public Intent() { }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context packageContext, System.Type type) { ComponentType = type; }

        public string Action { get; private set; }
        public Android.Net.Uri Data { get; private set; }
        public string Type { get; private set; }
        public string Package { get; private set; }
        public System.Type ComponentType { get; }

        /// <summary>
        /// Android puts target and title in the chooser's extras; this stub drops both.
        /// </summary>
        public static Intent CreateChooser(Intent target, string title) => new Intent().SetAction(ActionChooser);
        /// <summary>
        /// Android stores the extra; this stub ignores name and value.
        /// </summary>
        public virtual Intent PutExtra(string name, string value) => this;
        public virtual Intent SetAction(string action) { Action = action; return this; }
        public virtual Intent SetPackage(string packageName) { Package = packageName; return this; }
        public virtual Intent SetType(string type) { Type = type; Data = null; return this; }
        public override string ToString() => "Intent { act=" + Action + (Data != null ? " dat=" + Data : "") + (Type != null ? " typ=" + Type : "") + (Package != null ? " pkg=" + Package : "") + (ComponentType != null ? " cmp=" + ComponentType.FullName : "") + " }";
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        protected BroadcastReceiver() { }
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute { }

    public class ActivityNotFoundException : Java.Lang.RuntimeException
    {
        public ActivityNotFoundException(string message) : base(message) { }
    }

    public class ClipDescription : Java.Lang.Object
    {
        /// <summary>
        /// Label, MIME types and text are dropped here, where Android keeps them in the clip.
        /// </summary>
        public ClipDescription(string label, string[] mimeTypes) { }
    }

    public class ClipData : Java.Lang.Object
    {
        public ClipData(ClipDescription description, Item item) { }

        public class Item : Java.Lang.Object
        {
            public Item(string text) { }
        }
    }

    // This host's clipboard: nothing reads it back.
    public class ClipboardManager : Java.Lang.Object
    {
        public ClipData PrimaryClip { get; set; }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges { KeyboardHidden = 32, Orientation = 128, ScreenSize = 1024 }

    public enum Permission { Denied = -1, Granted = 0 }

    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1, Sensor = 4, Nosensor = 5, ReverseLandscape = 8 }
}
