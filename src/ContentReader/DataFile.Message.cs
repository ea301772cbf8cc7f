namespace ContentReader
{
	public static partial class DataFile
	{
		/// <summary>
		/// Site ids the top page uses: category tabs with a site id at or above
		/// BOOKMARK_SITECONTENTID show headlines, lower ones bookmarks; TOP_SYSTEM_ID is the system
		/// id of the ad tab. Hidden like the other constants; no value is known.
		/// </summary>
		public static class Message
		{
			public static readonly int BOOKMARK_SITECONTENTID;
			public static readonly int TOP_SYSTEM_ID;
		}
	}
}
