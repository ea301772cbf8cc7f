// Stands in for Android.Widget.AdapterView, AdapterView<T>, AbsListView and ListView of Mono.Android. The list drives
// its adapter as Android's does: a layout pass fills the list's height with rows from GetView, from the first visible
// position down, handing back a recycled row of the same view type as convertView; rows leaving the list go to the
// recycler (OnViewRemoved, then the Recycler event). A data change re-lays the rows; dragging scrolls them; a tap
// raises ItemClick and a press held for the long-press timeout raises ItemLongClick.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Database;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public abstract class AdapterView : ViewGroup
    {
        public const int InvalidPosition = -1;

        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AdapterView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        internal int firstPosition;
        public int FirstVisiblePosition => firstPosition;
        public int LastVisiblePosition => firstPosition + ChildCount - 1;

        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemLongClickEventArgs> ItemLongClick;

        // The position of the row holding view (the view itself or a descendant of a row), or InvalidPosition.
        public virtual int GetPositionForView(View view)
        {
            View child = view;
            while (child != null && child.Parent != this) child = child.Parent as View;
            if (child == null) return InvalidPosition;
            int index = IndexOfChild(child);
            return index < 0 ? InvalidPosition : firstPosition + index;
        }

        public virtual bool PerformItemClick(View view, int position, long id)
        {
            if (ItemClick == null) return false;
            ItemClick(this, new ItemClickEventArgs(position));
            return true;
        }
        public virtual bool PerformItemLongClick(View view, int position, long id)
        {
            if (ItemLongClick == null) return false;
            var e = new ItemLongClickEventArgs(true, position);
            ItemLongClick(this, e);
            return e.Handled;
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(int position) { Position = position; }
            public int Position { get; }
        }

        public class ItemLongClickEventArgs : EventArgs
        {
            public ItemLongClickEventArgs(bool handled, int position) { Handled = handled; Position = position; }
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
        static readonly Handler main = new Handler(Looper.MainLooper);
        IListAdapter adapter;
        readonly ChangeObserver observer;
        readonly Dictionary<int, List<View>> scrap = new Dictionary<int, List<View>>();
        // The view type each row on show was made for (Android keeps it in the row's layout parameters).
        readonly Dictionary<View, int> rowTypes = new Dictionary<View, int>();
        readonly Action longPress, relayout;
        int topOffset;
        float lastY, downX, downY;
        bool dragging, pressed;

        protected AbsListView(Context context, IAttributeSet attrs) : base(context, attrs) { observer = new ChangeObserver(DataChanged); longPress = LongPress; relayout = LayoutRows; }
        protected AbsListView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { observer = new ChangeObserver(DataChanged); longPress = LongPress; relayout = LayoutRows; }

        public event EventHandler<RecyclerEventArgs> Recycler;
        public virtual Drawable Selector { get; set; }
        internal virtual int RowGap => 0;

        public override IListAdapter Adapter
        {
            get => adapter;
            set
            {
                adapter?.UnregisterDataSetObserver(observer);
                RecycleAll();
                scrap.Clear();
                rowTypes.Clear();
                adapter = value;
                firstPosition = 0;
                topOffset = 0;
                adapter?.RegisterDataSetObserver(observer);
                RequestLayout();
            }
        }

        // The rows are built again from the adapter: at once when the list has been laid out, else at its first layout.
        void DataChanged() => ScheduleLayout();

        // Like Android's requestLayout, the rows are laid out later on the main loop: by the window's traversal when
        // the list is attached, else by a pass of the list's own once it has a size.
        void ScheduleLayout()
        {
            RequestLayout();
            if (IsAttachedToWindow || Width <= 0 || Height <= 0) return;
            main.RemoveCallbacks(relayout);
            main.Post(relayout);
        }

        // Every row goes back to the adapter for a fresh view.
        public virtual void InvalidateViews()
        {
            RecycleAll();
            ScheduleLayout();
            Invalidate();
        }

        public override void OnViewRemoved(View child)
        {
            rowTypes.Remove(child);
            base.OnViewRemoved(child);
        }

        public virtual int PointToPosition(int x, int y)
        {
            for (int i = ChildCount - 1; i >= 0; i--)
            {
                View child = GetChildAt(i);
                if (child.Visibility == ViewStates.Visible && x >= child.Left && x < child.Right && y >= child.Top && y < child.Bottom)
                    return firstPosition + i;
            }
            return InvalidPosition;
        }

        // Scrolls so that position is the first row, its top y pixels below the list's padded top.
        internal void SetSelectionFromTopCore(int position, int y)
        {
            if (adapter == null) return;
            firstPosition = Math.Clamp(position, 0, Math.Max(0, adapter.Count - 1));
            topOffset = y;
            ScheduleLayout();
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            int w = GetDefaultSize(SuggestedMinimumWidth, widthMeasureSpec);
            int h = GetDefaultSize(SuggestedMinimumHeight, heightMeasureSpec);
            // Without a height to fill, the list is as tall as its first row.
            if (MeasureSpec.GetMode(heightMeasureSpec) == MeasureSpecMode.Unspecified && adapter != null && adapter.Count > 0)
            {
                View row = Obtain(0, out _);
                h = Math.Max(h, MeasureRow(row, w) + PaddingTop + PaddingBottom);
                Scrap(row, adapter.GetItemViewType(0));
            }
            SetMeasuredDimension(w, h);
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b) => LayoutRows();

        View Obtain(int position, out View convertView)
        {
            int type = adapter.GetItemViewType(position);
            convertView = null;
            if (type >= 0 && scrap.TryGetValue(type, out List<View> heap) && heap.Count > 0)
            {
                convertView = heap[heap.Count - 1];
                heap.RemoveAt(heap.Count - 1);
            }
            View view = adapter.GetView(position, convertView, this);
            if (convertView != null && view != convertView) Scrap(convertView, type);
            return view;
        }

        int MeasureRow(View row, int width)
        {
            ViewGroup.LayoutParams p = row.LayoutParameters ?? (row.LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent));
            int ws = GetChildMeasureSpec(MeasureSpec.MakeMeasureSpec(width, MeasureSpecMode.Exactly), PaddingLeft + PaddingRight, p.Width);
            int hs = p.Height >= 0 ? MeasureSpec.MakeMeasureSpec(p.Height, MeasureSpecMode.Exactly) : MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);
            row.Measure(ws, hs);
            return row.MeasuredHeight;
        }

        void Scrap(View row, int type)
        {
            if (type < 0) return;
            if (!scrap.TryGetValue(type, out List<View> heap)) scrap[type] = heap = new List<View>();
            if (!heap.Contains(row)) heap.Add(row);
            Recycler?.Invoke(this, new RecyclerEventArgs(row));
        }

        // The rows on show go to the recycler, last first, each with the view type of its position.
        void RecycleAll()
        {
            for (int i = ChildCount - 1; i >= 0; i--)
            {
                View row = GetChildAt(i);
                if (!rowTypes.Remove(row, out int type)) type = -1;
                RemoveViewInLayout(row);
                Scrap(row, type);
            }
        }

        void LayoutRows()
        {
            RecycleAll();
            if (adapter == null) return;
            int count = adapter.Count, bottom = Height - PaddingBottom, width = Width;
            if (count == 0) { firstPosition = 0; topOffset = 0; return; }
            if (firstPosition >= count) { firstPosition = count - 1; topOffset = 0; }
            // A first row scrolled wholly out of sight gives way to the next; room above the first row is filled from above.
            while (topOffset > 0 && firstPosition > 0)
            {
                View above = Obtain(firstPosition - 1, out _);
                topOffset -= MeasureRow(above, width) + RowGap;
                Scrap(above, adapter.GetItemViewType(firstPosition - 1));
                firstPosition--;
            }
            if (firstPosition == 0 && topOffset > 0) topOffset = 0;
            int y = PaddingTop + topOffset;
            for (int pos = firstPosition; pos < count && y < bottom; pos++)
            {
                View row = Obtain(pos, out _);
                int h = MeasureRow(row, width);
                if (y + h <= PaddingTop && pos < count - 1 && ChildCount == 0)
                {
                    // Wholly above the top: skip it.
                    Scrap(row, adapter.GetItemViewType(pos));
                    firstPosition = pos + 1;
                    topOffset = y + h + RowGap - PaddingTop;
                    y += h + RowGap;
                    continue;
                }
                rowTypes[row] = adapter.GetItemViewType(pos);
                AddViewInLayout(row, -1, row.LayoutParameters);
                row.Layout(PaddingLeft, y, PaddingLeft + row.MeasuredWidth, y + h);
                y += h + RowGap;
            }
            // The end of the list stops at the bottom edge.
            int last = firstPosition + ChildCount - 1;
            if (last == count - 1 && ChildCount > 0 && GetChildAt(ChildCount - 1).Bottom < bottom && (firstPosition > 0 || topOffset < 0))
            {
                int gap = bottom - GetChildAt(ChildCount - 1).Bottom;
                topOffset += gap;
                LayoutRows();
            }
        }

        // Scrolls the rows by dy pixels (positive moves the content up).
        public void ScrollListBy(int y)
        {
            topOffset -= y;
            if (ChildCount > 0)
            {
                // Rows that leave the top move the first position on.
                int top = PaddingTop + topOffset;
                for (int i = 0; i < ChildCount - 1 && adapter != null; i++)
                {
                    int h = GetChildAt(i).Height + RowGap;
                    if (top + h > PaddingTop) break;
                    top += h;
                    firstPosition++;
                    topOffset += h;
                }
            }
            LayoutRows();
            Invalidate();
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            switch (e.ActionMasked)
            {
                case MotionEventActions.Down:
                    lastY = downY = e.GetY(); downX = e.GetX();
                    dragging = false; pressed = true;
                    main.RemoveCallbacks(longPress);
                    main.PostDelayed(longPress, GestureDetector.TapTimeout + GestureDetector.LongPressTimeout);
                    return true;
                case MotionEventActions.Move:
                    if (!dragging && Math.Abs(e.GetY() - downY) > GestureDetector.TouchSlop)
                    {
                        dragging = true; pressed = false;
                        main.RemoveCallbacks(longPress);
                    }
                    if (dragging)
                    {
                        ScrollListBy((int)(lastY - e.GetY()));
                        lastY = e.GetY();
                    }
                    return true;
                case MotionEventActions.Up:
                    main.RemoveCallbacks(longPress);
                    if (pressed && !dragging)
                    {
                        int position = PointToPosition((int)downX, (int)downY);
                        if (position != InvalidPosition && Enabled && adapter != null && adapter.IsEnabled(position))
                            PerformItemClick(GetChildAt(position - firstPosition), position, adapter.GetItemId(position));
                    }
                    pressed = dragging = false;
                    return true;
                case MotionEventActions.Cancel:
                    main.RemoveCallbacks(longPress);
                    pressed = dragging = false;
                    return true;
            }
            return false;
        }

        void LongPress()
        {
            if (!pressed || dragging || adapter == null) return;
            pressed = false;
            int position = PointToPosition((int)downX, (int)downY);
            if (position != InvalidPosition && Enabled && adapter.IsEnabled(position))
                PerformItemLongClick(GetChildAt(position - firstPosition), position, adapter.GetItemId(position));
        }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int w, int h) : base(w, h) { }
        }
        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);

        public class RecyclerEventArgs : EventArgs
        {
            public RecyclerEventArgs(View view) { View = view; }
            public View View { get; }
        }
    }

    public class ListView : AbsListView
    {
        public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ListView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        Drawable divider;
        int dividerHeight;

        public override IListAdapter Adapter { get => base.Adapter; set => base.Adapter = value; }

        // As Android: a divider brings its own height unless one was set.
        public virtual Drawable Divider
        {
            get => divider;
            set
            {
                divider = value;
                dividerHeight = value == null ? 0 : (value.IntrinsicHeight > 0 ? value.IntrinsicHeight : dividerHeight);
                RequestLayout();
            }
        }
        public virtual int DividerHeight
        {
            get => dividerHeight;
            set { dividerHeight = value; RequestLayout(); }
        }
        internal override int RowGap => dividerHeight;

        public virtual void SetSelectionFromTop(int position, int y) => SetSelectionFromTopCore(position, y);

        protected override void DispatchDraw(Canvas canvas)
        {
            base.DispatchDraw(canvas);
            if (divider == null || dividerHeight <= 0) return;
            for (int i = 0; i < ChildCount - 1; i++)
            {
                View row = GetChildAt(i);
                divider.SetBounds(PaddingLeft, row.Bottom, Width - PaddingRight, row.Bottom + dividerHeight);
                divider.Draw(canvas);
            }
        }
    }
}
