/*
 * A custom Android list that forwards row clicks, long clicks and check changes up the view tree
 * to the nearest ancestor implementing IListRowListener, and walks row subtrees to initialize,
 * pause, resume and destroy children that implement the list lifecycle interfaces. Event handlers
 * are attached and detached through boolean flags, so each handler is attached at most once. The
 * onRow and onRowLong wishes survive pause so resume can restore them. Construction draws a random
 * id and applies theme colors. Destroy detaches everything and tears down the adapter.
 */
using System;
using Android.Views;
using Android.Widget;
using Android.Util;
using Android.OS;
using Android.Graphics;
using Android.Content;
using Java.Lang;

using App.Parsing;
using Resource = DorleZa.Resource;

namespace ContentReader
{
  public class ListView : Android.Widget.ListView, IInitializable, IDestroyable, IPausable, IStyleRefreshable
  {
    /// <summary>
    /// onRow and onRowLong record whether clicks and long clicks are wanted; clicked, longClicked and
    /// recycling record whether the click, long-click and recycler handlers are attached now, so no
    /// handler is ever added twice.
    /// </summary>
    private bool onRow;
    private bool onRowLong;
    private bool clicked;
    private bool longClicked;
    private bool recycling;
    /// <summary>
    /// Random id drawn once per instance; Destroy(false) passes it to the activity's removeRowView.
    /// </summary>
    private long uniqueId;

    public ListView(Context? context, IAttributeSet? attrs) : base(context, attrs)
    {
      init();
    }

    public ListView(Context? context, IAttributeSet? attrs, int defStyle) : base(context, attrs, defStyle)
    {
      init();
    }

    /// <summary>
    /// A subclass returning false gets no divider drawable and a DividerHeight of 0 from
    /// applyStyle.
    /// </summary>
    protected virtual bool Dividered
    {
      get
      {
        return true;
      }
    }

    public long UniqueId
    {
      get
      {
        return uniqueId;
      }
    }

    private void init()
    {
      uniqueId = Codec.UniqueRandomLong();
      applyStyle();
    }

    /// <summary>
    /// Sets both wishes to true and attaches all three handlers. Unlike enableClick, it attaches
    /// the long-click handler whatever onRowLong held before.
    /// </summary>
    public void initialize()
    {
      if (!clicked)
      {
        clicked = true;
        ItemClick += OnItemClick;
      }
      onRow = true;
      onRowLong = true;
      if (!longClicked)
      {
        longClicked = true;
        ItemLongClick += OnItemLongClick;
      }

      if (!recycling)
      {
        recycling = true;
        Recycler += OnRecycler;
      }
    }

    /// <summary>
    /// The long-click handler is reattached only when onRowLong is set, so an earlier
    /// disableLongClick stays in effect.
    /// </summary>
    public void enableClick()
    {
      if (!clicked)
      {
        clicked = true;
        ItemClick += OnItemClick;
      }
      if (!longClicked && onRowLong)
      {
        longClicked = true;
        ItemLongClick += OnItemLongClick;
      }
      onRow = true;
    }

    /// <summary>
    /// Also detaches the long-click handler, because long clicks are only delivered while row
    /// clicks are on. onRowLong is left as it is so enableClick can restore it.
    /// </summary>
    public void disableClick()
    {
      if (clicked)
      {
        clicked = false;
        ItemClick -= OnItemClick;
      }
      if (longClicked)
      {
        longClicked = false;
        ItemLongClick -= OnItemLongClick;
      }      
      onRow = false;
    }

    /// <summary>
    /// When row clicks are off, this only records the wish. The handler is attached by a later
    /// enableClick or resume.
    /// </summary>
    public void enableLongClick()
    {
      if (!longClicked && onRow)
      {
        longClicked = true;
        ItemLongClick += OnItemLongClick;
      }
      onRowLong = true;
    }

