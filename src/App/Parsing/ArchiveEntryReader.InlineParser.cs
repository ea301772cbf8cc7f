/*
 * Builds a parameter-table reader whose label, item and extra tables come from resource data. The
 * constructor fills three pairs of name and code arrays and publishes each one through a property.
 * It then parses the default domain parameters and moves the values that parsing collected in
 * IndexedValues into Items. TakeItems later drains IndexedValues in the same way, and ResetItems
 * swaps Items for a shared array.
 */
using System;
using System.Collections.Generic;

namespace App.Parsing
{
    internal sealed partial class ArchiveEntryReader : PatternMatcher
    {
        internal sealed partial class InlineParser : PatternMatcher.ParamTableReader
        {
            public InlineParser()
            {
                // Every array size and slot position comes from index(), and every name comes from
                // text(), so the layout does not show in the source. Changing an argument can move
                // a name to another slot or resize an array.
                Func<int, int> index = EmbeddedResourceReader.ReadInt32;
                Func<int, string> text = ResourceStrings.ReadString;

                // The size is read before any slot is written. A slot index read at or above this
                // size makes the following assignment throw IndexOutOfRangeException.
                string[] labelNames = StringArrayFactory.CreateArray(index(51712));
                labelNames[index(51716)] = text(11176);
                labelNames[index(51720)] = text(38924);
                labelNames[index(51724)] = text(13478);
                labelNames[index(51728)] = text(11618);
                labelNames[index(51732)] = text(36988);
                labelNames[index(51736)] = text(38937);
                labelNames[index(51740)] = text(14237);
                labelNames[index(51744)] = text(38946);
                labelNames[index(51748)] = text(17363);
                labelNames[index(51752)] = text(38965);
                labelNames[index(51756)] = text(12995);
                labelNames[index(51760)] = text(12184);
                labelNames[index(51764)] = text(38978);
                labelNames[index(51768)] = text(38997);
                labelNames[index(51772)] = text(12283);
                LabelNames = labelNames;

                // The fifteen codes are assigned in the same order as the fifteen label names
                // above. Several positions share DefaultLabelCode rather than having a code of
                // their own.
                int[] labelCodes = IntArrayFactory.CreateIntArray(index(51776));
                labelCodes[index(51780)] = LabelCode1;
                labelCodes[index(51784)] = LabelCode2;
                labelCodes[index(51788)] = LabelCode3;
                labelCodes[index(51792)] = LabelCode4;
                labelCodes[index(51796)] = LabelCode5;
                labelCodes[index(51800)] = LabelCode6;
                labelCodes[index(51804)] = LabelCode7;
                labelCodes[index(51808)] = LabelCode8;
                labelCodes[index(51812)] = LabelCode9;
                labelCodes[index(51816)] = DefaultLabelCode;
                labelCodes[index(51820)] = LabelCode10;
                labelCodes[index(51824)] = DefaultLabelCode;
                labelCodes[index(51828)] = DefaultLabelCode;
                labelCodes[index(51832)] = DefaultLabelCode;
                labelCodes[index(51836)] = LabelCode11;
                LabelCodes = labelCodes;

                // These three reads use the same resource keys (37240, 37188, 39022) as three of
                // the item names below. Those item names therefore always carry the same text as
                // these properties.
                AppName = text(37240);
                SecondaryText = text(37188);
                CopyrightText = text(39022);

                string[] itemNames = StringArrayFactory.CreateArray(index(51840));
                itemNames[index(51844)] = text(28567);
                itemNames[index(51848)] = text(37188);
                itemNames[index(51852)] = text(39022);
                itemNames[index(51856)] = text(37240);
                itemNames[index(51860)] = text(39049);
                itemNames[index(51864)] = text(39070);
                itemNames[index(51868)] = text(39077);
                itemNames[index(51872)] = text(39094);
                itemNames[index(51876)] = text(28852);
                itemNames[index(51880)] = text(39129);
                itemNames[index(51884)] = text(29538);
                itemNames[index(51888)] = text(11575);
                itemNames[index(51892)] = text(39160);
                itemNames[index(51896)] = text(29177);
                itemNames[index(51900)] = text(39185);
                itemNames[index(51904)] = text(39222);
                itemNames[index(51908)] = text(39261);
                ItemNames = itemNames;

                // The seventeen codes follow the order of the seventeen item names. Four of them
                // reuse the rule ids and four reuse the footer, negative, positive and detail
                // indexes.
                int[] itemCodes = IntArrayFactory.CreateIntArray(index(51912));
                itemCodes[index(51916)] = ItemCode1;
                itemCodes[index(51920)] = twoRuleId;
                itemCodes[index(51924)] = fewRuleId;
                itemCodes[index(51928)] = oneRuleId;
                itemCodes[index(51932)] = ItemCode2;
                itemCodes[index(51936)] = FooterIndex;
                itemCodes[index(51940)] = NegativeIndex;
                itemCodes[index(51944)] = PositiveIndex;
                itemCodes[index(51948)] = DetailIndex;
                itemCodes[index(51952)] = ItemCode3;
                itemCodes[index(51956)] = ItemCode4;
                itemCodes[index(51960)] = ItemCode5;
                itemCodes[index(51964)] = ItemCode6;
                itemCodes[index(51968)] = ItemCode7;
                itemCodes[index(51972)] = ItemCode8;
                itemCodes[index(51976)] = ItemCode9;
                itemCodes[index(51980)] = ItemCode10;
                ItemCodes = itemCodes;

                // This is the smallest table, with four names paired by order with the four codes
                // below.
                string[] extraNames = StringArrayFactory.CreateArray(index(51984));
                extraNames[index(51988)] = text(11252);
                extraNames[index(51992)] = text(12626);
                extraNames[index(51996)] = text(39290);
                extraNames[index(52000)] = text(13076);
                ExtraNames = extraNames;

                int[] extraCodes = IntArrayFactory.CreateIntArray(index(52004));
                extraCodes[index(52008)] = ExtraCode1;
                extraCodes[index(52012)] = ExtraCode2;
                extraCodes[index(52016)] = ExtraCode3;
                extraCodes[index(52020)] = ExtraCode4;
                ExtraCodes = extraCodes;

                // The three lists are created empty before ReadParams runs, so each instance
                // starts parsing from fresh collections.
                Entries = new List<ArchiveEntryReader.IndexedText>();
                RecordEntries = new List<ArchiveEntryReader.QueryParameter>();
                TextEntries = new List<ArchiveEntryReader.ParameterPart>();
                ReadParams(CategoryConfig.DefaultDomainParams);
                // Items takes a copy of whatever ReadParams left in IndexedValues. The clear
                // afterwards keeps those values out of a later TakeItems call.
                Items = IndexedValues.ToArray();
                IndexedValues.Clear();
            }

            /// <summary>
            /// Replaces the Items array built by the constructor with the array held in
            /// ItemArrayHolder2. IndexedValues is left as it is.
            /// </summary>
            public void ResetItems()
            {
                Items = ItemArrayHolder2.Value;
            }

            /// <summary>
            /// Copies and then empties IndexedValues, so each call returns only the values added
            /// since the last drain. For example, if three values were added, this returns three,
            /// and an immediate second call returns an empty array.
            /// </summary>
            public PatternMatcher.IndexedValue[] TakeItems()
            {
                PatternMatcher.IndexedValue[] taken = IndexedValues.ToArray();
                IndexedValues.Clear();
                return taken;
            }
        }
    }
}
