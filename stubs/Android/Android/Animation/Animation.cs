// Stands in for Android.Animation of Mono.Android: Animator and ValueAnimator. A started ValueAnimator runs on the
// main loop, one frame every 16 ms of the loop's clock, and raises Update with the interpolated value and
// AnimationRepeat at each repeat, as android.animation.ValueAnimator does.
using System;
using Android.OS;

namespace Android.Animation
{
    public interface ITimeInterpolator : Android.Runtime.IJavaObject
    {
        float GetInterpolation(float input);
    }

    public enum ValueAnimatorRepeatMode { Restart = 1, Reverse = 2 }

    public abstract class Animator : Java.Lang.Object
    {
        public event EventHandler AnimationStart, AnimationEnd, AnimationCancel, AnimationRepeat;
        public abstract Animator SetDuration(long duration);
        public abstract void SetInterpolator(ITimeInterpolator value);
        public virtual void Start() => AnimationStart?.Invoke(this, EventArgs.Empty);
        public virtual void Cancel() => AnimationCancel?.Invoke(this, EventArgs.Empty);
        public virtual void End() => AnimationEnd?.Invoke(this, EventArgs.Empty);
        protected void OnRepeat() => AnimationRepeat?.Invoke(this, EventArgs.Empty);
    }

    public class ValueAnimator : Animator
    {
        public const int Infinite = -1;
        const int FrameMillis = 16;

        static readonly Handler main = new Handler(Looper.MainLooper);
        // android.view.animation.AccelerateDecelerateInterpolator, the default.
        static readonly Func<float, float> accelerateDecelerate = t => (float)(Math.Cos((t + 1) * Math.PI) / 2.0) + 0.5f;

        readonly Action frame;
        float[] values = new float[0];
        Func<float, float> ease = accelerateDecelerate;
        long duration = 300, startTime;
        int repeated;
        bool running;

        public ValueAnimator() { frame = Frame; }

        public static ValueAnimator OfFloat(params float[] values) => new ValueAnimator { values = (float[])values.Clone() };

        public Java.Lang.Object AnimatedValue { get; private set; }
        public int RepeatCount { get; set; }
        public ValueAnimatorRepeatMode RepeatMode { get; set; } = ValueAnimatorRepeatMode.Restart;

        public event EventHandler<AnimatorUpdateEventArgs> Update;

        public override Animator SetDuration(long duration)
        {
            if (duration < 0) throw new Java.Lang.IllegalArgumentException("Animators cannot have negative duration: " + duration);
            this.duration = duration;
            return this;
        }
        // Like Android, a null interpolator means linear.
        public override void SetInterpolator(ITimeInterpolator value) => ease = value == null ? (t => t) : value.GetInterpolation;

        public override void Start()
        {
            main.RemoveCallbacks(frame);
            running = true;
            repeated = 0;
            startTime = SystemClock.UptimeMillis();
            base.Start();
            SetFraction(0f);
            main.PostDelayed(frame, FrameMillis);
        }
        public override void Cancel()
        {
            if (!running) return;
            Stop();
            base.Cancel();
            base.End();
        }
        // Jumps to the end value (the start, after an odd number of reversed repeats) and ends.
        public override void End()
        {
            if (!running) Start();
            bool reversed = RepeatMode == ValueAnimatorRepeatMode.Reverse && (repeated % 2) == 1;
            SetFraction(reversed ? 0f : 1f);
            Stop();
            base.End();
        }
        void Stop()
        {
            running = false;
            main.RemoveCallbacks(frame);
        }

        void Frame()
        {
            if (!running) return;
            float fraction = duration == 0 ? 1f : (SystemClock.UptimeMillis() - startTime) / (float)duration;
            while (fraction >= 1f && (RepeatCount == Infinite || repeated < RepeatCount))
            {
                repeated++;
                fraction -= 1f;
                startTime += duration;
                OnRepeat();
                if (!running) return;
            }
            if (fraction >= 1f)
            {
                End();
                return;
            }
            bool reversed = RepeatMode == ValueAnimatorRepeatMode.Reverse && (repeated % 2) == 1;
            SetFraction(reversed ? 1f - fraction : fraction);
            if (running) main.PostDelayed(frame, FrameMillis);
        }

        void SetFraction(float fraction)
        {
            float t = ease(fraction);
            if (values.Length == 0) return;
            float value;
            if (values.Length == 1) value = values[0] * t;
            else
            {
                float pos = t * (values.Length - 1);
                int i = Math.Clamp((int)Math.Floor(pos), 0, values.Length - 2);
                value = values[i] + (values[i + 1] - values[i]) * (pos - i);
            }
            AnimatedValue = new Java.Lang.Float(value);
            Update?.Invoke(this, new AnimatorUpdateEventArgs());
        }

        public class AnimatorUpdateEventArgs : EventArgs { }
    }
}
