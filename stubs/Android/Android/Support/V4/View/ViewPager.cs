// Stands in for Android.Support.V4.View.PagerAdapter and ViewPager of the Android Support v4 binding. The pager drives
// its adapter the way the support library's does: it keeps the pages within one of the current item instantiated
// (InstantiateItem / DestroyItem between StartUpdate and FinishUpdate), asks GetItemPosition of every page when the
// adapter's data change, raises PageSelected when the current item changes, lays the pages side by side one pager
// width apart, and turns the page when a horizontal drag passes half the width or is flung.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Database;
using Android.Util;
using Android.Views;

namespace Android.Support.V4.View
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        public const int PositionUnchanged = -1;
        public const int PositionNone = -2;

        readonly DataSetObservable observable = new DataSetObservable();

        public abstract int Count { get; }
        public abstract bool IsViewFromObject(Android.Views.View view, Java.Lang.Object @object);
        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position)
            => throw new Java.Lang.RuntimeException("Required method instantiateItem was not overridden");
        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
            => throw new Java.Lang.RuntimeException("Required method destroyItem was not overridden");
        public virtual int GetItemPosition(Java.Lang.Object @object) => PositionUnchanged;
        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;
        // Hooks around a batch of page changes; the pager calls them, an adapter may override them.
        public virtual void StartUpdate(ViewGroup container) { }
        public virtual void FinishUpdate(ViewGroup container) { }
        public virtual void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object) { }

        public virtual void RegisterDataSetObserver(DataSetObserver observer) => observable.RegisterObserver(observer);
        public virtual void UnregisterDataSetObserver(DataSetObserver observer) => observable.UnregisterObserver(observer);
        public virtual void NotifyDataSetChanged() => observable.NotifyChanged();
    }

    public class ViewPager : ViewGroup
    {
        sealed class ItemInfo { public Java.Lang.Object Object; public int Position; }

        const int MinFlingDistance = 25, MinFlingVelocity = 400;
        readonly List<ItemInfo> items = new List<ItemInfo>();
        readonly ChangeObserver observer;
        PagerAdapter adapter;
        int curItem, offscreenPageLimit = 1;
        bool firstLayout = true, populating;
        float downX, downY, lastX;
        long lastTime;
        float velocity;
        bool dragging;

        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { observer = new ChangeObserver(DataSetChanged); }

        public event EventHandler<PageSelectedEventArgs> PageSelected;

        public virtual PagerAdapter Adapter
        {
            get => adapter;
            set
            {
                if (adapter != null)
                {
                    adapter.UnregisterDataSetObserver(observer);
                    adapter.StartUpdate(this);
                    foreach (ItemInfo ii in items.ToArray()) adapter.DestroyItem(this, ii.Position, ii.Object);
                    adapter.FinishUpdate(this);
                    items.Clear();
                    curItem = 0;
                    ScrollX = 0;
                }
                adapter = value;
                if (adapter == null) return;
                adapter.RegisterDataSetObserver(observer);
                // Like the support library: pages are made at once once the pager has been laid out, else at its first measure.
                if (!firstLayout) Populate(); else RequestLayout();
            }
        }

        public virtual int CurrentItem
        {
            get => curItem;
            set => SetCurrentItem(value, !firstLayout);
        }

        public virtual void SetCurrentItem(int item, bool smoothScroll) => SetCurrentItemInternal(item, false);

        void SetCurrentItemInternal(int item, bool always)
        {
            if (adapter == null || adapter.Count <= 0) return;
            item = Math.Clamp(item, 0, adapter.Count - 1);
            if (!always && curItem == item && items.Count != 0) return;
            bool dispatchSelected = curItem != item;
            curItem = item;
            if (firstLayout) RequestLayout();
            else
            {
                Populate();
                ScrollX = curItem * PageWidth;
                LayoutPages();
            }
            if (dispatchSelected) PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
        }

        int PageWidth => Width - PaddingLeft - PaddingRight;

        void Populate()
        {
            if (adapter == null || populating) return;
            populating = true;
            try
            {
                int n = adapter.Count;
                adapter.StartUpdate(this);
                int start = Math.Max(0, curItem - offscreenPageLimit), end = Math.Min(n - 1, curItem + offscreenPageLimit);
                foreach (ItemInfo ii in items.ToArray())
                {
                    if (ii.Position >= start && ii.Position <= end) continue;
                    items.Remove(ii);
                    adapter.DestroyItem(this, ii.Position, ii.Object);
                }
                // The current page first, then those to its left going out, then those to its right.
                if (curItem < n) Add(curItem);
                for (int p = curItem - 1; p >= start; p--) Add(p);
                for (int p = curItem + 1; p <= end; p++) Add(p);
                items.Sort((a, b) => a.Position.CompareTo(b.Position));
                ItemInfo cur = items.Find(i => i.Position == curItem);
                adapter.SetPrimaryItem(this, curItem, cur?.Object);
                adapter.FinishUpdate(this);
            }
            finally { populating = false; }
        }

        void Add(int position)
        {
            if (items.Exists(i => i.Position == position)) return;
            items.Add(new ItemInfo { Object = adapter.InstantiateItem(this, position), Position = position });
        }

        // The adapter's data changed: pages it reports gone (PositionNone) are destroyed and made again, moved pages
        // take their new position, unchanged ones stay, and pages at or past the new count go in the populate after.
        void DataSetChanged()
        {
            int count = adapter.Count;
            bool needPopulate = items.Count < offscreenPageLimit * 2 + 1 && items.Count < count || items.Exists(i => i.Position >= count);
            int newCurrItem = curItem;
            bool updating = false;
            foreach (ItemInfo ii in items.ToArray())
            {
                int newPos = adapter.GetItemPosition(ii.Object);
                if (newPos == PagerAdapter.PositionUnchanged) continue;
                if (newPos == PagerAdapter.PositionNone)
                {
                    items.Remove(ii);
                    if (!updating) { adapter.StartUpdate(this); updating = true; }
                    adapter.DestroyItem(this, ii.Position, ii.Object);
                    needPopulate = true;
                    if (curItem == ii.Position) newCurrItem = Math.Max(0, Math.Min(curItem, count - 1));
                    continue;
                }
                if (ii.Position != newPos)
                {
                    if (ii.Position == curItem) newCurrItem = newPos;
                    ii.Position = newPos;
                    needPopulate = true;
                }
            }
            if (updating) adapter.FinishUpdate(this);
            items.Sort((a, b) => a.Position.CompareTo(b.Position));
            if (needPopulate)
            {
                SetCurrentItemInternal(newCurrItem, true);
                RequestLayout();
            }
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            SetMeasuredDimension(GetDefaultSize(0, widthMeasureSpec), GetDefaultSize(0, heightMeasureSpec));
            if (firstLayout) Populate();
            int ws = MeasureSpec.MakeMeasureSpec(Math.Max(0, MeasuredWidth - PaddingLeft - PaddingRight), MeasureSpecMode.Exactly);
            int hs = MeasureSpec.MakeMeasureSpec(Math.Max(0, MeasuredHeight - PaddingTop - PaddingBottom), MeasureSpecMode.Exactly);
            for (int i = 0; i < ChildCount; i++)
            {
                Android.Views.View child = GetChildAt(i);
                if (child.Visibility != ViewStates.Gone) child.Measure(ws, hs);
            }
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            firstLayout = false;
            ScrollX = curItem * PageWidth;
            LayoutPages();
        }

        // Each page sits at its position times the page width; the pager's scroll shows the current one.
        void LayoutPages()
        {
            int ws = MeasureSpec.MakeMeasureSpec(Math.Max(0, PageWidth), MeasureSpecMode.Exactly);
            int hs = MeasureSpec.MakeMeasureSpec(Math.Max(0, Height - PaddingTop - PaddingBottom), MeasureSpecMode.Exactly);
            for (int i = 0; i < ChildCount; i++)
            {
                Android.Views.View child = GetChildAt(i);
                ItemInfo ii = adapter == null ? null : items.Find(it => adapter.IsViewFromObject(child, it.Object));
                if (ii == null || child.Visibility == ViewStates.Gone) continue;
                if (child.MeasuredWidth != PageWidth || child.IsLayoutRequested) child.Measure(ws, hs);
                int x = PaddingLeft + ii.Position * PageWidth;
                child.Layout(x, PaddingTop, x + child.MeasuredWidth, PaddingTop + child.MeasuredHeight);
            }
        }

        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            switch (ev.ActionMasked)
            {
                case MotionEventActions.Down:
                    downX = lastX = ev.GetX(); downY = ev.GetY(); lastTime = ev.EventTime; velocity = 0; dragging = false;
                    break;
                case MotionEventActions.Move:
                    float dx = ev.GetX() - downX, dy = ev.GetY() - downY;
                    if (Math.Abs(dx) > GestureDetector.TouchSlop && Math.Abs(dx) * 0.5f > Math.Abs(dy)) dragging = true;
                    break;
                case MotionEventActions.Up:
                case MotionEventActions.Cancel:
                    dragging = false;
                    break;
            }
            return dragging;
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            if (adapter == null || adapter.Count == 0) return false;
            float x = e.GetX();
            switch (e.ActionMasked)
            {
                case MotionEventActions.Down:
                    downX = lastX = x; downY = e.GetY(); lastTime = e.EventTime; velocity = 0; dragging = false;
                    return true;
                case MotionEventActions.Move:
                    if (!dragging && Math.Abs(x - downX) > GestureDetector.TouchSlop) dragging = true;
                    if (dragging)
                    {
                        long dt = Math.Max(1, e.EventTime - lastTime);
                        velocity = (x - lastX) * 1000f / dt;
                        int max = Math.Max(0, (adapter.Count - 1) * PageWidth);
                        ScrollX = Math.Clamp(ScrollX + (int)(lastX - x), 0, max);
                        lastX = x; lastTime = e.EventTime;
                        Invalidate();
                    }
                    return true;
                case MotionEventActions.Up:
                    if (dragging)
                    {
                        float total = x - downX;
                        int target = curItem;
                        if (Math.Abs(total) > MinFlingDistance && Math.Abs(velocity) > MinFlingVelocity) target = velocity > 0 ? curItem - 1 : curItem + 1;
                        else if (Math.Abs(total) > PageWidth / 2f) target = total > 0 ? curItem - 1 : curItem + 1;
                        dragging = false;
                        SetCurrentItemInternal(target, true);
                    }
                    return true;
                case MotionEventActions.Cancel:
                    if (dragging)
                    {
                        dragging = false;
                        SetCurrentItemInternal(curItem, true);
                    }
                    return true;
            }
            return false;
        }

        public class PageSelectedEventArgs : EventArgs
        {
            public PageSelectedEventArgs(int position) { Position = position; }
            public int Position { get; }
        }
    }
}
