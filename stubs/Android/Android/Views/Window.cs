// Stands in for Android.Views.Window of Mono.Android (android.view.Window) and WindowManagerFlags (Android's values):
// the window of an activity keeps its flags; there is no screen, so nothing else follows from them.
using System;
using Android.Content;

namespace Android.Views
{
    [Flags]
    public enum WindowManagerFlags
    {
        AllowLockWhileScreenOn = 1, DimBehind = 2, NotFocusable = 8, NotTouchable = 16, KeepScreenOn = 128, LayoutInScreen = 256,
        LayoutNoLimits = 512, Fullscreen = 1024, ForceNotFullscreen = 2048, Secure = 8192, ShowWhenLocked = 524288,
        HardwareAccelerated = 16777216, TranslucentStatus = 67108864, TranslucentNavigation = 134217728,
    }

    public class Window : Java.Lang.Object
    {
        public Window(Context context) { Context = context; }
        public Context Context { get; }
        public WindowManagerFlags Flags { get; private set; }
        public virtual void AddFlags(WindowManagerFlags flags) => SetFlags(flags, flags);
        public virtual void ClearFlags(WindowManagerFlags flags) => SetFlags(0, flags);
        public virtual void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) => Flags = (Flags & ~mask) | (flags & mask);
    }
}
