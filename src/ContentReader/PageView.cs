/*
 * Serves as a base page layout that forwards lifecycle calls down its child view tree. initialize,
 * resume, pause, saveCache and Destroy each walk the children depth-first. A child that implements
 * the matching interface gets the call, and the walk goes no deeper into it. Any other ViewGroup
 * child is searched recursively. When a subclass reports Popuped, a click handler is subscribed in
 * initialize or resume and removed in pause or Destroy.
 */
namespace ContentReader
{
	public class PageView : Android.Widget.RelativeLayout, global::App.Parsing.IDestroyable, global::App.Parsing.IPausable, global::App.Parsing.ICacheSaver, global::App.Parsing.IBackHandler
	{
		public PageView(Android.Content.Context context, Android.Util.IAttributeSet attrs) : base(context, attrs)
		{
		}

		public PageView(Android.Content.Context context, Android.Util.IAttributeSet attrs, int defStyle) : base(
			context, attrs, defStyle)
		{
		}


		/// <summary>
		/// The base returns false, so click-to-go-back stays off unless a subclass overrides this.
		/// </summary>
		public virtual bool Popuped
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Records whether View_Click is currently subscribed, so repeated initialize or resume
		/// calls add the handler only once, and pause or Destroy remove it only while it is set.
		/// </summary>
		bool popup_click_set_;
		int layout_id_;


		public int LayoutId
		{
			get
			{
				return layout_id_;
			}

			set
			{
				layout_id_ = value;
			}
		}

		long uniqueid_;

		public long UniqueId
		{
			get
			{
				return uniqueid_;
			}
			set
			{
				uniqueid_ = value;
			}
		}


		ParamItem paramitem_;


		public ParamItem getParamItem()
		{
			return paramitem_;
		}

		public void setParamItem(ParamItem value)
		{
			paramitem_ = value;
		}


		public class ParamItem
		{
			public string value;

			public ParamItem()
			{
			}
		}

		public virtual void initialize(AppParamReader paramreader, string valuetext)
		{
			if (Popuped)
			{
				if (!popup_click_set_)
				{
					popup_click_set_ = true;
					Click += View_Click;
				}
			}

			setAllInvalidOnchange(this);
		}


		/// <summary>
		/// Visits children in index order. For example, in a page holding a LinearLayout with
		/// children [InitView, TextView], the LinearLayout is recursed into and
		/// InitView.initialize() is called. The TextView is neither initializable nor a group, so
		/// it is skipped.
		/// </summary>
		void setAllInvalidOnchange(Android.Views.ViewGroup vg)
		{
			int i = 0;
			int icount = vg.ChildCount;
			for (; i < icount; i += 1)
			{
				var v = vg.GetChildAt(i);
				global::App.Parsing.IInitializable isv;
				if ((isv = v as global::App.Parsing.IInitializable) != null)
				{
					isv.initialize();
				}
				else
				{
					Android.Views.ViewGroup cvg;
					if ((cvg = v as Android.Views.ViewGroup) != null)
					{
						setAllInvalidOnchange(cvg);
					}
				}
			}
		}


		public virtual bool displayResult(int displayresulttype, long uniqueid, object value)
		{
			return true;
		}

		/// <summary>
		/// Matches only this page's own UniqueId and returns null for any other id.
		/// </summary>
		public virtual PageView getPageView(long uniqueid)
		{
			if (uniqueid_ != uniqueid)
				return null;
			return this;
		}

		/// <summary>
		/// The base has no lookup by system id and always returns null.
		/// </summary>
		public virtual PageView getPageView(int systemid)
		{
			return null;
		}

		public virtual PageView getCurrentPageView()
		{
			return this;
		}


		public virtual void Destroy(bool recycled)
		{
			if (Popuped)
			{
				if (popup_click_set_)
				{
					popup_click_set_ = false;

					Click -= View_Click;
				}
			}

			allDestroyCache(this, recycled);
		}