    public void disableLongClick()
    {
      if (longClicked)
      {
        longClicked = false;
        ItemLongClick -= OnItemLongClick;
      }
      onRowLong = false;
    }

    /// <summary>
    /// Children are resumed first, then handlers are reattached from onRow and onRowLong. The
    /// Recycler handler is not touched by pause or resume.
    /// </summary>
    public void resume()
    {
      resume(this);

      if (!clicked)
      {
        if (onRow)
        {
          clicked = true;
          ItemClick += OnItemClick;
        }
      }
      if (!longClicked && onRow && onRowLong)
      {
        longClicked = true;
        ItemLongClick += OnItemLongClick;
      }
    }

    /// <summary>
    /// An IListLifecycle child is descended into only if Childed, and its descendants are resumed
    /// before the child itself. A plain ViewGroup is always descended.
    /// </summary>
    private void resume(ViewGroup child)
    {
      for (int i = 0, m = child.ChildCount; i < m; i++)
      {
        View cv = child.GetChildAt(i);
        IListLifecycle? content = cv as IListLifecycle;
        if (content != null)
        {
          if (content.Childed)
          {
            ViewGroup? view = cv as ViewGroup;
            if (view != null)
            {
              resume(view);
            }
          }
          content.resume(this);
        }
        else
        {
          ViewGroup? view = cv as ViewGroup;
          if (view != null)
          {
            resume(view);
          }
        }
      }
    }

    /// <summary>
    /// Detaches the click handlers but keeps onRow and onRowLong, so resume can put back exactly
    /// what was enabled.
    /// </summary>
    public virtual void pause(AppParamReader? paramreader)
    {
      pause(this);

      if (clicked)
      {
        clicked = false;
        ItemClick -= OnItemClick;
      }
      if (longClicked)
      {
        longClicked = false;
        ItemLongClick -= OnItemLongClick;
      }
    }

    private void pause(ViewGroup child)
    {
      for (int i = 0, m = child.ChildCount; i < m; i++)
      {
        View cv = child.GetChildAt(i);
        IListLifecycle? content = cv as IListLifecycle;
        if (content != null)
        {
          if (content.Childed)
          {
            ViewGroup? view = cv as ViewGroup;
            if (view != null)
            {
              pause(view);
            }
          }
          content.pause(this);
        }
        else
        {
          ViewGroup? view = cv as ViewGroup;
          if (view != null)
          {
            pause(view);
          }
        }
      }
    }

    /// <summary>
    /// Handler for views inside rows. GetPositionForView gives a negative position when the sender
    /// is not in the list, and then nothing is forwarded.
    /// </summary>
    public void OnRowClick(object? sender, EventArgs? e)
    {
      IViewParent? parent = Parent;
      if (parent != null)
      {
        int position = GetPositionForView(sender as View);
        if (position >= 0)
        {
          IListRowListener? render = findRender(parent);
          if (render != null)
          {
            render.OnRowClick(this, position);
          }
        }
      }
    }

    /// <summary>
    /// The position comes from the event args. Nothing happens if no ancestor listens.
    /// </summary>
    private void OnItemClick(object? sender, AdapterView.ItemClickEventArgs? e)
    {
      IViewParent? parent = Parent;
      if (parent != null)
      {
        IListRowListener? render = findRender(parent);
        if (render != null)
        {
          render.OnRowClick(this, e!.Position);
        }
      }
    }

    private void OnItemLongClick(object? sender, AdapterView.ItemLongClickEventArgs? e)
    {
      IViewParent? parent = Parent;
      if (parent != null)
      {
        IListRowListener? render = findRender(parent);
        if (render != null)
        {
          render.OnRowLongClick(this, e!.Position);
        }
      }
    }

