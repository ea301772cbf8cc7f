namespace ContentReader
{
	/// <summary>
	/// Process-wide file flags (skipExistenceCheck and retry) that the title cache reader passes to
	/// FileOperations.ReadTextFile and DeleteFile in the places where other callers pass constants
	/// from the resource table.
	/// Hidden like those constants; no value is known.
	/// </summary>
	internal static class TitleCacheFileOptions
	{
		public static readonly bool skipExistenceCheck;
		public static readonly bool retry;
	}
}
