/*
 * Reads and writes small key/value text data files under dataDirectory. Each record is a key name,
 * the CharConstant51 separator, a value and the CharConstant50 terminator. Readers scan records
 * left to right, look up the key text in a name table and map the position found through a
 * parallel id table. Writers emit records in the same shape so the text can be read back.
 * RefreshServerExecuter converts the refresh-server file to and from a RefreshServerItem,
 * SettingExecuter copies a group of settings between its file and CategoryConfig, and
 * UserAgentsParam builds its own name and id tables.
 */
namespace ContentReader
{
	using System.Collections.Generic;
	using System.Globalization;
	using System.Text;
	using Java.IO;
	using Android.Webkit;
	using Android.Graphics;
	using Android.Content;
	using Android.Content.PM;
	using Android.Runtime;
	using Android.Content.Res;
	using global::App.Parsing;


	public static partial class DataFile
	{
		public sealed partial class RefreshServerExecuter: ParamReader
		{
			/// <summary>
			/// Returns null when the file text is null or empty; otherwise parses each record in
			/// turn into a new item. Records with keys other than the refresh date and domains are
			/// consumed and skipped, and a field whose key never appears keeps its default of 0 or
			/// null.
			/// </summary>
			public RefreshServerItem getRefreshServerItem()
			{
				string content; if((content = FileOperations.ReadTextFile(dataDirectory + DATAFILES_TEXT[DATAFILEINDEX_REFRESHSERVER], EmbeddedResourceReader.ReadInt32(45316) != 0, EmbeddedResourceReader.ReadInt32(45320) != 0)) == null || content.Length == 0)
				{
					return null;
				}
				int pos = EmbeddedResourceReader.ReadInt32(45324);
				int num = content.Length;
				List<string> list = new List<string>();
				RefreshServerItem refreshserveritem = new RefreshServerItem();
				// The text has at least one character here because of the early return; each pass
				// leaves pos just past a terminator, and the loop ends once pos reaches the end of
				// the text.
				do
				{
					int t = indexofParam(content, AppConstants.CharConstant51, pos);
					// The key text between pos and the separator is looked up in keyNames, and the
					// position found indexes keyIds, so the two tables must stay aligned slot for
					// slot.
					int t1 = keyIds[Codec.FindExactRange(keyNames, content, pos, t - pos)];
					pos = t + EmbeddedResourceReader.ReadInt32(45328);
					t = indexofParam(content, AppConstants.CharConstant50, pos);
					if(t1 == RefreshDateKeyId)
					{
						refreshserveritem.refreshdate = Codec.ParseIntRange(content, pos, t);
					}
					else
					{
						if(t1 == DomainsKeyId)
						{
							int val2 = EmbeddedResourceReader.ReadInt32(45332);
							// Splits the value on CharConstant49. When indexofParam reports no
							// further delimiter (a result below the compared value), the piece
							// runs to the value's end t. With d as the delimiter, the value "adb"
							// yields "a" and then "b".
							while(pos < t)
							{
								val2 = indexofParam(content, AppConstants.CharConstant49, pos);
								if(val2 < EmbeddedResourceReader.ReadInt32(45336))
								{
									val2 = t;
								}
								list.Add(substringParam(content, pos, val2));
								pos = val2 + EmbeddedResourceReader.ReadInt32(45340);
							}
							refreshserveritem.domains = list.ToArray();
							// The list is reused, so clearing it keeps a later domains record from
							// picking up these entries.
							list.Clear();
						}
					}
					pos = t + EmbeddedResourceReader.ReadInt32(45344);
				} while(pos < num);
				return refreshserveritem;
			}
			/// <summary>
			/// Serializes the item in the layout getRefreshServerItem reads: the refresh date
			/// first, then the domains joined by CharConstant49, each passed through convertParam.
			/// Returns the result of the atomic save.
			/// </summary>
			public  bool output(RefreshServerItem refreshserveritem)
			{
				StringBuilder sb = new StringBuilder();
				sb.Append(keyNames[RefreshDateKeyId]).Append(AppConstants.CharConstant51).Append(refreshserveritem.refreshdate.ToString(CultureInfo.InvariantCulture)).Append(AppConstants.CharConstant50);
				sb.Append(keyNames[DomainsKeyId]).Append(AppConstants.CharConstant51);
				for(int i = EmbeddedResourceReader.ReadInt32(45348); i < refreshserveritem.domains.Length; i += EmbeddedResourceReader.ReadInt32(45356))
				{
					// A delimiter is written only ahead of elements whose index exceeds the
					// compared value, so delimiters fall between entries where the reader's split
					// expects them.
					if(i > EmbeddedResourceReader.ReadInt32(45352)){sb.Append(AppConstants.CharConstant49);}sb.Append(convertParam(refreshserveritem.domains[i]));
				}
				sb.Append(AppConstants.CharConstant50);
				// ToString has already produced the text, so truncating the builder afterwards
				// leaves _contents unchanged.
				string _contents = sb.ToString(); sb.Length = EmbeddedResourceReader.ReadInt32(45360);
				return (FileOperations.SaveTextAtomicAsync(dataDirectory + DATAFILES_TEXT[DATAFILEINDEX_REFRESHSERVER], _contents, EmbeddedResourceReader.ReadInt32(45364) != 0));
			}
			/// <summary>
			/// Holder filled by getRefreshServerItem and consumed by output; refreshdate is written
			/// with the invariant culture so its digits do not depend on the device locale.
			/// </summary>
			public sealed class RefreshServerItem
			{
				public int refreshdate;
				public string[] domains;
			}
		}
		public sealed class SettingExecuter: ParamReader
		{
			/// <summary>
			/// Builds the parallel keyNames and keyIds tables that load relies on; the static key
			/// ids are initialized before this constructor body runs, so their values are ready to
			/// store.
			/// </summary>
			public SettingExecuter()
			{
				string[] names = new string[EmbeddedResourceReader.ReadInt32(45436)];
				names[EmbeddedResourceReader.ReadInt32(45440)] = ResourceStrings.ReadString(29553);
				names[EmbeddedResourceReader.ReadInt32(45444)] = ResourceStrings.ReadString(29602);
				names[EmbeddedResourceReader.ReadInt32(45448)] = ResourceStrings.ReadString(29639);
				names[EmbeddedResourceReader.ReadInt32(45452)] = ResourceStrings.ReadString(29672);
				names[EmbeddedResourceReader.ReadInt32(45456)] = ResourceStrings.ReadString(29699);
				names[EmbeddedResourceReader.ReadInt32(45460)] = ResourceStrings.ReadString(29732);
				names[EmbeddedResourceReader.ReadInt32(45464)] = ResourceStrings.ReadString(29765);
				names[EmbeddedResourceReader.ReadInt32(45468)] = ResourceStrings.ReadString(29782);
				names[EmbeddedResourceReader.ReadInt32(45472)] = ResourceStrings.ReadString(29799);
				names[EmbeddedResourceReader.ReadInt32(45476)] = ResourceStrings.ReadString(29820);
				names[EmbeddedResourceReader.ReadInt32(45480)] = ResourceStrings.ReadString(29843);
				names[EmbeddedResourceReader.ReadInt32(45484)] = ResourceStrings.ReadString(29874);
				names[EmbeddedResourceReader.ReadInt32(45488)] = ResourceStrings.ReadString(29907);
				names[EmbeddedResourceReader.ReadInt32(45492)] = ResourceStrings.ReadString(29918);
				names[EmbeddedResourceReader.ReadInt32(45496)] = ResourceStrings.ReadString(29945);
				keyNames = names;
				int[] ids = new int[EmbeddedResourceReader.ReadInt32(45500)];
				ids[EmbeddedResourceReader.ReadInt32(45504)] = SettingKeyId1;
				ids[EmbeddedResourceReader.ReadInt32(45508)] = SettingKeyId2;
				ids[EmbeddedResourceReader.ReadInt32(45512)] = SettingKeyId3;
				ids[EmbeddedResourceReader.ReadInt32(45516)] = SettingKeyId4;
				ids[EmbeddedResourceReader.ReadInt32(45520)] = SettingKeyId5;
				ids[EmbeddedResourceReader.ReadInt32(45524)] = SettingKeyId6;
				ids[EmbeddedResourceReader.ReadInt32(45528)] = IntSettingKeyId1;
				ids[EmbeddedResourceReader.ReadInt32(45532)] = BoolSettingKeyId1;
				ids[EmbeddedResourceReader.ReadInt32(45536)] = SettingKeyId7;
				ids[EmbeddedResourceReader.ReadInt32(45540)] = IntSettingKeyId2;
				ids[EmbeddedResourceReader.ReadInt32(45544)] = SettingKeyId8;
				ids[EmbeddedResourceReader.ReadInt32(45548)] = SettingKeyId9;
				ids[EmbeddedResourceReader.ReadInt32(45552)] = BoolSettingKeyId2;
				ids[EmbeddedResourceReader.ReadInt32(45556)] = BoolSettingKeyId3;
				ids[EmbeddedResourceReader.ReadInt32(45560)] = SettingKeyId10;
				keyIds = ids;
			}
			/// <summary>
			/// When the file text is null or empty, returns a flag read from resources and leaves
			/// CategoryConfig unchanged. Otherwise it applies each recognized record to
			/// CategoryConfig, so settings missing from the file keep their current values.
			/// </summary>
			public  bool load()
			{
				string content; if((content = FileOperations.ReadTextFile(dataDirectory + DATAFILES_TEXT[DATAFILEINDEX_SETTING], EmbeddedResourceReader.ReadInt32(45400) != 0, EmbeddedResourceReader.ReadInt32(45404) != 0)) == null || content.Length == 0){return EmbeddedResourceReader.ReadInt32(45408) != 0;}
				int pos = EmbeddedResourceReader.ReadInt32(45412);
				int num = content.Length;
				do
				{
					int t = indexofParam(content, AppConstants.CharConstant51, pos);
					int t1 = keyIds[Codec.BinarySearchRange(keyNames, content, pos, t - pos)];
					pos = t + EmbeddedResourceReader.ReadInt32(45416);
					t = indexofParam(content, AppConstants.CharConstant50, pos);
					// Boolean values check only the value's first character against FlagTrueChar.
					// Any other character, including the CharConstant07 that output writes for
					// false, loads as false.
					if(t1 == IntSettingKeyId1){ CategoryConfig.RowSpan = Codec.ParseIntRange(content, pos, t); }
					else if(t1 == IntSettingKeyId2){ CategoryConfig.ScreenOrientationType = Codec.ParseIntRange(content, pos, t); }
					else if(t1 == BoolSettingKeyId3){ CategoryConfig.IsDarkTheme = content[pos] == AppConstants.FlagTrueChar; }
					else if(t1 == BoolSettingKeyId1){ CategoryConfig.IsCategoryEnabled = content[pos] == AppConstants.FlagTrueChar; }
					else if(t1 == BoolSettingKeyId2){ CategoryConfig.IsPagerSwipeEnabled = content[pos] == AppConstants.FlagTrueChar; }
					// Skips past the terminator so the next pass starts at the following key.
					pos = t + EmbeddedResourceReader.ReadInt32(45420);
				} while(pos < num);
				// A fully parsed file returns the resource-read flag rather than a value derived
				// from the records.
				return EmbeddedResourceReader.ReadInt32(45424) != 0;
			}
			/// <summary>
			/// Writes the five settings that load handles and returns the save result. Each key is
			/// found by indexing keyNames with the id itself, whereas load maps a name's position
			/// through keyIds. A key written here is therefore recognized on load only if keyIds
			/// holds that same id at that position.
			/// </summary>
			public  bool output()
			{
				StringBuilder sb = new StringBuilder();
				// Integers use the invariant culture so load's range parser reads back the same
				// digits.
				sb.Append(keyNames[IntSettingKeyId1]).Append(AppConstants.CharConstant51).Append(CategoryConfig.RowSpan.ToString(CultureInfo.InvariantCulture)).Append(AppConstants.CharConstant50);
				sb.Append(keyNames[IntSettingKeyId2]).Append(AppConstants.CharConstant51).Append(CategoryConfig.ScreenOrientationType.ToString(CultureInfo.InvariantCulture)).Append(AppConstants.CharConstant50);
				sb.Append(keyNames[BoolSettingKeyId3]).Append(AppConstants.CharConstant51).Append(CategoryConfig.IsDarkTheme ? AppConstants.FlagTrueChar : AppConstants.CharConstant07).Append(AppConstants.CharConstant50);
				sb.Append(keyNames[BoolSettingKeyId1]).Append(AppConstants.CharConstant51).Append(CategoryConfig.IsCategoryEnabled ? AppConstants.FlagTrueChar : AppConstants.CharConstant07).Append(AppConstants.CharConstant50);
				sb.Append(keyNames[BoolSettingKeyId2]).Append(AppConstants.CharConstant51).Append(CategoryConfig.IsPagerSwipeEnabled ? AppConstants.FlagTrueChar : AppConstants.CharConstant07).Append(AppConstants.CharConstant50);
				string _contents = sb.ToString();sb.Length = EmbeddedResourceReader.ReadInt32(45428);
				return (FileOperations.SaveTextAtomicAsync(dataDirectory + DATAFILES_TEXT[DATAFILEINDEX_SETTING], _contents, EmbeddedResourceReader.ReadInt32(45432) != 0));
			}
			/// <summary>
			/// Key text table: load indexes it by the position its lookup finds, and output indexes
			/// it by key id.
			/// </summary>
			private readonly string[] keyNames;
			private readonly int[] keyIds;
			/// <summary>
			/// Key ids read from embedded resources. Records whose key maps to none of the five ids
			/// handled in load are read and skipped.
			/// </summary>
			private static readonly int SettingKeyId1 = EmbeddedResourceReader.ReadInt32(45564);
			private static readonly int SettingKeyId2 = EmbeddedResourceReader.ReadInt32(45568);
			private static readonly int SettingKeyId3 = EmbeddedResourceReader.ReadInt32(45572);
			private static readonly int SettingKeyId4 = EmbeddedResourceReader.ReadInt32(45576);
			private static readonly int SettingKeyId5 = EmbeddedResourceReader.ReadInt32(45580);
			private static readonly int SettingKeyId6 = EmbeddedResourceReader.ReadInt32(45584);
			private static readonly int IntSettingKeyId1 = EmbeddedResourceReader.ReadInt32(45588);
			private static readonly int BoolSettingKeyId1 = EmbeddedResourceReader.ReadInt32(45592);
			private static readonly int SettingKeyId7 = EmbeddedResourceReader.ReadInt32(45596);
			private static readonly int IntSettingKeyId2 = EmbeddedResourceReader.ReadInt32(45600);
			private static readonly int SettingKeyId8 = EmbeddedResourceReader.ReadInt32(45604);
			private static readonly int SettingKeyId9 = EmbeddedResourceReader.ReadInt32(45608);
			private static readonly int BoolSettingKeyId2 = EmbeddedResourceReader.ReadInt32(45612);
			private static readonly int BoolSettingKeyId3 = EmbeddedResourceReader.ReadInt32(45616);
			private static readonly int SettingKeyId10 = EmbeddedResourceReader.ReadInt32(45620);
		}

