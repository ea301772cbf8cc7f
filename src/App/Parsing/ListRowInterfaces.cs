/*
 * Splits list-row behavior into an initialize contract and a resume/pause contract. Both expose a
 * read-only Childed flag and receive the ListView.
 */
namespace App.Parsing
{
#region インターフェイス
internal interface IListInitializable
{
bool Childed
{
get;
}

void initialize(ContentReader.ListView lstView);
}

internal interface IListLifecycle
{
bool Childed
{
get;
}

void resume(ContentReader.ListView lstView);
void pause(ContentReader.ListView lstView);
}
#endregion インターフェイス
}
