/*
 * Matches an input string against a list of patterns whose Count bits pick the test: exact text,
 * prefix, suffix, containment, a sequence of label groups with character-class checks on both
 * sides, a segment lookup around a query marker, and a character scan. Match walks the patterns
 * and hands the side checks of each group to CheckBefore and CheckAfter, which sort characters
 * with ClassifyMatchChar and FitsKind and move through parts with NextPart. Start indices, steps,
 * comparison modes and flag results all come from ReadMatchInt and ReadMatchFlag, which read
 * integers at fixed offsets of an embedded resource, so every offset must stay in step with that
 * resource.
 */
using System;

namespace App.Parsing
{
    internal partial class PatternMatcher
    {
        /// <summary>
        /// Tests each pattern in turn and returns early, with the resource value at 12944, as soon
        /// as a pattern's outcome disagrees with its IntTable27 bit; if no pattern disagrees, the
        /// value at 12952 is returned.
        /// </summary>
        protected internal bool Match(string input, CountedValue[] patterns)
        {
            int index = ReadMatchInt(12600);
            for (int count = (int)TileRecordLength.GetLength(patterns); index < count; index += ReadMatchInt(12948))
            {
                bool matched = ReadMatchFlag(12604);
                CountedValue pattern = patterns[index];
                // With the IntTable31 bit set, the pattern text is not stored directly:
                // GetPatternText resolves Payload as an integer through ResolveEntity, and the
                // string comparison mode is read from a different resource offset.
                bool resolved = (pattern.Count & IntTable31) == IntTable31;
                // The bits are tested in a fixed order, so a Count with several test bits set runs
                // only the first one in this chain.
                if ((pattern.Count & IntTable19) == IntTable19)
                {
                    matched = input.Equals(GetPatternText(pattern, resolved), (StringComparison)ReadMatchInt(resolved ? 12608 : 12612));
                }
                else if ((pattern.Count & IntTable23) == IntTable23)
                {
                    int position = ReadMatchInt(12616);
                    int found = ReadMatchInt(12620);
                    int lastPosition = input.Length;
                    int length = lastPosition;
                    int runEnd = ReadMatchInt(12624);
                    // Payload holds a sequence of groups that is matched left to right; position
                    // is where the next search starts, and length stays the input length for the
                    // bounds checks below.
                    ParamGroup[] groups = ItemArrayCaster.AsItemArray(pattern.Payload);
                    matched = ReadMatchFlag(12628);
                    int groupIndex = ReadMatchInt(12632);
                    for (int groupCount = (int)GridRecordLength.GetLength(groups); groupIndex < groupCount; groupIndex += ReadMatchInt(12844))
                    {
                        ParamGroup group = groups[groupIndex];
                        ParamPart part = group.Left[ReadMatchInt(12636)];
                        // Consecutive groups whose marker part equals IntTable28 form a run of
                        // alternatives, and runEnd records its last index. Because of the runEnd <
                        // groupIndex test, the run is measured only at its first member. For
                        // example, if groups 2, 3 and 4 carry the marker and the scan visits each
                        // of them, runEnd becomes 4 while groupIndex is 2.
                        if (runEnd < groupIndex && part.Value == IntTable28)
                        {
                            runEnd = groupIndex;
                            for (int next = groupIndex + ReadMatchInt(12640); next < groupCount; next += ReadMatchInt(12648))
                            {
                                if (groups[next].Left[ReadMatchInt(12644)].Value != IntTable28)
                                {
                                    break;
                                }
                                runEnd = next;
                            }
                        }

                        // An IntTable29 group jumps over occurrences of the label's character; the
                        // count taken from Right is compared to a resource threshold to choose a
                        // forward search from position or a backward search from the end of the
                        // input.
                        if (part.Value == IntTable29)
                        {
                            int repeat = group.Right[ReadMatchInt(12652)].Value;
                            char ch = group.Label[ReadMatchInt(12656)];
                            if (repeat > ReadMatchInt(12660))
                            {
                                for (int step = ReadMatchInt(12664); step < repeat; step += ReadMatchInt(12680))
                                {
                                    position = input.IndexOf(ch, position + ReadMatchInt(12668));
                                    if (position < ReadMatchInt(12672))
                                    {
                                        matched = ReadMatchFlag(12676);
                                        break;
                                    }
                                }
                                if (matched)
                                {
                                    continue;
                                }
                                break;
                            }

                            // The backward branch runs until step reaches the negated count,
                            // stepping back with LastIndexOf. It fails when the character runs out
                            // or the occurrence it finds falls before the forward position, so the
                            // two searches cannot cross.
                            for (int step = ReadMatchInt(12684), limit = -repeat; step < limit; step += ReadMatchInt(12704))
                            {
                                lastPosition = input.LastIndexOf(ch, lastPosition - ReadMatchInt(12688));
                                if (lastPosition < ReadMatchInt(12692) || lastPosition + ReadMatchInt(12696) <= position)
                                {
                                    matched = ReadMatchFlag(12700);
                                    break;
                                }
                            }
                            if (!matched)
                            {
                                break;
                            }
                            // After a successful backward search, the next group starts just past
                            // the last occurrence found.
                            position = lastPosition + ReadMatchInt(12708);
                            continue;
                        }

                        // An IntTable30 group skips a fixed number of characters taken from Right,
                        // and it fails once that skip reaches the end of the input.
                        if (part.Value == IntTable30)
                        {
                            position += group.Right[ReadMatchInt(12712)].Value;
                            if (position < length)
                            {
                                continue;
                            }
                            matched = ReadMatchFlag(12716);
                            break;
                        }

                        // Members of a run read their part from another resource-given slot of
                        // Left than the one holding the IntTable28 marker.
                        if (runEnd >= groupIndex)
                        {
                            part = group.Left[ReadMatchInt(12720)];
                        }

                        // Clearing IntTable31 on the local part means later comparisons with
                        // IntTable19 see the plain value; the label here is an integer, parsed
                        // from a resource-given offset onward and resolved through ResolveEntity
                        // before the search.
                        if ((part.Value & IntTable31) == IntTable31)
                        {
                            part.Value ^= IntTable31;
                            found = input.IndexOf(ResolveEntity(Codec.ParseIntRange(group.Label, ReadMatchInt(12724), group.Label.Length)), position, (StringComparison)ReadMatchInt(12728));
                        }
                        else if (group.Label == null)
                        {
                            // A group without a label matches empty text at the current position,
                            // so only its side checks can make it fail.
                            found = position;
                        }
                        else
                        {
                            found = input.IndexOf(group.Label, position, (StringComparison)ReadMatchInt(12732));
                        }

                        // A missing label inside a run, before its last member, moves on to the
                        // next alternative; anywhere else it fails the whole pattern.
                        if (found < ReadMatchInt(12736))
                        {
                            if (runEnd > groupIndex)
                            {
                                continue;
                            }
                            matched = ReadMatchFlag(12740);
                            break;
                        }

                        // IntTable19 in a side part means that side has nothing to check. A failed
                        // check before the label is retried with the next alternative while the
                        // run still has members left, and position needs no restoring because it
                        // has not moved yet.
                        if (part.Value != IntTable19)
                        {
                            CheckBefore(input, position, found, group, part, runEnd >= groupIndex, ref matched);
                            if (!matched)
                            {
                                if (runEnd <= groupIndex)
                                {
                                    break;
                                }
                                matched = ReadMatchFlag(12788);
                                continue;
                            }
                        }

                        int savedPosition = position;
                        // The match consumes the label, so a label "ab" found at index 5 moves
                        // position to 7, while a null label leaves position at found.
                        position = group.Label == null ? found : found + group.Label.Length;

                        part = group.Right[ReadMatchInt(12792)];
                        if (part.Value != IntTable19)
                        {
                            // CheckAfter may move position further forward; if it fails inside a
                            // run, savedPosition restores the start so the next alternative
                            // searches from the same place.
                            CheckAfter(input, length, group, part, ref position, ref matched);
                            if (!matched)
                            {
                                if (runEnd <= groupIndex)
                                {
                                    break;
                                }
                                matched = ReadMatchFlag(12840);
                                position = savedPosition;
                                continue;
                            }
                        }

                        // Once one alternative succeeds, the loop jumps to the run's end, so its
                        // other members are never tried.
                        if (runEnd > groupIndex)
                        {
                            groupIndex = runEnd;
                        }
                    }
                }
                else if ((pattern.Count & IntTable20) == IntTable20)
                {
                    matched = input.StartsWith(GetPatternText(pattern, resolved), (StringComparison)ReadMatchInt(resolved ? 12848 : 12852));
                }
                else if ((pattern.Count & IntTable22) == IntTable22)
                {
                    // The index of the text is compared with one resource threshold, and the
                    // resulting 0 or 1 is compared with another resource value. Whether finding
                    // the text or missing it counts as a match is therefore set by the resource.
                    matched = (input.IndexOf(GetPatternText(pattern, resolved), (StringComparison)ReadMatchInt(resolved ? 12856 : 12868)) < ReadMatchInt(resolved ? 12860 : 12872) ? 1 : 0) == ReadMatchInt(resolved ? 12864 : 12876);
                }
                else if ((pattern.Count & IntTable21) == IntTable21)
                {
                    matched = input.EndsWith(GetPatternText(pattern, resolved), (StringComparison)ReadMatchInt(resolved ? 12880 : 12884));
                }
                else if ((pattern.Count & IntTable24) == IntTable24)
                {
                    // Without the query marker, the segment after the last CharConstant02 is
                    // prefix-searched in the sorted StringArrayConstant02; with the marker, only
                    // the segment between the last CharConstant02 before it and the marker is
                    // searched.
                    int mark = input.IndexOf(AppConstants.UrlQueryMarker);
                    if (mark < ReadMatchInt(12888))
                    {
                        mark = input.LastIndexOf(AppConstants.CharConstant02);
                        if (mark < ReadMatchInt(12892))
                        {
                            // Each continue here goes straight to the next pattern and skips the
                            // IntTable27 comparison, so an input without the needed segment
                            // neither passes nor fails this pattern.
                            continue;
                        }
                        if (Codec.BinarySearchPrefixFrom(AppConstants.StringArrayConstant02, input, mark + ReadMatchInt(12896)) < ReadMatchInt(12900))
                        {
                            continue;
                        }
                    }
                    else
                    {
                        // The range length is the gap between separator and marker less a resource
                        // offset; with the marker at 10 and the separator at 4, the gap is 6
                        // before that offset is taken off.
                        int separator = input.LastIndexOf(AppConstants.CharConstant02, mark - ReadMatchInt(12904));
                        if (separator < ReadMatchInt(12908) || Codec.BinarySearchPrefixRange(AppConstants.StringArrayConstant02, input, separator + ReadMatchInt(12912), mark - separator - ReadMatchInt(12916)) < ReadMatchInt(12920))
                        {
                            continue;
                        }
                    }
                    matched = ReadMatchFlag(12924);
                }
                else if ((pattern.Count & IntTable25) == IntTable25)
                {
                    matched = ReadMatchFlag(12928);
                }
                else if ((pattern.Count & IntTable26) == IntTable26)
                {
                    // Every character is scanned, and the first one that is neither a separator
                    // nor a word character sets the outcome and stops the scan.
                    int position = ReadMatchInt(12932);
                    for (int length = input.Length; position < length; position += ReadMatchInt(12940))
                    {
                        char ch = input[position];
                        if (!IsMatchSeparator(ch) && !IsMatchWordChar(ch))
                        {
                            matched = ReadMatchFlag(12936);
                            break;
                        }
                    }
                }

                // The IntTable27 bit inverts the test: a pattern carrying it must not match, and a
                // pattern without it must match, or Match returns at once.
                if (matched != ((pattern.Count & IntTable27) == IntTable27))
                {
                    return ReadMatchInt(12944) != 0;
                }
            }
            return ReadMatchInt(12952) != 0;
        }

