// Stands in for the namespace OkHttp3, which the app imports (App/Parsing/BookmarkProcess.cs) but
// takes nothing from; the OkHttp binding's types are in Square.OkHttp3.
namespace OkHttp3
{
	public static class OkHttp3Namespace
	{
	}
}
