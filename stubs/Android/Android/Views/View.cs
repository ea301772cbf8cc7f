// Stands in for Android.Views.View of Mono.Android (android.view.View): a view that holds its context, parent, id, tag,
// visibility, layout parameters, padding, background and measured size; Measure runs OnMeasure as Android does.
// No view is put in a window, laid out, drawn or touched here, so those members are plain hooks. Also the view
// enums with Android's values.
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
    public enum LayerType { Software = 1 }
    public enum MeasureSpecMode { Unspecified = 0, Exactly = 1073741824, AtMost = -2147483648 }

    [Flags]
    public enum GravityFlags { }

    public interface IViewParent : IJavaObject
    {
        IViewParent Parent { get; }
    }

    public class View : Java.Lang.Object
    {
        public const int NoId = -1;

        readonly Context context;
        ViewStates visibility = ViewStates.Visible;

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
            }
        }

        // Android tells the view whose visibility changed and every descendant.
        internal virtual void DispatchVisibilityChanged(View changedView, ViewStates v) => OnVisibilityChanged(changedView, v);
        protected virtual void OnVisibilityChanged(View changedView, ViewStates visibility) { }

        // Like Android, a view that is not in a window has no handler.
        public virtual Handler Handler => null;
        protected virtual void OnAttachedToWindow() { }

        // Padding
        public virtual int PaddingLeft { get; private set; }
        public virtual int PaddingTop { get; private set; }
        public virtual int PaddingRight { get; private set; }
        public virtual int PaddingBottom { get; private set; }
        public virtual void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom;
        }
        protected virtual int TopPaddingOffset => 0;
        protected virtual int BottomPaddingOffset => 0;

        // Measuring, as Android's: Measure calls OnMeasure, which must set the measured size. Nothing lays a view out
        // here, so its box stays empty.
        public int MeasuredWidth { get; private set; }
        public int MeasuredHeight { get; private set; }
        public int Left { get; }
        public int Top { get; }
        public int Width { get; }
        public int Height { get; }
        protected virtual int SuggestedMinimumWidth => Background?.MinimumWidth ?? 0;
        protected virtual int SuggestedMinimumHeight => Background?.MinimumHeight ?? 0;

        public void Measure(int widthMeasureSpec, int heightMeasureSpec) => OnMeasure(widthMeasureSpec, heightMeasureSpec);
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

        public virtual void RequestLayout() { }
        public virtual void Invalidate() { }
        public virtual void SetLayerType(LayerType layerType, Paint paint) { }
        public virtual void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);
        // No drawing cache and no animation are kept here, so there is nothing to drop.
        public virtual void DestroyDrawingCache() { }
        public virtual void ClearAnimation() { }

        public virtual void Draw(Canvas canvas) { }
        protected virtual void OnDraw(Canvas canvas) { }
        protected virtual void DispatchDraw(Canvas canvas) { }
        public virtual void GetLocationInWindow(int[] location) { }

        // Finding views by id: this view, then (for view groups) its descendants in child order.
        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);
        public View FindViewById(int id) => id == NoId ? null : FindViewTraversal(id);
        internal virtual View FindViewTraversal(int id) => Id == id ? this : null;

        // Clicks and touch
        public event EventHandler Click { add { } remove { } }
        public virtual bool OnTouchEvent(MotionEvent e) => false;

        public static class MeasureSpec
        {
            const int ModeMask = unchecked((int)0xC0000000);
            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & ~ModeMask) | ((int)mode & ModeMask);
            public static int GetSize(int measureSpec) => measureSpec & ~ModeMask;
            public static MeasureSpecMode GetMode(int measureSpec) => (MeasureSpecMode)(measureSpec & ModeMask);
        }
    }
}
