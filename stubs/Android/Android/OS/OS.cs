// Stands in for Android.OS of Mono.Android: Build, Bundle, the Handler/Looper/Message loop, Environment, SystemClock,
// PowerManager and Process. The main loop runs on whichever thread the launcher drives it from (Looper.MainLooper.RunPending);
// Process.KillProcess is recorded, never executed.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Java.Lang;

namespace Android.OS
{
    public enum BuildVersionCodes { N = 24, P = 28 }

    public class Build : Java.Lang.Object
    {
        public static class VERSION
        {
            // The API level this host acts as.
            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
        }
        public static class VersionCodes
        {
            public const BuildVersionCodes N = BuildVersionCodes.N;
        }
    }

    // Nothing here puts a value in a bundle, so every key is missing.
    public sealed class Bundle : Java.Lang.Object
    {
        public string GetString(string key) => null;
    }

    public static class SystemClock
    {
        static readonly Stopwatch clock = Stopwatch.StartNew();
        public static long UptimeMillis() => clock.ElapsedMilliseconds;
    }

    // An ordered message queue: items run by due time, then by the order they were posted.
    public sealed class Looper : Java.Lang.Object
    {
        sealed class Item { public long When; public Handler Target; public Action Callback; public object Token; }

        public static Looper MainLooper { get; } = new Looper();
        [ThreadStatic] static Looper current;
        public static Looper MyLooper() => current;

        readonly object sync = new object();
        readonly List<Item> queue = new List<Item>();

        internal bool Enqueue(Handler target, Action callback, object token, long delayMillis)
        {
            lock (sync)
            {
                var item = new Item { When = SystemClock.UptimeMillis() + System.Math.Max(0, delayMillis), Target = target, Callback = callback, Token = token };
                int i = queue.Count;
                while (i > 0 && queue[i - 1].When > item.When) i--;
                queue.Insert(i, item);
                Monitor.PulseAll(sync);
                return true;
            }
        }

        internal void Remove(Handler target, Predicate<object> match)
        {
            lock (sync) queue.RemoveAll(it => it.Target == target && match(it.Token));
        }

        // Runs, on the calling thread, every item that is due now (and those they post that are due too); returns how many ran.
        public int RunPending()
        {
            current = this;
            int ran = 0;
            while (true)
            {
                Item item;
                lock (sync)
                {
                    if (queue.Count == 0 || queue[0].When > SystemClock.UptimeMillis()) return ran;
                    item = queue[0];
                    queue.RemoveAt(0);
                }
                item.Callback();
                ran++;
            }
        }

        // Waits up to timeoutMillis for an item to fall due, then runs what is due; returns how many ran.
        public int RunPending(int timeoutMillis)
        {
            long until = SystemClock.UptimeMillis() + timeoutMillis;
            lock (sync)
            {
                while (true)
                {
                    long now = SystemClock.UptimeMillis();
                    long next = queue.Count == 0 ? long.MaxValue : queue[0].When;
                    if (next <= now || now >= until) break;
                    Monitor.Wait(sync, (int)System.Math.Min(System.Math.Min(next, until) - now, int.MaxValue));
                }
            }
            return RunPending();
        }
    }

    public class Handler : Java.Lang.Object
    {
        readonly Looper looper;
        // Bound to the calling thread's looper, or to the main looper when the thread has none.
        public Handler() : this(Looper.MyLooper() ?? Looper.MainLooper) { }
        public Handler(Looper looper) { this.looper = looper ?? throw new ArgumentNullException(nameof(looper)); }

        public bool Post(IRunnable r) => looper.Enqueue(this, r.Run, r, 0);
        public bool Post(Action action) => looper.Enqueue(this, action, action, 0);
        public bool PostDelayed(Action action, long delayMillis) => looper.Enqueue(this, action, action, delayMillis);
        // Actions are matched by delegate equality, like the Action-to-Runnable wrapper of Mono.Android.
        public void RemoveCallbacks(Action action) => looper.Remove(this, t => t is Action a && a.Equals(action));

        public Message ObtainMessage() => new Message { Target = this };
        public bool SendMessage(Message msg) { msg.Target = this; return looper.Enqueue(this, () => DispatchMessage(msg), msg, 0); }
        public virtual void DispatchMessage(Message msg) => HandleMessage(msg);
        public virtual void HandleMessage(Message msg) { }
    }

    public sealed class Message : Java.Lang.Object
    {
        Bundle data;
        public Java.Lang.Object Obj { get; set; }
        public Handler Target { get; set; }
        public Bundle Data { get => data ??= new Bundle(); set => data = value; }
        public void SendToTarget() => Target.SendMessage(this);
    }

    public sealed class PowerManager : Java.Lang.Object
    {
        // The host has no screen to turn off: it is always interactive.
        public bool IsInteractive => true;
        public bool IsScreenOn => true;
    }

    public class Environment : Java.Lang.Object
    {
        public static string DirectoryDownloads => "Download";
        // Shared storage is a folder under the host's data root on this machine.
        public static Java.IO.File ExternalStorageDirectory => Folder(System.IO.Path.Combine(Android.Content.HostContext.DataRoot, "external"));
        public static Java.IO.File GetExternalStoragePublicDirectory(string type) => Folder(System.IO.Path.Combine(ExternalStorageDirectory.Path, type));
        // A folder of this machine, made when missing.
        internal static Java.IO.File Folder(string path) { System.IO.Directory.CreateDirectory(path); return new Java.IO.File(path); }
    }

    public class Process : Java.Lang.Object
    {
        static readonly List<int> killed = new List<int>();
        public static int MyPid() => System.Environment.ProcessId;
        // Recorded only: the host must outlive the app's request to end itself.
        public static void KillProcess(int pid) { lock (killed) killed.Add(pid); }
        public static IReadOnlyList<int> KilledProcesses { get { lock (killed) return killed.ToArray(); } }
    }
}
