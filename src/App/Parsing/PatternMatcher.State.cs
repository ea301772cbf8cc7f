using System.Collections.Generic;
using System.Text;

namespace App.Parsing
{
	internal partial class PatternMatcher
	{
		// Shared scratch buffers of one matcher. Every method that uses one leaves it empty.
		protected internal StringBuilder OutputBuffer = new StringBuilder();
		protected internal StringBuilder ErrorBuffer = new StringBuilder();
		protected internal StringBuilder ScratchBuffer = new StringBuilder();
		/// <summary>
		/// The parsed page, filled by TryParse.
		/// </summary>
		protected internal List<Block> Blocks = new List<Block>();
		/// <summary>
		/// Capture slots of Expand, indexed by the BlockNode values of the rule; Expand resets
		/// every slot before it returns. Sized by whoever loads the rule.
		/// </summary>
		protected internal BreakResult[] Tokens;
		/// <summary>
		/// Rules whose blocks Expand leaves out (Blocks2), and rules for blocks inside those that
		/// are kept all the same (OverflowBlocks). Null means no such rule.
		/// </summary>
		protected internal BlockRecord[][] Blocks2;
		protected internal BlockRecord[][] OverflowBlocks;
		/// <summary>
		/// Attribute remapping applied by TryParse. Null means none.
		/// </summary>
		protected internal CellKey[] Keys;
		/// <summary>
		/// The page address (DefaultName, changed by a refresh redirect) and the address first
		/// asked for (DefaultPath).
		/// </summary>
		protected internal string DefaultName;
		protected internal string DefaultPath;
		/// <summary>
		/// Code page the page text is read with; TryParse changes it when the page names another.
		/// </summary>
		protected internal int PageCodePage;
		protected internal bool IsFlagThree;
		protected internal bool IsFlagFour;
		protected internal bool IsFlagFive;

		/// <summary>
		/// Request registry shared by all matchers, always used under Gate: the running requests
		/// by id, the queued ones, the running count per host hash and the idle callbacks.
		/// </summary>
		protected internal static readonly MonitorLock Gate = new MonitorLock();
		protected internal static readonly Dictionary<long, ResponseCallback> EntriesById = new Dictionary<long, ResponseCallback>();
		protected internal static readonly Dictionary<long, EntryInfo> PendingRequests = new Dictionary<long, EntryInfo>();
		protected internal static readonly Dictionary<ContentReader.CityHash.uint128, int> HashCounts = new Dictionary<ContentReader.CityHash.uint128, int>();
		protected internal static readonly Queue<ResponseCallback> FreeEntries = new Queue<ResponseCallback>();

