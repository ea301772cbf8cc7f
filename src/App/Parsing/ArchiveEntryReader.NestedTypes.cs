/*
 * Declares helper types nested in ArchiveEntryReader: small value records, a reusable RecordBuffer
 * of parallel arrays, three comparers that sort by a kind category before a numeric field, and
 * InlineParser.FindOffset, which scans a key/value parameter string. Each kind-based comparer
 * checks which group of the KindFirst..KindFifth constants x belongs to. When y is in a different
 * group, it returns a preset result read from EmbeddedResourceReader. Only when both values fall
 * in the same group does it reach the numeric tie-break at the end. RecordBuffer's arrays are
 * allocated once at construction, and CopyFrom and Reset change only their contents and size.
 */
using System;
using static ContentReader.DataFile;

namespace App.Parsing
{
    internal sealed partial class ArchiveEntryReader : PatternMatcher
    {
        private struct RankEntry
        {
            public sbyte Rank;
            public int Order;
        }

        internal struct ChunkInfo
        {
            public int Kind;
            public int Order;
        }

        /// <summary>
        /// Holds five parallel arrays indexed by the same slot, with size counting the slots in
        /// use. Their capacities are fixed at construction from embedded values.
        /// </summary>
        public sealed class RecordBuffer
        {
            public int size;
            public int mode;
            public bool[] activeFlags = BoolArrayFactory.CreateArray(EmbeddedResourceReader.ReadInt32(52140));
            public int[] keys = IntArrayFactory.CreateIntArray(EmbeddedResourceReader.ReadInt32(52144));
            public int[] values = IntArrayFactory.CreateIntArray(EmbeddedResourceReader.ReadInt32(52148));
            public string[] names = StringArrayFactory.CreateArray(EmbeddedResourceReader.ReadInt32(52152));
            public TitleContentParamReader.TitleContentItem[][] itemLists = TitleContentItemJaggedFactory.CreateJagged(EmbeddedResourceReader.ReadInt32(52156));
            public long baseOffset;
            public long lastOffset;
            public void CopyFrom(int[] sourceKeys, bool[] sourceFlags)
            {
                // The new size is the count IntArrayLength reports for sourceKeys. Array.Copy
                // throws ArgumentException if sourceFlags, keys or activeFlags is shorter than
                // that count. values, names and itemLists are left untouched.
                size = (int)IntArrayLength.GetLength(sourceKeys);
                System.Array.Copy(sourceKeys, keys, size);
                System.Array.Copy(sourceFlags, activeFlags, size);
            }

            public void Reset()
            {
                mode = EmbeddedResourceReader.ReadInt32(52104);
                baseOffset = EmbeddedResourceReader.ReadInt32(52108);
                lastOffset = EmbeddedResourceReader.ReadInt32(52112);
                // Start, step and the cleared values all come from embedded data. The loop bound
                // is the old size, so size must be reassigned only after the loop.
                for (int i = EmbeddedResourceReader.ReadInt32(52116); i < size; i += EmbeddedResourceReader.ReadInt32(52132))
                {
                    activeFlags[i] = EmbeddedResourceReader.ReadInt32(52120) != 0;
                    keys[i] = EmbeddedResourceReader.ReadInt32(52124);
                    values[i] = EmbeddedResourceReader.ReadInt32(52128);
                    // Setting names and item lists to null drops the buffer's references to them.
                    names[i] = default(string);
                    itemLists[i] = default(TitleContentParamReader.TitleContentItem[]);
                }

                size = EmbeddedResourceReader.ReadInt32(52136);
            }
        }

        /// <summary>
        /// Orders NodeInfo by Width group: KindFirst, KindSecond, KindThird, KindFourth, KindFifth,
        /// or any other width.
        /// </summary>
        private sealed class EntryComparer : System.Collections.Generic.IComparer<NodeInfo>
        {
            public int Compare(NodeInfo x, NodeInfo y)
            {
                // A pair in the same group, including two widths outside all five kinds, falls
                // through to the Height comparison.
                if (x.Width == KindFirst)
                {
                    if (y.Width != KindFirst) return EmbeddedResourceReader.ReadInt32(52024);
                }
                else if (x.Width == KindSecond)
                {
                    // When x is KindSecond, y being KindFirst gives one preset result and any
                    // other non-KindSecond width gives another.
                    if (y.Width == KindFirst) return EmbeddedResourceReader.ReadInt32(52028);
                    if (y.Width != KindSecond) return EmbeddedResourceReader.ReadInt32(52032);
                }
                else if (x.Width == KindThird)
                {
                    if (y.Width == KindFourth || y.Width == KindFifth) return EmbeddedResourceReader.ReadInt32(52036);
                    if (y.Width != KindThird) return EmbeddedResourceReader.ReadInt32(52040);
                }
                else if (x.Width == KindFourth)
                {
                    if (y.Width == KindFifth) return EmbeddedResourceReader.ReadInt32(52044);
                    if (y.Width != KindFourth) return EmbeddedResourceReader.ReadInt32(52048);
                }
                else if (x.Width == KindFifth)
                {
                    if (y.Width != KindFifth) return EmbeddedResourceReader.ReadInt32(52052);
                }
                else
                {
                    // For a width outside the five kinds, y's group decides which preset result is
                    // returned. If y is also outside the five kinds, the Height comparison
                    // decides.
                    if (y.Width == KindFirst || y.Width == KindSecond) return EmbeddedResourceReader.ReadInt32(52056);
                    if (y.Width == KindThird || y.Width == KindFourth || y.Width == KindFifth) return EmbeddedResourceReader.ReadInt32(52060);
                }

                // Example: both KindSecond with Height 7 and 3 gives 4, so x sorts after y.
                return x.Height - y.Height;
            }
        }

