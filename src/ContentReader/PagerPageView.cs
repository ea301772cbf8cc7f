/*
 * Base page view for a pager: it holds a Position that is -1 until a caller sets it and offers
 * virtual hooks for selection, refresh and a system id, whose defaults do nothing or return 0.
 */
using Android.Content;
using Android.Util;

namespace ContentReader {
	public class PagerPageView : PageView {
		private int mPosition = -1;
		public PagerPageView (Context context, IAttributeSet attrs) : base (context, attrs) {
			}
			
		public PagerPageView (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) {
			mPosition = -1;
			}
			
		public int Position { get { return mPosition; } set { mPosition = value; } }
		
		public virtual int getSystemId ()
			{
			return 0;
			}
			
		public virtual void OnSelectChange (bool selected) {
			}
		
		public virtual void refresh () {
			}
		}
	}
