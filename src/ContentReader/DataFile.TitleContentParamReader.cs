/*
 * Reads small key/value text records and turns them into settings and content items.
 * readUserAgents loads the user-agent data file and walks it as pairs: it finds each key up to
 * KeyValueSeparator, maps the key to a type id through a name table, then reads the value up to
 * CharConstant51 and keeps it if the type matches. getContentParamItem walks one record between
 * startindex and endindex in the same way and fills a ContentParamItem. Both loops move their
 * cursor by offsets read from EmbeddedResourceReader, so the text layout and those stored values
 * must agree.
 */
using App.Parsing;

namespace ContentReader
{
	public static partial class DataFile
	{
		public sealed partial class UserAgentsParam : ParamReader
		{
			public bool readUserAgents()
			{
				string valuetext = FileOperations.ReadTextFile(DataFile.dataDirectory + DataFile.DATAFILES_TEXT[DataFile.DATAFILEINDEX_USERAGENTS], EmbeddedResourceReader.ReadInt32(45624) != 0, EmbeddedResourceReader.ReadInt32(45628) != 0);
                // A missing or empty file returns false and leaves CategoryConfig.UserAgentsText
                // and UserAgentsVersion untouched.
                if (valuetext == null || valuetext.Length == 0)
				{
					return false;
				}

				int startindex = 0;
				int valuetextlength = valuetext.Length;
				int count = 0;
				// Defaults kept when a key never appears: the text falls back to
				// StringHolder.Value and the count to 0.
				string useragents = StringHolder.Value;
                int i;
				// The do-while parses at least one pair, which is why the empty case is rejected
				// above.
				do
				{
					i = indexofParam(valuetext, AppConstants.KeyValueSeparator, startindex);
					// FindExactRange locates the key in ParamNames, and ParamNameIndexes turns
					// that position into the type id compared below. Keys whose id matches neither
					// branch are skipped.
					int types = ParamNameIndexes[Codec.FindExactRange(ParamNames, valuetext, startindex, i - startindex)];
					startindex = i + EmbeddedResourceReader.ReadInt32(45644);

					// The value search is bounded by the text length, so the last value with no
					// trailing terminator ends at the end of the text.
					i = indexofParam(valuetext, AppConstants.CharConstant51, startindex, valuetextlength);
					if (types == UserAgentKeyId1)
					{
						useragents = substringParam(valuetext, startindex, i);
					}
					else if (types == UserAgentKeyId2)
					{
						count = Codec.ParseIntRange(valuetext, startindex, i);
					}
					// If a key repeats, each later value overwrites the earlier one, so the last
					// occurrence wins.
					startindex = i + EmbeddedResourceReader.ReadInt32(45648);
				} while (startindex < valuetextlength);
				CategoryConfig.UserAgentsText = useragents;
				CategoryConfig.UserAgentsVersion = count;
				return true;
			}
		}

		public class TitleContentParamReader : ParamReader
		{
			/// <summary>
			/// Parallel to SETTINGOUTPUTITEMTYPES_INDEX: position n of this text names the type id
			/// stored at position n there.
			/// </summary>
			protected internal readonly string[] SETTINGOUTPUTITEMTYPES_TEXT = { "co", "domain", "defaultdomain", "ua", "date", };
			protected internal readonly int[] SETTINGOUTPUTITEMTYPES_INDEX;
			/// <summary>
			/// Kept in sorted order because getContentParamItem looks keys up with
			/// BinarySearchRange. Adding a key means inserting it in sorted position and putting
			/// its type id at the same position in PARAMITEMTYPES_INDEX.
			/// </summary>
			protected internal readonly string[] PARAMITEMTYPES_TEXT = { "body", "cid", "domain", "domainhash", "domainparam", "hash", "hashgroup", "id", "mem", "referer", "tid", "timestamp", "title", "ua", "url", "urlo", "video", };
			protected internal readonly int[] PARAMITEMTYPES_INDEX;

			protected internal readonly static int SETTINGOUTPUTITEMTYPE_CONTENT = EmbeddedResourceReader.ReadInt32(45888);
			protected internal readonly static int SETTINGOUTPUTITEMTYPE_DOMAIN = EmbeddedResourceReader.ReadInt32(45892);
			protected internal readonly static int SETTINGOUTPUTITEMTYPE_DEFAULTDOMAIN = EmbeddedResourceReader.ReadInt32(45896);
			protected internal readonly static int SETTINGOUTPUTITEMTYPE_USERAGENTS = EmbeddedResourceReader.ReadInt32(45900);
			protected internal readonly static int SETTINGOUTPUTITEMTYPE_UPDATEDATE = EmbeddedResourceReader.ReadInt32(45904);

