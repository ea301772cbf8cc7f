/*
 * Declares a sealed reader class that derives from PatternMatcher and holds a large set of static
 * readonly numbers, strings, and lookup tables, plus per-instance fields for one entry's flags,
 * counts, text, hashes, and chunk data. Shared static state (Zones, ZoneIndexByName,
 * ZoneRecordsById) is held once for the whole type, while instance fields belong to one reader.
 * Constructing a reader runs only the field initializers, several of which read their sizes and
 * start values through EmbeddedResourceReader.ReadInt32 rather than literals. The one static
 * helper, LoadTimeZones, turns an array of time zone ids into TimeZoneInfo objects at the same
 * positions.
 */
using System;
using System.Collections.Generic;

namespace App.Parsing
{
    internal sealed partial class ArchiveEntryReader : PatternMatcher
    {
        /// <summary>
        /// Static readonly fields without an initializer hold their default (0 for numbers, null
        /// for strings and arrays) until the type's static constructor assigns them. After type
        /// initialization finishes, no code can assign them again.
        /// </summary>
        private static readonly int IntConstant1;
        private static readonly short ShortConstant1;
        private static readonly short ShortConstant2;
        private static readonly short ShortConstant3;
        private static readonly string TextConstant1;
        private static readonly string TextConstant2;
        private static readonly string TextConstant3;
        private static readonly string TextConstant4;
        private static readonly string TextConstant5;
        private static readonly string TextConstant6;
        private static readonly string TextConstant7;
        private static readonly string TextConstant8;
        private static readonly string TextConstant9;
        private static readonly string TextConstant10;
        private static readonly string TextConstant11;
        private static readonly string TextConstant12;
        private static readonly string TextConstant13;
        private static readonly string TextConstant14;
        private static readonly string TextConstant15;
        private static readonly string TextConstant16;
        private static readonly string prefixText;
        private static readonly string suffixText;
        private static readonly string TextConstant17;
        private static readonly string TextConstant18;
        private static readonly string TextConstant19;
        private static readonly string TextConstant20;
        private static readonly string TextConstant21;
        private static readonly string TextConstant22;
        private static readonly string TextConstant23;
        private static readonly string TextConstant24;
        private static readonly int IntConstant2;
        private static readonly int IntConstant3;
        private static readonly int IntConstant4;
        /// <summary>
        /// Marking an array field readonly only fixes which array the field points to. Code inside
        /// the class can still overwrite that array's elements, so a change made to one slot is
        /// seen by every user of the table.
        /// </summary>
        private static readonly string[] TextTable1;
        private static readonly string[] TextTable2;
        private static readonly string[] TextTable3;
        private static readonly string[] TextTable4;
        private static readonly string[] TextTable5;
        private static readonly string[] TextTable6;
        private static readonly string[] TextTable7;
        private static readonly int IntConstant5;
        private static readonly int IntConstant6;
        private static readonly int IntConstant7;
        private static readonly int IntConstant8;
        private static readonly int IntConstant9;
        private static readonly int IntConstant10;
        private static readonly int IntConstant11;
        private static readonly int IntConstant12;
        private static readonly int IntConstant13;
        private static readonly int IntConstant14;
        private static readonly int IntConstant15;
        private static readonly int IntConstant16;
        private static readonly int IntConstant17;
        private static readonly int IntConstant18;
        private static readonly int IntConstant19;
        private static readonly int IntConstant20;
        private static readonly int IntConstant21;
        private static readonly int IntConstant22;
        private static readonly int[] IntTable1;
        private static readonly int RequestCancelledCode;
        private static readonly int IntConstant24;
        private static readonly int IntConstant25;
        private static readonly int IntConstant26;
        private static readonly int IntConstant27;
        private static readonly int IntConstant28;
        private static readonly int IntConstant29;
        private static readonly int IntConstant30;
        private static readonly int IntConstant31;
        private static readonly int IntConstant32;
        private static readonly int IntConstant33;
        private static readonly int[] IntTable2;
        private static readonly int IntConstant34;
        private static readonly int[] IntTable3;
        private static readonly int IntConstant35;
        private static readonly int IntConstant36;
        private static readonly int IntConstant37;
        private static readonly int IntConstant38;
        private static readonly int IntConstant39;
        private static readonly int IntConstant40;
        private static readonly int IntConstant41;
        private static readonly int[] IntTable4;
        private static readonly int IntConstant42;
        private static readonly int IntConstant43;
        private static readonly int IntConstant44;
        private static readonly int IntConstant45;
        private static readonly int[] IntTable5;
        private static readonly int IntConstant46;
        private static readonly int IntConstant47;
        private static readonly int IntConstant48;
        private static readonly int IntConstant49;
        private static readonly int KindFirst;
        private static readonly int KindSecond;
        private static readonly int KindThird;
        private static readonly int KindFourth;
        private static readonly int KindFifth;
        private static readonly int IntConstant50;
        private static readonly int IntConstant51;
        private static readonly int IntConstant52;
        private static readonly int IntConstant53;
        private static readonly int IntConstant54;
        private static readonly int IntConstant55;
        private static readonly int UrlEscapedCodePage;
        private static readonly int TextCodePage;
        private static readonly int BinaryRecordCodePage;
        private static readonly int IntConstant59;
        private static readonly int IntConstant60;
        private static readonly int IntConstant61;
        private static readonly int IntConstant62;
        private static readonly int IntConstant63;
        private static readonly int IntConstant64;
        private static readonly int IntConstant65;
        private static readonly int IntConstant66;
        private static readonly int IntConstant67;
        private static readonly int IntConstant68;
        private static readonly int IntConstant69;
        private static readonly int IntConstant70;
        private static readonly int IntConstant71;
        private static readonly int IntConstant72;
        private static readonly int IntConstant73;
        private static readonly int IntConstant74;
        private static readonly int IntConstant75;
        private static readonly int IntConstant76;
        private static readonly int IntConstant77;
        private static readonly int IntConstant78;
        private static readonly int IntConstant79;
        private static readonly int IntConstant80;
        private static readonly int IntConstant81;
        private static readonly int IntConstant82;
        private static readonly int IntConstant83;
        private static readonly int IntConstant84;
        private static readonly int IntConstant85;
        private static readonly int IntConstant86;
        private static readonly int IntConstant87;
        private static readonly int IntConstant88;
        private static readonly int IntConstant89;
        private static readonly int countOneKey;
        private static readonly int countTwoKey;
        private static readonly int countFewKey;
        private static readonly int DetailIndex;
        private static readonly int IntConstant90;
        private static readonly int IntConstant91;
        private static readonly int FooterIndex;
        private static readonly int NegativeIndex;
        private static readonly int PositiveIndex;
        private static readonly int IntConstant92;
        private static readonly int IntConstant93;
        private static readonly int IntConstant94;
        private static readonly int oneRuleId;
        private static readonly int twoRuleId;
        private static readonly int fewRuleId;
        private static readonly int IntConstant95;
        private static readonly int IntConstant96;
        private static readonly int IntConstant97;
        private static readonly int IntConstant98;
        private static readonly int IntConstant99;
        private static readonly int IntConstant100;
        private static readonly int IntConstant101;
        private static readonly int IntConstant102;
        private static readonly int IntConstant103;
        private static readonly int IntConstant104;
        private static readonly int IntConstant105;
        private static readonly int IntConstant106;
        private static readonly int IntConstant107;
        private static readonly int IntConstant108;
        private static readonly int IntConstant109;
        private static readonly int IntConstant110;
        private static readonly int IntConstant111;
        private static readonly int IntConstant112;
        private static readonly int IntConstant113;
        private static readonly int IntConstant114;
        private static readonly int IntConstant115;
        private static readonly int IntConstant116;
        private static readonly int IntConstant117;
        private static readonly int IntConstant118;
        private static readonly int IntConstant119;
        private static readonly int IntConstant120;
        private static readonly int IntConstant121;
        private static readonly int IntConstant122;
        private static readonly int IntConstant123;
        private static readonly int IntConstant124;
        private static readonly int IntConstant125;
        private static readonly int IntConstant126;
        private static readonly int IntConstant127;
        private static readonly int IntConstant128;
        private static readonly int IntConstant129;
        private static readonly int IntConstant130;
        private static readonly int IntConstant131;
        private static readonly int IntConstant132;
        private static readonly int IntConstant133;
        private static readonly int IntConstant134;
        private static readonly int IntConstant135;
        private static readonly int IntConstant136;
        private static readonly int IntConstant137;
        private static readonly int IntConstant138;
        private static readonly int IntConstant139;
        private static readonly int IntConstant140;
        private static readonly int IntConstant141;
        private static readonly int IntConstant142;
        private static readonly int IntConstant143;
        private static readonly int IntConstant144;
        private static readonly int IntConstant145;
        private static readonly int IntConstant146;
        private static readonly int IntConstant147;
        private static readonly int IntConstant148;
        private static readonly int IntConstant149;
        private static readonly int IntConstant150;
        private static readonly int IntConstant151;
        private static readonly int IntConstant152;
        private static readonly int IntConstant153;
        private static readonly int IntConstant154;
        private static readonly int IntConstant155;
        private static readonly int IntConstant156;
        private static readonly int IntConstant157;
        private static readonly int IntConstant158;
        private static readonly int IntConstant159;
        private static readonly int IntConstant160;
        private static readonly int IntConstant161;
        private static readonly int IntConstant162;
        private static readonly int IntConstant163;
        private static readonly int IntConstant164;
        private static readonly int IntConstant165;
        private static readonly int IntConstant166;
        private static readonly int IntConstant167;
        private static readonly int IntConstant168;
        private static readonly int IntConstant169;
        private static readonly int IntConstant170;
        private static readonly string[] TextTable8;
        private static readonly int[] IntTable6;
        private static readonly string[] TextTable9;
        private static readonly int[] IntTable7;
        private static readonly char[] CharTable1;
        private static readonly int[] IntTable8;
        private static readonly int[] IntTable9;
        private static readonly char[] CharTable2;
        private static readonly int[] IntTable10;
        private static readonly string[] TextTable10;
        private static readonly string[] TextTable11;
        private static readonly int[] IntTable11;
        private static readonly int[] IntTable12;
        private static readonly char[] CharTable3;
        private static readonly int[] IntTable13;
        private static readonly string[] TextTable12;
        private static readonly int[] IntTable14;
        private static readonly int IntConstant171;
        private static readonly int IntConstant172;
        private static readonly int IntConstant173;
        private static readonly int IntConstant174;
        private static readonly int IntConstant175;
        private static readonly int IntConstant176;
        private static readonly string[] TextTable13;
        private static readonly int[] IntTable15;
        private static readonly int[] IntTable16;
        private static readonly int[] IntTable17;
        private static readonly char[] CharTable4;
        /// <summary>
        /// Each inner array of this jagged table is a separate object with its own length. Any of
        /// them can be null even when the outer array is not, so each row needs its own null check
        /// before it is indexed.
        /// </summary>
        private static readonly char[][] CharTables1;
        private static readonly char[] separators;
        private static readonly string ExpectedPrefix;
        private static readonly string TextConstant25;
        private static readonly string TextConstant26;
        private static readonly string HeaderStart;
        private static readonly string Footer;
        private static readonly string TitleSeparator;
        private static readonly string BodyStart;
        private static readonly string Separator;
        private static readonly string CodeLabel;
        private static readonly string TextConstant27;
        private static readonly string SignedTextOff;
        private static readonly string SignedTextOn;
        private static readonly string ClosingTag;
        private static readonly string TextConstant28;
        private static readonly string TextConstant29;
        private static readonly string TextConstant30;
        private static readonly string TextConstant31;
        private static readonly string TextConstant32;
        private static readonly string TextConstant33;
        private static readonly string TextConstant34;
        private static readonly string TextConstant35;
        private static readonly string TextConstant36;
        private static readonly string TextConstant37;
        private static readonly string TextConstant38;
        private static readonly string TextConstant39;
        private static readonly string TextConstant40;
        private static readonly string TextConstant41;
        private static readonly string TextConstant42;
        private static readonly string TextConstant43;
        private static readonly string TextConstant44;
        private static readonly string TextConstant45;
        private static readonly string TextConstant46;
        private static readonly string TextConstant47;
        private static readonly string TextConstant48;
        private static readonly string TextConstant49;
        private static readonly string TextConstant50;
        private static readonly string TextConstant51;
        private static readonly string TextConstant52;
        private static readonly string TextConstant53;
        private static readonly string TextConstant54;
        private static readonly string TextConstant55;
        private static readonly string TextConstant56;
        private static readonly string TextConstant57;
        private static readonly string TextConstant58;
        private static readonly string TextConstant59;
        private static readonly string TextConstant60;
        private static readonly string TextConstant61;
        private static readonly string TextConstant62;
        private static readonly string TextConstant63;
        private static readonly string TextConstant64;
        private static readonly string TextConstant65;
        private static readonly string TextConstant66;
        private static readonly string TextConstant67;
        private static readonly string TextConstant68;
        private static readonly string TextConstant69;
        private static readonly string TextConstant70;
        private static readonly string TextConstant71;
        private static readonly string TextConstant72;
        private static readonly string TextConstant73;
        private static readonly string TextConstant74;
        private static readonly string TextConstant75;
        private static readonly string TextConstant76;
        private static readonly string TextConstant77;
        private static readonly string TextConstant78;
        private static readonly string TextConstant79;
        private static readonly string TextConstant80;
        private static readonly string TextConstant81;
        private static readonly string TextConstant82;
        private static readonly string TextConstant83;
        private static readonly string TextConstant84;
        private static readonly string TextConstant85;
        private static readonly string TextConstant86;
        private static readonly string TextConstant87;
        private static readonly string TextConstant88;
        private static readonly string TextConstant89;
        private static readonly string TextConstant90;
        private static readonly string TextConstant91;
        private static readonly string TextConstant92;
        private static readonly char[] CharTable5;
        /// <summary>
        /// Zones is static but not readonly, so one assignment swaps the array for every reader
        /// instance at once. It has the same element type that LoadTimeZones returns.
        /// </summary>
        private static TimeZoneInfo[] Zones;
        /// <summary>
        /// Zones is keyed by position, and this map is keyed by name. Reading a missing name
        /// through the indexer throws KeyNotFoundException, while TryGetValue reports false
        /// instead. Writers from several threads need outside locking, because Dictionary does not
        /// synchronize them.
        /// </summary>
        private static Dictionary<string, int> ZoneIndexByName;
        /// <summary>
        /// These per-instance flags start false on every new reader and change only when code on
        /// that instance sets them.
        /// </summary>
        private bool IsCompressed;
        private bool HasHeader;
        private bool IsEncrypted;
        private bool IsSealed;
        private bool IsLocked;
        /// <summary>
        /// These counters and the long offset start at 0 for each instance. Any code that divides
        /// by one of them or uses it as a size sees zero until it has been assigned.
        /// </summary>
        private int BlockSize;
        private int Version;
        private int SlotCount;
        private int RecordCount;
        private long Offset;
        private ContentReader.CityHash.uint128 ContentHash;
        private string Title;
        private string Author;
        private string FilePath;
        private string Locale;
        private string Signature;
        private string Checksum;
        private string Comment;
        private string Tag;
        /// <summary>
        /// Digest and the array fields below start as null on each instance, so code that reads
        /// their Length before assigning them will throw NullReferenceException.
        /// </summary>
        private byte[] Digest;
        private PatternMatcher.IndexedValue[] Headers;
        private string Description;
        private ChunkInfo[] Chunks;
        private BlockInfo[] Blocks3;
        /// <summary>
        /// These codes are static readonly, not const, so other assemblies read their current
        /// values at run time instead of copying a literal when they are built. Their values are
        /// set only during type initialization.
        /// </summary>
        public static readonly int ResultMissing;
        public static readonly int ResultComplete;
        public static readonly int StatusCached;
        public static readonly int ResultDeferred;
        public static readonly int ResultSuccess;
        /// <summary>
        /// This map is static and mutable, so every reader instance shares its entries. Adding a
        /// key that already exists with Add throws ArgumentException, while assigning through the
        /// indexer replaces the earlier Bucket.
        /// </summary>
        private static Dictionary<ContentReader.CityHash.uint128, Bucket> ZoneRecordsById;
        private static readonly string ErrorSuffix;
        private static readonly string DetailPrefix;
        private static readonly string FallbackPrefix;
        private static readonly string FallbackSuffix;
        private static readonly string LinkPrefix;
        private static readonly string LinkSuffix;
        /// <summary>
        /// This initializer runs on each construction, before the constructor body. The value comes
        /// from a call, so each new instance makes its own read.
        /// </summary>
        private int Revision = EmbeddedResourceReader.ReadInt32(29328);
        /// <summary>
        /// DateTime.MinValue is the same as default(DateTime), and every other DateTime compares
        /// later than it. A check such as LastLoaded &lt; someTime is therefore true until the
        /// field is assigned.
        /// </summary>
        private DateTime LastLoaded = DateTime.MinValue;
        /// <summary>
        /// The slot count comes from a run-time read. A zero result gives an empty array, and a
        /// negative result makes the array creation throw OverflowException, which fails the whole
        /// construction. Field initializers run in declaration order, so this read happens after
        /// the read for Revision.
        /// </summary>
        private FileSlot[] Slots = new FileSlot[EmbeddedResourceReader.ReadInt32(29332)];
        /// <summary>
        /// Each reader gets its own empty list, so items added to one instance are never seen by
        /// another. This differs from the static maps above.
        /// </summary>
        private List<NodeInfo> PendingZones = new List<NodeInfo>();
        /// <summary>
        /// Each instance starts with an empty map. Add throws on a duplicate key, while indexer
        /// assignment overwrites the stored short.
        /// </summary>
        private Dictionary<int, short> LookupTable = new Dictionary<int, short>();

