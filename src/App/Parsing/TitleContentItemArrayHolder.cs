/*
 * Holds one process-wide static array of title content items, null until assigned.
 */
namespace App.Parsing
{
	internal sealed class TitleContentItemArrayHolder
	{
		internal static ContentReader.DataFile.TitleContentParamReader.TitleContentItem[] Value;
	}
}
