// Stands in for Com.Refractored.PagerSlidingTabStrip, the Xamarin binding of the PagerSlidingTabStrip library: a
// horizontal strip with one tab (a TextView holding the page title) per page of the ViewPager it is given. It follows
// the pager: a change of the adapter's data rebuilds the tabs (NotifyDataSetChanged), and the selected page's tab is
// kept as the current one (no tab can be tapped here). OnPause stops following the pager, OnResume takes it up
// again and rebuilds the tabs, Destroy lets go of the pager and the tabs.
using System;
using Android.Content;
using Android.Database;
using Android.Support.V4.View;
using Android.Util;
using Android.Widget;

namespace Com.Refractored
{
    public class PagerSlidingTabStrip : HorizontalScrollView
    {

        readonly LinearLayout tabsContainer;
        readonly ChangeObserver observer;
        ViewPager pager;
        PagerAdapter followed;

        public PagerSlidingTabStrip(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        public PagerSlidingTabStrip(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            observer = new ChangeObserver(NotifyDataSetChanged);
            tabsContainer = new LinearLayout(context) { Orientation = Orientation.Horizontal };
            AddView(tabsContainer, new FrameLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.MatchParent));
        }

        public int IndicatorColor { get; set; }
        public ViewPager ViewPager => pager;
        // The position of the selected page's tab.
        public int CurrentPosition { get; private set; }

        // Follows pager (which must have its adapter); null lets go of the current one.
        public void SetViewPager(ViewPager pager)
        {
            Unfollow();
            this.pager = pager;
            if (pager == null) return;
            if (pager.Adapter == null) throw new InvalidOperationException("ViewPager does not have adapter instance.");
            Follow();
            NotifyDataSetChanged();
        }

        // Rebuilds one tab per page of the pager's adapter, titled by GetPageTitleFormatted.
        public void NotifyDataSetChanged()
        {
            tabsContainer.RemoveAllViewsInLayout();
            PagerAdapter adapter = pager?.Adapter;
            if (adapter == null) return;
            for (int i = 0; i < adapter.Count; i++)
            {
                tabsContainer.AddView(new TextView(Context) { Text = adapter.GetPageTitleFormatted(i)?.ToString() ?? "" });
            }
            CurrentPosition = pager.CurrentItem;
        }

        public void OnResume()
        {
            if (pager == null) return;
            Follow();
            NotifyDataSetChanged();
        }
        public void OnPause() => Unfollow();
        public void Destroy()
        {
            Unfollow();
            pager = null;
            tabsContainer.RemoveAllViewsInLayout();
        }

        void Follow()
        {
            if (followed != null || pager?.Adapter == null) return;
            followed = pager.Adapter;
            followed.RegisterDataSetObserver(observer);
            pager.PageSelected += OnPageSelected;
        }
        void Unfollow()
        {
            if (followed == null) return;
            followed.UnregisterDataSetObserver(observer);
            if (pager != null) pager.PageSelected -= OnPageSelected;
            followed = null;
        }

        void OnPageSelected(object sender, ViewPager.PageSelectedEventArgs e) => CurrentPosition = e.Position;
    }
}
