/*
 * Declares row click, long-click and check-change callbacks, each given the ListView and the row
 * position.
 */
namespace App.Parsing
{
	#region インターフェイス
	internal interface IListRowListener
	{
		void OnRowClick(ContentReader.ListView view, int position);
		void OnRowLongClick(ContentReader.ListView view, int position);
		void OnCheckChange(ContentReader.ListView view, int position, bool @checked);
	}
	#endregion インターフェイス
}
