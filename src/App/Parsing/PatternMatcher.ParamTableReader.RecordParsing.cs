/*
 * Turns delimited parameter text into typed record arrays and a header record for the param table
 * reader. Each method walks the slice of text from start to end, reads a title or key, maps it to
 * a kind through the lookup tables, and then branches on that kind to parse the value that
 * follows. ParseNodes and ParseLabels gather results in the shared Records and SizedRecords lists,
 * and ParseNodes also uses PairEntries for group items. Each list is copied to an array and then
 * cleared, so the next call starts with an empty buffer. ParseHeader instead fills one
 * HeaderRecord from key/value pairs.
 */
using System;

namespace App.Parsing
{
    internal partial class PatternMatcher
    {
        protected internal partial class ParamTableReader : ContentReader.ParamReader
        {

            /// <summary>
            /// Reads one record per title until start passes end. Because this is a do-while, at
            /// least one title is parsed even when start is already past end. A title whose kind
            /// matches no branch adds no record, and parsing resumes just after that title's
            /// separator.
            /// </summary>
            private BaseRecord[] ParseNodes(string text, int start, int end)
            {
                // stride is set here and in the digit branch only, so a title without a digit
                // suffix reuses the stride of the previous title.
                int pos = EmbeddedResourceReader.ReadInt32(47276), kind = EmbeddedResourceReader.ReadInt32(47280), stride = EmbeddedResourceReader.ReadInt32(47284);
                do
                {
                    pos = indexofParam(text, AppConstants.CharConstant49, start);
                    // The character before the separator decides whether the title ends in a
                    // stride digit.
                    char last = text[pos - EmbeddedResourceReader.ReadInt32(47288)];
                    if (last >= AppConstants.CharConstant07 && last <= AppConstants.LastDigitChar)
                    {
                        // When a digit suffix is present, the title lookup length is shortened so
                        // the suffix is not part of the name matched against Titles.
                        int idx = Codec.FindExactRange(Titles, text, start, pos - start - EmbeddedResourceReader.ReadInt32(47292));
                        // The stride is the digit's distance from AppConstants.DigitCharBase. For
                        // example, a character three past that base gives a stride of 3.
                        stride = last - AppConstants.DigitCharBase;
                        // If the lookup index fails the threshold check, kind takes the fallback
                        // value read from the resource, and not an entry of TitleOffsets.
                        kind = idx >= EmbeddedResourceReader.ReadInt32(47296) ? TitleOffsets[idx] : EmbeddedResourceReader.ReadInt32(47300);
                    }
                    else
                    {
                        int idx = Codec.FindExactRange(Titles, text, start, pos - start);
                        kind = idx >= EmbeddedResourceReader.ReadInt32(47304) ? TitleOffsets[idx] : EmbeddedResourceReader.ReadInt32(47308);
                    }
                    // Moves past the title separator, so start now points at the value.
                    start = pos + EmbeddedResourceReader.ReadInt32(47312);
                    if (kind == IntTable86)
                    {
                        BlockNode node = new BlockNode
                        {
                            Key = kind,
                            Stride = stride
                        };
                        // The value ends at CharConstant54, and the search is bounded by end so it
                        // cannot run into text beyond this slice.
                        pos = indexofParam(text, AppConstants.CharConstant54, start, end);
                        node.Value = Codec.ParseIntRange(text, start, pos);
                        start = pos + EmbeddedResourceReader.ReadInt32(47316);
                        Records.Add(node);
                        continue;
                    }
                    else if (kind == IntTable87 || kind == IntTable88)
                    {
                        // The first group ends at CharConstant53. Items inside it are separated by
                        // CharConstant49, and each item search is bounded by groupEnd.
                        int groupEnd = indexofParam(text, AppConstants.CharConstant53, start);
                        ArrayNode node = new ArrayNode
                        {
                            Key = kind,
                            Stride = stride
                        };
                        // Parses one group item per pass and stops once start has moved beyond
                        // groupEnd.
                        do
                        {
                            ParamPart part = default(ParamPart);
                            pos = indexofParam(text, AppConstants.CharConstant49, start, groupEnd);
                            // An item that starts with CharConstant56 gets a different HasValue
                            // setting, and the prefix is left out of the name lookup.
                            if (text[start] == AppConstants.CharConstant56)
                            {
                                int idx = Codec.BinarySearchRange(Names, text, start + EmbeddedResourceReader.ReadInt32(47320), pos - start - EmbeddedResourceReader.ReadInt32(47324));
                                part.HasValue = EmbeddedResourceReader.ReadInt32(47328) != 0;
                                // Names that are not found map to IntTable18, not to an entry of
                                // NameOffsets.
                                part.Value = idx >= EmbeddedResourceReader.ReadInt32(47332) ? NameOffsets[idx] : IntTable18;
                            }
                            else
                            {
                                int idx = Codec.BinarySearchRange(Names, text, start, pos - start);
                                part.HasValue = EmbeddedResourceReader.ReadInt32(47336) != 0;
                                part.Value = idx >= EmbeddedResourceReader.ReadInt32(47340) ? NameOffsets[idx] : IntTable18;
                            }

                            PairEntries.Add(part);
                            start = pos + EmbeddedResourceReader.ReadInt32(47344);
                        } while (groupEnd >= start);
                        // PairEntries is copied and then cleared, so the right-hand group below
                        // starts from an empty list.
                        node.Left = PairEntries.ToArray();
                        PairEntries.Clear();
                        // The second group is found from the position after the first group, and
                        // its items are parsed the same way.
                        groupEnd = indexofParam(text, AppConstants.CharConstant53, start);
                        do
                        {
                            ParamPart part = default(ParamPart);
                            pos = indexofParam(text, AppConstants.CharConstant49, start, groupEnd);
                            if (text[start] == AppConstants.CharConstant56)
                            {
                                int idx = Codec.BinarySearchRange(Names, text, start + EmbeddedResourceReader.ReadInt32(47348), pos - start - EmbeddedResourceReader.ReadInt32(47352));
                                part.HasValue = EmbeddedResourceReader.ReadInt32(47356) != 0;
                                part.Value = idx >= EmbeddedResourceReader.ReadInt32(47360) ? NameOffsets[idx] : IntTable18;
                            }
                            else
                            {
                                int idx = Codec.BinarySearchRange(Names, text, start, pos - start);
                                part.HasValue = EmbeddedResourceReader.ReadInt32(47364) != 0;
                                part.Value = idx >= EmbeddedResourceReader.ReadInt32(47368) ? NameOffsets[idx] : IntTable18;
                            }

                            PairEntries.Add(part);
                            start = pos + EmbeddedResourceReader.ReadInt32(47372);
                        } while (groupEnd >= start);
                        node.Right = PairEntries.ToArray();
                        PairEntries.Clear();
                        // After both groups, the text up to CharConstant54 becomes the node's
                        // Label, and pos is moved to that delimiter.
                        node.Label = substringParam(text, AppConstants.CharConstant54, start, end, out pos);
                        start = pos + EmbeddedResourceReader.ReadInt32(47376);
                        Records.Add(node);
                        continue;
                    }
                    else if (kind == IntTable89)
                    {
                        CharRecord node = new CharRecord
                        {
                            Key = kind,
                            Stride = stride
                        };
                        // For this kind the code ends at CharConstant49 and is not bounded by end.
                        // The symbol follows it.
                        pos = indexofParam(text, AppConstants.CharConstant49, start);
                        node.Code = Codec.ParseIntRange(text, start, pos);
                        start = pos + EmbeddedResourceReader.ReadInt32(47380);
                        // Only one character of the extracted substring is kept, at the index read
                        // from the resource.
                        node.Symbol = substringParam(text, AppConstants.CharConstant54, start, end, out pos)[EmbeddedResourceReader.ReadInt32(47384)];
                        start = pos + EmbeddedResourceReader.ReadInt32(47388);
                        Records.Add(node);
                        continue;
                    }
                    else if (kind == IntTable90)
                    {
                        SimpleRecord node = new SimpleRecord
                        {
                            Key = kind,
                            Stride = stride
                        };
                        // The record carries only a code, which ends at CharConstant54 within end.
                        pos = indexofParam(text, AppConstants.CharConstant54, start, end);
                        node.Code = Codec.ParseIntRange(text, start, pos);
                        start = pos + EmbeddedResourceReader.ReadInt32(47392);
                        Records.Add(node);
                        continue;
                    }
                } while (end >= start);
                // The buffer is cleared after copying, so later calls do not see these records.
                BaseRecord[] nodes = Records.ToArray();
                Records.Clear();
                return nodes;
            }