    public void OnCheckChange(object? sender, CompoundButton.CheckedChangeEventArgs? e)
    {
      // Changes made while the CheckRowView is marked Changed are not forwarded, so a check state
      // set by code while binding a row does not count as a user change.
      if (((CheckRowView)sender!).Changed)
      {
        return;
      }
      // The position is looked up from the sender view itself, so a checkbox nested in a row
      // resolves to that row's index.
      int position = GetPositionForView(sender as View);
      IViewParent? parent = Parent;
      if (position >= 0 && parent != null)
      {
        IListRowListener? render = findRender(parent);
        if (render != null)
        {
          render.OnCheckChange(this, position, e!.IsChecked);
        }
      }
    }

    /// <summary>
    /// Childed rows get their IListInitializable descendants initialized as soon as they are
    /// attached to the list.
    /// </summary>
    public override void OnViewAdded(View? child)
    {
      base.OnViewAdded(child);

      RowView? rowView = child as RowView;
      if (rowView != null && rowView.Childed)
      {
        initialize(rowView);
      }
    }

    /// <summary>
    /// Same descendant-first walk as resume, calling initialize(this) on each IListInitializable.
    /// </summary>
    private void initialize(ViewGroup viewGroup)
    {
      for (int i = 0, m = viewGroup.ChildCount; i < m; i++)
      {
        View cv = viewGroup.GetChildAt(i);
        IListInitializable? content = cv as IListInitializable;
        if (content != null)
        {
          if (content.Childed)
          {
            ViewGroup? view = cv as ViewGroup;
            if (view != null)
            {
              initialize(view);
            }
          }
          content.initialize(this);
        }
        else
        {
          ViewGroup? view = cv as ViewGroup;
          if (view != null)
          {
            initialize(view);
          }
        }
      }
    }

    /// <summary>
    /// Mirrors OnViewAdded: removing a Childed row destroys its IChildHost descendants.
    /// </summary>
    public override void OnViewRemoved(View? child)
    {
      base.OnViewRemoved(child);
      RowView? rowView = child as RowView;
      if (rowView != null)
      {
        if (rowView.Childed)
        {
          destroy(rowView);
        }
      }
    }

    /// <summary>
    /// Children are visited from last to first. A Childed IChildHost has its subtree destroyed
    /// before its own Destroy call.
    /// </summary>
    private void destroy(ViewGroup viewGroup)
    {
      for (int i = viewGroup.ChildCount - 1; i >= 0; i--)
      {
        View cv = viewGroup.GetChildAt(i);
        IChildHost? content = cv as IChildHost;
        if (content != null)
        {
          if (content.Childed)
          {
            ViewGroup? view = cv as ViewGroup;
            if (view != null)
            {
              destroy(view);
            }
          }
          content.Destroy(this);
        }
        else
        {
          ViewGroup? view = cv as ViewGroup;
          if (view != null)
          {
            destroy(view);
          }
        }
      }
    }

    /// <summary>
    /// Rows that are Childed are initialized again when the Recycler event reports them.
    /// </summary>
    public void OnRecycler(object? sender, RecyclerEventArgs? e)
    {
      RowView? rowView = e!.View as RowView;
      if (rowView != null)
      {
        if (rowView.Childed)
        {
          initialize(rowView);
        }
      }
    }

    /// <summary>
    /// Handlers are detached and both wishes are cleared, so only initialize turns clicks back on.
    /// Adapter is set to null before adapter.Destroy and Dispose, so the list no longer refers to
    /// it while it is torn down.
    /// </summary>
    public virtual void Destroy(bool recycled)
    {
      if (clicked)
      {
        clicked = false;
        ItemClick -= OnItemClick;
      }
      if (longClicked)
      {
        longClicked = false;
        ItemLongClick -= OnItemLongClick;
      }
      if (recycling)
      {
        recycling = false;
        Recycler -= OnRecycler;
      }

      onRow = false;
      onRowLong = false;

      BaseAdapter? adapter = Adapter as BaseAdapter;
      if (adapter != null)
      {
        Adapter = null;
        adapter.Destroy(this);
        adapter.Dispose();
      }

      // A recycled list keeps its entry in the activity's row registry under uniqueId; only a final destroy
      // removes it.
      if (!recycled)
      {
        App.Instance.Activity.removeRowView(uniqueId);
      }
    }

