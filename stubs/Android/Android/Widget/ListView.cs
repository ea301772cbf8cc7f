// Stands in for Android.Widget.AdapterView, AdapterView<T>, AbsListView and ListView of Mono.Android. The list keeps its
// adapter, selector and divider, and finds the row that holds a view. Nothing lays a list out or touches it here, so
// it makes no rows of its own and raises no item clicks.
using System;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public abstract class AdapterView : ViewGroup
    {
        public const int InvalidPosition = -1;

        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AdapterView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public int FirstVisiblePosition { get; }
        public int LastVisiblePosition => FirstVisiblePosition + ChildCount - 1;

        public event EventHandler<ItemClickEventArgs> ItemClick { add { } remove { } }
        public event EventHandler<ItemLongClickEventArgs> ItemLongClick { add { } remove { } }

        // The position of the row holding view (the view itself or a descendant of a row), or InvalidPosition.
        public virtual int GetPositionForView(View view)
        {
            View child = view;
            while (child != null && child.Parent != this) child = child.Parent as View;
            if (child == null) return InvalidPosition;
            int index = IndexOfChild(child);
            return index < 0 ? InvalidPosition : FirstVisiblePosition + index;
        }

        public class ItemClickEventArgs : EventArgs
        {
            public int Position { get; }
        }

        public class ItemLongClickEventArgs : EventArgs
        {
            public bool Handled { get; set; }
            public int Position { get; }
        }
    }

    public abstract class AdapterView<T> : AdapterView where T : class, IAdapter
    {
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AdapterView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public abstract T Adapter { get; set; }
    }

    public abstract class AbsListView : AdapterView<IListAdapter>
    {
        protected AbsListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AbsListView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public event EventHandler<RecyclerEventArgs> Recycler { add { } remove { } }
        public virtual Drawable Selector { get; set; }
        public override IListAdapter Adapter { get; set; }

        public virtual void InvalidateViews() { }
        public virtual int PointToPosition(int x, int y) => InvalidPosition;

        public class RecyclerEventArgs : EventArgs
        {
            public View View { get; }
        }
    }

    public class ListView : AbsListView
    {
        public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ListView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public override IListAdapter Adapter { get => base.Adapter; set => base.Adapter = value; }
        public virtual Drawable Divider { get; set; }
        public virtual int DividerHeight { get; set; }
        public virtual void SetSelectionFromTop(int position, int y) { }
    }
}
