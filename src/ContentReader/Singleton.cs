namespace ContentReader
{
	/// <summary>
	/// Process-wide file flags that the title cache reader passes to FileOperations.ReadTextFile
	/// and DeleteFile in the places where other callers pass constants from the resource table.
	/// Hidden like those constants; no value is known.
	/// </summary>
	internal static class Singleton
	{
		public static readonly bool useencryptflg;
		public static readonly bool allowexternalstorageflg;
	}
}
