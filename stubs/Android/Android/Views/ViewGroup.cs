// Stands in for Android.Views.ViewGroup of Mono.Android (android.view.ViewGroup): holds its children in order, sets
// their parent and layout parameters, tells OnViewAdded/OnViewRemoved, searches them in FindViewById and measures
// them from their layout parameters (Android's getChildMeasureSpec).
// Also ViewGroup.LayoutParams and MarginLayoutParams.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Util;

namespace Android.Views
{
    public abstract class ViewGroup : View, IViewParent
    {
        readonly List<View> children = new List<View>();

        protected ViewGroup(Context context) : base(context) { }
        protected ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public virtual int ChildCount => children.Count;
        public virtual View GetChildAt(int index) => index < 0 || index >= children.Count ? null : children[index];
        public virtual int IndexOfChild(View child) => children.IndexOf(child);

        public virtual void AddView(View child) => AddView(child, -1);
        public virtual void AddView(View child, int index) => AddView(child, index, child?.LayoutParameters ?? GenerateDefaultLayoutParams());
        public virtual void AddView(View child, LayoutParams @params) => AddView(child, -1, @params);
        public virtual void AddView(View child, int index, LayoutParams @params)
        {
            if (child == null) throw new Java.Lang.IllegalArgumentException("Cannot add a null child view to a ViewGroup");
            if (child.Parent != null) throw new InvalidOperationException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            if (@params == null) throw new Java.Lang.IllegalArgumentException("Cannot add a null child view to a ViewGroup");
            child.LayoutParameters = CheckLayoutParams(@params) ? @params : GenerateLayoutParams(@params);
            // Android throws IndexOutOfBoundsException for an index past the end; this adds the
            // child last.
            if (index < 0 || index > children.Count) index = children.Count;
            children.Insert(index, child);
            child.Parent = this;
            OnViewAdded(child);
        }

        public virtual void RemoveView(View view)
        {
            int index = children.IndexOf(view);
            if (index >= 0) RemoveViewAt(index);
        }
        public virtual void RemoveViewAt(int index)
        {
            View child = children[index];
            children.RemoveAt(index);
            child.Parent = null;
            OnViewRemoved(child);
        }
        public virtual void RemoveAllViewsInLayout()
        {
            while (children.Count > 0) RemoveViewAt(children.Count - 1);
        }

        public virtual void OnViewAdded(View child) { }
        public virtual void OnViewRemoved(View child) { }

        internal override void DispatchVisibilityChanged(View changedView, ViewStates v)
        {
            base.DispatchVisibilityChanged(changedView, v);
            foreach (View child in children.ToArray()) child.DispatchVisibilityChanged(changedView, v);
        }

        internal override View FindViewTraversal(int id)
        {
            if (Id == id) return this;
            foreach (View child in children.ToArray())
            {
                View found = child.FindViewTraversal(id);
                if (found != null) return found;
            }
            return null;
        }

        // Layout parameters
        protected virtual LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
        protected virtual LayoutParams GenerateLayoutParams(LayoutParams p) => p;
        protected virtual bool CheckLayoutParams(LayoutParams p) => p != null;

        // Measuring: each shown child gets Android's child spec; the group takes the largest child plus padding.
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // Android's ViewGroup keeps View's measuring, which ignores the children; this one
            // sizes to its largest child.
            int w = 0, h = 0;
            foreach (View child in children)
            {
                if (child.Visibility == ViewStates.Gone) continue;
                MeasureChildWithMargins(child, widthMeasureSpec, 0, heightMeasureSpec, 0);
                var m = child.LayoutParameters as MarginLayoutParams;
                w = Math.Max(w, child.MeasuredWidth + (m == null ? 0 : m.LeftMargin + m.RightMargin));
                h = Math.Max(h, child.MeasuredHeight + (m == null ? 0 : m.TopMargin + m.BottomMargin));
            }
            w = Math.Max(w + PaddingLeft + PaddingRight, SuggestedMinimumWidth);
            h = Math.Max(h + PaddingTop + PaddingBottom, SuggestedMinimumHeight);
            SetMeasuredDimension(ResolveSize(w, widthMeasureSpec), ResolveSize(h, heightMeasureSpec));
        }
        protected virtual void MeasureChildWithMargins(View child, int parentWidthMeasureSpec, int widthUsed, int parentHeightMeasureSpec, int heightUsed)
        {
            LayoutParams p = child.LayoutParameters;
            // Android casts to MarginLayoutParams and throws for plain LayoutParams; here they
            // count as no margins.
            var m = p as MarginLayoutParams;
            child.Measure(GetChildMeasureSpec(parentWidthMeasureSpec, PaddingLeft + PaddingRight + (m == null ? 0 : m.LeftMargin + m.RightMargin) + widthUsed, p.Width),
                GetChildMeasureSpec(parentHeightMeasureSpec, PaddingTop + PaddingBottom + (m == null ? 0 : m.TopMargin + m.BottomMargin) + heightUsed, p.Height));
        }
        public static int GetChildMeasureSpec(int spec, int padding, int childDimension)
        {
            MeasureSpecMode specMode = MeasureSpec.GetMode(spec);
            int size = Math.Max(0, MeasureSpec.GetSize(spec) - padding);
            if (childDimension >= 0) return MeasureSpec.MakeMeasureSpec(childDimension, MeasureSpecMode.Exactly);
            // Under Unspecified the size passed is always 0, as Android does only for apps
            // targeting below API 23.
            if (childDimension == LayoutParams.MatchParent)
                return specMode == MeasureSpecMode.Unspecified ? MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified) : MeasureSpec.MakeMeasureSpec(size, specMode);
            return specMode == MeasureSpecMode.Unspecified ? MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified) : MeasureSpec.MakeMeasureSpec(size, MeasureSpecMode.AtMost);
        }

        public virtual bool OnInterceptTouchEvent(MotionEvent ev) => false;

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;
            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public LayoutParams(LayoutParams source) { Width = source.Width; Height = source.Height; }
            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }
            public MarginLayoutParams(LayoutParams source) : base(source)
            {
                if (source is MarginLayoutParams m) SetMargins(m.LeftMargin, m.TopMargin, m.RightMargin, m.BottomMargin);
            }
            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }
            public virtual void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom;
            }
        }
    }
}