    /// <summary>
    /// Starts from the given parent and climbs the Parent chain. Returns the first
    /// IListRowListener, or null once the root is passed. Callers always pass a non-null parent.
    /// </summary>
    private IListRowListener? findRender(IViewParent? cp)
    {
      IListRowListener? ir = cp as IListRowListener;
      if (ir != null)
      {
        return ir;
      }
      IViewParent? p = cp!.Parent;
      if (p == null)
      {
        return null;
      }
      return findRender(p);
    }

    /// <summary>
    /// Reapplies theme colors and drawables, then invalidates so the change is drawn.
    /// </summary>
    public void refreshStyle()
    {
      applyStyle();
      Invalidate();
    }

    /// <summary>
    /// Below API 23 drawables are loaded through Resources.GetDrawable, from API 23 on through
    /// Context.GetDrawable. Selector, divider and background all follow CategoryConfig.IsDarkTheme.
    /// </summary>
    private void applyStyle()
    {
      if (CategoryConfig.IsDarkTheme)
      {
        SetBackgroundColor(AppConstants.ColorConstant04);
        if ((int)Build.VERSION.SdkInt < 23)
        {
          Selector = Context!.Resources!.GetDrawable(Resource.Drawable.row_select_dark);
          Divider = Dividered ? Context.Resources.GetDrawable(Resource.Drawable.feed_divider_dark) : null;
        }
        else
        {
          Selector = Context!.GetDrawable(Resource.Drawable.row_select_dark);
          Divider = Dividered ? Context.GetDrawable(Resource.Drawable.feed_divider_dark) : null;
        }
      }
      else
      {
        SetBackgroundColor(AppConstants.ColorConstant03);
        if ((int)Build.VERSION.SdkInt < 23)
        {
          Selector = Context!.Resources!.GetDrawable(Resource.Drawable.row_select_light);
          Divider = Dividered ? Context.Resources.GetDrawable(Resource.Drawable.feed_divider) : null;
        }
        else
        {
          Selector = Context!.GetDrawable(Resource.Drawable.row_select_light);
          Divider = Dividered ? Context.GetDrawable(Resource.Drawable.feed_divider) : null;
        }
      }
      // One DipUnit of height when dividers are on. The int cast drops any fraction, so 2.75 gives
      // 2.
      DividerHeight = Dividered ? (int)App.Instance.DipUnit : 0;
    }

    /// <summary>
    /// Sizes the list to show every row without scrolling. Each row is built fresh with GetView(i,
    /// null, this), measured unconstrained, and the heights are summed. For example, rows of 40, 30
    /// and 50 with DividerHeight 2 give 120 + 2*2 = 124.
    /// </summary>
    public void refreshSize()
    {
      IListAdapter? la = Adapter;
      if (la != null)
      {
        int count = la.Count;
        int height = 0;
        for (int i = 0; i < count; i++)
        {
          View? rv = la.GetView(i, null, this);
          // Rows built without layout params get wrap_content so Measure has parameters to read.
          if (rv.LayoutParameters == null)
          {
            rv.LayoutParameters = new AbsListView.LayoutParams(AbsListView.LayoutParams.WrapContent, AbsListView.LayoutParams.WrapContent);
          }
          rv.Measure((int)MeasureSpecMode.Unspecified, (int)MeasureSpecMode.Unspecified);
          height += rv.MeasuredHeight;
        }
        // With 0 or 1 rows there is no divider between rows, so only the row heights count.
        LayoutParameters!.Height = height + (count > 1 ? (DividerHeight * (count - 1)) : 0);
      }
      else
      {
        // Without an adapter the list collapses to zero height.
        LayoutParameters!.Height = 0;
      }
    }
  }
}
