/*
 * Application subclass that holds process-wide state for the reader: a weak reference to the
 * application context, a Handler created in OnCreate, the display density, the current and paused
 * Activity, and a list of objects awaiting delayed destruction. displayResult hands a
 * DisplayResultItem to that Handler, and the posted runnable routes it to the application, the
 * matching Activity or one of its PageViews. addObjectTemp, removeObjectTemp and
 * releaseObjectTempWait manage the delayed-destruction list. OnCreate runs the shared initializers
 * before the virtual initialize hook.
 */
using Android.App;
using Android.Content;
using Java.Util;
using System;
using Android.OS;
using System.Collections.Generic;
using Android.Content.Res;
using Android.Graphics;
using Android.Net;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Android.Views.InputMethods;
using Android.Runtime;
using Android.Media;
using Android.Provider;
using Android.Systems;
using App.Parsing;

namespace ContentReader
{
	public class App : Android.App.Application
	{
		/// <summary>
		/// Weak, so static access never keeps the context alive; it stays null until OnCreate runs.
		/// </summary>
		private static WeakReference<Context> contextw;

		private bool destroyed;
		private float dipunit;

		private int pauseupdatedate;
		private long activityuniqueid;

		private Handler handler;
		private Activity activity;
		private WeakReference<Activity> pausevctivityw;

		private List<ObjectTempItem> tempobjectlist = new List<ObjectTempItem>();

		/// <summary>
		/// Dot animation of LoadingWebView, the same as its twin LoadingView draws: 10 dots of 20
		/// dip, the lift starting from 0, one cycle per 1000 ms.
		/// </summary>
		public static readonly int cfgReaderLoadingDotCnt = 10;
		public static readonly float cfgReaderLoadingDotSize = 20.0f;
		public static readonly float cfgReaderLoadingPosMin = 0.0f;
		public static readonly long cfgReaderLoadingDuration = 1000;

