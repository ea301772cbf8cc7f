/*
 * Gives DataFile three helpers. ApplicationExecuter has 49 parameter-type codes loaded from an
 * embedded resource, and its read, output and delete all use one file: dataDirectory joined with
 * the name at DATAFILEINDEX_APPLICATIONTEMP. BookmarkReader opens the bookmark file and takes a
 * single count from it, but only after the text before a delimiter matches a key. BookmarkExecuter
 * builds 20 resource strings and 20 codes for each instance, placing each one in a slot whose
 * index also comes from the resource.
 */
using System;
using App.Parsing;

namespace ContentReader
{
	/// <summary>
	/// データファイル用のユーティリティクラス
	/// </summary>
	public static partial class DataFile
    {
		/// <summary>
		/// 各ベースページ情報のセーブロードクラス
		/// </summary>
		public sealed partial class ApplicationExecuter : AppParamReader
		{
			//--- パラメータ種別 ---
			public static readonly int PARAMITEMTYPE_ADCOOKIE			= EmbeddedResourceReader.ReadInt32( 43296 );
			/// <summary>
			/// Every code in this block, from PARAMITEMTYPE_ADCOOKIE just above onward, is fetched
			/// from the embedded resource once, during static initialization, at an offset 4 above
			/// the field before it. None of them is a compile-time constant, so they cannot serve
			/// as case labels in a switch. The constructor's PARAMITEMTYPES_INDEX lists them in
			/// this same order.
			/// </summary>
			public static readonly int PARAMITEMTYPE_ADPOSITION			= EmbeddedResourceReader.ReadInt32( 43300 );
			public static readonly int PARAMITEMTYPE_BODYLENGTH			= EmbeddedResourceReader.ReadInt32( 43304 );
			public static readonly int PARAMITEMTYPE_BREAK				= EmbeddedResourceReader.ReadInt32( 43308 );
			public static readonly int PARAMITEMTYPE_CATEGORY			= EmbeddedResourceReader.ReadInt32( 43312 );
			public static readonly int PARAMITEMTYPE_CATEGORYPOSITION	= EmbeddedResourceReader.ReadInt32( 43316 );
			public static readonly int PARAMITEMTYPE_CHANGECATEGORYFLG	= EmbeddedResourceReader.ReadInt32( 43320 );
			public static readonly int PARAMITEMTYPE_COLUMNFLG			= EmbeddedResourceReader.ReadInt32( 43324 );
			public static readonly int PARAMITEMTYPE_CONTENTDISPLAYCOUNT= EmbeddedResourceReader.ReadInt32( 43328 );
			public static readonly int PARAMITEMTYPE_CONTENTDISPLAYUPDATEDATE= EmbeddedResourceReader.ReadInt32( 43332 );
			public static readonly int PARAMITEMTYPE_COOKIE				= EmbeddedResourceReader.ReadInt32( 43336 );
			public static readonly int PARAMITEMTYPE_COUNT				= EmbeddedResourceReader.ReadInt32( 43340 );
			public static readonly int PARAMITEMTYPE_DOMAINHASH			= EmbeddedResourceReader.ReadInt32( 43344 );
			public static readonly int PARAMITEMTYPE_DOMAINNAME			= EmbeddedResourceReader.ReadInt32( 43348 );
			public static readonly int PARAMITEMTYPE_FIRSTHASH			= EmbeddedResourceReader.ReadInt32( 43352 );
			public static readonly int PARAMITEMTYPE_FIRSTVISIBLEPOSITION= EmbeddedResourceReader.ReadInt32( 43356 );
			public static readonly int PARAMITEMTYPE_FITEXISTSFLG		= EmbeddedResourceReader.ReadInt32( 43360 );
			public static readonly int PARAMITEMTYPE_FITFLG				= EmbeddedResourceReader.ReadInt32( 43364 );
			public static readonly int PARAMITEMTYPE_HASH				= EmbeddedResourceReader.ReadInt32( 43368 );
			public static readonly int PARAMITEMTYPE_HASHGROUP			= EmbeddedResourceReader.ReadInt32( 43372 );
			public static readonly int PARAMITEMTYPE_HOURTYPE			= EmbeddedResourceReader.ReadInt32( 43376 );
			public static readonly int PARAMITEMTYPE_HTMLTEXT			= EmbeddedResourceReader.ReadInt32( 43380 );
			public static readonly int PARAMITEMTYPE_IMAGEHASH			= EmbeddedResourceReader.ReadInt32( 43384 );
			public static readonly int PARAMITEMTYPE_IMAGEREFERER		= EmbeddedResourceReader.ReadInt32( 43388 );
			public static readonly int PARAMITEMTYPE_IMAGESRC			= EmbeddedResourceReader.ReadInt32( 43392 );
			public static readonly int PARAMITEMTYPE_LAYOUT				= EmbeddedResourceReader.ReadInt32( 43396 );
			public static readonly int PARAMITEMTYPE_LOADINGFLG			= EmbeddedResourceReader.ReadInt32( 43400 );
			public static readonly int PARAMITEMTYPE_LOCALID			= EmbeddedResourceReader.ReadInt32( 43404 );
			public static readonly int PARAMITEMTYPE_MEMBERFLG			= EmbeddedResourceReader.ReadInt32( 43408 );
			public static readonly int PARAMITEMTYPE_MESSAGE			= EmbeddedResourceReader.ReadInt32( 43412 );
			public static readonly int PARAMITEMTYPE_PAGENO				= EmbeddedResourceReader.ReadInt32( 43416 );
			public static readonly int PARAMITEMTYPE_PARAM				= EmbeddedResourceReader.ReadInt32( 43420 );
			public static readonly int PARAMITEMTYPE_POSITION			= EmbeddedResourceReader.ReadInt32( 43424 );
			public static readonly int PARAMITEMTYPE_REFERER			= EmbeddedResourceReader.ReadInt32( 43428 );
			public static readonly int PARAMITEMTYPE_RESOURCE			= EmbeddedResourceReader.ReadInt32( 43432 );
			public static readonly int PARAMITEMTYPE_SITECONTENTID		= EmbeddedResourceReader.ReadInt32( 43436 );
			public static readonly int PARAMITEMTYPE_THUMBNAILIMAGEHASH	= EmbeddedResourceReader.ReadInt32( 43440 );
			public static readonly int PARAMITEMTYPE_THUMBNAILIMAGEURL	= EmbeddedResourceReader.ReadInt32( 43444 );
			public static readonly int PARAMITEMTYPE_TITLE				= EmbeddedResourceReader.ReadInt32( 43448 );
			public static readonly int PARAMITEMTYPE_TOP				= EmbeddedResourceReader.ReadInt32( 43452 );
			public static readonly int PARAMITEMTYPE_UNIQUEID			= EmbeddedResourceReader.ReadInt32( 43456 );
			public static readonly int PARAMITEMTYPE_UPDATEDATE			= EmbeddedResourceReader.ReadInt32( 43460 );
			public static readonly int PARAMITEMTYPE_URL				= EmbeddedResourceReader.ReadInt32( 43464 );
			public static readonly int PARAMITEMTYPE_URLORIGINAL		= EmbeddedResourceReader.ReadInt32( 43468 );
			public static readonly int PARAMITEMTYPE_VALUE				= EmbeddedResourceReader.ReadInt32( 43472 );
			public static readonly int PARAMITEMTYPE_VERSION			= EmbeddedResourceReader.ReadInt32( 43476 );
			public static readonly int PARAMITEMTYPE_VIDEOFLG			= EmbeddedResourceReader.ReadInt32( 43480 );
			public static readonly int PARAMITEMTYPE_VIEWTYPE			= EmbeddedResourceReader.ReadInt32( 43484 );
			public static readonly int PARAMITEMTYPE_VISIBLEFLG			= EmbeddedResourceReader.ReadInt32( 43488 );
			/// <summary>
			/// Pager position the top page returns to after the category list was changed. Hidden
			/// like the codes above; no value is known.
			/// </summary>
			public static readonly int INIT_POSITION_CATEGORY;