        private string GetPatternText(CountedValue pattern, bool resolved)
        {
            // Resolved patterns keep an integer key in Payload; the others keep the text itself.
            return resolved ? ResolveEntity((int)pattern.Payload) : StringCast.AsString(pattern.Payload);
        }

        private void CheckBefore(string input, int start, int found, ParamGroup group, ParamPart part, bool inRun, ref bool matched)
        {
            // Walks backward from just before the found label toward start, checking each
            // character's kind against the current Left part and moving to the next part when the
            // kind changes.
            bool seen = ReadMatchFlag(12744);
            int partIndex = inRun ? ReadMatchInt(12752) : ReadMatchInt(12748);
            for (int cursor = found - ReadMatchInt(12756); ; cursor -= ReadMatchInt(12784))
            {
                if (cursor < start)
                {
                    // Reaching start is a failure only when no character fit the current part and
                    // that part is neither the separator kind IntTable17 nor the word kind
                    // IntTable34, so those two kinds may also match nothing.
                    if (!seen && part.Value != IntTable17 && part.Value != IntTable34)
                    {
                        matched = ReadMatchFlag(12760);
                    }
                    return;
                }

                int kind = ClassifyMatchChar(input[cursor]);
                if (FitsKind(part.Value, kind))
                {
                    seen = ReadMatchFlag(12764);
                    continue;
                }

                // A kind that does not fit fails at once if the current part has not matched any
                // character yet, or if the part is IntTable17, which never gives way to a
                // following part.
                if (!seen || part.Value == IntTable17)
                {
                    matched = ReadMatchFlag(12768);
                    return;
                }
                // A part of IntTable19, or the end of the list, stops the check with matched left
                // unchanged; otherwise the new part must fit the very character that ended the
                // previous one.
                part = NextPart(group.Left, ref partIndex, 12772, 12776);
                if (part.Value == IntTable19)
                {
                    return;
                }
                // The cursor then keeps moving with seen still set, so the new part may fit just
                // that one character.
                if (!FitsKind(part.Value, kind))
                {
                    matched = ReadMatchFlag(12780);
                    return;
                }
            }
        }

