/*
 * A ListView that lets the user drag one row up or down by pressing inside a sub-layout of that
 * row. A GestureDetector fed from OnTouchEvent calls OnDown, which checks the touch, takes a
 * bitmap of the row, hides the real row and works out the vertical limits of the drag. On each
 * Move, OnTouchEvent clamps the finger position, moves the bitmap that DispatchDraw paints over
 * the children, and tells the DragAdapter to swap rows once the bitmap reaches a neighbouring row.
 * Up, Cancel, pause and Destroy all end the drag through the same reset steps, which show the row
 * again and release the bitmap and rectangles.
 */
using App.Parsing;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;


using Java.Lang;
using System;
using System.Runtime;

namespace ContentReader
{
    public sealed class DraggableListView : ListView, GestureDetector.IOnGestureListener
    {
        public DraggableListView(Context context, IAttributeSet attrs) : 
            base(context, attrs)
        {
            Init();
        }

        public DraggableListView(Context context, IAttributeSet attrs, int defStyle) : 
            base(context, attrs, defStyle)
        {
            Init();
        }

        /// <summary>
        /// True from a successful OnDown until Up, Cancel or enddrag; the Move handling and the
        /// reset steps depend on it.
        /// </summary>
        private bool mDragging = false;
        /// <summary>
        /// View id of the LinearLayout inside each row that acts as the drag handle; touches
        /// outside it do not start a drag.
        /// </summary>
        private int mSortId;
        /// <summary>
        /// The row's rectangle at drag start, in list coordinates; it stays fixed while mClickRect
        /// is moved by the finger and sets the bitmap's bounds.
        /// </summary>
        private Rect mHitRect;
        private Rect mClickRect;
        private BitmapDrawable mDragView;
        private GestureDetector mGestureDetector;
        /// <summary>
        /// Rows at or above this position cannot be dragged; with -1, a touch on no row
        /// (PointToPosition gives -1) is still rejected.
        /// </summary>
        private int mHeaderPosition = -1;
        private int Y = -1;
        /// <summary>
        /// Despite the name, holds the pointer id captured at drag start, or -1 when no drag is
        /// active.
        /// </summary>
        private int mOriginalY = -1;
        /// <summary>
        /// Limits for the finger's y during a drag, set in OnDown.
        /// </summary>
        private int mUpperBound;
        private int mLowerBound = -1;
        private int x = -1;
        /// <summary>
        /// The touch y at drag start; Y - mDy is how far the bitmap has moved.
        /// </summary>
        private int mDy = -1;
        /// <summary>
        /// Adapter id of the dragged row and of the rows just above and below it.
        /// </summary>
        private long mitemid = -1;
        private long mswapitemid = -1;
        private long mswapitemid2 = -1;

        private void Init() {
            // The view itself is the listener, so OnDown below runs for every touch OnTouchEvent
            // forwards.
            mGestureDetector = new GestureDetector(this);
        }

        protected override bool Dividered
        {
            get { return true; }
        }

        public int HeaderPosition {
            set { mHeaderPosition = value; }
        }

        public int LayoutSortId {
            set { mSortId = value; }
        }

        /// <summary>
        /// Ends any drag so the hidden row comes back and its bitmap is freed.
        /// </summary>
        public override void pause(AppParamReader paramreader)
        {
 	        base.pause(null);

            enddrag();
        }

        /// <summary>
        /// The detector is kept when recycled because only the constructors create it and
        /// OnTouchEvent uses it without a null check.
        /// </summary>
        public override void Destroy(bool recycled)
        {
            enddrag();

            base.Destroy(recycled);

            if (!recycled)
            {
                if (null != mGestureDetector)
                {
                    mGestureDetector.Dispose();
                    mGestureDetector = null;
                }
            }
        }