			//--- public

			/// <summary>
			/// 読み込み
			/// </summary>
			/// <returns>読み込み出来た文字列</returns>
			public override string read()
			{
				//--- 情報読み込み ---
				string text = FileOperations.ReadTextFile( StringConcatenator.Concat( dataDirectory, DATAFILES_TEXT[DATAFILEINDEX_APPLICATIONTEMP] ), EmbeddedResourceReader.ReadInt32( 42872 ) != 0, EmbeddedResourceReader.ReadInt32( 42876 ) != 0 );
				// A null result and an empty string both make read return null, so callers test
				// only for null and never receive an empty string. The two flags passed to
				// ReadTextFile are resource ints turned into bools by comparing them with zero.
				if( text == null || text.Length == 0 ) return null;
				return text;
			}

			/// <summary>
			/// 出力
			/// </summary>
			/// <returns>出力出来たかどうか</returns>
			public override bool output()
			{
				//--- 情報セーブ ---
				string text = _text.ToString();
				// The buffer is turned into a string before its Length is set from the resource,
				// because setting Length resizes the buffer and can drop text. In the other order,
				// the saved content could be cut short. The reset comes before the save, so _text
				// no longer holds this content whatever the save returns.
				_text.Length = EmbeddedResourceReader.ReadInt32( 42880 );
				// Returns the save call's bool directly. The text written is the local copy taken
				// above, not the buffer. It goes to the same path that read loads and delete
				// removes.
				return FileOperations.SaveTextAtomicAsync( StringConcatenator.Concat( dataDirectory, DATAFILES_TEXT[DATAFILEINDEX_APPLICATIONTEMP] ), text, EmbeddedResourceReader.ReadInt32( 42884 ) != 0 );
			}

