// Stands in for the layout containers of Android.Widget in Mono.Android: AbsoluteLayout, FrameLayout, LinearLayout
// (children measured one after another along its orientation), RelativeLayout (no layout rules are used by the code,
// so it measures as a FrameLayout), ScrollView and HorizontalScrollView. Nothing is laid out or scrolled here.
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
        /// <summary>
        /// The gravity is dropped; Android's LinearLayout uses it to place its children.
        /// </summary>
        public virtual void SetGravity(GravityFlags gravity) { }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => Orientation == Orientation.Horizontal
            ? new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent) : new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
        protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) => new LayoutParams(p);
        protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) => p is LayoutParams;

        // Children are measured one after another along the orientation.
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            bool vertical = Orientation == Orientation.Vertical;
            int mainSpec = vertical ? heightMeasureSpec : widthMeasureSpec;
            int used = 0, cross = 0;
            for (int i = 0; i < ChildCount; i++)
            {
                View child = GetChildAt(i);
                if (child.Visibility == ViewStates.Gone) continue;
                var p = Margins(child);
                // Layout weights are never applied; Android's LinearLayout gives leftover space to
                // weighted children in a second pass.
                if (vertical) MeasureChildWithMargins(child, widthMeasureSpec, 0, heightMeasureSpec, used);
                else MeasureChildWithMargins(child, widthMeasureSpec, used, heightMeasureSpec, 0);
                used += vertical ? child.MeasuredHeight + p.TopMargin + p.BottomMargin : child.MeasuredWidth + p.LeftMargin + p.RightMargin;
                cross = Math.Max(cross, vertical ? child.MeasuredWidth + p.LeftMargin + p.RightMargin : child.MeasuredHeight + p.TopMargin + p.BottomMargin);
            }
            int padMain = vertical ? PaddingTop + PaddingBottom : PaddingLeft + PaddingRight;
            int w = vertical ? cross + PaddingLeft + PaddingRight : used + padMain;
            int h = vertical ? used + padMain : cross + PaddingTop + PaddingBottom;
            SetMeasuredDimension(ResolveSize(Math.Max(w, SuggestedMinimumWidth), widthMeasureSpec), ResolveSize(Math.Max(h, SuggestedMinimumHeight), heightMeasureSpec));
        }

        // The child's margins; parameters without margins (set on the child after it was added) count as none.
        internal static MarginLayoutParams Margins(View child)
            => child.LayoutParameters as MarginLayoutParams ?? new MarginLayoutParams(child.LayoutParameters ?? new ViewGroup.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent));

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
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
        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ScrollView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
    }

    public class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
    }
}
