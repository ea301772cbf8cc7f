namespace App.Parsing
{
	internal partial class PatternMatcher
	{
		/// <summary>
		/// One node of the parsed markup. Flags holds the tag code and Id the hash of an unknown
		/// tag name. Width is the index of the parent element, Height the index of the opening
		/// block for end and text copies, and Depth the index of the last block that belongs to
		/// this one.
		/// </summary>
		internal sealed class Block
		{
			public short Flags;
			public int Id;
			public short Width;
			public short Height;
			public short Depth;
			public string Label;
			public ParsedToken[] Children;
		}

		/// <summary>
		/// One attribute of a block. Payload is a string, or a string[] for the list class.
		/// </summary>
		internal sealed class ParsedToken
		{
			public sbyte Kind;
			public sbyte Mode;
			public int Size;
			public object Payload;
		}

		/// <summary>
		/// One condition of a rule: the tag (Flags, Id for unknown tags), the attribute (Kind,
		/// Size for unknown kinds) and the patterns in Payload. Hash holds the rule's mode bits.
		/// </summary>
		internal sealed class BlockRecord
		{
			public uint Hash;
			public short Flags;
			public int Id;
			public sbyte Kind;
			public int Size;
			public int Capacity;
			public object Payload;
		}

		internal sealed class IndexedValue
		{
			public int Offset;
			public object Payload;
		}

		/// <summary>
		/// Extraction rule of a field: which token kind (Kind, Size) and which text step (Base).
		/// </summary>
		internal class Options2
		{
			public sbyte Kind;
			public int Base;
			public int Size;
		}

		/// <summary>
		/// A parameter block read by ParamTableReader.ReadParamBlock. As an Options2 it also
		/// carries the records and labels that Expand walks to cut and rebuild a text.
		/// </summary>
		internal sealed class GroupTable : Options2
		{
			public CountedValue[] Counts;
			public BaseRecord[] Records;
			public ParsedLabel[] SizedRecords;
		}

		/// <summary>
		/// A request waiting in PendingRequests. HashLow keys the per-host count, HashHigh is the
		/// cache hash, and Rank and Extra order the queue.
		/// </summary>
		internal sealed class EntryInfo
		{
			public ContentReader.CityHash.uint128 HashLow;
			public ContentReader.CityHash.uint128 HashHigh;
			public ContentReader.Long Value64;
			public bool IsCompressed;
			public int Length;
			public int Index;
			public int Rank;
			public int Extra;
			public string Name;
			public string Path;
			public string Description;
		}

		/// <summary>
		/// One text pattern of Match: Count holds the mode bits, Payload the text, the key to
		/// resolve, or the ParamGroup[] of a stepped pattern.
		/// </summary>
		internal sealed class CountedValue
		{
			public int Count;
			public object Payload;
		}

		internal sealed class BlockGroup
		{
		}

		internal class ParamGroup
		{
			public string Label;
			public ParamPart[] Left;
			public ParamPart[] Right;
		}

		/// <summary>
		/// A value type: Match changes its local copies, and default(ParamPart) stands for "no
		/// more parts".
		/// </summary>
		internal struct ParamPart
		{
			public int Value;
			public bool HasValue;
		}

		internal class ParsedLabel
		{
			public int Value;
			public int Stride;
		}

		internal sealed class Chunk : ParsedLabel
		{
			public string Label;
		}

		internal sealed class LabelRef : ParsedLabel
		{
			public int Value2;
		}

		internal class BaseRecord
		{
			public int Key;
			public int Stride;
		}

		internal sealed class ArrayNode : BaseRecord
		{
			public string Label;
			public ParamPart[] Left;
			public ParamPart[] Right;
		}

		internal sealed class BlockNode : BaseRecord
		{
			public int Value;
		}

		internal sealed class CharRecord : BaseRecord
		{
			public int Code;
			public char Symbol;
		}

		internal sealed class SimpleRecord : BaseRecord
		{
			public int Code;
		}

		internal sealed class HeaderRecord
		{
			public byte Flag;
			public int Index;
			public Options2 Scope;
		}

		/// <summary>
		/// A span of indexes; a value type, so Expand can change a copy and store it back.
		/// </summary>
		internal struct BreakResult
		{
			public int Start;
			public int End;
		}

		/// <summary>
		/// Open-element entry of TryParse: position of the block, tag code, name hash and kind
		/// flags.
		/// </summary>
		internal struct FullEntry
		{
			public int Position;
			public short Code;
			public int Hash;
			public int Length;
			public bool IsSet;
		}

		/// <summary>
		/// Element closed early by TryParse and queued to be opened again.
		/// </summary>
		internal struct FlaggedEntry
		{
			public int Position;
			public short Code;
			public int Length;
			public bool IsSet;
		}

		internal struct MarkerEntry
		{
			public int Position;
			public short Code;
		}

		/// <summary>
		/// Remaps an attribute kind: a Level other than SByteTable11 matches the kind, otherwise
		/// Index matches the name hash; Layer and Offset are the new kind and hash.
		/// </summary>
		internal struct CellKey
		{
			public sbyte Level;
			public int Index;
			public sbyte Layer;
			public int Offset;
		}

		internal sealed class DescriptorSummary
		{
			public string Name;
			public int Length;
			public int Position;
			public bool IsValid;
		}

		internal sealed class OptionSegment
		{
			public ValueEntry[] Entries;
			public string[][] Names;
		}

		internal sealed class ValueEntry
		{
			public short Code;
			public int Offset;
			public int Hash;
		}

		internal sealed class ElementEntry
		{
			public int Start;
			public int End;
		}
	}
}