			/// <summary>
			/// ファイル削除
			/// </summary>
			/// <returns>削除出来たかどうか</returns>
			public override bool delete()
			{
				//--- ファイル削除 ---
				return FileOperations.DeleteFile( StringConcatenator.Concat( dataDirectory, DATAFILES_TEXT[DATAFILEINDEX_APPLICATIONTEMP] ), EmbeddedResourceReader.ReadInt32( 42888 ) != 0, EmbeddedResourceReader.ReadInt32( 42892 ) != 0 );
			}
		}

		/// <summary>
		/// ブックマークリーダークラス
		/// </summary>
		public sealed class BookmarkReader : ParamReader
		{
			/// <summary>
			/// Read from resource string 28524, the same id BookmarkExecuter stores among its
			/// markup tokens, so the count key and that token come from one resource entry.
			/// </summary>
			private readonly string bookmarkCountKey = ResourceStrings.ReadString( 28524 );
	
			/// <summary>
			/// Does no setup of its own; the key field above is filled by its initializer, which
			/// runs as part of this constructor.
			/// </summary>
			public BookmarkReader()
			{
			}
			/// <summary>
			/// ブックマーク総数取得
			/// </summary>
			/// <returns>ブックマーク総数</returns>
			public int getBookmarkCount()
			{
				//--- 情報読み込み ---
				string text = FileOperations.ReadTextFile( StringConcatenator.Concat( dataDirectory, DATAFILES_TEXT[DATAFILEINDEX_BOOKMARK] ), EmbeddedResourceReader.ReadInt32( 43492 ) != 0, EmbeddedResourceReader.ReadInt32( 43496 ) != 0 );
				// When the bookmark file yields null or an empty string, the result is a count
				// read from the resource, not an exception. A separate fallback from a different
				// offset is used below when the key does not match.
				if( text == null || text.Length == 0 ) return EmbeddedResourceReader.ReadInt32( 43500 );
				// Finds the first CharConstant51 delimiter, searching from a resource-given start.
				// Its position marks the end of the key and is used both to check the key and to
				// find the number.
				int index = indexofParam( text, AppConstants.CharConstant51, EmbeddedResourceReader.ReadInt32( 43504 ) );
				// The key is accepted only if both checks pass. First, the delimiter position must
				// equal the key's length. Second, an ordinal, case-sensitive comparison of index
				// characters of the file text and of bookmarkCountKey, each from a resource-given
				// offset, must find them equal. Because || short-circuits, a length mismatch skips
				// the comparison. Any failure returns the fallback count.
				if( bookmarkCountKey.Length != index || string.Compare( text, EmbeddedResourceReader.ReadInt32( 43508 ), bookmarkCountKey, EmbeddedResourceReader.ReadInt32( 43512 ), index, StringComparison.Ordinal ) != 0 ) return EmbeddedResourceReader.ReadInt32( 43520 );
				// ParseIntRange starts at index plus a resource offset and ends at the next
				// CharConstant50 found from index plus another offset. Only that span, after the
				// key's delimiter, becomes the count.
				return Codec.ParseIntRange( text, index + EmbeddedResourceReader.ReadInt32( 43524 ), indexofParam( text, AppConstants.CharConstant50, index + EmbeddedResourceReader.ReadInt32( 43528 ) ) );
			}
		}