        private void CheckAfter(string input, int length, ParamGroup group, ParamPart part, ref int position, ref bool matched)
        {
            bool seen = ReadMatchFlag(12796);
            int partIndex = ReadMatchInt(12800);
            // Walks forward from the end of the label with the same rules as CheckBefore, but over
            // Right parts and starting from a resource-given part index.
            for (int cursor = position; ; cursor += ReadMatchInt(12836))
            {
                if (cursor >= length)
                {
                    if (!seen && part.Value != IntTable17 && part.Value != IntTable34)
                    {
                        matched = ReadMatchFlag(12804);
                    }
                    return;
                }

                int kind = ClassifyMatchChar(input[cursor]);
                if (FitsKind(part.Value, kind))
                {
                    seen = ReadMatchFlag(12808);
                    // Parts with HasValue set push the caller's position past each character they
                    // match, so the next group searches after that text.
                    if (part.HasValue)
                    {
                        position = cursor + ReadMatchInt(12812);
                    }
                    continue;
                }

                if (!seen || part.Value == IntTable17)
                {
                    matched = ReadMatchFlag(12816);
                    return;
                }
                part = NextPart(group.Right, ref partIndex, 12820, 12824);
                if (part.Value == IntTable19)
                {
                    return;
                }
                if (!FitsKind(part.Value, kind))
                {
                    matched = ReadMatchFlag(12828);
                    return;
                }
                if (part.HasValue)
                {
                    position = cursor + ReadMatchInt(12832);
                }
            }
        }

