// Stands in for the layout containers of Android.Widget in Mono.Android: AbsoluteLayout, FrameLayout, LinearLayout
// (children stacked along its orientation, extra room shared by weight), RelativeLayout (no layout rules are used by
// the code, so children sit at the padded corner as in a FrameLayout), ScrollView and HorizontalScrollView (one child
// measured without limit along the scroll axis; a drag beyond the touch slop scrolls it, within its bounds).
using System;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public enum Orientation { Horizontal = 0, Vertical = 1 }

    public class AbsoluteLayout : ViewGroup
    {
        public AbsoluteLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);
        protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) => new LayoutParams(p);
        protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) => p is LayoutParams;

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public Orientation Orientation { get; set; } = Orientation.Horizontal;
        public GravityFlags Gravity { get; private set; } = GravityFlags.Start | GravityFlags.Top;
        public virtual void SetGravity(GravityFlags gravity)
        {
            if (Gravity == gravity) return;
            Gravity = gravity;
            RequestLayout();
        }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => Orientation == Orientation.Horizontal
            ? new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent) : new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
        protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) => new LayoutParams(p);
        protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) => p is LayoutParams;

        // Children are measured one after another along the orientation; room left over under an exact size goes to
        // the weighted children in proportion to their weights.
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            bool vertical = Orientation == Orientation.Vertical;
            int mainSpec = vertical ? heightMeasureSpec : widthMeasureSpec;
            int used = 0, cross = 0;
            float weights = 0;
            for (int i = 0; i < ChildCount; i++)
            {
                View child = GetChildAt(i);
                if (child.Visibility == ViewStates.Gone) continue;
                var p = Margins(child);
                weights += (p as LayoutParams)?.Weight ?? 0;
                if (vertical) MeasureChildWithMargins(child, widthMeasureSpec, 0, heightMeasureSpec, used);
                else MeasureChildWithMargins(child, widthMeasureSpec, used, heightMeasureSpec, 0);
                used += vertical ? child.MeasuredHeight + p.TopMargin + p.BottomMargin : child.MeasuredWidth + p.LeftMargin + p.RightMargin;
                cross = Math.Max(cross, vertical ? child.MeasuredWidth + p.LeftMargin + p.RightMargin : child.MeasuredHeight + p.TopMargin + p.BottomMargin);
            }
            int padMain = vertical ? PaddingTop + PaddingBottom : PaddingLeft + PaddingRight;
            int room = MeasureSpec.GetSize(mainSpec) - padMain - used;
            if (weights > 0 && room > 0 && MeasureSpec.GetMode(mainSpec) == MeasureSpecMode.Exactly)
            {
                for (int i = 0; i < ChildCount; i++)
                {
                    View child = GetChildAt(i);
                    if (child.Visibility == ViewStates.Gone || !(child.LayoutParameters is LayoutParams p) || p.Weight <= 0) continue;
                    int share = (int)(room * p.Weight / weights);
                    int size = (vertical ? child.MeasuredHeight : child.MeasuredWidth) + share;
                    int exact = MeasureSpec.MakeMeasureSpec(size, MeasureSpecMode.Exactly);
                    if (vertical) child.Measure(GetChildMeasureSpec(widthMeasureSpec, PaddingLeft + PaddingRight + p.LeftMargin + p.RightMargin, p.Width), exact);
                    else child.Measure(exact, GetChildMeasureSpec(heightMeasureSpec, PaddingTop + PaddingBottom + p.TopMargin + p.BottomMargin, p.Height));
                    used += share;
                }
            }
            int w = vertical ? cross + PaddingLeft + PaddingRight : used + padMain;
            int h = vertical ? used + padMain : cross + PaddingTop + PaddingBottom;
            SetMeasuredDimension(ResolveSize(Math.Max(w, SuggestedMinimumWidth), widthMeasureSpec), ResolveSize(Math.Max(h, SuggestedMinimumHeight), heightMeasureSpec));
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            bool vertical = Orientation == Orientation.Vertical;
            int x = PaddingLeft, y = PaddingTop;
            int innerW = r - l - PaddingLeft - PaddingRight, innerH = b - t - PaddingTop - PaddingBottom;
            for (int i = 0; i < ChildCount; i++)
            {
                View child = GetChildAt(i);
                if (child.Visibility == ViewStates.Gone) continue;
                var p = Margins(child);
                GravityFlags g = (p as LayoutParams)?.Gravity is GravityFlags cg && (int)cg != -1 ? cg : Gravity;
                if (vertical)
                {
                    int cx = PaddingLeft + p.LeftMargin + Offset(g & GravityFlags.FillHorizontal, innerW - p.LeftMargin - p.RightMargin - child.MeasuredWidth, GravityFlags.CenterHorizontal, GravityFlags.Right);
                    y += p.TopMargin;
                    child.Layout(cx, y, cx + child.MeasuredWidth, y + child.MeasuredHeight);
                    y += child.MeasuredHeight + p.BottomMargin;
                }
                else
                {
                    int cy = PaddingTop + p.TopMargin + Offset(g & GravityFlags.FillVertical, innerH - p.TopMargin - p.BottomMargin - child.MeasuredHeight, GravityFlags.CenterVertical, GravityFlags.Bottom);
                    x += p.LeftMargin;
                    child.Layout(x, cy, x + child.MeasuredWidth, cy + child.MeasuredHeight);
                    x += child.MeasuredWidth + p.RightMargin;
                }
            }
        }

        // The child's margins; parameters without margins (set on the child after it was added) count as none.
        internal static MarginLayoutParams Margins(View child)
            => child.LayoutParameters as MarginLayoutParams ?? new MarginLayoutParams(child.LayoutParameters ?? new ViewGroup.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent));

        static int Offset(GravityFlags axis, int room, GravityFlags center, GravityFlags end)
            => axis == center ? room / 2 : axis == end ? room : 0;

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source)
            {
                if (source is LayoutParams p) { Weight = p.Weight; Gravity = p.Gravity; }
            }
            public float Weight { get; set; }
            public GravityFlags Gravity { get; set; } = (GravityFlags)(-1);
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
        protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) => new LayoutParams(p);
        protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) => p is LayoutParams;

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int w, int h) : base(w, h) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { Drag = new ScrollDrag(this, true); }
        public ScrollView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Drag = new ScrollDrag(this, true); }

        readonly ScrollDrag Drag;
        protected override void MeasureChildWithMargins(View child, int parentWidthMeasureSpec, int widthUsed, int parentHeightMeasureSpec, int heightUsed)
            => Drag.MeasureChild(child, parentWidthMeasureSpec, widthUsed, parentHeightMeasureSpec, heightUsed);
        public override bool OnInterceptTouchEvent(MotionEvent ev) => Drag.Intercept(ev);
        public override bool OnTouchEvent(MotionEvent e) => Drag.Touch(e);
    }

    public class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Drag = new ScrollDrag(this, false); }

        readonly ScrollDrag Drag;
        protected override void MeasureChildWithMargins(View child, int parentWidthMeasureSpec, int widthUsed, int parentHeightMeasureSpec, int heightUsed)
            => Drag.MeasureChild(child, parentWidthMeasureSpec, widthUsed, parentHeightMeasureSpec, heightUsed);
        public override bool OnInterceptTouchEvent(MotionEvent ev) => Drag.Intercept(ev);
        public override bool OnTouchEvent(MotionEvent e) => Drag.Touch(e);
    }

    // The scrolling of ScrollView (vertical) and HorizontalScrollView: the one child is measured without limit along the
    // axis, and once a drag passes the touch slop, movement scrolls the content within its bounds.
    sealed class ScrollDrag
    {
        readonly FrameLayout view;
        readonly bool vertical;
        float last;
        bool dragging;
        public ScrollDrag(FrameLayout view, bool vertical) { this.view = view; this.vertical = vertical; }

        public void MeasureChild(View child, int widthSpec, int widthUsed, int heightSpec, int heightUsed)
        {
            var p = LinearLayout.Margins(child);
            int free = View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);
            if (vertical) child.Measure(ViewGroup.GetChildMeasureSpec(widthSpec, view.PaddingLeft + view.PaddingRight + p.LeftMargin + p.RightMargin + widthUsed, p.Width), free);
            else child.Measure(free, ViewGroup.GetChildMeasureSpec(heightSpec, view.PaddingTop + view.PaddingBottom + p.TopMargin + p.BottomMargin + heightUsed, p.Height));
        }

        // How far the content can scroll: the child's size beyond the padded box.
        int MaxScroll
        {
            get
            {
                View child = view.GetChildAt(0);
                if (child == null) return 0;
                return vertical ? Math.Max(0, child.Height - (view.Height - view.PaddingTop - view.PaddingBottom)) : Math.Max(0, child.Width - (view.Width - view.PaddingLeft - view.PaddingRight));
            }
        }

        public void ScrollTo(int x, int y)
        {
            if (vertical) view.ScrollY = Math.Clamp(y, 0, MaxScroll); else view.ScrollX = Math.Clamp(x, 0, MaxScroll);
            view.Invalidate();
        }

        float Pos(MotionEvent e) => vertical ? e.GetY() : e.GetX();

        public bool Intercept(MotionEvent e)
        {
            switch (e.ActionMasked)
            {
                case MotionEventActions.Down: last = Pos(e); dragging = false; break;
                case MotionEventActions.Move: if (Math.Abs(Pos(e) - last) > GestureDetector.TouchSlop) { dragging = true; last = Pos(e); } break;
                case MotionEventActions.Up: case MotionEventActions.Cancel: dragging = false; break;
            }
            return dragging;
        }

        public bool Touch(MotionEvent e)
        {
            switch (e.ActionMasked)
            {
                case MotionEventActions.Down: last = Pos(e); dragging = false; return view.ChildCount > 0;
                case MotionEventActions.Move:
                    float pos = Pos(e), delta = last - pos;
                    if (!dragging && Math.Abs(delta) > GestureDetector.TouchSlop) dragging = true;
                    if (dragging)
                    {
                        if (vertical) ScrollTo(view.ScrollX, view.ScrollY + (int)delta); else ScrollTo(view.ScrollX + (int)delta, view.ScrollY);
                        last = pos;
                    }
                    return true;
                case MotionEventActions.Up: case MotionEventActions.Cancel: dragging = false; return true;
            }
            return false;
        }
    }
}