		public sealed partial class UserAgentsParam: ParamReader
		{
			/// <summary>
			/// Fills two slots of each table in the same parallel layout as the other readers, so
			/// an entry of ParamNameIndexes gives the id for the name in the matching entry of
			/// ParamNames.
			/// </summary>
			public UserAgentsParam()
			{
				string[] names = new string[EmbeddedResourceReader.ReadInt32(45656)];
				names[EmbeddedResourceReader.ReadInt32(45660)] = ResourceStrings.ReadString(29994);
				names[EmbeddedResourceReader.ReadInt32(45664)] = ResourceStrings.ReadString(28055);
				ParamNames = names;
				int[] ids = new int[EmbeddedResourceReader.ReadInt32(45668)];
				ids[EmbeddedResourceReader.ReadInt32(45672)] = UserAgentKeyId1;
				ids[EmbeddedResourceReader.ReadInt32(45676)] = UserAgentKeyId2;
				ParamNameIndexes = ids;
			}
			private readonly string[] ParamNames;
			private readonly int[] ParamNameIndexes;
			/// <summary>
			/// Ids stored into ParamNameIndexes by the constructor, read from embedded resources
			/// during static initialization.
			/// </summary>
			private static readonly int UserAgentKeyId1 = EmbeddedResourceReader.ReadInt32(45680);
			private static readonly int UserAgentKeyId2 = EmbeddedResourceReader.ReadInt32(45684);
		}
	}
}