        /// <summary>
        /// Uses only three groups (KindFirst, KindThird and everything else) and breaks ties by
        /// Count, then Size.
        /// </summary>
        private sealed class ItemComparer : System.Collections.Generic.IComparer<BlockInfo>
        {
            public int Compare(BlockInfo x, BlockInfo y)
            {
                if (x.Width == KindFirst)
                {
                    if (y.Width != KindFirst) return EmbeddedResourceReader.ReadInt32(52064);
                }
                else if (x.Width == KindThird)
                {
                    if (y.Width != KindThird) return EmbeddedResourceReader.ReadInt32(52068);
                }
                else
                {
                    if (y.Width == KindFirst) return EmbeddedResourceReader.ReadInt32(52072);
                    if (y.Width == KindThird) return EmbeddedResourceReader.ReadInt32(52076);
                }

                // Count differences return preset values rather than a subtraction. Size is
                // compared by difference only when counts are equal.
                if (x.Count < y.Count) return EmbeddedResourceReader.ReadInt32(52080);
                if (x.Count > y.Count) return EmbeddedResourceReader.ReadInt32(52084);
                return x.Size - y.Size;
            }
        }

        /// <summary>
        /// Uses the same three groups as ItemComparer but compares ChunkInfo.Kind, with ties broken
        /// by Order.
        /// </summary>
        private sealed class PairComparer : System.Collections.Generic.IComparer<ChunkInfo>
        {
            public int Compare(ChunkInfo x, ChunkInfo y)
            {
                if (x.Kind == KindFirst)
                {
                    if (y.Kind != KindFirst) return EmbeddedResourceReader.ReadInt32(52088);
                }
                else if (x.Kind == KindThird)
                {
                    if (y.Kind != KindThird) return EmbeddedResourceReader.ReadInt32(52092);
                }
                else
                {
                    if (y.Kind == KindFirst) return EmbeddedResourceReader.ReadInt32(52096);
                    if (y.Kind == KindThird) return EmbeddedResourceReader.ReadInt32(52100);
                }

                return x.Order - y.Order;
            }
        }

        /// <summary>
        /// Groups entries by Rank, lowest first; entries that share a rank keep their recorded
        /// Order.
        /// </summary>
        private sealed class RankComparer : System.Collections.Generic.IComparer<RankEntry>
        {
            public int Compare(RankEntry x, RankEntry y)
            {
                // Both sbyte values are promoted to int before subtracting, so the result stays
                // within -255..255. Example: Rank -3 against 5 gives -8.
                if (x.Rank != y.Rank) return x.Rank - y.Rank;
                return x.Order - y.Order;
            }
        }

        private struct CronToken
        {
            public int First;
            public int Second;
            public int Third;
        }

        private sealed class Bucket
        {
            public int count;
            public PatternMatcher.IndexedValue[] items;
            public PatternMatcher.CellKey[] keys;
        }

        private struct IntPair
        {
            public int Start;
            public int End;
        }

        internal sealed partial class InlineParser : PatternMatcher.ParamTableReader
        {
            /// <summary>
            /// Walks key/value pairs from start up to end and returns the integer value of the last
            /// key whose kind is TagCode22. If no such key is found, it returns the initial
            /// embedded value.
            /// </summary>
            private int FindOffset(string text, int start, int end)
            {
                int param_end_ofs = EmbeddedResourceReader.ReadInt32(51688);
                int text_end_ofs = EmbeddedResourceReader.ReadInt32(51692);
                do
                {
                    // The key runs from start to the next KeyValueSeparator and is looked up in
                    // the sorted Keys table over that exact range.
                    param_end_ofs = indexofParam(text, AppConstants.KeyValueSeparator, start);
                    int keyIndex = Codec.BinarySearchRange(Keys, text, start, param_end_ofs - start);
                    // A key not in the table, with an index below the embedded threshold, gets an
                    // embedded fallback kind instead of a KeyKinds entry.
                    int keyKind = keyIndex >= EmbeddedResourceReader.ReadInt32(51696) ? KeyKinds[keyIndex] : EmbeddedResourceReader.ReadInt32(51700);
                    start = param_end_ofs + EmbeddedResourceReader.ReadInt32(51704);
                    // The value ends at the next CharConstant51 within start..end.
                    param_end_ofs = indexofParam(text, AppConstants.CharConstant51, start, end);
                    if (keyKind == PatternMatcher.ParamTableReader.TagCode22)
                    {
                        // A later TagCode22 key overwrites an earlier one, so the last occurrence
                        // wins.
                        text_end_ofs = Codec.ParseIntRange(text, start, param_end_ofs);
                    }
                    start = param_end_ofs + EmbeddedResourceReader.ReadInt32(51708);
                } while (end >= start);
                return text_end_ofs;
            }
        }
    }
}