            /// <summary>
            /// Uses the same title, stride and kind scan as ParseNodes, but handles a different set
            /// of kinds and builds label records. Titles with any other kind are skipped and add no
            /// record.
            /// </summary>
            private ParsedLabel[] ParseLabels(string text, int start, int end)
            {
                int pos = EmbeddedResourceReader.ReadInt32(47396), kind = EmbeddedResourceReader.ReadInt32(47400), stride = EmbeddedResourceReader.ReadInt32(47404);
                do
                {
                    // The title ends at CharConstant49. The character before it is checked for a
                    // stride digit, as in ParseNodes.
                    pos = indexofParam(text, AppConstants.CharConstant49, start);
                    char last = text[pos - EmbeddedResourceReader.ReadInt32(47408)];
                    if (last >= AppConstants.CharConstant07 && last <= AppConstants.LastDigitChar)
                    {
                        int idx = Codec.FindExactRange(Titles, text, start, pos - start - EmbeddedResourceReader.ReadInt32(47412));
                        stride = last - AppConstants.DigitCharBase;
                        kind = idx >= EmbeddedResourceReader.ReadInt32(47416) ? TitleOffsets[idx] : EmbeddedResourceReader.ReadInt32(47420);
                    }
                    else
                    {
                        int idx = Codec.FindExactRange(Titles, text, start, pos - start);
                        kind = idx >= EmbeddedResourceReader.ReadInt32(47424) ? TitleOffsets[idx] : EmbeddedResourceReader.ReadInt32(47428);
                    }
                    // Moves start past the title separator and onto the value.
                    start = pos + EmbeddedResourceReader.ReadInt32(47432);
                    if (kind == IntTable86)
                    {
                        ParsedLabel label = new ParsedLabel()
                        {
                            Stride = stride
                        };
                        pos = indexofParam(text, AppConstants.CharConstant54, start, end);
                        // A plain label takes its Value from the integer text up to
                        // CharConstant54.
                        label.Value = Codec.ParseIntRange(text, start, pos);
                        start = pos + EmbeddedResourceReader.ReadInt32(47436);
                        SizedRecords.Add(label);
                        continue;
                    }
                    else if (kind == IntTable91)
                    {
                        // A chunk does not parse a Value. Instead, Value is set to the negated
                        // kind constant, and Label holds the text up to CharConstant54.
                        Chunk label = new Chunk
                        {
                            Stride = stride,
                            Value = -IntTable91,
                            Label = substringParam(text, AppConstants.CharConstant54, start, end, out pos)
                        };
                        start = pos + EmbeddedResourceReader.ReadInt32(47440);
                        SizedRecords.Add(label);
                        continue;
                    }
                    else if (kind == IntTable92)
                    {
                        pos = indexofParam(text, AppConstants.CharConstant54, start, end);
                        // The value text is looked up in Aliases. A match yields its AliasOffsets
                        // entry as Value2, and a miss yields the resource fallback.
                        int idx = Codec.FindExactRange(Aliases, text, start, pos - start);
                        LabelRef label = new LabelRef()
                        {
                            Stride = stride,
                            Value = -IntTable92,
                            Value2 = idx >= EmbeddedResourceReader.ReadInt32(47444) ? AliasOffsets[idx] : EmbeddedResourceReader.ReadInt32(47448)
                        };
                        start = pos + EmbeddedResourceReader.ReadInt32(47452);
                        SizedRecords.Add(label);
                        continue;
                    }
                } while (end >= start);
                // The buffer is cleared after copying, so the next call begins with an empty list.
                ParsedLabel[] labels = SizedRecords.ToArray();
                SizedRecords.Clear();
                return labels;
            }