			protected internal readonly static int PARAMITEMTYPE_BODYLENGTH = EmbeddedResourceReader.ReadInt32(45908);
			protected internal readonly static int PARAMITEMTYPE_CATEGORYID = EmbeddedResourceReader.ReadInt32(45912);
			protected internal readonly static int PARAMITEMTYPE_DOMAIN = EmbeddedResourceReader.ReadInt32(45916);
			protected internal readonly static int PARAMITEMTYPE_DOMAINHASH = EmbeddedResourceReader.ReadInt32(45920);
			protected internal readonly static int PARAMITEMTYPE_DOMAINPARAM = EmbeddedResourceReader.ReadInt32(45924);
			protected internal readonly static int PARAMITEMTYPE_HASH = EmbeddedResourceReader.ReadInt32(45928);
			protected internal readonly static int PARAMITEMTYPE_HASHGROUP = EmbeddedResourceReader.ReadInt32(45932);
			protected internal readonly static int PARAMITEMTYPE_LOCALID = EmbeddedResourceReader.ReadInt32(45936);
			protected internal readonly static int PARAMITEMTYPE_MEMBERFLG = EmbeddedResourceReader.ReadInt32(45940);
			protected internal readonly static int PARAMITEMTYPE_REFERER = EmbeddedResourceReader.ReadInt32(45944);
			protected internal readonly static int PARAMITEMTYPE_THUMBNAILIMAGEURL = EmbeddedResourceReader.ReadInt32(45948);
			protected internal readonly static int PARAMITEMTYPE_TITLE = EmbeddedResourceReader.ReadInt32(45952);
			protected internal readonly static int PARAMITEMTYPE_UPDATEDATE = EmbeddedResourceReader.ReadInt32(45956);
			protected internal readonly static int PARAMITEMTYPE_URL = EmbeddedResourceReader.ReadInt32(45960);
			protected internal readonly static int PARAMITEMTYPE_URLORIGINAL = EmbeddedResourceReader.ReadInt32(45964);
			protected internal readonly static int PARAMITEMTYPE_USERAGENTS = EmbeddedResourceReader.ReadInt32(45968);
			protected internal readonly static int PARAMITEMTYPE_VIDEOFLG = EmbeddedResourceReader.ReadInt32(45972);

			/// <summary>
			/// Groups several ContentParamItem records under shared image and hash data, with flags
			/// for the whole group.
			/// </summary>
			public sealed class TitleContentItem
			{
				public bool memberflg;
				public bool columnflg;
				public bool videoflg;
				public CityHash.uint128 imagehash;
				public CityHash.uint128 firsthash;
				public string imagesrc;
				public string imagereferer;
				public ContentParamItem[] contentparamitems;
			}

			/// <summary>
			/// One parsed record. Fields whose key is absent keep their default: false, 0, a zero
			/// hash or null.
			/// </summary>
			public sealed class ContentParamItem
			{
				public bool memberflg;
				public bool videoflg;
				public int localid;
				public int bodylength;
				public int updatedate;
				public CityHash.uint128 hash;
				public CityHash.uint128 firsthash;
				public CityHash.uint128 domainhash;
				public string url;
				public string referer;
				public string title;
				public string domainname;
				public string thumbnailimageurl;
			}

			/// <summary>
			/// The type ids come from static fields loaded from the embedded resource, so the
			/// lookup arrays are filled here rather than in their declarations.
			/// </summary>
			public TitleContentParamReader()
			{
				SETTINGOUTPUTITEMTYPES_INDEX = new int[] {
				    SETTINGOUTPUTITEMTYPE_CONTENT,
				    SETTINGOUTPUTITEMTYPE_DOMAIN,
				    SETTINGOUTPUTITEMTYPE_DEFAULTDOMAIN,
				    SETTINGOUTPUTITEMTYPE_USERAGENTS,
				    SETTINGOUTPUTITEMTYPE_UPDATEDATE,
			    };

				// The order follows the sorted PARAMITEMTYPES_TEXT, not the field declarations.
				// For example, "tid" at position 10 maps to THUMBNAILIMAGEURL, "timestamp" at 11
				// to UPDATEDATE and "title" at 12 to TITLE. Reordering either array silently swaps
				// fields.
				PARAMITEMTYPES_INDEX = new int[] {
			        PARAMITEMTYPE_BODYLENGTH,
			        PARAMITEMTYPE_CATEGORYID,
			        PARAMITEMTYPE_DOMAIN,
			        PARAMITEMTYPE_DOMAINHASH,
			        PARAMITEMTYPE_DOMAINPARAM,
			        PARAMITEMTYPE_HASH,
			        PARAMITEMTYPE_HASHGROUP,
			        PARAMITEMTYPE_LOCALID,
			        PARAMITEMTYPE_MEMBERFLG,
			        PARAMITEMTYPE_REFERER,
			        PARAMITEMTYPE_THUMBNAILIMAGEURL,
			        PARAMITEMTYPE_UPDATEDATE,
			        PARAMITEMTYPE_TITLE,
			        PARAMITEMTYPE_USERAGENTS,
			        PARAMITEMTYPE_URL,
			        PARAMITEMTYPE_URLORIGINAL,
			        PARAMITEMTYPE_VIDEOFLG,
		        };
			}

