// Stands in for Android.Views.View of Mono.Android (android.view.View): a view that holds its context, parent, id, tag,
// visibility, layout parameters, padding, background and measured/laid-out box; Measure/Layout/Draw run the On*
// hooks the way Android's traversal does.
// Nothing is rendered: Invalidate and RequestLayout only mark the view. Also the view enums with Android's values.
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
    public enum LayerType { None = 0, Software = 1 }
    public enum MeasureSpecMode { Unspecified = 0, Exactly = 1073741824, AtMost = -2147483648 }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0, CenterHorizontal = 1, Left = 3, Right = 5, FillHorizontal = 7, CenterVertical = 16, Center = 17,
        Top = 48, Bottom = 80, FillVertical = 112, Fill = 119, ClipHorizontal = 8, ClipVertical = 128,
        Start = 8388611, End = 8388613,
    }

    public interface IViewParent : IJavaObject
    {
        IViewParent Parent { get; }
        void RequestLayout();
    }

    public class View : Java.Lang.Object
    {
        public const int NoId = -1;

        static readonly Handler mainHandler = new Handler(Looper.MainLooper);
        readonly Context context;
        ViewStates visibility = ViewStates.Visible;
        EventHandler click;

        public View(Context context) { this.context = context; }
        public View(Context context, IAttributeSet attrs) : this(context) { }
        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context) { }

        public Context Context => context;
        public virtual Resources Resources => context?.Resources ?? Resources.Host;
        public virtual int Id { get; set; } = NoId;
        public virtual Java.Lang.Object Tag { get; set; }
        public virtual bool Enabled { get; set; } = true;
        public virtual Drawable Background { get; set; }
        public virtual float TranslationY { get; set; }
        public virtual ViewGroup.LayoutParams LayoutParameters { get; set; }
        public LayerType LayerType { get; private set; }
        public virtual int Baseline => -1;

        // The parent this view was added to (a ViewGroup), or null.
        public IViewParent Parent { get; internal set; }

        public virtual ViewStates Visibility
        {
            get => visibility;
            set
            {
                if (visibility == value) return;
                visibility = value;
                DispatchVisibilityChanged(this, value);
                RequestLayout();
                Invalidate();
            }
        }

        // Android tells the view whose visibility changed and every descendant.
        internal virtual void DispatchVisibilityChanged(View changedView, ViewStates v) => OnVisibilityChanged(changedView, v);
        protected virtual void OnVisibilityChanged(View changedView, ViewStates visibility) { }

        // Handlers run on the main loop while the view is attached; like Android, a detached view has none.
        public virtual Handler Handler => IsAttachedToWindow ? mainHandler : null;
        public bool IsAttachedToWindow { get; private set; }

        // Called by the host when the view (or its root) is put in a window, and by ViewGroup for children added later.
        public virtual void DispatchAttachedToWindow()
        {
            if (IsAttachedToWindow) return;
            IsAttachedToWindow = true;
            OnAttachedToWindow();
        }
        public virtual void DispatchDetachedFromWindow()
        {
            if (!IsAttachedToWindow) return;
            OnDetachedFromWindow();
            IsAttachedToWindow = false;
        }
        protected virtual void OnAttachedToWindow() { }
        protected virtual void OnDetachedFromWindow() { }

        // Padding
        public virtual int PaddingLeft { get; private set; }
        public virtual int PaddingTop { get; private set; }
        public virtual int PaddingRight { get; private set; }
        public virtual int PaddingBottom { get; private set; }
        public virtual void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom;
            RequestLayout();
        }
        protected virtual int TopPaddingOffset => 0;
        protected virtual int BottomPaddingOffset => 0;

        // Measuring and layout, as Android's traversal: Measure calls OnMeasure, which must set the measured size.
        public int MeasuredWidth { get; private set; }
        public int MeasuredHeight { get; private set; }
        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Right { get; private set; }
        public int Bottom { get; private set; }
        public int Width => Right - Left;
        public int Height => Bottom - Top;
        public virtual int ScrollX { get; protected internal set; }
        public virtual int ScrollY { get; protected internal set; }
        public bool IsLayoutRequested { get; private set; } = true;
        public bool IsDirty { get; private set; } = true;
        public virtual int MinimumWidth { get; set; }
        public virtual int MinimumHeight { get; set; }
        protected virtual int SuggestedMinimumWidth => Math.Max(MinimumWidth, Background?.MinimumWidth ?? 0);
        protected virtual int SuggestedMinimumHeight => Math.Max(MinimumHeight, Background?.MinimumHeight ?? 0);

        public void Measure(int widthMeasureSpec, int heightMeasureSpec)
        {
            traversing++;
            try { OnMeasure(widthMeasureSpec, heightMeasureSpec); }
            finally { traversing--; }
        }
        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
            => SetMeasuredDimension(GetDefaultSize(SuggestedMinimumWidth, widthMeasureSpec), GetDefaultSize(SuggestedMinimumHeight, heightMeasureSpec));
        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight) { MeasuredWidth = measuredWidth; MeasuredHeight = measuredHeight; }

        public static int GetDefaultSize(int size, int measureSpec)
            => MeasureSpec.GetMode(measureSpec) == MeasureSpecMode.Unspecified ? size : MeasureSpec.GetSize(measureSpec);
        public static int ResolveSize(int size, int measureSpec)
        {
            int specSize = MeasureSpec.GetSize(measureSpec);
            switch (MeasureSpec.GetMode(measureSpec))
            {
                case MeasureSpecMode.AtMost: return Math.Min(size, specSize);
                case MeasureSpecMode.Exactly: return specSize;
                default: return size;
            }
        }

        public void Layout(int l, int t, int r, int b)
        {
            bool changed = l != Left || t != Top || r != Right || b != Bottom;
            int oldw = Width, oldh = Height;
            Left = l; Top = t; Right = r; Bottom = b;
            traversing++;
            try
            {
                if (changed && (oldw != Width || oldh != Height)) OnSizeChanged(Width, Height, oldw, oldh);
                OnLayout(changed, l, t, r, b);
            }
            finally { traversing--; }
            IsLayoutRequested = false;
        }
        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom) { }
        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh) { }

        // The request climbs to the root; an attached root then runs one measure-and-layout pass on the main loop,
        // as Android's next traversal would.
        public virtual void RequestLayout()
        {
            IsLayoutRequested = true;
            if (Parent != null) Parent.RequestLayout();
            else if (IsAttachedToWindow && !traversalScheduled && traversing == 0)
            {
                traversalScheduled = true;
                mainHandler.Post(() =>
                {
                    traversalScheduled = false;
                    if (IsAttachedToWindow) LayoutAsRoot(Width, Height);
                });
            }
        }
        bool traversalScheduled;
        // Requests made while a measure or layout pass runs are served by that pass.
        [ThreadStatic] static int traversing;

        // Measures this view exactly at width x height and lays it out at (0, 0): a host does this for a window's root.
        public void LayoutAsRoot(int width, int height)
        {
            Measure(MeasureSpec.MakeMeasureSpec(width, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(height, MeasureSpecMode.Exactly));
            Layout(0, 0, width, height);
        }
        public virtual void Invalidate() => IsDirty = true;
        public virtual void SetLayerType(LayerType layerType, Paint paint) => LayerType = layerType;
        public virtual void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);
        // No drawing cache and no animation are kept here, so there is nothing to drop.
        public virtual void DestroyDrawingCache() { }
        public virtual void ClearAnimation() { }

        // Drawing, as Android's View.draw: background, content (OnDraw), then children (DispatchDraw).
        public virtual void Draw(Canvas canvas)
        {
            if (Background != null)
            {
                Background.SetBounds(0, 0, Width, Height);
                Background.Draw(canvas);
            }
            OnDraw(canvas);
            DispatchDraw(canvas);
            IsDirty = false;
        }
        protected virtual void OnDraw(Canvas canvas) { }
        protected virtual void DispatchDraw(Canvas canvas) { }

        // The top-left corner in window coordinates: own position plus every ancestor's, less their scroll.
        public virtual void GetLocationInWindow(int[] location)
        {
            int x = 0, y = 0;
            for (View v = this; v != null; v = v.Parent as View)
            {
                x += v.Left;
                y += v.Top + (int)v.TranslationY;
                if (v != this) { x -= v.ScrollX; y -= v.ScrollY; }
            }
            location[0] = x;
            location[1] = y;
        }

        // Finding views by id: this view, then (for view groups) its descendants in child order.
        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);
        public View FindViewById(int id) => id == NoId ? null : FindViewTraversal(id);
        internal virtual View FindViewTraversal(int id) => Id == id ? this : null;

        // Clicks and touch
        public event EventHandler Click { add => click += value; remove => click -= value; }
        public virtual bool PerformClick()
        {
            if (click == null) return false;
            click(this, EventArgs.Empty);
            return true;
        }
        // A clickable view (one with a click listener) takes the gesture and clicks on release, as Android does.
        public virtual bool OnTouchEvent(MotionEvent e)
        {
            if (click == null) return false;
            if (e.Action == MotionEventActions.Up && Enabled) PerformClick();
            return true;
        }

        public static class MeasureSpec
        {
            const int ModeMask = unchecked((int)0xC0000000);
            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & ~ModeMask) | ((int)mode & ModeMask);
            public static int GetSize(int measureSpec) => measureSpec & ~ModeMask;
            public static MeasureSpecMode GetMode(int measureSpec) => (MeasureSpecMode)(measureSpec & ModeMask);
        }
    }
}
