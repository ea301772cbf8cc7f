/*
 * Provides a factory for jagged title-content item arrays and a static slot shared process-wide
 * for one content parameter item array.
 */
namespace App.Parsing
{
	internal sealed class TitleContentItemJaggedFactory
	{
		internal static ContentReader.DataFile.TitleContentParamReader.TitleContentItem[][] CreateJagged(int length)
		{
			return new ContentReader.DataFile.TitleContentParamReader.TitleContentItem[length][];
		}
	}

	internal sealed class ContentParamItemArrayHolder
	{
		internal static ContentReader.DataFile.TitleContentParamReader.ContentParamItem[] Value;
	}
}