        /// <summary>
        /// The body is empty, so all starting state comes from the field initializers above, which
        /// run in textual order before this body. A reader built this way has null text fields and
        /// arrays until other code fills them.
        /// </summary>
        public ArchiveEntryReader()
        {
        }

        /// <summary>
        /// Builds a parallel array: for each index the loop visits, the result holds the
        /// TimeZoneInfo for the id at that same index in zoneIds. Both the loop's start index and
        /// its step come from EmbeddedResourceReader.ReadInt32, not from literals. For example,
        /// with a start of s, a step of k and three ids, the indexes filled are s, s + k and onward
        /// while they stay below 3. A single id that cannot be resolved stops the whole method, so
        /// the caller never receives a partly filled array.
        /// </summary>
        private static TimeZoneInfo[] LoadTimeZones(string[] zoneIds)
        {
            // The result is sized from the same length that bounds the loop below. As long as
            // CreateArray returns an array of the requested length, every index the loop writes
            // fits in both arrays.
            TimeZoneInfo[] zones = TimeZoneInfoArrayFactory.CreateArray((int)StringArrayLength.GetLength(zoneIds));
            // The start index is read once, before the loop begins.
            int index = EmbeddedResourceReader.ReadInt32(20856);
            // The loop bound count is read only once, when the loop starts. The step expression,
            // including its ReadInt32 call, runs again after every pass, so the step is fetched on
            // each iteration.
            for (int count = (int)StringArrayLength.GetLength(zoneIds); index < count; index += EmbeddedResourceReader.ReadInt32(20860))
            {
                // FindSystemTimeZoneById throws ArgumentNullException for a null id. It throws
                // TimeZoneNotFoundException for an id the system does not know, and
                // InvalidTimeZoneException when the stored zone data is invalid. Any of these
                // exceptions leaves the method at that index.
                zones[index] = TimeZoneInfo.FindSystemTimeZoneById(zoneIds[index]);
            }
            // Positions the loop did not visit still hold whatever CreateArray put there. The
            // caller receives this array and decides where to keep it, for example in Zones.
            return zones;
        }
    }
}