		/// <summary>
		/// ブックマークエキゼキュータークラス
		/// </summary>
		public sealed partial class BookmarkExecuter : ParamReader
		{
			//--- パラメータ ---
			private readonly string[] markupTokens;
			/// <summary>
			/// Codes placed in slots chosen by the constructor. Like markupTokens, the field is set
			/// once and never reassigned, but its elements stay writable.
			/// </summary>
			private readonly int[] paramIndexes;

			public BookmarkExecuter()
			{
				// The array size and every slot index come from the resource. A slot index outside
				// the size throws IndexOutOfRangeException during construction, and a slot not
				// assigned below keeps whatever the factory put there.
				string[] tokens = StringArrayFactory.CreateArray( EmbeddedResourceReader.ReadInt32( 43860 ) );
				tokens[EmbeddedResourceReader.ReadInt32( 43864 )] = ResourceStrings.ReadString( 28605 );
				tokens[EmbeddedResourceReader.ReadInt32( 43868 )] = ResourceStrings.ReadString( 28513 );
				tokens[EmbeddedResourceReader.ReadInt32( 43872 )] = ResourceStrings.ReadString( 28711 );
				// Same resource id as BookmarkReader's count key.
				tokens[EmbeddedResourceReader.ReadInt32( 43876 )] = ResourceStrings.ReadString( 28524 );
				tokens[EmbeddedResourceReader.ReadInt32( 43880 )] = ResourceStrings.ReadString( 28020 );
				tokens[EmbeddedResourceReader.ReadInt32( 43884 )] = ResourceStrings.ReadString( 28831 );
				tokens[EmbeddedResourceReader.ReadInt32( 43888 )] = ResourceStrings.ReadString( 28873 );
				tokens[EmbeddedResourceReader.ReadInt32( 43892 )] = ResourceStrings.ReadString( 28958 );
				tokens[EmbeddedResourceReader.ReadInt32( 43896 )] = ResourceStrings.ReadString( 28971 );
				tokens[EmbeddedResourceReader.ReadInt32( 43900 )] = ResourceStrings.ReadString( 28980 );
				tokens[EmbeddedResourceReader.ReadInt32( 43904 )] = ResourceStrings.ReadString( 29115 );
				tokens[EmbeddedResourceReader.ReadInt32( 43908 )] = ResourceStrings.ReadString( 29130 );
				tokens[EmbeddedResourceReader.ReadInt32( 43912 )] = ResourceStrings.ReadString( 29164 );
				tokens[EmbeddedResourceReader.ReadInt32( 43916 )] = ResourceStrings.ReadString( 29177 );
				tokens[EmbeddedResourceReader.ReadInt32( 43920 )] = ResourceStrings.ReadString( 29273 );
				tokens[EmbeddedResourceReader.ReadInt32( 43924 )] = ResourceStrings.ReadString( 10898 );
				tokens[EmbeddedResourceReader.ReadInt32( 43928 )] = ResourceStrings.ReadString( 28055 );
				tokens[EmbeddedResourceReader.ReadInt32( 43932 )] = ResourceStrings.ReadString( 2291 );
				tokens[EmbeddedResourceReader.ReadInt32( 43936 )] = ResourceStrings.ReadString( 29325 );
				tokens[EmbeddedResourceReader.ReadInt32( 43940 )] = ResourceStrings.ReadString( 29348 );
				// Assigned only after all twenty slots are filled.
				markupTokens = tokens;

				// Filled from the static codes declared after the constructor. All static field
				// initializers run before any instance constructor, so their position later in the
				// file does not matter, and each slot gets its loaded value.
				int[] indexes = IntArrayFactory.CreateIntArray( EmbeddedResourceReader.ReadInt32( 43944 ) );
				indexes[EmbeddedResourceReader.ReadInt32( 43948 )] = bodyLengthCode;
				indexes[EmbeddedResourceReader.ReadInt32( 43952 )] = closeTagToken;
				indexes[EmbeddedResourceReader.ReadInt32( 43956 )] = columnFlagCode;
				indexes[EmbeddedResourceReader.ReadInt32( 43960 )] = bookmarkItemsCode;
				indexes[EmbeddedResourceReader.ReadInt32( 43964 )] = domainNameCode;
				indexes[EmbeddedResourceReader.ReadInt32( 43968 )] = domainHashCode;
				indexes[EmbeddedResourceReader.ReadInt32( 43972 )] = firstHashCode;
				indexes[EmbeddedResourceReader.ReadInt32( 43976 )] = fitFlagCode;
				indexes[EmbeddedResourceReader.ReadInt32( 43980 )] = hashCode;
				indexes[EmbeddedResourceReader.ReadInt32( 43984 )] = hashGroupCode;
				indexes[EmbeddedResourceReader.ReadInt32( 43988 )] = localIdCode;
				indexes[EmbeddedResourceReader.ReadInt32( 43992 )] = memberFlagCode;
				indexes[EmbeddedResourceReader.ReadInt32( 43996 )] = pageNoCode;
				indexes[EmbeddedResourceReader.ReadInt32( 44000 )] = refererCode;
				indexes[EmbeddedResourceReader.ReadInt32( 44004 )] = thumbnailImageUrlTagToken;
				indexes[EmbeddedResourceReader.ReadInt32( 44008 )] = titleCode;
				indexes[EmbeddedResourceReader.ReadInt32( 44012 )] = updateDateCode;
				indexes[EmbeddedResourceReader.ReadInt32( 44016 )] = urlCode;
				indexes[EmbeddedResourceReader.ReadInt32( 44020 )] = urlOriginalCode;
				indexes[EmbeddedResourceReader.ReadInt32( 44024 )] = videoFlagCode;
				// Twenty codes are placed, the same count as the tokens, but their slot indexes
				// come from separate resource offsets and need not line up with the tokens.
				paramIndexes = indexes;
			}