        public bool OnDown(MotionEvent e)
        {
            // While dragging, a further down event is consumed without starting a second drag.
            if (mDragging)
            {
                return true;
            }

            x = (int)(e.GetX());
            mDy = (int)(e.GetY());

            int itemnum = PointToPosition(x, mDy);

            if (itemnum <= mHeaderPosition)
            {
                return false;
            }

            int first = FirstVisiblePosition;
            int last = LastVisiblePosition;

            // Index of the touched row among the visible children, as GetChildAt needs.
            int touchpos = itemnum - first;

            int[] ary1 = new int[2];
            int[] ary2 = new int[2];
            int[] ary3 = new int[2];

            View item = GetChildAt(touchpos);
            LinearLayout layout = item.FindViewById<LinearLayout>(mSortId);

            // ary1 is the list's window origin and ary2 the handle's; their difference puts the
            // handle in the same list coordinates as x and mDy.
            this.GetLocationInWindow(ary1);
            layout.GetLocationInWindow(ary2);

            // Rejects touches outside the handle; e.g. a handle 300 px from the list's left edge
            // and 60 px wide accepts x from 300 to 360 only.
            if (ary2[0] - ary1[0] > x || (x > ary2[0] + layout.Width - ary1[0] ||
                ary2[1] - ary1[1] > mDy || mDy > ary2[1] + layout.Height - ary1[1]))
                {
                    return false;
                }

            int w = item.Width;
            int h = item.Height;
            int t = item.Top;
            int l = item.Left;

            Android.Graphics.Bitmap bm = Android.Graphics.Bitmap.CreateBitmap(item.Width, item.Height, Android.Graphics.Bitmap.Config.Argb8888);
            Canvas canvas = new Canvas(bm);

            // When the header row is on screen, the limit sits one row height below that header's
            // top. Subtracting (handle top - mDy) adds the finger's offset inside the handle, plus
            // 22.5 dip scaled by App.Instance.DipUnit.
            if (mHeaderPosition >= first)
            {
                if (touchpos == mHeaderPosition - first)
                {
                    item.GetLocationInWindow(ary3);
                }
                else
                {
                    GetChildAt(mHeaderPosition - first).GetLocationInWindow(ary3);
                }

                mUpperBound = ary3[1] - ary1[1] + item.Height - (ary2[1] - ary1[1] - mDy) + (int)(22.5f * App.Instance.DipUnit);
            }
            else
            {
                mUpperBound = (ary3[1] - ary1[1]) - (ary2[1] - ary1[1] - mDy) + (int)(22.5f * App.Instance.DipUnit);
            }

            // The lower limit uses the top of the last visible row with the same finger offset and
            // margin.
            if (touchpos == last - first)
            {   
                item.GetLocationInWindow(ary3);
            }
            else
            {
                GetChildAt(last - first).GetLocationInWindow(ary3);
            }

            mLowerBound = (ary3[1] - ary1[1]) - (ary2[1] - ary1[1] - mDy) + (int)(22.5f * App.Instance.DipUnit);

            mitemid = Adapter.GetItemId(itemnum);

            // The row is drawn into the bitmap before being hidden, so the bitmap holds its
            // visible look.
            item.Draw(canvas);

            mDragView = new BitmapDrawable(Resources, bm);
            mHitRect = new Rect(l, t, l + w, t + h);
            mClickRect = new Rect(mHitRect);
            mDragView.SetBounds(l, t, l + w, t + h);
            // The real row is hidden; DispatchDraw paints the bitmap in its place.
            item.Visibility = ViewStates.Invisible;
            mDragging = true;
            // Keeps following this pointer on Move even if others touch the screen.
            mOriginalY = e.GetPointerId(0);
            setswapitem(mitemid);

            return true;
        }

        /// <summary>
        /// Of the listener methods, OnDown is the only one that does anything; the rest report
        /// events as unhandled.
        /// </summary>
        public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
        {
            return false;
        }

        public bool OnSingleTapUp(MotionEvent e)
        {
            return false;
        }

        public void OnLongPress(MotionEvent e)
        {
        }

        public bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
        {
            return false;
        }

        public void OnShowPress(MotionEvent e)
        {
        }

        /// <summary>
        /// Stores the ids of the adapter rows one position above and below the given row, which
        /// Move compares against.
        /// </summary>
        private void setswapitem(long itemid)
        {
            int num = GetPositionForId(itemid);

            mswapitemid = Adapter.GetItemId(num - 1);
            mswapitemid2 = Adapter.GetItemId(num + 1);
        }

        /// <summary>
        /// Searches only the visible children, pairing child i with adapter position
        /// FirstVisiblePosition + i; returns null for a row that is off screen.
        /// </summary>
        public View GetViewForId(long itemid)
        {
            for (int i = 0, count = ChildCount; i < count; i += 1)
            {
                View v = GetChildAt(i);
                if (Adapter.GetItemId(FirstVisiblePosition + i) == itemid)
                {
                    return v;
                }
            }
            return null;
        }

        public int GetPositionForId(long itemid)
        {
            View v = GetViewForId(itemid);
              
            if(null == v)
            {
                return -1;
            }
            else
            {
                return GetPositionForView(v);
            }
        }

        protected override void DispatchDraw(Canvas canvas)
	    {
            // The bitmap is drawn after the children so it floats above them.
            base.DispatchDraw(canvas);

            if (null != mDragView)
            {
                mDragView.Draw(canvas);
            }
	    }