        /// <summary>
        /// Moves partIndex forward only while it stays inside the array, and otherwise returns
        /// default(ParamPart).
        /// </summary>
        private static ParamPart NextPart(ParamPart[] parts, ref int partIndex, int checkOffset, int stepOffset)
        {
            if (partIndex + ReadMatchInt(checkOffset) < (int)ArticleRecordLength.GetLength(parts))
            {
                return parts[partIndex = partIndex + ReadMatchInt(stepOffset)];
            }
            return default(ParamPart);
        }

        private bool FitsKind(int value, int kind)
        {
            // A word-kind part also accepts separators, so IntTable34 covers IntTable17
            // characters, but not the other way round.
            return value == kind || value == IntTable34 && kind == IntTable17;
        }

        private int ClassifyMatchChar(char ch)
        {
            // The ranges are tested before the separator and word tests, so a character in them is
            // always classed as IntTable32 even if a later test would also accept it; characters
            // that pass none of the tests fall to IntTable33.
            if (ch >= AppConstants.CharConstant07 && ch <= AppConstants.LastDigitChar || ch >= AppConstants.CharConstant33 && ch <= AppConstants.CharConstant34)
            {
                return IntTable32;
            }
            if (IsMatchSeparator(ch))
            {
                return IntTable17;
            }
            if (IsMatchWordChar(ch))
            {
                return IntTable34;
            }
            return IntTable33;
        }

