using Android.App;
using Android.Content;
using ContentReader;
using App.Parsing;
using static ContentReader.DataFile;

namespace DorleZa
{
	/// <summary>
	/// MainActivity.OnPause arms this alarm (below API 24) to go off CategoryConfig.HeadlineRefreshInterval
	/// seconds after the screen was left, the age after which the top page refreshes every
	/// headline list on resume. With no screen showing, the lists and the server list are brought
	/// up to date in the background, so they are fresh when the user comes back. The jobs belong
	/// to no screen (activity id 0).
	/// </summary>
	[BroadcastReceiver]
	public sealed class DateAlarmReceiver : BroadcastReceiver
	{
		public override void OnReceive(Context context, Intent intent)
		{
			if (ContentReader.App.Instance.Activity == null)
			{
				RefreshServerProcess.ScheduleRefresh();
				TitleContentProcess.UpdateSites(0, new CategoryReader().getCategoryItems(), 0, TitleContentProcess.ClearFlag);
			}
		}
	}
}
