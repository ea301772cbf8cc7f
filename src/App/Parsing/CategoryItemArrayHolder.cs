/*
 * Holds one process-wide static array of category items, null until some caller assigns it.
 */
namespace App.Parsing
{
	internal sealed class CategoryItemArrayHolder
	{
		internal static ContentReader.DataFile.CategoryReader.CategoryItem[] Value;
	}
}