		// Lookup tables and codes; their values are in the hidden data block, so they stay unassigned.
		internal static readonly Dictionary<string, short> ShortByNameMap;
		internal static readonly Dictionary<string, sbyte> SByteByNameMap;
		internal static readonly Dictionary<string, int> IntByNameMap;
		internal static readonly sbyte KindNone, KindLeft, KindRight, KindSeparator, KindGroup, KindLiteral, KindStar, KindAnyChar, KindRange;
		internal static readonly int AlphaClassCode, DigitClassCode, DefaultClassCode, FirstMode, NodeLimit;
		internal static readonly int IntTable07, IntTable08, IntTable11, IntTable13, IntTable15, IntTable16, IntTable17, IntTable18, IntTable19, IntTable20, IntTable21, IntTable22,
			IntTable23, IntTable24, IntTable25, IntTable26, IntTable27, IntTable28, IntTable29, IntTable30, IntTable31, IntTable32, IntTable33, IntTable34,
			IntTable35, IntTable36, IntTable37, IntTable38, IntTable39, IntTable40, IntTable41, IntTable42, IntTable43, IntTable44, IntTable45, IntTable46,
			IntTable47, IntTable48, IntTable49, IntTable50, IntTable51, IntTable52, IntTable53, IntTable54, IntTable55, IntTable56, IntTable57, IntTable58,
			IntTable59, IntTable60, IntTable61, IntTable62, IntTable63, IntTable65, IntTable66, IntTable67, IntTable68, IntTable69, IntTable70, IntTable71,
			IntTable72, IntTable73, IntTable74, IntTable75, IntTable76, IntTable77, IntTable78, IntTable79, IntTable80, IntTable81, IntTable82, IntTable83,
			IntTable86, IntTable87, IntTable88, IntTable89, IntTable90, IntTable91, IntTable92, IntTable93, IntTable94, IntTable95, IntTable96, IntTable97,
			IntTable98, IntTable99, IntTable100, IntTable101, IntTable102, IntTable103, IntTable104, IntTable105, IntTable106, IntTable107, IntTable108, IntTable109,
			IntTable110, IntTable111, IntTable112, IntTable113, IntTable114, IntTable115, IntTable116, IntTable117, IntTable118, IntTable119, IntTable120, IntTable121,
			IntTable122, IntTable123;
		internal static readonly short ShortTable01, ShortTable02, ShortTable03, ShortTable04, ShortTable05, ShortTable06, ShortTable09, ShortTable10, ShortTable11, ShortTable12, ShortTable13, ShortTable14,
			ShortTable15, ShortTable16, ShortTable17, ShortTable20, ShortTable21, ShortTable22, ShortTable23, ShortTable24, ShortTable26, ShortTable27, ShortTable29, ShortTable30,
			ShortTable31, ShortTable35, ShortTable37, ShortTable40, ShortTable41, ShortTable42, ShortTable43, ShortTable44, ShortTable45, ShortTable46, ShortTable47, ShortTable48,
			ShortTable49, ShortTable50, ShortTable51, ShortTable52, ShortTable53, ShortTable54, ShortTable59, ShortTable60, ShortTable61, ShortTable62, ShortTable63, ShortTable64,
			ShortTable65, ShortTable66, ShortTable67, ShortTable68, ShortTable70, ShortTable72, ShortTable75, ShortTable76, ShortTable77, ShortTable78, ShortTable81, ShortTable82,
			ShortTable84, ShortTable86, ShortTable87, ShortTable88, ShortTable89, ShortTable91, ShortTable92, ShortTable93, ShortTable94, ShortTable95, ShortTable97, ShortTable98,
			ShortTable99, ShortTable100, ShortTable101, ShortTable104, ShortTable105, ShortTable106, ShortTable108, ShortTable110, ShortTable111, ShortTable112, ShortTable113, ShortTable114,
			ShortTable116, ShortTable117, ShortTable118, ShortTable120, ShortTable122, ShortTable123, ShortTable124, ShortTable125, ShortTable126, ShortTable127, ShortTable128, ShortTable130,
			ShortTable131, ShortTable132, ShortTable133, ShortTable134, ShortTable135, ShortTable137, ShortTable138, ShortTable139;
		internal static readonly uint UIntTable02, UIntTable03, UIntTable04, UIntTable05, UIntTable06, UIntTable07, UIntTable08, UIntTable09, UIntTable10, UIntTable11, UIntTable12, UIntTable13,
			UIntTable14, UIntTable15, UIntTable16, UIntTable17, UIntTable18, UIntTable19, UIntTable20, UIntTable21, UIntTable22, UIntTable23, UIntTable24, UIntTable25,
			UIntTable26, UIntTable27, UIntTable28, UIntTable29, UIntTable30, UIntTable31, UIntTable32, UIntTable33, UIntTable34, UIntTable35, UIntTable36, UIntTable37,
			UIntTable38;
		internal static readonly sbyte SByteTable01, SByteTable04, SByteTable05, SByteTable06, SByteTable11, SByteTable13, SByteTable15, SByteTable17, SByteTable19, SByteTable22, SByteTable23, SByteTable24,
			SByteTable28, SByteTable29, SByteTable30, SByteTable32, SByteTable33, SByteTable34, SByteTable35, SByteTable36, SByteTable37, SByteTable41, SByteTable42, SByteTable44,
			SByteTable46, SByteTable47, SByteTable48, SByteTable49, SByteTable50, SByteTable51, SByteTable54, SByteTable55, SByteTable59, SByteTable61;
		internal static readonly int Flag01, Flag02, Flag03, Flag04, Flag05, Flag06, Flag07;
		internal static readonly short[] ShortArray01, ShortArray02, ShortArray03, ShortArray04, ShortArray05, ShortArray06, ShortArray07, ShortArray08, ShortArray09, ShortArray10, ShortArray11, ShortArray12,
			ShortArray13, ShortArray14, ShortArray15, ShortArray16, ShortArray17, ShortArray18, ShortArray19, ShortArray20, ShortArray21, ShortArray22, ShortArray23, ShortArray24;
		internal static readonly string StringTable01, StringTable02, StringTable03, StringTable04, StringTable05, StringTable06, StringTable07, StringTable08, StringTable09, StringTable12, StringTable13, StringTable14;
		internal static readonly char[] CharArray01, CharArray02, CharArray04, CharArray05, CharArray06, CharArray07;
		internal static readonly string[] StringArray01;
	}
}