		/// <summary>
		/// Children are destroyed from last to first, the reverse of the order the other walks use.
		/// A destroyable child handles its own subtree.
		/// </summary>
		void allDestroyCache(Android.Views.ViewGroup vg, bool recycled)
		{
			var icount = vg.ChildCount;
			int i = icount - 1;
			for (; 0 <= i; i -= 1)
			{
				var v = vg.GetChildAt(i);
				global::App.Parsing.IDestroyable pc;
				if ((pc = v as global::App.Parsing.IDestroyable) != null)
				{
					pc.Destroy(recycled);
				}
				else
				{
					Android.Views.ViewGroup cvg;
					if ((cvg = v as Android.Views.ViewGroup) != null)
					{
						allDestroyCache(cvg, recycled);
					}
				}
			}
		}


		/// <summary>
		/// Restores the click subscription that pause removed, then resumes the children.
		/// </summary>
		public virtual void resume()
		{
			if (Popuped)
			{
				if (!popup_click_set_)
				{
					popup_click_set_ = true;
					Click += View_Click;
				}
			}

			allResume(this);
		}

		void allResume(Android.Views.ViewGroup vg)
		{
			int i = 0;
			int icount = vg.ChildCount;
			for (; i < icount; i += 1)
			{
				var v = vg.GetChildAt(i);
				global::App.Parsing.IPausable pr;
				if ((pr = v as global::App.Parsing.IPausable) != null)
				{
					pr.resume();
				}
				else
				{
					Android.Views.ViewGroup cvg;
					if ((cvg = v as Android.Views.ViewGroup) != null)
					{
						allResume(cvg);
					}
				}
			}
		}


		/// <summary>
		/// Unsubscribes the popup click first, so a paused page no longer responds to clicks, then
		/// forwards pause to the children.
		/// </summary>
		public virtual void pause(AppParamReader paramreader)
		{
			if (Popuped)
			{
				if (popup_click_set_)
				{
					popup_click_set_ = false;

					Click -= View_Click;
				}
			}

			allPause(paramreader, this);
		}

		void allPause(AppParamReader paramreader, Android.Views.ViewGroup vg)
		{
			int i = 0;
			int icount = vg.ChildCount;
			for (; i < icount; i += 1)
			{
				var v = vg.GetChildAt(i);
				global::App.Parsing.IPausable pr;
				if ((pr = v as global::App.Parsing.IPausable) != null)
				{
					pr.pause(paramreader);
				}
				else
				{
					Android.Views.ViewGroup cvg;
					if ((cvg = v as Android.Views.ViewGroup) != null)
					{
						allPause(paramreader, cvg);
					}
				}
			}
		}


		/// <summary>
		/// Unlike pause, this leaves the click subscription untouched and passes pauseflg unchanged
		/// to every cache saver.
		/// </summary>
		public virtual void saveCache(AppParamReader paramreader, bool pauseflg)
		{
			allSaveCache(paramreader, this, pauseflg);
		}

		void allSaveCache(AppParamReader paramreader, Android.Views.ViewGroup vg, bool pauseflg)
		{
			int i = 0;
			int icount = vg.ChildCount;
			for (; i < icount; i += 1)
			{
				var v = vg.GetChildAt(i);
				global::App.Parsing.ICacheSaver pc;
				if ((pc = v as global::App.Parsing.ICacheSaver) != null)
				{
					pc.saveCache(paramreader, pauseflg);
				}
				else
				{
					Android.Views.ViewGroup cvg;
					if ((cvg = v as Android.Views.ViewGroup) != null)
					{
						allSaveCache(paramreader, cvg, pauseflg);
					}
				}
			}
		}


		/// <summary>
		/// By default back navigation is allowed.
		/// </summary>
		public virtual bool canBack()
		{
			return true;
		}


		public virtual void beforeShowMenu(Android.Views.IMenu menu)
		{
		}

		public virtual bool OnMenuItemSelected(Android.Views.IMenuItem item)
		{
			return false;
		}




		/// <summary>
		/// Casts the view's Context to the app activity and calls goBack(-1) on it.
		/// </summary>
		void View_Click(object v, System.EventArgs e)
		{
			var g = global::App.Parsing.ActivityCast.AsActivity(Context);
			g.goBack(-1);
		}



		/// <summary>
		/// No-op in the base class.
		/// </summary>
		public virtual void OnActive(int previouslayoutid, int resulttype, ParamItem paramitem)
		{
		}
	}
}
