// Stands in for the input types of Android.Views in Mono.Android: InputEvent, MotionEvent, KeyEvent with Keycode, and
// GestureDetector. No touch or key ever reaches this host (nothing here can make an event), so these only carry the
// members the app reads, overrides or calls.
using System;

namespace Android.Views
{
    public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3 }

    public enum Keycode { }

    public abstract class InputEvent : Java.Lang.Object
    {
    }

    public sealed class KeyEvent : InputEvent
    {
        KeyEvent() { }
    }

    public sealed class MotionEvent : InputEvent
    {
        MotionEvent() { }

        public MotionEventActions Action { get; set; }
        public float GetX() => 0;
        public float GetY() => 0;
        public float GetY(int pointerIndex) => 0;
        public float RawX => 0;
        public float RawY => 0;
        public int GetPointerId(int pointerIndex) => 0;
        public int FindPointerIndex(int pointerId) => 0;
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

        public GestureDetector(IOnGestureListener listener)
        {
        }

        public virtual bool OnTouchEvent(MotionEvent ev) => false;
    }
}
