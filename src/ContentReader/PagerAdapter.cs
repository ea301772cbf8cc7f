/*
 * Supplies pages to a ViewPager. It keeps a pool of detached page views keyed by layout id and can
 * save and restore the state of each page as text. Subclasses supply the page count, layout ids,
 * system ids, titles and which layouts get pooled through the virtual getters. saveCache writes
 * the state of the attached pages into an AppParamReader. initialize parses that text back into
 * pending entries, and InstantiateItem hands each entry to the page built at that position.
 * refresh and Destroy work through GetItemPosition by moving the mMinPosition threshold around
 * NotifyDataSetChanged.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Content.Res;

using Android.Support.V4.View;

using App.Parsing;

namespace ContentReader
{
	public class PagerAdapter : Android.Support.V4.View.PagerAdapter
	{
		/// <summary>
		/// Once set, Count reports 0 and DestroyItem disposes views instead of pooling them.
		/// </summary>
		private bool mDestroyFlg = false;
		/// <summary>
		/// Number of restored entries not yet claimed by InstantiateItem; mCacheReader and
		/// mPagerCacheDatas are released when it reaches 0.
		/// </summary>
		private int mCacheCount = 0;
		private AppParamReader mCacheReader = null;
		private CachedPageEntry[] mPagerCacheDatas;
		/// <summary>
		/// Pages with Position at or above this value are rebuilt on the next data-set change.
		/// </summary>
		private int mMinPosition = Int32.MaxValue;
		/// <summary>
		/// Detached views kept for reuse; set to null by Destroy.
		/// </summary>
		private List<PagerPageView> mViewCache = new List<PagerPageView>();

		public PagerAdapter()
		{
		}

		public override int Count
		{
			get
			{
				if (!mDestroyFlg)
				{
					return this.getCount();
				}
				return 0;
			}
		}
		
		protected virtual int getCount()
		{
			return 0;
		}
		
		protected virtual int getLayoutId(int position)
		{
			return 0;
		}
		
		public virtual int getSystemId(int position)
		{
			return 0;
		}
		
		protected virtual string getPageTitle(int position)
		{
			return null;
		}
		
		/// <summary>
		/// The default pools every layout; returning false makes DestroyItem dispose views of that
		/// layout.
		/// </summary>
		protected virtual bool isRecycle(int layoutid)
		{
			return true;
		}

		public override int GetItemPosition(Java.Lang.Object objectValue)
		{
			// While refresh runs, pages at or past mMinPosition report PositionNone so ViewPager
			// destroys and rebuilds them. Outside refresh, mMinPosition is Int32.MaxValue and
			// every page stays unchanged; Destroy sets Int32.MinValue, so every page goes.
			if (((PagerPageView)objectValue).Position >= mMinPosition)
			{
				return PagerAdapter.PositionNone;
			}
			return PagerAdapter.PositionUnchanged;
		}

		public override bool IsViewFromObject(View view, Java.Lang.Object objectValue)
		{
			return objectValue == view;
		}

		public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
		{
			return new Java.Lang.String(this.getPageTitle(position));
		}

		public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
		{
			bool createFlag = false;
			int layoutid = this.getLayoutId(position);
			int systemid = this.getSystemId(position);

			PagerPageView cacheview = null;
			string param = null;
			AppParamReader paramreader = null;
			
			// Scans from the end for a view with the same layout whose system id is 0 (fits any)
			// or equal. With a pool [A(layout 5, sys 0), B(layout 5, sys 7)], a request for layout
			// 5 and sys 7 takes B, while sys 3 skips B and takes A.
			for (int i = mViewCache.Count - 1; i >= 0; i--)
			{
				cacheview = mViewCache[i];
				if (cacheview.LayoutId == layoutid)
				{
					int cachesystemid = cacheview.getSystemId();
					if (cachesystemid == 0 || cachesystemid == systemid)
					{
						createFlag = true;
						mViewCache.RemoveAt(i);
						break;
					}
				}
			}

			if (!createFlag)
			{
				cacheview = (PagerPageView)((LayoutInflater)container.Context.GetSystemService(Context.LayoutInflaterService)).Inflate(layoutid, null);
				cacheview.LayoutId = layoutid;
			}
			// Each placement gets a fresh unique id, pooled views included.
			cacheview.UniqueId = Codec.UniqueRandomLong();
			cacheview.Position = position;
			container.AddView(cacheview);
			// Claims the restored entry for this position and clears its slot, so a later build of
			// the same position gets no saved state. The loop does not break, so if two entries
			// share a position, both are cleared and the later one's value is used.
			if(mCacheCount > 0)
			{
				for (int i = 0, count = mPagerCacheDatas.Length; i < count; i++)
				{
					CachedPageEntry data = mPagerCacheDatas[i];
					if (data != null && data.Position == position)
					{
						paramreader = mCacheReader;
						param = data.ParamValue;
						mPagerCacheDatas[i] = null;
						mCacheCount--;
					}
				}
				if (mCacheCount == 0)
				{
					mCacheReader = null;
					mPagerCacheDatas = null;
				}
			}
			initializeView(cacheview, position, paramreader, param);
			
			// Tells the view whether it is the page now shown.
			cacheview.OnSelectChange(((ViewPager)container).CurrentItem == position);

			return cacheview;
		}

		public virtual void initializeView(PagerPageView view, int position, AppParamReader paramreader,
			string valuetxt)
		{
			view.initialize(paramreader, valuetxt);
		}

		public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object objectValue)
		{
			PagerPageView cacheview = (PagerPageView)objectValue;
			container.RemoveView(cacheview);
			// Int32.MinValue marks the view as detached, so position lookups no longer match it.
			cacheview.Position = Int32.MinValue;

			if (!mDestroyFlg)
			{
				if (isRecycle(cacheview.LayoutId))
				{
					cacheview.Destroy(true);
					mViewCache.Add(cacheview);
					return;
				}
			}
			cacheview.Destroy(false);
			cacheview.Dispose();
		}

		/// <summary>
		/// The threshold only holds while NotifyDataSetChanged runs, when ViewPager queries
		/// GetItemPosition. For example, refresh(3) rebuilds pages 3 and up and keeps 0 to 2.
		/// </summary>
		public void refresh(int minposition)
		{
			mMinPosition = minposition;
			this.NotifyDataSetChanged();
			mMinPosition = Int32.MaxValue;
		}

		/// <summary>
		/// Repeat calls skip the notify step; the pool is emptied and nulled the first time.
		/// </summary>
		public virtual void Destroy()
		{
			if (!mDestroyFlg)
			{
				mDestroyFlg = true;
				mMinPosition = Int32.MinValue;
				this.NotifyDataSetChanged();
			}
			if(mViewCache != null)
			{
				for (int i = 0, count = mViewCache.Count; i < count; i++)
				{
					PagerPageView view = mViewCache[i];
					view.Destroy(true);
					view.Dispose();
				}
				mViewCache.Clear();
				mViewCache = null;
			}
		}

		public virtual void OnSelectPage(ViewPager view, int position)
		{
		}

		/// <summary>
		/// Reads text in the layout saveCache writes: a key followed by CharConstant51, then a
		/// value ending in CharConstant50, except for BREAK, which has no value. COUNT must come
		/// before the first BREAK, because it allocates the array that BREAK fills. The do-while
		/// reads at least one key, even from empty text.
		/// </summary>
		public void initialize(AppParamReader paramreader, string valuetext)
		{
			int start = 0;
			int lastlength = valuetext.Length;
			int cache_pos = 0;
			int cache_array_pos = 0;
			string cache_param = null;

			mCacheReader = paramreader;
			do
			{
				int end = paramreader.indexofParam(valuetext, AppConstants.CharConstant51, start);
				// The key text is looked up by binary search in PARAMITEMTYPES_TEXT and mapped to
				// a type through PARAMITEMTYPES_INDEX.
				int type_pos = paramreader.PARAMITEMTYPES_INDEX[Codec.BinarySearchRange(paramreader.PARAMITEMTYPES_TEXT, valuetext, start, end - start)];

				start = end + 1;
				
				// BREAK stores the gathered entry and resets the fields; an entry without a
				// POSITION key gets position 0.
				if (type_pos == AppParamReader.PARAMITEMTYPE_BREAK)
				{
					CachedPageEntry data = new CachedPageEntry();
					data.Position = cache_pos;
					data.ParamValue = cache_param;
					mPagerCacheDatas[cache_array_pos] = data;
					cache_array_pos++;
					cache_pos = 0;
					cache_param = null;
				}
				else
				{
					end = paramreader.indexofParam(valuetext, AppConstants.CharConstant50, start);
					if (type_pos == AppParamReader.PARAMITEMTYPE_COUNT)
					{
						mCacheCount = Codec.ParseIntRange(valuetext, start, end);
						mPagerCacheDatas = new CachedPageEntry[mCacheCount];
					}
					else if (type_pos == AppParamReader.PARAMITEMTYPE_POSITION)
					{
						cache_pos = Codec.ParseIntRange(valuetext, start, end);
					}
					else if (type_pos == AppParamReader.PARAMITEMTYPE_PARAM)
					{
						cache_param = paramreader.substringParam(valuetext, start, end);
					}

					start = end + 1;
				}
			} while (start < lastlength);
		}

		/// <summary>
		/// Writes COUNT as the number of attached pages, then an entry for each page. pauseflg
		/// chooses whether the view's pause or saveCache writes its state.
		/// </summary>
		public virtual void saveCache(AppParamReader paramreader, ViewGroup container, bool pauseflg)
		{
			paramreader.append(paramreader.PARAMITEMTYPES_TEXT[AppParamReader.PARAMITEMTYPE_COUNT]);
			paramreader.append(AppConstants.CharConstant51);
			paramreader.append(container.ChildCount);
			paramreader.append(AppConstants.CharConstant50);

			for (int i = 0, count = container.ChildCount; i < count; i++)
			{
				int pos = paramreader.Length;
				string param = null;
				PagerPageView view = (PagerPageView)container.GetChildAt(i);
				if (pauseflg)
				{
					view.pause(paramreader);
				}
				else
				{
					view.saveCache(paramreader, true);
				}
				// Takes what the view appended and truncates it away, so it is written again only
				// inside a PARAM value through convertParam.
				param = paramreader.getParam(pos);
				paramreader.Length = pos;

				paramreader.append(paramreader.PARAMITEMTYPES_TEXT[AppParamReader.PARAMITEMTYPE_POSITION]);
				paramreader.append(AppConstants.CharConstant51);
				paramreader.append(view.Position);
				paramreader.append(AppConstants.CharConstant50);
				if (param != null)
				{
					paramreader.append(paramreader.PARAMITEMTYPES_TEXT[AppParamReader.PARAMITEMTYPE_PARAM]);
					paramreader.append(AppConstants.CharConstant51);
					paramreader.append(paramreader.convertParam(param));
					paramreader.append(AppConstants.CharConstant50);
				}
				paramreader.append(paramreader.PARAMITEMTYPES_TEXT[AppParamReader.PARAMITEMTYPE_BREAK]);
				paramreader.append(AppConstants.CharConstant51);
			}
		}

		public virtual void resume(ViewGroup container)
		{
			for (int i = 0, count = container.ChildCount; i < count; i++)
			{
				((PagerPageView)container.GetChildAt(i)).resume();
			}
		}

		/// <summary>
		/// Returns false when no attached page has that position.
		/// </summary>
		public bool canBack(ViewPager view, int position)
		{
			for (int i = 0, count = view.ChildCount; i < count; i++)
			{
				PagerPageView child = (PagerPageView)view.GetChildAt(i);
				if (child.Position == position)
				{
					return child.canBack();
				}
			}
			return false;
		}

		/// <summary>
		/// Visits only the pooled views; attached pages are not passed here.
		/// </summary>
		public void refreshStyle(Activity activity)
		{
			for (int i = 0, count = mViewCache.Count; i < count; i++)
			{
				activity.refreshStyleChild(mViewCache[i]);
			}
		}

		/// <summary>
		/// Linear search over attached children by Position; returns null when none matches.
		/// </summary>
		public static PagerPageView getPagerPageView(ViewPager view, int position)
		{
			for (int i = 0, count = view.ChildCount; i < count; i++)
			{
				PagerPageView child = (PagerPageView)view.GetChildAt(i);
				PagerPageView child1 = child;
				if (child1 != null && child1.Position == position)
				{
					return child1;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Children that are not of type T are skipped, and null is returned when none matches.
		/// </summary>
		public static T getPagerPageView<T>(ViewPager view, int position) where T : PagerPageView
		{
			for (int i = 0, count = view.ChildCount; i < count; i++)
			{
				T child = view.GetChildAt(i) as T;
				if (child != null && child.Position == position)
				{
					return child;
				}
			}
			return default(T);
		}

		/// <summary>
		/// One restored page state waiting for its position to be built.
		/// </summary>
		private sealed class CachedPageEntry
		{
			public int Position;
			public string ParamValue;

			public CachedPageEntry()
			{
			}
		}
	}
}
