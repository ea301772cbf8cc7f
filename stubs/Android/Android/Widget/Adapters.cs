// Stands in for the adapter types of Android.Widget in Mono.Android (IAdapter, IListAdapter, ISpinnerAdapter,
// BaseAdapter) and for Android.Database.DataSetObserver, through which an adapter tells the views showing it that its
// data changed (BaseAdapter.NotifyDataSetChanged), as on Android.
using System.Collections.Generic;
using Android.Views;

namespace Android.Database
{
    public abstract class DataSetObserver : Java.Lang.Object
    {
        public virtual void OnChanged() { }
        public virtual void OnInvalidated() { }
    }
}

namespace Android.Widget
{
    using Android.Database;

    public interface IAdapter : Android.Runtime.IJavaObject
    {
        int Count { get; }
        bool HasStableIds { get; }
        bool IsEmpty { get; }
        int ViewTypeCount { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        int GetItemViewType(int position);
        View GetView(int position, View convertView, ViewGroup parent);
        void RegisterDataSetObserver(DataSetObserver observer);
        void UnregisterDataSetObserver(DataSetObserver observer);
    }

    public interface IListAdapter : IAdapter
    {
        bool AreAllItemsEnabled();
        bool IsEnabled(int position);
    }

    public interface ISpinnerAdapter : IAdapter
    {
        View GetDropDownView(int position, View convertView, ViewGroup parent);
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        readonly List<DataSetObserver> observers = new List<DataSetObserver>();

        public abstract int Count { get; }
        public virtual bool HasStableIds => false;
        public virtual bool IsEmpty => Count == 0;
        public virtual int ViewTypeCount => 1;
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public virtual int GetItemViewType(int position) => 0;
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent) => GetView(position, convertView, parent);
        public virtual bool AreAllItemsEnabled() => true;
        public virtual bool IsEnabled(int position) => true;

        public virtual void RegisterDataSetObserver(DataSetObserver observer)
        {
            lock (observers) if (!observers.Contains(observer)) observers.Add(observer);
        }
        public virtual void UnregisterDataSetObserver(DataSetObserver observer)
        {
            lock (observers) observers.Remove(observer);
        }

        public virtual void NotifyDataSetChanged()
        {
            DataSetObserver[] list;
            lock (observers) list = observers.ToArray();
            for (int i = list.Length - 1; i >= 0; i--) list[i].OnChanged();
        }
    }
}
