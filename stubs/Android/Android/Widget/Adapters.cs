// Stands in for the adapter types of Android.Widget in Mono.Android (IAdapter, IListAdapter, ISpinnerAdapter,
// BaseAdapter) and for Android.Database.DataSetObserver and DataSetObservable, through which an adapter tells the views
// showing it that its data changed (BaseAdapter.NotifyDataSetChanged, PagerAdapter.NotifyDataSetChanged), as on Android.
using System;
using System.Collections.Generic;
using Android.Views;

namespace Android.Database
{
    public abstract class DataSetObserver : Java.Lang.Object
    {
        public virtual void OnChanged() { }
    }

    // The observer through which a view showing an adapter (list, pager, tab strip) hears of its data changes.
    sealed class ChangeObserver : DataSetObserver
    {
        readonly Action changed;
        public ChangeObserver(Action changed) { this.changed = changed; }
        public override void OnChanged() => changed();
    }


    // The observers of an adapter, told of a change newest first, as android.database.DataSetObservable does.
    public sealed class DataSetObservable : Java.Lang.Object
    {
        readonly List<DataSetObserver> observers = new List<DataSetObserver>();
        public void RegisterObserver(DataSetObserver observer) { lock (observers) if (!observers.Contains(observer)) observers.Add(observer); }
        public void UnregisterObserver(DataSetObserver observer) { lock (observers) observers.Remove(observer); }
        public void NotifyChanged()
        {
            DataSetObserver[] list;
            lock (observers) list = observers.ToArray();
            for (int i = list.Length - 1; i >= 0; i--) list[i].OnChanged();
        }
    }
}

namespace Android.Widget
{
    using Android.Database;

    public interface IAdapter : Android.Runtime.IJavaObject
    {
        int Count { get; }
        long GetItemId(int position);
        int GetItemViewType(int position);
        View GetView(int position, View convertView, ViewGroup parent);
        void RegisterDataSetObserver(DataSetObserver observer);
        void UnregisterDataSetObserver(DataSetObserver observer);
    }

    public interface IListAdapter : IAdapter
    {
        bool IsEnabled(int position);
    }

    public interface ISpinnerAdapter : IAdapter { }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        readonly DataSetObservable observable = new DataSetObservable();

        public abstract int Count { get; }
        public virtual int ViewTypeCount => 1;
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public virtual int GetItemViewType(int position) => 0;
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public virtual bool IsEnabled(int position) => true;

        public virtual void RegisterDataSetObserver(DataSetObserver observer) => observable.RegisterObserver(observer);
        public virtual void UnregisterDataSetObserver(DataSetObserver observer) => observable.UnregisterObserver(observer);
        public virtual void NotifyDataSetChanged() => observable.NotifyChanged();
    }
}
