// Stands in for the input types of Android.Views in Mono.Android: InputEvent, MotionEvent (one pointer, id 0),
// KeyEvent with Keycode, and GestureDetector, which turns a touch stream into the
// IOnGestureListener calls the way android.view.GestureDetector does (press and long-press timers run on the main loop).
using System;
using Android.OS;

namespace Android.Views
{
    public enum MotionEventActions
    {
        Down = 0, Up = 1, Move = 2, Cancel = 3, Outside = 4, PointerDown = 5, PointerUp = 6, HoverMove = 7, Scroll = 8,
        HoverEnter = 9, HoverExit = 10, Mask = 255, PointerIndexMask = 65280, PointerIndexShift = 8,
    }

    public enum Keycode
    {
        Unknown = 0, Home = 3, Back = 4, Call = 5, Endcall = 6, DpadUp = 19, DpadDown = 20, DpadLeft = 21, DpadRight = 22,
        DpadCenter = 23, VolumeUp = 24, VolumeDown = 25, Power = 26, Camera = 27, Tab = 61, Space = 62, Enter = 66, Del = 67,
        Menu = 82, Search = 84, PageUp = 92, PageDown = 93, Escape = 111, ForwardDel = 112, MoveHome = 122, MoveEnd = 123,
    }

    public abstract class InputEvent : Java.Lang.Object
    {
        public abstract long EventTime { get; }
    }

    public sealed class KeyEvent : InputEvent
    {
        public override long EventTime { get; }
    }

    public sealed class MotionEvent : InputEvent
    {
        float x, y;
        long eventTime;

        MotionEvent() { }

        public static MotionEvent Obtain(MotionEvent other)
            => new MotionEvent { DownTime = other.DownTime, eventTime = other.eventTime, Action = other.Action, x = other.x, y = other.y };

        public MotionEventActions Action { get; set; }
        public MotionEventActions ActionMasked => Action & MotionEventActions.Mask;
        public long DownTime { get; private set; }
        public override long EventTime => eventTime;

        // No view offsets are applied here, so X/Y and RawX/RawY agree.
        public float GetX() => x;
        public float GetY() => y;
        public float GetY(int pointerIndex) => pointerIndex == 0 ? GetY() : throw new Java.Lang.IllegalArgumentException("pointerIndex out of range");
        public float RawX => x;
        public float RawY => y;
        public int GetPointerId(int pointerIndex) => pointerIndex == 0 ? 0 : throw new Java.Lang.IllegalArgumentException("pointerIndex out of range");
        public int FindPointerIndex(int pointerId) => pointerId == 0 ? 0 : -1;
    }

    public class GestureDetector : Java.Lang.Object
    {
        public interface IOnGestureListener : Android.Runtime.IJavaObject
        {
            bool OnDown(MotionEvent e);
            bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
            void OnLongPress(MotionEvent e);
            bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);
            void OnShowPress(MotionEvent e);
            bool OnSingleTapUp(MotionEvent e);
        }

        // android.view.ViewConfiguration defaults (in pixels at density 1, and milliseconds).
        public const int TouchSlop = 8, MinimumFlingVelocity = 50, MaximumFlingVelocity = 8000, TapTimeout = 100, LongPressTimeout = 500;

        static readonly Handler main = new Handler(Looper.MainLooper);
        readonly IOnGestureListener listener;
        readonly Action showPress, longPress;
        MotionEvent down, previous;
        float lastX, lastY, velocityX, velocityY;
        bool inTapRegion, inLongPress;

        public GestureDetector(IOnGestureListener listener)
        {
            this.listener = listener ?? throw new ArgumentNullException(nameof(listener));
            showPress = () => { if (down != null) listener.OnShowPress(down); };
            longPress = () => { if (down != null) { inLongPress = true; inTapRegion = false; listener.OnLongPress(down); } };
        }

        public virtual bool OnTouchEvent(MotionEvent ev)
        {
            float x = ev.GetX(), y = ev.GetY();
            bool handled = false;
            switch (ev.ActionMasked)
            {
                case MotionEventActions.Down:
                    down = MotionEvent.Obtain(ev);
                    previous = down;
                    lastX = x; lastY = y; velocityX = velocityY = 0;
                    inTapRegion = true; inLongPress = false;
                    main.RemoveCallbacks(showPress);
                    main.RemoveCallbacks(longPress);
                    main.PostDelayed(showPress, TapTimeout);
                    main.PostDelayed(longPress, TapTimeout + LongPressTimeout);
                    handled = listener.OnDown(ev);
                    break;
                case MotionEventActions.Move:
                    if (down == null || inLongPress) break;
                    float dx = lastX - x, dy = lastY - y;
                    long dt = Math.Max(1, ev.EventTime - previous.EventTime);
                    velocityX = -dx * 1000f / dt; velocityY = -dy * 1000f / dt;
                    previous = MotionEvent.Obtain(ev);
                    if (inTapRegion)
                    {
                        float tx = x - down.GetX(), ty = y - down.GetY();
                        if (tx * tx + ty * ty > TouchSlop * TouchSlop)
                        {
                            inTapRegion = false;
                            main.RemoveCallbacks(showPress);
                            main.RemoveCallbacks(longPress);
                            handled = listener.OnScroll(down, ev, dx, dy);
                            lastX = x; lastY = y;
                        }
                    }
                    else if (Math.Abs(dx) >= 1 || Math.Abs(dy) >= 1)
                    {
                        handled = listener.OnScroll(down, ev, dx, dy);
                        lastX = x; lastY = y;
                    }
                    break;
                case MotionEventActions.Up:
                    if (down == null) break;
                    main.RemoveCallbacks(showPress);
                    main.RemoveCallbacks(longPress);
                    if (inLongPress) inLongPress = false;
                    else if (inTapRegion) handled = listener.OnSingleTapUp(ev);
                    else
                    {
                        float vx = Math.Clamp(velocityX, -MaximumFlingVelocity, MaximumFlingVelocity), vy = Math.Clamp(velocityY, -MaximumFlingVelocity, MaximumFlingVelocity);
                        if (Math.Abs(vx) > MinimumFlingVelocity || Math.Abs(vy) > MinimumFlingVelocity)
                            handled = listener.OnFling(down, ev, vx, vy);
                    }
                    down = previous = null;
                    break;
                case MotionEventActions.Cancel:
                    main.RemoveCallbacks(showPress);
                    main.RemoveCallbacks(longPress);
                    down = previous = null;
                    inTapRegion = inLongPress = false;
                    break;
            }
            return handled;
        }
    }
}