        public override bool OnTouchEvent(MotionEvent e)
        {
            // The detector runs first so OnDown can start a drag from this same event before the
            // switch looks at it.
            mGestureDetector.OnTouchEvent(e);

            switch (e.Action)
            {
                case MotionEventActions.Move:
                    if (mOriginalY != -1)
                    {
                        // FindPointerIndex gives a negative index once the tracked pointer has
                        // gone, and the move is then ignored.
                        int findindex = e.FindPointerIndex(mOriginalY);
                        if (findindex >= 0)
                        {
                            Y = (int)e.GetY(findindex);
                            // Clamps the finger's y; e.g. with limits 120 and 900, a y of 50
                            // becomes 120.
                            if (Y < mUpperBound)
                            {
                                Y = mUpperBound;
                            }
                            if (Y > mLowerBound)
                            {
                                Y = mLowerBound;
                            }
                            if (mDragging)
                            {
                                this.Enabled = true;
                                // Moves the bitmap by the finger's travel since the touch down,
                                // keeping its x fixed.
                                mClickRect.OffsetTo(mHitRect.Left, mHitRect.Top + (Y - mDy));
                                mDragView.SetBounds(mClickRect.Left, mClickRect.Top, mClickRect.Right, mClickRect.Bottom);
                                Invalidate();

                                int top = mHitRect.Top + (Y - mDy);
                                View swapitem = GetViewForId(mswapitemid);
                                View swapitem2 = GetViewForId(mswapitemid2);
                                View dragitem = GetViewForId(mitemid);
                                // A swap happens when the moved top reaches the neighbour's top:
                                // at or above it for the row above, at or below it for the row
                                // below.
                                bool isswap1 = (null == swapitem ? false : top <= swapitem.Top);
                                bool isswap2 = (null == swapitem2 ? false : top >= swapitem2.Top);

                                if (isswap1 || isswap2)
                                {
                                    // If both tests pass, the row below is chosen.
                                    View item = (isswap2 ? swapitem2 : swapitem);
                                    mitemid = GetPositionForView(item);
                                    setswapitem(mitemid);
                                    ((DragAdapter)Adapter).SetBounds(GetPositionForView(dragitem), GetPositionForView(item));
                                }
                            }
                        }
                    }
                    break;
                // Same reset as enddrag, but it also clears the adapter's IsSnap flag and moves
                // mClickRect to the row's current top before release.
                case MotionEventActions.Up:
                    if (mDragging)
                    {
                        View item = GetViewForId(mitemid);
                        Android.Graphics.Bitmap tempbm = mDragView.Bitmap;
                        ((DragAdapter)Adapter).IsSnap = false;
                        mClickRect.OffsetTo(mHitRect.Left, item.Top);
                        mswapitemid = -1;
                        mitemid = -1;
                        mswapitemid2 = -1;
                        Invalidate();

                        item.Visibility = ViewStates.Visible;
                        this.Enabled = true;
                        
                        mDragView.Dispose();
                        mDragView = null;
                        // Recycle is wrapped in an empty catch so a failure there still lets
                        // Dispose and the field resets run.
                        try
                        {
                            tempbm.Recycle();
                        }
                        catch
                        {
                        }
                        tempbm.Dispose();

                        mClickRect.Dispose();
                        mClickRect = null;
                        mHitRect.Dispose();
                        mHitRect = null;

                        mDragging = false;
                        mOriginalY = -1;
                        Y = -1;
                        x = -1;
                        mDy = -1;
                    } else {
                        // With no drag active, enddrag only clears the stored coordinates.
                        enddrag();
                    }

                    break;
                case MotionEventActions.Cancel:
                    enddrag();
                    break;
            }

            // The base handler still sees every event, so the list keeps its own scrolling and
            // click handling.
            return base.OnTouchEvent(e);
        }

        /// <summary>
        /// Undoes what OnDown set up; when no drag is active it only resets the coordinates.
        /// </summary>
        private void enddrag()
        {
            if (mDragging)
            {
                // The dragged row's view is looked up before mitemid is cleared.
                View item = GetViewForId(mitemid);
                Android.Graphics.Bitmap tempbm = mDragView.Bitmap;

                mswapitemid = -1;
                mitemid = -1;
                mswapitemid2 = -1;
                Invalidate();

                item.Visibility = ViewStates.Visible;
                this.Enabled = true;
                mDragView.Dispose();
                mDragView = null;
                try
                {
                    tempbm.Recycle();
                }
                catch
                {
                }
                tempbm.Dispose();

                mClickRect.Dispose();
                mClickRect = null;
                mHitRect.Dispose();
                mHitRect = null;

                mDragging = false;
                mOriginalY = -1;
            }

            Y = -1;
            x = -1;
            mDy = -1;
        }
    }
}