            /// <summary>
            /// Reads key/value pairs into a new HeaderRecord until start passes end. Keys that
            /// match none of the handled kinds are skipped. A key that appears again overwrites the
            /// earlier value, and fields whose keys are absent keep whatever HeaderRecord's
            /// constructor gives them.
            /// </summary>
            private HeaderRecord ParseHeader(string text, int start, int end)
            {
                int pos = EmbeddedResourceReader.ReadInt32(47456);
                HeaderRecord header = new HeaderRecord();
                do
                {
                    // The key runs up to KeyValueSeparator and is looked up in Keys with a binary
                    // search. KeyKinds gives the kind for the matching index.
                    pos = indexofParam(text, AppConstants.KeyValueSeparator, start);
                    int keyIndex = Codec.BinarySearchRange(Keys, text, start, pos - start);
                    // A key that is not found takes the resource fallback as its kind.
                    int kind = keyIndex >= EmbeddedResourceReader.ReadInt32(47460) ? KeyKinds[keyIndex] : EmbeddedResourceReader.ReadInt32(47464);
                    start = pos + EmbeddedResourceReader.ReadInt32(47468);
                    // Each value ends at CharConstant51, and the search is bounded by end.
                    pos = indexofParam(text, AppConstants.CharConstant51, start, end);
                    if (kind == KindFlag)
                    {
                        header.Flag = Codec.ParseByte(text, start, pos);
                    }
                    else if (kind == TagCode10)
                    {
                        header.Index = Codec.ParseIntRange(text, start, pos);
                    }
                    else if (kind == KindText)
                    {
                        // Scope is parsed from the value range by ParseParam, not by Codec.
                        header.Scope = ParseParam(text, start, pos);
                    }
                    // Moves start past the CharConstant51 delimiter to the next key.
                    start = pos + EmbeddedResourceReader.ReadInt32(47472);
                } while (end >= start);
                return header;
            }
        }

    }
}