			/// <summary>
			/// Parses the pairs in valuetext from startindex up to endindex into a new item.
			/// hashgroup is returned separately and stays default when no "hashgroup" key appears.
			/// Keys such as "cid", "domainparam", "ua" and "urlo" get a type id but no branch, so
			/// their values are skipped.
			/// </summary>
			protected internal ContentParamItem getContentParamItem(string valuetext, int startindex, int endindex, out CityHash.uint128 hashgroup)
            {
				ContentParamItem temp = new ContentParamItem();
				hashgroup = default(CityHash.uint128);

				int i;
				do
				{
					i = indexofParam(valuetext, AppConstants.KeyValueSeparator, startindex);
					int types = PARAMITEMTYPES_INDEX[Codec.BinarySearchRange(PARAMITEMTYPES_TEXT, valuetext, startindex, i - startindex)];
					startindex = i + EmbeddedResourceReader.ReadInt32(45688);

                    // Unlike the key search, this search is limited to endindex, so the value
                    // cannot run past this record.
                    i = indexofParam(valuetext, AppConstants.CharConstant51, startindex, endindex);
					if (types == PARAMITEMTYPE_HASHGROUP)
					{
						// Hash values are hex text, packed into bytes and then wrapped as a
						// uint128.
						hashgroup = new CityHash.uint128(Codec.PackHexBytesRange(valuetext, startindex, i));
					}
					else if (types == PARAMITEMTYPE_MEMBERFLG)
					{
						// Only the first character of the value is tested, so a flag is true only
						// when it starts with FlagTrueChar; any other value leaves it false.
						temp.memberflg = (valuetext[startindex] == AppConstants.FlagTrueChar);
					}
					else if (types == PARAMITEMTYPE_VIDEOFLG)
					{
						// The same first-character test as memberflg.
						temp.videoflg = (valuetext[startindex] == AppConstants.FlagTrueChar);
					}
					else if (types == PARAMITEMTYPE_LOCALID)
					{
						temp.localid = Codec.ParseIntRange(valuetext, startindex, i);
					}
					else if (types == PARAMITEMTYPE_BODYLENGTH)
					{
						temp.bodylength = Codec.ParseIntRange(valuetext, startindex, i);
					}
					else if (types == PARAMITEMTYPE_HASH)
					{
						temp.hash = new CityHash.uint128(Codec.PackHexBytesRange(valuetext, startindex, i));
					}
					else if (types == PARAMITEMTYPE_DOMAINHASH)
					{
						temp.domainhash = new CityHash.uint128(Codec.PackHexBytesRange(valuetext, startindex, i));
					}
					else if (types == PARAMITEMTYPE_URL)
					{
						temp.url = substringParam(valuetext, startindex, i);
					}
					else if (types == PARAMITEMTYPE_REFERER)
					{
						temp.referer = substringParam(valuetext, startindex, i);
					}
					else if (types == PARAMITEMTYPE_TITLE)
					{
						// Title and thumbnail URL are stored in modified UTF-7 form; url, referer
						// and domain are kept as they appear.
						temp.title = ModifiedUtf7.EncodeModifiedUtf7(substringParam(valuetext, startindex, i));
					}
					else if (types == PARAMITEMTYPE_THUMBNAILIMAGEURL)
					{
						temp.thumbnailimageurl = ModifiedUtf7.EncodeModifiedUtf7(substringParam(valuetext, startindex, i));
					}
					else if (types == PARAMITEMTYPE_DOMAIN)
					{
						temp.domainname = substringParam(valuetext, startindex, i);
					}
					else if (types == PARAMITEMTYPE_UPDATEDATE)
					{
						temp.updatedate = Codec.ParseIntRange(valuetext, startindex, i);
					}
					startindex = i + EmbeddedResourceReader.ReadInt32(45692);
				} while (startindex < endindex);

				// firsthash is always taken from the url after all pairs are read, so it does not
				// depend on where the "url" key appears.
				temp.firsthash = CityHash.ComputeHash(temp.url);

				return temp;
			}
		}


		public sealed partial class TitleContentExecuter : TitleContentParamReader
		{
			/// <summary>
			/// Interval kinds whose numeric values are loaded from the embedded resource at type
			/// initialization.
			/// </summary>
			public static readonly int INTERVALTYPE_INTERVAL = EmbeddedResourceReader.ReadInt32(46472);
			public static readonly int INTERVALTYPE_INTERVALOFFLINE = EmbeddedResourceReader.ReadInt32(46476);
			public static readonly int INTERVALTYPE_INTERVALREFRESH = EmbeddedResourceReader.ReadInt32(46480);
			public static readonly int INTERVALTYPE_INTERVALOFFLINEREFRESH = EmbeddedResourceReader.ReadInt32(46484);
			public static readonly int INTERVALTYPE_ONLINE = EmbeddedResourceReader.ReadInt32(46488);
		}
    }
}