		public App(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		/// <summary>
		/// Returns null before OnCreate or after the context has been collected.
		/// </summary>
		public static Context Context
		{
			get
			{
				if (contextw == null)
				{
					return null;
				}
				contextw.TryGetTarget(out Context context);
				return context;
			}
		}

		public static App Instance
		{
			get
			{
				if (contextw == null)
				{
					return null;
				}
				contextw.TryGetTarget(out Context context);
				// The stored application context is this Application object, so JavaCast yields
				// the App instance.
				return Android.Runtime.Extensions.JavaCast<App>(context);
			}
		}

		public bool Destroyed
		{
			get
			{
				return destroyed;
			}
			set
			{
				destroyed = value;
			}
		}

		public float DipUnit
		{
			get
			{
				return dipunit;
			}
		}

		public int PauseUpdateDate
		{
			get
			{
				return pauseupdatedate;
			}
			set
			{
				pauseupdatedate = value;
			}
		}

		public long ActivityUniqueId
		{
			get
			{
				return activityuniqueid;
			}
			set
			{
				activityuniqueid = value;
			}
		}

		public Handler Handler
		{
			get
			{
				return handler;
			}
		}

		public Activity Activity
		{
			get
			{
				return activity;
			}
			set
			{
				activity = value;
			}
		}

		/// <summary>
		/// Held through a WeakReference, so the getter returns null once the paused Activity has
		/// been collected; setting null drops the reference.
		/// </summary>
		public Activity PauseActivity
		{
			get
			{
				if (pausevctivityw == null)
				{
					return null;
				}
				pausevctivityw.TryGetTarget(out Activity activity);
				return activity;
			}
			set
			{
				if (value == null)
				{
					pausevctivityw = null;
				}
				else
				{
					pausevctivityw = new WeakReference<Activity>(value);
				}
			}
		}

		/// <summary>
		/// Prefers the current Activity and falls back to the weakly held paused one.
		/// </summary>
		public Activity getActivity()
		{
			if (activity != null)
			{
				return activity;
			}
			if (pausevctivityw == null)
			{
				return null;
			}
			pausevctivityw.TryGetTarget(out Activity pauseactivity);
			return pauseactivity;
		}

		public override void OnCreate()
		{
			base.OnCreate();
			// Stored first so that Context and Instance are usable from here on.
			contextw = new WeakReference<Context>(ApplicationContext);

			// Handler() binds to the calling thread's Looper; OnCreate runs on the main thread, so
			// posted results run there.
			handler = new Handler();

			dipunit = Resources.DisplayMetrics.Density;

			ModifiedUtf7.InitializePaths();
			ResponseCallback.InitializeClients();
			ContentProcess.load();

			initialize();
		}

		protected virtual void initialize()
		{
		}

		private class DisplayResultRunnable : Java.Lang.Object, Java.Lang.IRunnable
		{
			private DisplayResultItem displayresultitem;

			public DisplayResultRunnable(DisplayResultItem displayresultitem)
			{
				this.displayresultitem = displayresultitem;
			}

			public void Run()
			{
				// flg becomes true only if a receiver accepted the item; otherwise the item is
				// destroyed below.
				bool flg = false;
				// A zero activityuniqueid addresses the application. Otherwise the item is
				// delivered only if the current or paused Activity has that UniqueId, and is
				// dropped if it does not.
				if (displayresultitem.activityuniqueid != 0)
				{
					Activity activity = Instance.getActivity();
					if (activity != null && displayresultitem.activityuniqueid == activity.UniqueId)
					{
						if (displayresultitem.systeimid != 0 || displayresultitem.pageviewuniqueid != 0)
						{
							PageView pageview;
							// A nonzero systeimid selects the page view by that id; otherwise
							// pageviewuniqueid is used.
							if (displayresultitem.systeimid == 0)
							{
								pageview = activity.getPageView(displayresultitem.pageviewuniqueid);
							}
							else
							{
								pageview = activity.getPageView(displayresultitem.systeimid);
							}
							if (pageview != null)
							{
								flg = pageview.displayResult(displayresultitem.displayresulttype, displayresultitem.uniqueid, displayresultitem.value);
							}
						}
						else
						{
							flg = activity.displayResult(displayresultitem.displayresulttype, displayresultitem.uniqueid, displayresultitem.value);
						}
					}
				}
				else
				{
					flg = Instance.displayResult(displayresultitem.displayresulttype, displayresultitem.uniqueid, displayresultitem.value);
				}
				if (!flg)
				{
					displayresultitem.Destroy();
				}
				displayresultitem = null;
				// The runnable disposes of its own Java peer after one run.
				Dispose();
			}
		}

		public class DisplayResultItem
		{
			/// <summary>
			/// Fields are set by the producer. The receiver that returns true from displayResult
			/// takes over the item; otherwise Destroy is called on it.
			/// </summary>
			protected internal bool destroyed;

			protected internal int displayresulttype;
			protected internal long uniqueid;

			protected internal long activityuniqueid;
			protected internal long pageviewuniqueid;
			protected internal int systeimid;

			protected internal object value;

			public virtual void Destroy()
			{
			}
		}

		private sealed class ObjectTempItem
		{
			public int timestamp;
			public IDestroyForce destroyable;
		}

		/// <summary>
		/// If the Handler refuses the post, the item is destroyed and the runnable disposed at
		/// once.
		/// </summary>
		public static void displayResult(DisplayResultItem displayresultitem)
		{
			DisplayResultRunnable displayresultrunnable = new DisplayResultRunnable(displayresultitem);
			if (!Instance.Handler.Post(displayresultrunnable))
			{
				displayresultitem.Destroy();
				displayresultrunnable.Dispose();
			}
		}

		public void releaseObjectTempWait(bool allflg)
		{
			int basetime = Codec.UnixTimeNow();

			// Walks backwards so RemoveAt does not shift entries that are still to be visited.
			for (int i = tempobjectlist.Count - 1; i >= 0; --i)
			{
				ObjectTempItem destroyobjecttemp = tempobjectlist[i];
				if (!allflg)
				{
					// Unless allflg is set, entries younger than AppConstants.IntSetting09 are
					// kept. With basetime 1000 and a setting of 60, a timestamp of 950 stays (940
					// < 950) and a timestamp of 900 is released.
					if ((basetime - AppConstants.IntSetting09) < destroyobjecttemp.timestamp)
					{
						continue;
					}
				}
				// Captured before the field is nulled, so Dispose can still run after
				// DestroyForce.
				IDisposable disposable = destroyobjecttemp.destroyable as IDisposable;

				tempobjectlist.RemoveAt(i);
				destroyobjecttemp.destroyable.DestroyForce();
				destroyobjecttemp.destroyable = null;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
		}

		public void addObjectTemp(IDestroyForce view)
		{
			ObjectTempItem destroyobjecttemp = new ObjectTempItem()
			{
				timestamp = Codec.UnixTimeNow(),
				destroyable = view
			};
			tempobjectlist.Add(destroyobjecttemp);
		}

		/// <summary>
		/// Removes only the first matching entry, without calling DestroyForce on it.
		/// </summary>
		public void removeObjectTemp(IDestroyForce view)
		{
			for (int i = 0, size = tempobjectlist.Count; i < size; ++i)
			{
				ObjectTempItem destroyobjecttemp = tempobjectlist[i];
				if (destroyobjecttemp.destroyable.Equals(view))
				{
					destroyobjecttemp.destroyable = null;
					tempobjectlist.RemoveAt(i);
					return;
				}
			}
		}

		/// <summary>
		/// Base receiver for application-level results; it returns false, so the item is destroyed
		/// unless a subclass overrides this.
		/// </summary>
		public virtual bool displayResult(int displayresulttype, long uniqueid, object value)
		{
			return false;
		}

		public static bool isScreenOn(Android.OS.PowerManager powermanager)
		{
			// Before API level 20 this uses IsScreenOn, and from then on IsInteractive.
			if ((int)Android.OS.Build.VERSION.SdkInt < 20)
			{
				return powermanager.IsScreenOn;
			}
			return powermanager.IsInteractive;
		}
	}
}
