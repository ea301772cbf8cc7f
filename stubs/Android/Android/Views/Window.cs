// Stands in for Android.Views.Window of Mono.Android (android.view.Window) and WindowManagerFlags (Android's values):
// the window of an activity keeps its flags; there is no screen, so nothing else follows from them.
using System;

namespace Android.Views
{
    [Flags]
    public enum WindowManagerFlags { Fullscreen = 1024 }

    public class Window : Java.Lang.Object
    {
        public WindowManagerFlags Flags { get; private set; }
        public virtual void AddFlags(WindowManagerFlags flags) => SetFlags(flags, flags);
        public virtual void ClearFlags(WindowManagerFlags flags) => SetFlags(0, flags);
        public virtual void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) => Flags = (Flags & ~mask) | (flags & mask);
    }
}
