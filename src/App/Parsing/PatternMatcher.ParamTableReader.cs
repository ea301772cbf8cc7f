using System.Collections.Generic;

namespace App.Parsing
{
	internal partial class PatternMatcher
	{
		protected internal partial class ParamTableReader : ContentReader.ParamReader
		{
			// Key kinds stored in KeyKinds. Their values are hidden with the other constants, so
			// they are declared without a value.
			internal static readonly int KindText, KindEmbedded, KindSubstitution, KindTag, KindValue, KindFlag, KindEnabled, KindIndex, KindName;
			internal static readonly int TagCode01, TagCode04, TagCode08, TagCode09, TagCode10, TagCode12, TagCode13, TagCode14, TagCode15, TagCode16;
			internal static readonly int TagCode17, TagCode19, TagCode21, TagCode22, TagCode23, TagCode25, TagCode27, TagCode28, TagCode29, TagCode30;

			// Lookup tables filled once by the constructor. The sorted name tables are searched
			// with Codec.BinarySearchRange or Codec.FindExactRange; the table after each one holds
			// the value for the name at the same slot.
			private readonly string[] StringKeys;
			private readonly uint[] Hashes;
			private readonly string[] Names;
			private readonly int[] NameOffsets;
			protected internal readonly string[] Labels;
			protected internal readonly int[] LabelOffsets;
			protected internal readonly string[] Keys;
			protected internal readonly int[] KeyKinds;
			private readonly string[] Descriptions;
			private readonly int[] DescriptionOffsets;
			private readonly string[] Titles;
			private readonly int[] TitleOffsets;
			private readonly string[] Aliases;
			private readonly int[] AliasOffsets;
			private readonly string[] Comments;
			private readonly int[] CommentOffsets;
			private readonly string[] NameKeys;
			private readonly int[] NameIds;
			private readonly string[] Hints;
			private readonly int[] HintOffsets;
			private readonly char[] Separators, Quotes, Delimiters, Escapes, Whitespace;
			private readonly int RecordSize, KeyOffset, ValueOffset, CountOffset, FlagOffset, LengthOffset, IndexOffset, EndOffset;

			// Working lists: each parse step collects into one of them, copies it out and clears
			// it.
			private readonly List<string> PendingFields;
			private readonly List<string[]> Rows;
			private readonly List<PatternMatcher.CountedValue> CountedValues;
			private readonly List<PatternMatcher.ParamPart> PairEntries;
			private readonly List<PatternMatcher.ParamGroup> PairSets;
			private readonly List<PatternMatcher.BlockRecord> BlockRecords;
			private readonly List<PatternMatcher.CellKey> CellKeys;
			private readonly List<PatternMatcher.BaseRecord> Records;
			private readonly List<PatternMatcher.ParsedLabel> SizedRecords;
			private readonly List<PatternMatcher.ElementEntry> ItemEntries;
			protected internal readonly List<PatternMatcher.IndexedValue> IndexedValues;
		}
	}
}
