/*
 * Supplies a list adapter base. Subclasses provide the data through getCount, getItemLayoutId and
 * showItem, and GetView obtains the row view for them. When Recycled is true, rows come from the
 * activity's pool keyed by listid, and they are handed back to that pool whenever the data set is
 * announced as changed. Otherwise each missing row is inflated fresh. After Destroy, Count reports
 * zero and the list is notified, so it sees an empty adapter.
 */
using System;
using Android.Views;
using Android.Widget;
using App.Parsing;

namespace ContentReader
{
	/// <summary>
	/// ベースアダプタ
	/// </summary>
	public class BaseAdapter : Android.Widget.BaseAdapter
	{
		/// <summary>
		/// Set once by Destroy and never cleared; while it is true, Count returns 0 whatever
		/// getCount says.
		/// </summary>
		private bool destroyed;
		/// <summary>
		/// Key of this list's row-view pool in the activity, passed to both getRowView and
		/// recycleRowView.
		/// </summary>
		private long listid;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public BaseAdapter(long listid)
		{
			this.listid = listid;
		}

		/// <summary>
		/// 行ビューをリサイクルして共有する場合true
		/// </summary>
		/// <value>true or false</value>
		public virtual bool Recycled {
			get { return true; }
		}

		/// <summary>
		/// データ数を確認
		/// </summary>
		/// <returns>データ数</returns>
		protected virtual int getCount()
		{
			return 0;
		}
		/// <summary>
		/// 行データに適応するレイアウトIDを取得
		/// </summary>
		/// <param name="position">現在行</param>
		/// <returns>レイアウトID</returns>
		protected virtual int getItemLayoutId(int position)
		{
			return -1;
		}
		/// <summary>
		/// 現在行のビューを取得
		/// </summary>
		/// <param name="position">現在行</param>
		/// <param name="convertView">キャッシュ済みビュー</param>
		/// <param name="parent">親ビュー</param>
		/// <returns>ビュー</returns>
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			bool refreshStyle = false;

			// Only a cached view that is a RowView is reused; any other view is ignored and a new
			// row is obtained.
			var row = convertView as RowView;
			if (row == null) {
				if (Recycled) {
					// The activity reports through refreshStyle whether the pooled row must have
					// its style checked.
					row = (parent.Context as Activity).getRowView(listid, getItemLayoutId(position), out refreshStyle);
				}
				else {
					refreshStyle = true;
					// refreshStyle is forced true for inflated rows, so the theme check below
					// always runs for them.
					row = ((LayoutInflater)parent.Context.GetSystemService(Android.Content.Context.LayoutInflaterService)).Inflate(getItemLayoutId(position), null) as RowView;
				}
			}

			if (refreshStyle) {
				// Style is reapplied only when the row's highlight flag differs from the current
				// dark-theme setting, so rows that already match skip the work.
				if (row.StyleHighlightFlg != CategoryConfig.IsDarkTheme) {
					row.refreshStyle();
					(parent.Context as Activity).refreshStyleChild(row);
				}
			}

			showItem(position, row);

			return row;
		}

		/// <summary>
		/// ビューを表示
		/// </summary>
		/// <param name="position">現在行</param>
		/// <param name="rowview">行ビュー</param>
		protected virtual void showItem(int position, RowView rowview)
		{
		}

		/// <summary>
		/// データを取得
		/// </summary>
		/// <param name="position">現在行</param>
		/// <returns>行データ</returns>
		public override Java.Lang.Object GetItem(int position)
		{
			// The position itself serves as both the item and its ID.
			return position;
		}
		/// <summary>
		/// IDを取得
		/// </summary>
		/// <param name="position">現在行</param>
		/// <returns>ID</returns>
		public override long GetItemId(int position)
		{
			return position;
		}
		/// <summary>
		/// データ数を取得
		/// </summary>
		/// <value>データ数</value>
		public override int Count {
			get {
				if(!destroyed) {
					return getCount();
				}
				return 0;
			}
		}

		/// <summary>
		/// Destroy
		/// </summary>
		/// <param name="view">親リスト</param>
		public virtual void Destroy(ListView view)
		{
			if (!destroyed) {
				// Marked before notifying so the refresh already sees Count as 0; a second Destroy
				// does nothing.
				destroyed = true;

				NotifyDataSetChanged(view);
			}
		}

		public override void NotifyDataSetChanged()
		{
			// Rows pooled for this list are returned to the activity before observers are
			// notified, so the redraw takes rows from the pool again.
			if (Recycled) {
				var activity = App.Instance.getActivity();
				if (activity != null) {
					activity.recycleRowView(listid);
				}
			}
			base.NotifyDataSetChanged();
		}
		public void NotifyDataSetChanged(ListView view)
		{
			if (Recycled) {
				var activity = App.Instance.getActivity();
				try {
					// Children are detached from the ListView first; any exception from that is
					// swallowed so recycling and notification still go ahead.
					view.RemoveAllViewsInLayout();
				}
				catch {}
				if (activity != null) {
					activity.recycleRowView(listid);
				}
			}
			base.NotifyDataSetChanged();
		}
	}
}