			/// <summary>
			/// The twenty codes the constructor copies into paramIndexes, each fetched from the
			/// resource once per type at offsets 4 apart, continuing past the constructor's own
			/// slot offsets.
			/// </summary>
			private static readonly int bodyLengthCode				= EmbeddedResourceReader.ReadInt32( 44028 );
			private static readonly int closeTagToken				= EmbeddedResourceReader.ReadInt32( 44032 );
			private static readonly int columnFlagCode				= EmbeddedResourceReader.ReadInt32( 44036 );
			private static readonly int bookmarkItemsCode			= EmbeddedResourceReader.ReadInt32( 44040 );
			private static readonly int domainNameCode				= EmbeddedResourceReader.ReadInt32( 44044 );
			private static readonly int domainHashCode				= EmbeddedResourceReader.ReadInt32( 44048 );
			private static readonly int firstHashCode				= EmbeddedResourceReader.ReadInt32( 44052 );
			private static readonly int fitFlagCode					= EmbeddedResourceReader.ReadInt32( 44056 );
			private static readonly int hashCode					= EmbeddedResourceReader.ReadInt32( 44060 );
			private static readonly int hashGroupCode				= EmbeddedResourceReader.ReadInt32( 44064 );
			private static readonly int localIdCode					= EmbeddedResourceReader.ReadInt32( 44068 );
			private static readonly int memberFlagCode				= EmbeddedResourceReader.ReadInt32( 44072 );
			private static readonly int pageNoCode					= EmbeddedResourceReader.ReadInt32( 44076 );
			private static readonly int refererCode					= EmbeddedResourceReader.ReadInt32( 44080 );
			private static readonly int thumbnailImageUrlTagToken	= EmbeddedResourceReader.ReadInt32( 44084 );
			private static readonly int titleCode					= EmbeddedResourceReader.ReadInt32( 44088 );
			private static readonly int updateDateCode				= EmbeddedResourceReader.ReadInt32( 44092 );
			private static readonly int urlCode						= EmbeddedResourceReader.ReadInt32( 44096 );
			private static readonly int urlOriginalCode				= EmbeddedResourceReader.ReadInt32( 44100 );
			private static readonly int videoFlagCode				= EmbeddedResourceReader.ReadInt32( 44104 );
		}
    }
}
