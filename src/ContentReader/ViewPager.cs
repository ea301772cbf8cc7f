/*
 * Extends the support-library ViewPager so that resume, pause, cache saving and style refreshes
 * are forwarded to its adapter, cast to PagerAdapter. Page selections are passed on to each child
 * PagerPageView, and the adapter is notified through OnSelectPage. Touches are gated by a flag,
 * and the touch start point is kept so that some gestures can be rewritten. Boolean states come
 * from integers read through EmbeddedResourceReader and compared against zero.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using App.Parsing;

namespace ContentReader
{
    public sealed class ViewPager : Android.Support.V4.View.ViewPager, IPausable, ICacheSaver, IDestroyable, IStyleRefreshable
    {

        /// <summary>
        /// Guards the PageSelected subscription so that init and Destroy add and remove the handler
        /// as a pair and never subscribe it twice.
        /// </summary>
        private bool Initialized = false;

        /// <summary>
        /// Set only around the SetCurrentItem call in setCurrentItem, so a selection raised during
        /// that call skips OnSelectPage.
        /// </summary>
        private bool PageUpdateFlag = false;

        /// <summary>
        /// Set around the OnSelectPage call; a nested PageSelected raised inside that call sees it
        /// at the first check and in its guard.
        /// </summary>
        private bool EventFlag = false;

        private bool IgnorePageSelect;

        private bool mTouchEnabled;

        /// <summary>
        /// Raw screen coordinates recorded on a Down event in OnInterceptTouchEvent and reset after
        /// the checked action in OnTouchEvent.
        /// </summary>
        private float lastX = EmbeddedResourceReader.ReadSingle(39812);

        private float lastY = EmbeddedResourceReader.ReadSingle(39816);

        public ViewPager(Context context, IAttributeSet attrs) :
            base(context, attrs)
        {
            init();
        }
        /// <summary>
        /// Read once, when the type is initialized, and multiplied by App.Instance.DipUnit before
        /// being compared with raw pixel distances.
        /// </summary>
        private readonly static float TouchMoveX = EmbeddedResourceReader.ReadSingle(39820);
        private readonly static float TouchMoveY = EmbeddedResourceReader.ReadSingle(39824);

        public bool TouchEnabled
        {
            // Keeps View.Enabled and the flag read by both touch handlers in step.
            set { Enabled = mTouchEnabled = value; }
            get { return mTouchEnabled; }
        }

        private void init()
        {
            if (!Initialized)
            {
                Initialized = EmbeddedResourceReader.ReadInt32(39724) != 0;
                base.PageSelected += this.ViewPagerPageSelected;
            }
            mTouchEnabled = EmbeddedResourceReader.ReadInt32(39728) != 0;
            init_color();
        }

        /// <summary>
        /// Removes the handler that init added, but only if the Initialized flag says it is still
        /// attached.
        /// </summary>
        public void Destroy(bool recycled)
        {
            if (Initialized)
            {
                Initialized = EmbeddedResourceReader.ReadInt32(39732) != 0;
                base.PageSelected -= this.ViewPagerPageSelected;
            }
        }

        private void ViewPagerPageSelected(object sender, PageSelectedEventArgs e)
        {
            // A nested call copies EventFlag here, which the outer call then reads back at
            // isIgnorePageSelect.
            IgnorePageSelect = EventFlag;
            if (Adapter != null)
            {
                // Children are visited in layout order, not page order, so each child is matched
                // by its Position property.
                for (int p = EmbeddedResourceReader.ReadInt32(39736); p < ChildCount; p += EmbeddedResourceReader.ReadInt32(39756))
                {
                    PagerPageView childPage = GetChildAt(p) as PagerPageView;
                    if (childPage != null)
                    {
                        if (!PageUpdateFlag && !EventFlag)
                        {
                            if (childPage.Position == e.Position)
                            {
                                EventFlag = EmbeddedResourceReader.ReadInt32(39740) != 0;
                                IgnorePageSelect = EmbeddedResourceReader.ReadInt32(39744) != 0;
                                ((PagerAdapter)Adapter).OnSelectPage(this, e.Position);
                                // The value captured after OnSelectPage decides whether the loop
                                // stops early, which skips OnSelectChange for the matching child
                                // and every later one.
                                bool isIgnorePageSelect = IgnorePageSelect;
                                IgnorePageSelect = EmbeddedResourceReader.ReadInt32(39748) != 0;
                                EventFlag = EmbeddedResourceReader.ReadInt32(39752) != 0;
                                if (isIgnorePageSelect) break;
                            }
                        }
                        // Marks the matching child as selected and every other PagerPageView as
                        // not selected.
                        childPage.OnSelectChange(childPage.Position == e.Position);
                    }
                }
            }
        }

        public void setCurrentItem(int position)
        {
            // PageUpdateFlag is set before and reset after the call, because a PageSelected raised
            // synchronously by SetCurrentItem reads it.
            PageUpdateFlag = EmbeddedResourceReader.ReadInt32(39760) != 0;
            SetCurrentItem(position, EmbeddedResourceReader.ReadInt32(39764) != 0);
            PageUpdateFlag = EmbeddedResourceReader.ReadInt32(39768) != 0;
        }

        public void resume()
        {
            if (Adapter != null)
            {
                ((PagerAdapter)Adapter).resume(this);
            }
        }

        /// <summary>
        /// Unlike saveCache, this passes a fixed pause flag instead of one from the caller.
        /// </summary>
        public void pause(AppParamReader paramreader)
        {
            if (Adapter != null)
            {
                ((PagerAdapter)Adapter).saveCache(paramreader, this, EmbeddedResourceReader.ReadInt32(39772) != 0);
            }
        }

        public void saveCache(AppParamReader paramreader, bool pauseflg)
        {
            if (Adapter != null)
            {
                ((PagerAdapter)Adapter).saveCache(paramreader, this, pauseflg);
            }
        }

        public void refreshStyle()
        {
            init_color();
            if (Adapter != null)
            {
                ((PagerAdapter)Adapter).refreshStyle(Context as Activity);
            }
            Invalidate();
        }

        /// <summary>
        /// Background follows CategoryConfig.IsDarkTheme, giving the light or dark style.
        /// </summary>
        private void init_color()
        {
            SetBackgroundColor(CategoryConfig.IsDarkTheme ? AppConstants.ColorConstant04 : AppConstants.ColorConstant03);
        }

        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            if (!mTouchEnabled)
            {
                // Returns a fixed result without calling base, so no paging gesture is intercepted
                // while touch is disabled.
                return EmbeddedResourceReader.ReadInt32(39776) != 0;
            }
            if (ev.Action == MotionEventActions.Down)
            {
                lastX = ev.RawX;
                lastY = ev.RawY;
            }
            try
            {
                return base.OnInterceptTouchEvent(ev);
            }
            catch (Java.Lang.IllegalArgumentException)
            {
                // An IllegalArgumentException from the base handler is swallowed and a fixed
                // result is returned instead.
                return EmbeddedResourceReader.ReadInt32(39780) != 0;
            }
        }
        public override bool OnTouchEvent(MotionEvent ev)
        {
            if (!mTouchEnabled)
            {
                return EmbeddedResourceReader.ReadInt32(39784) != 0;
            }
            if ((int)ev.Action == EmbeddedResourceReader.ReadInt32(39788))
            {
                // Distances use raw coordinates: a start at 100 and a current RawX of 130 give 30,
                // which is then compared with TouchMoveX times DipUnit.
                if (lastX < EmbeddedResourceReader.ReadSingle(39792) || lastY < EmbeddedResourceReader.ReadSingle(39796)
                    || (Math.Abs(ev.RawX - lastX) < TouchMoveX * App.Instance.DipUnit
                        || Math.Abs(ev.RawY - lastY) > TouchMoveY * App.Instance.DipUnit)
                    )
                {
                    // The event's action is rewritten before base sees it, so the base handler
                    // acts on the new action code rather than the original one.
                    ev.Action = (MotionEventActions)EmbeddedResourceReader.ReadInt32(39800);
                }
                lastX = EmbeddedResourceReader.ReadSingle(39804);
                lastY = EmbeddedResourceReader.ReadSingle(39808);
            }
            return base.OnTouchEvent(ev);
        }
    }
}