        private static bool IsMatchSeparator(char ch)
        {
            // Every character at or below SpaceChar counts as a separator, plus two other
            // characters.
            return ch <= AppConstants.SpaceChar || ch == AppConstants.CharConstant41 || ch == AppConstants.CharConstant42;
        }

        private static bool IsMatchWordChar(char ch)
        {
            // Word characters are thirteen inclusive ranges and one single character,
            // CharConstant65.
            return InMatchRange(ch, AppConstants.CharConstant67, AppConstants.CharConstant68)
                || InMatchRange(ch, AppConstants.CharConstant69, AppConstants.CharConstant70)
                || InMatchRange(ch, AppConstants.CharConstant71, AppConstants.CharConstant72)
                || InMatchRange(ch, AppConstants.CharConstant73, AppConstants.CharConstant74)
                || InMatchRange(ch, AppConstants.CharConstant75, AppConstants.CharConstant76)
                || InMatchRange(ch, AppConstants.CharConstant77, AppConstants.CharConstant78)
                || InMatchRange(ch, AppConstants.CharConstant79, AppConstants.CharConstant80)
                || InMatchRange(ch, AppConstants.CharConstant81, AppConstants.CharConstant82)
                || InMatchRange(ch, AppConstants.CharConstant83, AppConstants.CharConstant84)
                || InMatchRange(ch, AppConstants.CharConstant85, AppConstants.CharConstant86)
                || InMatchRange(ch, AppConstants.CharConstant87, AppConstants.CharConstant88)
                || InMatchRange(ch, AppConstants.CharConstant89, AppConstants.CharConstant90)
                || InMatchRange(ch, AppConstants.CharConstant91, AppConstants.CharConstant92)
                || ch == AppConstants.CharConstant65;
        }

        private static bool InMatchRange(char ch, char low, char high)
        {
            return ch >= low && ch <= high;
        }

        private static int ReadMatchInt(int offset)
        {
            // Each call reads the resource again at the given offset, so the values are never
            // cached here.
            return EmbeddedResourceReader.ReadInt32(offset);
        }

        private static bool ReadMatchFlag(int offset)
        {
            // Only the low byte is kept, so a stored value of 256 reads as false.
            return (byte)EmbeddedResourceReader.ReadInt32(offset) != 0;
        }
    }
}
