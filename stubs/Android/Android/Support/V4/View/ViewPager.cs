// Stands in for Android.Support.V4.View.PagerAdapter and ViewPager of the Android Support v4 binding. The pager drives
// its adapter the way the support library's does: it keeps the pages within one of the current item instantiated
// (InstantiateItem / DestroyItem between StartUpdate and FinishUpdate), asks GetItemPosition of every page when the
// adapter's data change, and raises PageSelected when the current item changes. Nothing lays the pager out or touches
// it here, so it makes its pages at once, where Android would at its first layout.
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

        const int OffscreenPageLimit = 1;
        readonly List<ItemInfo> items = new List<ItemInfo>();
        readonly ChangeObserver observer;
        PagerAdapter adapter;
        int curItem;
        bool populating;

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
                }
                adapter = value;
                if (adapter == null) return;
                adapter.RegisterDataSetObserver(observer);
                Populate();
            }
        }

        public virtual int CurrentItem
        {
            get => curItem;
            set => SetCurrentItem(value, false);
        }

        public virtual void SetCurrentItem(int item, bool smoothScroll) => SetCurrentItemInternal(item, false);

        void SetCurrentItemInternal(int item, bool always)
        {
            if (adapter == null || adapter.Count <= 0) return;
            item = Math.Clamp(item, 0, adapter.Count - 1);
            if (!always && curItem == item && items.Count != 0) return;
            bool dispatchSelected = curItem != item;
            curItem = item;
            Populate();
            if (dispatchSelected) PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
        }

        void Populate()
        {
            if (adapter == null || populating) return;
            populating = true;
            try
            {
                int n = adapter.Count;
                adapter.StartUpdate(this);
                int start = Math.Max(0, curItem - OffscreenPageLimit), end = Math.Min(n - 1, curItem + OffscreenPageLimit);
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
            bool needPopulate = items.Count < OffscreenPageLimit * 2 + 1 && items.Count < count || items.Exists(i => i.Position >= count);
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
            if (needPopulate) SetCurrentItemInternal(newCurrItem, true);
        }

        public class PageSelectedEventArgs : EventArgs
        {
            public PageSelectedEventArgs(int position) { Position = position; }
            public int Position { get; }
        }
    }
}
