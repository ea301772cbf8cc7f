/*
 * Turns a free-form date and time string into a DateTime, and returns DateTime.MinValue when no
 * pass yields a valid date. Pass 0 reads the text forward and every later pass reads it backward.
 * Each pass groups characters into words, tracks bracket pairs and sign characters, and turns
 * words and symbols into CronToken entries, where First is a kind, Second a parsed number and
 * Third the length of the numeric part. The tokens are then retyped by neighbour rules and split
 * into a date run and a time run. The date run is mapped onto year, month and day through a
 * per-language date order and validated. The result is then either shifted by a fixed offset in
 * seconds or converted from a TimeZoneInfo in Zones into UTC. A failing pass clears its tokens and
 * the next pass tries again.
 */
using System;

namespace App.Parsing {
    internal sealed partial class ArchiveEntryReader : PatternMatcher {
        /// <summary>
        /// Tries each pass in turn and returns as soon as one of them builds a date; otherwise
        /// result stays DateTime.MinValue. allowUnknownWords makes an unrecognised word end the
        /// scan instead of failing the pass. hourIs24 turns off the AM/PM hour adjustment. language
        /// picks the symbol, word and suffix tables. defaultOffsetSeconds replaces a zero offset
        /// whenever the zone ends up as ZoneFixedOffset.
        /// </summary>
        private static DateTime GetNextOccurrence(string text, bool allowUnknownWords, bool hourIs24, int language, int defaultOffsetSeconds) {
            int length = text.Length;
            // The zone kind used when neither a zone word nor a sign offset is found. Both
            // recognised language values replace it with their own default.
            int defaultZone = EmbeddedResourceReader.ReadInt32(21000);
            DateTime result = DateTime.MinValue;
            // The lookup tables start from the shared holder values and are swapped per language
            // below. symbolChars is searched with Array.BinarySearch, so it must be sorted, and
            // symbolKinds must line up with it index for index.
            int[] dateOrder = IntArrayHolder.Value;
            char[] symbolChars = CharArrayHolder.Value;
            int[] symbolKinds = IntArrayHolder.Value;
            string[] words = StringArrayHolder.Value;
            int[] wordKinds = IntArrayHolder.Value;
            string[] daySuffixes = StringArrayHolder.Value;
            string[] unitSuffixes = StringArrayHolder.Value;
            int[] unitKinds = IntArrayHolder.Value;
            // Collects the characters of the current word. In the backward pass they arrive in
            // reverse order and are flipped when the word is flushed. The buffer is shared by all
            // passes and is emptied on every flush and every rejection.
            System.Text.StringBuilder buffer = new System.Text.StringBuilder();
            // Stacks of open bracket pair indexes. leadingBrackets takes openers met while
            // beforeContent holds, and trailingBrackets takes the others. Either may start null;
            // the code checks for null before each use and creates the list when the first opener
            // needs it.
            System.Collections.Generic.List<int> leadingBrackets = IntListHolder.Value;
            System.Collections.Generic.List<int> trailingBrackets = IntListHolder.Value;
            // Shared by every pass. Each path that moves on to the next pass clears it first, and
            // so does the success path, so a new pass always starts with an empty list.
            System.Collections.Generic.List<CronToken> tokens = new System.Collections.Generic.List<CronToken>();
            // IntConstant55 selects the Primary tables but keeps words and wordKinds from the
            // holders. IntConstant54 selects the Secondary tables but keeps daySuffixes from the
            // holders. Any other language value keeps every holder table and the read-in default
            // zone.
            if (language == AppConstants.IntConstant55) {
                defaultZone = PrimaryDefaultZone;
                dateOrder = PrimaryDateOrder;
                symbolChars = PrimarySymbolChars;
                symbolKinds = PrimarySymbolKinds;
                daySuffixes = PrimaryDaySuffixes;
                unitSuffixes = PrimaryUnitSuffixes;
                unitKinds = PrimaryUnitKinds;
            } else if (language == AppConstants.IntConstant54) {
                defaultZone = FirstZoneKind;
                dateOrder = SecondaryDateOrder;
                symbolChars = SecondarySymbolChars;
                symbolKinds = SecondarySymbolKinds;
                words = SecondaryWords;
                wordKinds = SecondaryWordKinds;
                unitSuffixes = SecondaryUnitSuffixes;
                unitKinds = SecondaryUnitKinds;
            }
            // Both directions hand the same left-to-right token order to the shared
            // post-processing, because backward tokens are reversed before it starts. A successful
            // pass leaves this loop through break with result set.
            for (int pass = EmbeddedResourceReader.ReadInt32(21004); pass < EmbeddedResourceReader.ReadInt32(22144); pass += EmbeddedResourceReader.ReadInt32(22140)) {
                // Per-pass state. failed marks a rejected word or date part. beforeContent steers
                // bracket openers to one stack or the other. isoFormat switches the date order and
                // forces a fixed-offset zone. offsetNegative and signPending track a sign
                // character, and signIndex and previousSignIndex record where in tokens the signs
                // fell.
                bool failed = (byte)EmbeddedResourceReader.ReadInt32(21008) != 0;
                bool beforeContent = (byte)EmbeddedResourceReader.ReadInt32(21012) != 0;
                bool isoFormat = (byte)EmbeddedResourceReader.ReadInt32(21016) != 0;
                bool offsetNegative = (byte)EmbeddedResourceReader.ReadInt32(21020) != 0;
                bool signPending = (byte)EmbeddedResourceReader.ReadInt32(21024) != 0;
                int position = EmbeddedResourceReader.ReadInt32(21028);
                int index = EmbeddedResourceReader.ReadInt32(21032);
                int signIndex = EmbeddedResourceReader.ReadInt32(21036);
                int previousSignIndex = EmbeddedResourceReader.ReadInt32(21040);
                int wordClass = CharClassNone;
                char ch = AppConstants.NoCharSentinel;
                // The start differs by direction: pass 0 begins at a read-in index, and the
                // backward pass begins a read-in distance before the end of the text.
                if (pass == 0) {
                    position = EmbeddedResourceReader.ReadInt32(21044);
                }
                else {
                    position = length - EmbeddedResourceReader.ReadInt32(21048);
                }
                // Each iteration looks at one character. It decides whether the character ends a
                // word, is a symbol, or belongs to the current word, then steps the position
                // forward or backward. The loop ends at the far end of the text, when a closing
                // bracket empties the trailing stack, or when a word is rejected.
                while (true) {
                    bool boundary = EmbeddedResourceReader.ReadInt32(21052) != 0;
                    int symbolKind = KindNone;
                    // A character is read only while position lies inside the text for this
                    // direction. Once the position has run past the end, ch keeps its last value
                    // and only the flush and exit logic below runs.
                    if (pass == 0 && position < length || pass == EmbeddedResourceReader.ReadInt32(21056) && position >= EmbeddedResourceReader.ReadInt32(21060)) {
                        ch = text[position];
                        // A CharConstant12 that follows a digit word longer than a read-in length
                        // sets isoFormat and is then handled as a space. This splits the number
                        // from whatever comes next.
                        if (ch == AppConstants.CharConstant12 && wordClass == CharClassDigit && buffer.Length > EmbeddedResourceReader.ReadInt32(21064)) {
                            isoFormat = (byte)EmbeddedResourceReader.ReadInt32(21068) != 0;
                            ch = AppConstants.SpaceChar;
                        }
                        else if (ch == AppConstants.CharConstant15 && position == length - EmbeddedResourceReader.ReadInt32(21072)) {
                            ch = AppConstants.SpaceChar;
                        }
                        else if (ch >= AppConstants.CharConstant10 && ch <= AppConstants.CharConstant15) {
                            ch += AppConstants.CaseFoldOffset;
                        }
                        else if (ch >= AppConstants.CharConstant35 && ch <= AppConstants.CharConstant36) {
                            ch += AppConstants.CharConstant32;
                        }
                        else if (ch >= AppConstants.CharConstant33 && ch <= AppConstants.CharConstant34 || ch >= AppConstants.CharConstant37 && ch <= AppConstants.CharConstant38) {
                            ch += AppConstants.CharConstant39;
                        }
                        // Characters in the digit range and in the CharClassLetter range skip the
                        // boundary, bracket and symbol tests entirely, keep the initial boundary
                        // value and go on to the word buffer logic.
                        if (ch < AppConstants.CharConstant07 || ch > AppConstants.LastDigitChar) {
                            if (ch < AppConstants.CharConstant16 || ch > AppConstants.CharConstant30) {
                                // A character at or below SpaceChar, or a CharConstant41, takes a
                                // read-in boundary value. CharConstant42 always marks a boundary,
                                // and any other character does not.
                                boundary = (ch <= AppConstants.SpaceChar || ch == AppConstants.CharConstant41 ? EmbeddedResourceReader.ReadInt32(21076) : ch == AppConstants.CharConstant42 ? 1 : 0) != 0;
                                if (!boundary) {
                                    // A sign character records its polarity and asks the next
                                    // flush to note its token position. Pass 0 always takes the
                                    // polarity; other passes take it only while signIndex is still
                                    // below a read-in bound.
                                    if (ch == AppConstants.CharConstant45 || ch == AppConstants.CharConstant46) {
                                        if (pass == 0 || signIndex < EmbeddedResourceReader.ReadInt32(21080)) {
                                            offsetNegative = ch == AppConstants.CharConstant45;
                                        }
                                        signPending = (byte)EmbeddedResourceReader.ReadInt32(21084) != 0;
                                    }
                                    // This is the closing test while a leading bracket is open. In
                                    // pass 0 the closers are CharArrayConstant04, mapped onto
                                    // CharArrayConstant02 at the same index, or
                                    // CharArrayConstant02 itself. In the backward pass they are
                                    // CharArrayConstant03 or CharArrayConstant01. Openers and
                                    // closers are paired by array index, so all four arrays must
                                    // stay aligned.
                                    if (leadingBrackets != null && leadingBrackets.Count > EmbeddedResourceReader.ReadInt32(21088)) {
                                        if (pass == 0) {
                                            index = System.Array.IndexOf<char>(AppConstants.CharArrayConstant04, ch);
                                            if (index >= EmbeddedResourceReader.ReadInt32(21092)) {
                                                ch = AppConstants.CharArrayConstant02[index];
                                            }
                                            else {
                                                index = System.Array.BinarySearch<char>(AppConstants.CharArrayConstant02, ch);
                                            }
                                        }
                                        else {
                                            index = System.Array.IndexOf<char>(AppConstants.CharArrayConstant03, ch);
                                            if (index >= EmbeddedResourceReader.ReadInt32(21096)) {
                                                ch = AppConstants.CharArrayConstant01[index];
                                            }
                                            else {
                                                index = System.Array.BinarySearch<char>(AppConstants.CharArrayConstant01, ch);
                                            }
                                        }
                                        // Only a closer that matches the top of the stack pops it
                                        // and marks a boundary. While any leading bracket is open,
                                        // nothing else is tested and the character is not
                                        // buffered, so text inside such brackets is skipped.
                                        if (index >= EmbeddedResourceReader.ReadInt32(21100) && index == leadingBrackets[leadingBrackets.Count - EmbeddedResourceReader.ReadInt32(21104)]) {
                                            boundary = EmbeddedResourceReader.ReadInt32(21108) != 0;
                                            leadingBrackets.RemoveAt(leadingBrackets.Count - EmbeddedResourceReader.ReadInt32(21112));
                                        }
                                    }
                                    else {
                                        // With no leading bracket open, a closer matching the top
                                        // of trailingBrackets pops it. Lookup uses the same
                                        // direction-dependent arrays as the leading test.
                                        if (trailingBrackets != null) {
                                            if (trailingBrackets.Count > EmbeddedResourceReader.ReadInt32(21116)) {
                                                if (pass == 0) {
                                                    index = System.Array.IndexOf<char>(AppConstants.CharArrayConstant04, ch);
                                                    if (index >= EmbeddedResourceReader.ReadInt32(21120)) {
                                                        ch = AppConstants.CharArrayConstant02[index];
                                                    }
                                                    else {
                                                        index = System.Array.BinarySearch<char>(AppConstants.CharArrayConstant02, ch);
                                                    }
                                                }
                                                else {
                                                    index = System.Array.IndexOf<char>(AppConstants.CharArrayConstant03, ch);
                                                    if (index >= EmbeddedResourceReader.ReadInt32(21124)) {
                                                        ch = AppConstants.CharArrayConstant01[index];
                                                    }
                                                    else {
                                                        index = System.Array.BinarySearch<char>(AppConstants.CharArrayConstant01, ch);
                                                    }
                                                }
                                                if (index >= EmbeddedResourceReader.ReadInt32(21128)) {
                                                    if (index == trailingBrackets[trailingBrackets.Count - EmbeddedResourceReader.ReadInt32(21132)]) {
                                                        boundary = EmbeddedResourceReader.ReadInt32(21136) != 0;
                                                        trailingBrackets.RemoveAt(trailingBrackets.Count - EmbeddedResourceReader.ReadInt32(21140));
                                                        // When the trailing stack empties, position jumps to
                                                        // the far end for this direction: length in pass 0,
                                                        // a read-in position otherwise. The next iteration
                                                        // then flushes and stops, so text after the balanced
                                                        // group is never read.
                                                        if (trailingBrackets.Count == 0) {
                                                            if (pass == 0) {
                                                                position = length;
                                                            }
                                                            else {
                                                                position = EmbeddedResourceReader.ReadInt32(21144);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        if (!boundary) {
                                            // SeparatorChars is tried on the pass chosen by a
                                            // read-in value, outside a digit word, or whenever the
                                            // character is a separator. Inside a digit word in
                                            // pass 0, the language's symbolChars and symbolKinds
                                            // are used instead.
                                            if (pass == EmbeddedResourceReader.ReadInt32(21148) || wordClass != CharClassDigit || System.Array.IndexOf<char>(SeparatorChars, ch) >= 0) {
                                                index = System.Array.IndexOf<char>(SeparatorChars, ch);
                                                if (index >= EmbeddedResourceReader.ReadInt32(21152)) {
                                                    symbolKind = SeparatorKinds[index];
                                                }
                                            }
                                            else if (pass == 0 && wordClass == CharClassDigit) {
                                                index = System.Array.BinarySearch<char>(symbolChars, ch);
                                                if (index >= EmbeddedResourceReader.ReadInt32(21156)) {
                                                    symbolKind = symbolKinds[index];
                                                }
                                            }
                                            // A symbol that did not follow a word directly can
                                            // still count. Walking back over spacing,
                                            // CharConstant41 and CharConstant42, the nearest
                                            // earlier character must be in the digit range or in
                                            // CharConstant33..CharConstant34. Any other earlier
                                            // character, or none at all, leaves the symbol
                                            // unrecognised.
                                            if (symbolKind == KindNone) {
                                                if (pass == EmbeddedResourceReader.ReadInt32(21160) || wordClass == CharClassNone) {
                                                    index = System.Array.BinarySearch<char>(symbolChars, ch);
                                                    if (index >= EmbeddedResourceReader.ReadInt32(21164)) {
                                                        // The look-back always reads the text from right to
                                                        // left, whatever the pass direction. It stops at the
                                                        // first character that is not spacing.
                                                        for (int back = position - EmbeddedResourceReader.ReadInt32(21168); back >= EmbeddedResourceReader.ReadInt32(21176); back -= EmbeddedResourceReader.ReadInt32(21172)) {
                                                            char previous = text[back];
                                                            if (previous > AppConstants.SpaceChar && previous != AppConstants.CharConstant41 && previous != AppConstants.CharConstant42) {
                                                                if ((previous < AppConstants.CharConstant07 || previous > AppConstants.LastDigitChar) && (previous < AppConstants.CharConstant33 || previous > AppConstants.CharConstant34)) {
                                                                    break;
                                                                }
                                                                symbolKind = symbolKinds[index];
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            // An unrecognised character that is an opener for this
                                            // direction ends the word and pushes its pair index.
                                            // In pass 0 the openers are CharArrayConstant03 or
                                            // CharArrayConstant01; otherwise they are
                                            // CharArrayConstant04 or CharArrayConstant02. An
                                            // opener joins leadingBrackets while beforeContent
                                            // holds and trailingBrackets otherwise.
                                            if (symbolKind == KindNone) {
                                                if (pass == 0) {
                                                    index = System.Array.IndexOf<char>(AppConstants.CharArrayConstant03, ch);
                                                    if (index < EmbeddedResourceReader.ReadInt32(21180)) {
                                                        index = System.Array.BinarySearch<char>(AppConstants.CharArrayConstant01, ch);
                                                    }
                                                }
                                                else {
                                                    index = System.Array.IndexOf<char>(AppConstants.CharArrayConstant04, ch);
                                                    if (index < EmbeddedResourceReader.ReadInt32(21184)) {
                                                        index = System.Array.BinarySearch<char>(AppConstants.CharArrayConstant02, ch);
                                                    }
                                                }
                                                if (index >= EmbeddedResourceReader.ReadInt32(21188)) {
                                                    boundary = EmbeddedResourceReader.ReadInt32(21192) != 0;
                                                    if (beforeContent) {
                                                        if (leadingBrackets == null) {
                                                            leadingBrackets = new System.Collections.Generic.List<int>();
                                                        }
                                                        leadingBrackets.Add(index);
                                                    }
                                                    else {
                                                        if (trailingBrackets == null) {
                                                            trailingBrackets = new System.Collections.Generic.List<int>();
                                                        }
                                                        trailingBrackets.Add(index);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // A word is flushed when the scan has run off the text, at a boundary, or just
                    // before a symbol token is added. As a result, a symbol always lands in tokens
                    // after the word it ends.
                    if (((pass == 0 && position >= length ? EmbeddedResourceReader.ReadInt32(21208) : pass != EmbeddedResourceReader.ReadInt32(21196) ? EmbeddedResourceReader.ReadInt32(21204) : position < EmbeddedResourceReader.ReadInt32(21200) ? 1 : 0) | (boundary ? 1 : 0)) != 0 || symbolKind != KindNone) {
                        if (buffer.Length > EmbeddedResourceReader.ReadInt32(21212)) {
                            string wordText;
                            CronToken token;
                            token = default(CronToken);
                            CronToken extraToken;
                            extraToken = default(CronToken);
                            // In the backward pass the buffered characters are reversed to restore
                            // reading order. The word's class is then taken from its first
                            // character, because wordClass is only tracked while characters are
                            // appended in pass 0.
                            if (pass == 0) {
                                wordText = buffer.ToString();
                            }
                            else {
                                char[] chars = CharArrayFactory.CreateCharArray(buffer.Length);
                                buffer.CopyTo(EmbeddedResourceReader.ReadInt32(21216), chars, EmbeddedResourceReader.ReadInt32(21220), buffer.Length);
                                System.Array.Reverse<char>(chars);
                                wordText = new string(chars);
                                chars = CharArrayHolder.Value;
                                char firstChar = wordText[EmbeddedResourceReader.ReadInt32(21224)];
                                if (firstChar >= AppConstants.CharConstant07 && firstChar <= AppConstants.LastDigitChar) {
                                    wordClass = CharClassDigit;
                                }
                                else if (firstChar >= AppConstants.CharConstant16 && firstChar <= AppConstants.CharConstant30) {
                                    wordClass = CharClassLetter;
                                }
                                else {
                                    wordClass = CharClassOther;
                                }
                            }
                            // A letter word must be a key of ZoneIndexByName, and the token's
                            // First becomes that entry's value. An unknown letter word drops the
                            // buffer and bracket state and ends the scan. It also sets failed,
                            // unless allowUnknownWords is true, in which case the tokens gathered
                            // so far are still processed.
                            if (wordClass == CharClassLetter) {
                                if (!ZoneIndexByName.TryGetValue(wordText, out index)) {
                                    buffer.Length = EmbeddedResourceReader.ReadInt32(21228);
                                    if (leadingBrackets != null) {
                                        leadingBrackets.Clear();
                                    }
                                    if (trailingBrackets != null) {
                                        trailingBrackets.Clear();
                                    }
                                    if (allowUnknownWords) {
                                        break;
                                    }
                                    failed = (byte)EmbeddedResourceReader.ReadInt32(21232) != 0;
                                    break;
                                }
                                token.First = index;
                            }
                            else if (wordClass == CharClassDigit) {
                                // A digit word that ends in a non-digit is read as a number plus a
                                // suffix. A daySuffixes match gives a KindDay token. Otherwise a
                                // unitSuffixes match gives a KindTimeNumber token plus an extra
                                // token of the matching unitKinds entry. Third keeps the length of
                                // the numeric part.
                                char lastChar = wordText[wordText.Length - EmbeddedResourceReader.ReadInt32(21236)];
                                if (lastChar < AppConstants.CharConstant07 || lastChar > AppConstants.LastDigitChar) {
                                    bool matched = (byte)EmbeddedResourceReader.ReadInt32(21240) != 0;
                                    if (daySuffixes != null) {
                                        bool suffixFailed = (byte)EmbeddedResourceReader.ReadInt32(21244) != 0;
                                        int suffixIndex = EmbeddedResourceReader.ReadInt32(21248);
                                        // The first suffix that matches in array order wins. A
                                        // suffix that is itself the tail of another suffix must
                                        // therefore come after it, or the longer one is never
                                        // reached.
                                        for (int suffixCount = (int)StringArrayLength.GetLength(daySuffixes); suffixIndex < suffixCount; suffixIndex += EmbeddedResourceReader.ReadInt32(21276)) {
                                            string suffix = daySuffixes[suffixIndex];
                                            if (wordText.EndsWith(suffix, (System.StringComparison)EmbeddedResourceReader.ReadInt32(21252))) {
                                                // The characters before the suffix must parse into
                                                // token.Second. If they do not, the buffer and
                                                // brackets are dropped, failed is set, and the scan
                                                // stops through the suffixFailed check below.
                                                if (!Codec.TryParseIntRange(wordText, EmbeddedResourceReader.ReadInt32(21256), wordText.Length - suffix.Length, out token.Second)) {
                                                    suffixFailed = (byte)EmbeddedResourceReader.ReadInt32(21260) != 0;
                                                    buffer.Length = EmbeddedResourceReader.ReadInt32(21264);
                                                    if (leadingBrackets != null) {
                                                        leadingBrackets.Clear();
                                                    }
                                                    if (trailingBrackets != null) {
                                                        trailingBrackets.Clear();
                                                    }
                                                    failed = (byte)EmbeddedResourceReader.ReadInt32(21268) != 0;
                                                    break;
                                                }
                                                matched = (byte)EmbeddedResourceReader.ReadInt32(21272) != 0;
                                                token.First = KindDay;
                                                token.Third = wordText.Length - suffix.Length;
                                                break;
                                            }
                                        }
                                        if (suffixFailed) {
                                            break;
                                        }
                                    }
                                    // Unit suffixes are tried only when no day suffix matched. A
                                    // digit word that fits neither table fails the pass.
                                    if (!matched && unitSuffixes != null) {
                                        bool unitFailed = (byte)EmbeddedResourceReader.ReadInt32(21280) != 0;
                                        int unitIndex = EmbeddedResourceReader.ReadInt32(21284);
                                        for (int unitCount = (int)StringArrayLength.GetLength(unitSuffixes); unitIndex < unitCount; unitIndex += EmbeddedResourceReader.ReadInt32(21312)) {
                                            string unit = unitSuffixes[unitIndex];
                                            if (wordText.EndsWith(unit, (System.StringComparison)EmbeddedResourceReader.ReadInt32(21288))) {
                                                if (!Codec.TryParseIntRange(wordText, EmbeddedResourceReader.ReadInt32(21292), wordText.Length - unit.Length, out token.Second)) {
                                                    unitFailed = (byte)EmbeddedResourceReader.ReadInt32(21296) != 0;
                                                    buffer.Length = EmbeddedResourceReader.ReadInt32(21300);
                                                    if (leadingBrackets != null) {
                                                        leadingBrackets.Clear();
                                                    }
                                                    if (trailingBrackets != null) {
                                                        trailingBrackets.Clear();
                                                    }
                                                    failed = (byte)EmbeddedResourceReader.ReadInt32(21304) != 0;
                                                    break;
                                                }
                                                matched = (byte)EmbeddedResourceReader.ReadInt32(21308) != 0;
                                                extraToken.First = unitKinds[unitIndex];
                                                token.First = KindTimeNumber;
                                                token.Third = wordText.Length - unit.Length;
                                                break;
                                            }
                                        }
                                        if (unitFailed) {
                                            break;
                                        }
                                    }
                                    if (!matched) {
                                        buffer.Length = EmbeddedResourceReader.ReadInt32(21316);
                                        if (leadingBrackets != null) {
                                            leadingBrackets.Clear();
                                        }
                                        if (trailingBrackets != null) {
                                            trailingBrackets.Clear();
                                        }
                                        failed = (byte)EmbeddedResourceReader.ReadInt32(21320) != 0;
                                        break;
                                    }
                                }
                                else {
                                    // A pure digit word is parsed whole, and Third records its
                                    // digit count. Later steps compare that count with read-in
                                    // lengths to choose between date, time and offset readings.
                                    if (!Codec.TryParseInt(wordText, out token.Second)) {
                                        buffer.Length = EmbeddedResourceReader.ReadInt32(21324);
                                        if (leadingBrackets != null) {
                                            leadingBrackets.Clear();
                                        }
                                        if (trailingBrackets != null) {
                                            trailingBrackets.Clear();
                                        }
                                        failed = (byte)EmbeddedResourceReader.ReadInt32(21328) != 0;
                                        break;
                                    }
                                    token.Third = wordText.Length;
                                }
                            }
                            else {
                                // A word that starts with neither a digit nor a letter is first
                                // looked up in the language's words table. Failing that, a word
                                // ending in a digit may be a unitSuffixes entry used as a prefix
                                // before a number. That gives a token of the unit's kind plus an
                                // extra KindTimeNumber token.
                                bool known = (byte)EmbeddedResourceReader.ReadInt32(21332) != 0;
                                if (words != null) {
                                    if ((index = Codec.BinarySearch(words, wordText)) >= EmbeddedResourceReader.ReadInt32(21336)) {
                                        known = (byte)EmbeddedResourceReader.ReadInt32(21340) != 0;
                                        token.First = wordKinds[index];
                                    }
                                }
                                if (!known) {
                                    int trailingClass;
                                    // Only words that end in a digit are tried as prefix plus
                                    // number. Words ending in letters or other characters fall
                                    // straight through to rejection.
                                    char trailingChar = wordText[wordText.Length - EmbeddedResourceReader.ReadInt32(21344)];
                                    if (trailingChar >= AppConstants.CharConstant07 && trailingChar <= AppConstants.LastDigitChar) {
                                        trailingClass = CharClassDigit;
                                    }
                                    else if (trailingChar >= AppConstants.CharConstant16 && trailingChar <= AppConstants.CharConstant30) {
                                        trailingClass = CharClassLetter;
                                    }
                                    else {
                                        trailingClass = CharClassOther;
                                    }
                                    if (trailingClass == CharClassDigit && unitSuffixes != null) {
                                        bool prefixFailed = (byte)EmbeddedResourceReader.ReadInt32(21348) != 0;
                                        for (int prefixIndex = EmbeddedResourceReader.ReadInt32(21352), prefixCount = (int)StringArrayLength.GetLength(unitSuffixes); prefixIndex < prefixCount; prefixIndex += EmbeddedResourceReader.ReadInt32(21376)) {
                                            string prefix = unitSuffixes[prefixIndex];
                                            // As with suffixes, the first matching prefix in array
                                            // order wins. A number part that fails to parse
                                            // rejects the word and ends the scan.
                                            if (wordText.StartsWith(prefix, (System.StringComparison)EmbeddedResourceReader.ReadInt32(21356))) {
                                                if (!Codec.TryParseIntRange(wordText, prefix.Length, wordText.Length, out extraToken.Second)) {
                                                    prefixFailed = (byte)EmbeddedResourceReader.ReadInt32(21360) != 0;
                                                    buffer.Length = EmbeddedResourceReader.ReadInt32(21364);
                                                    if (leadingBrackets != null) {
                                                        leadingBrackets.Clear();
                                                    }
                                                    if (trailingBrackets != null) {
                                                        trailingBrackets.Clear();
                                                    }
                                                    failed = (byte)EmbeddedResourceReader.ReadInt32(21368) != 0;
                                                    break;
                                                }
                                                known = (byte)EmbeddedResourceReader.ReadInt32(21372) != 0;
                                                token.First = unitKinds[prefixIndex];
                                                extraToken.First = KindTimeNumber;
                                                extraToken.Third = wordText.Length - prefix.Length;
                                                break;
                                            }
                                        }
                                        if (prefixFailed) {
                                            break;
                                        }
                                    }
                                }
                                // An unmatched word ends the scan in the same way as an unknown
                                // letter word: state is dropped, and failed is set unless
                                // allowUnknownWords is true.
                                if (!known) {
                                    buffer.Length = EmbeddedResourceReader.ReadInt32(21380);
                                    if (leadingBrackets != null) {
                                        leadingBrackets.Clear();
                                    }
                                    if (trailingBrackets != null) {
                                        trailingBrackets.Clear();
                                    }
                                    if (allowUnknownWords) {
                                        break;
                                    }
                                    failed = (byte)EmbeddedResourceReader.ReadInt32(21384) != 0;
                                    break;
                                }
                            }
                            wordText = StringHolder.Value;
                            // In pass 0 the extra token goes after the main token; in other passes
                            // it goes before. Backward tokens are reversed later, so both passes
                            // end with number and unit in reading order. For example, a word with
                            // a unit suffix yields the number then the unit; a word with a prefix
                            // yields the unit then the number.
                            if (pass == EmbeddedResourceReader.ReadInt32(21388) && extraToken.First > KindNone) {
                                tokens.Add(extraToken);
                            }
                            tokens.Add(token);
                            if (pass == 0 && extraToken.First > KindNone) {
                                tokens.Add(extraToken);
                            }
                            // Resetting buffer and wordClass here makes the next character start a
                            // fresh word.
                            buffer.Length = EmbeddedResourceReader.ReadInt32(21392);
                            wordClass = CharClassNone;
                        }
                        // A pending sign is tied to tokens.Count, which is the index the next
                        // token will take. In pass 0 the older value shifts into
                        // previousSignIndex, so signIndex ends on the last sign. Other passes fill
                        // signIndex first and previousSignIndex second, each only while it is
                        // still below a read-in bound.
                        if (signPending) {
                            if (pass == 0) {
                                previousSignIndex = signIndex;
                                signIndex = tokens.Count;
                            }
                            else if (signIndex < EmbeddedResourceReader.ReadInt32(21396)) {
                                signIndex = tokens.Count;
                            }
                            else if (previousSignIndex < EmbeddedResourceReader.ReadInt32(21400)) {
                                previousSignIndex = tokens.Count;
                            }
                            signPending = (byte)EmbeddedResourceReader.ReadInt32(21404) != 0;
                        }
                        // Running off the text clears both bracket stacks and leaves the scan.
                        // Brackets that were never closed simply lapse.
                        if (pass == 0 && position >= length || pass == EmbeddedResourceReader.ReadInt32(21408) && position < EmbeddedResourceReader.ReadInt32(21412)) {
                            if (leadingBrackets != null) {
                                leadingBrackets.Clear();
                            }
                            if (trailingBrackets == null) {
                                break;
                            }
                            trailingBrackets.Clear();
                            break;
                        }
                    }
                    // A non-symbol character joins the word only when it is not a boundary and no
                    // leading bracket is open. In pass 0 the first character of a word decides
                    // wordClass.
                    if (symbolKind == KindNone) {
                        if (!boundary && (leadingBrackets == null || leadingBrackets.Count == 0)) {
                            if (pass == 0 && wordClass == CharClassNone) {
                                if (ch >= AppConstants.CharConstant07 && ch <= AppConstants.LastDigitChar) {
                                    wordClass = CharClassDigit;
                                }
                                else if (ch >= AppConstants.CharConstant16 && ch <= AppConstants.CharConstant30) {
                                    wordClass = CharClassLetter;
                                }
                                else {
                                    wordClass = CharClassOther;
                                }
                            }
                            // beforeContent is reassigned each time a character is buffered. Its
                            // value decides which stack later bracket openers join.
                            beforeContent = (byte)EmbeddedResourceReader.ReadInt32(21416) != 0;
                            buffer.Append(ch);
                        }
                    }
                    else {
                        // A symbol becomes a token with only First set. Second and Third keep
                        // their defaults, so later digit-count tests do not treat symbols as
                        // numbers of that length.
                        CronToken symbolToken;
                        symbolToken = default(CronToken);
                        symbolToken.First = symbolKind;
                        tokens.Add(symbolToken);
                    }
                    if (pass == 0) {
                        position += EmbeddedResourceReader.ReadInt32(21420);
                    }
                    else {
                        position -= EmbeddedResourceReader.ReadInt32(21424);
                    }
                }
                // Post-processing of this pass's tokens. A pass that ended with failed set throws
                // its tokens away and moves on.
                if (tokens.Count != 0) {
                    if (failed) {
                        tokens.Clear();
                    }
                    else {
                        bool isAm = (byte)EmbeddedResourceReader.ReadInt32(21428) != 0;
                        bool isPm = (byte)EmbeddedResourceReader.ReadInt32(21432) != 0;
                        int orderSlot = EmbeddedResourceReader.ReadInt32(21436);
                        int zone = KindNone;
                        int offsetSeconds = EmbeddedResourceReader.ReadInt32(21440);
                        int weekday = EmbeddedResourceReader.ReadInt32(21444);
                        // Backward tokens are reversed into reading order. Both sign indexes are
                        // mirrored to match, as Count minus the index minus a read-in step.
                        if (pass == EmbeddedResourceReader.ReadInt32(21448)) {
                            tokens.Reverse();
                            if (signIndex >= EmbeddedResourceReader.ReadInt32(21452)) {
                                signIndex = tokens.Count - signIndex - EmbeddedResourceReader.ReadInt32(21456);
                            }
                            if (previousSignIndex >= EmbeddedResourceReader.ReadInt32(21460)) {
                                previousSignIndex = tokens.Count - previousSignIndex - EmbeddedResourceReader.ReadInt32(21464);
                            }
                        }
                        // First retyping sweep. Separators, unit markers, AM/PM, zone and weekday
                        // tokens are handled one by one and may retype their neighbours. The sweep
                        // depends on the kind constants being grouped: KindDateNumber..KindDay,
                        // KindTimeNumber..KindSecond, KindAm..KindPm, FirstZoneKind..LastZoneKind
                        // and KindSunday..KindSaturday are each tested as a range.
                        for (int tokenIndex = EmbeddedResourceReader.ReadInt32(21468), tokenCount = tokens.Count; tokenIndex < tokenCount; tokenIndex += EmbeddedResourceReader.ReadInt32(21524)) {
                            CronToken current = tokens[tokenIndex];
                            if (current.First == KindDateSeparator || current.First == KindDotSeparator || current.First == KindTimeSeparator) {
                                // A separator at the start, or within a read-in distance of the
                                // end, cannot join two values. A final dot becomes
                                // KindTrailingDot, and any other such separator becomes untyped.
                                if (tokenIndex == 0 || tokenIndex + EmbeddedResourceReader.ReadInt32(21472) >= tokenCount) {
                                    if (current.First == KindDotSeparator && tokenIndex + EmbeddedResourceReader.ReadInt32(21476) >= tokenCount) {
                                        current.First = KindTrailingDot;
                                    }
                                    else {
                                        current.First = KindNone;
                                    }
                                    tokens[tokenIndex] = current;
                                }
                                else {
                                    CronToken before = tokens[tokenIndex - EmbeddedResourceReader.ReadInt32(21480)];
                                    CronToken after = tokens[tokenIndex + EmbeddedResourceReader.ReadInt32(21484)];
                                    // A date or dot separator beside a typed token outside the
                                    // date range, or a time separator beside a typed token outside
                                    // the time range, voids itself and both neighbours. Otherwise
                                    // each untyped neighbour takes KindDateNumber or
                                    // KindTimeNumber from the separator.
                                    if ((current.First == KindDateSeparator || current.First == KindDotSeparator) && (before.First != KindNone && (before.First < KindDateNumber || before.First > KindDay) || after.First != KindNone && (after.First < KindDateNumber || after.First > KindDay)) || current.First == KindTimeSeparator && (before.First != KindNone && (before.First < KindTimeNumber || before.First > KindSecond) || after.First != KindNone && (after.First < KindTimeNumber || after.First > KindSecond))) {
                                        current.First = KindNone;
                                        tokens[tokenIndex] = current;
                                        before.First = KindNone;
                                        tokens[tokenIndex - EmbeddedResourceReader.ReadInt32(21488)] = before;
                                        after.First = KindNone;
                                        tokens[tokenIndex + EmbeddedResourceReader.ReadInt32(21492)] = after;
                                    }
                                    else {
                                        if (before.First == KindNone) {
                                            if (current.First == KindDateSeparator || current.First == KindDotSeparator) {
                                                before.First = KindDateNumber;
                                            }
                                            else {
                                                before.First = KindTimeNumber;
                                            }
                                            tokens[tokenIndex - EmbeddedResourceReader.ReadInt32(21496)] = before;
                                        }
                                        if (after.First == KindNone) {
                                            if (current.First == KindDateSeparator || current.First == KindDotSeparator) {
                                                after.First = KindDateNumber;
                                            }
                                            else {
                                                after.First = KindTimeNumber;
                                            }
                                            tokens[tokenIndex + EmbeddedResourceReader.ReadInt32(21500)] = after;
                                        }
                                    }
                                }
                            }
                            else if (current.First == KindYearMarker || current.First == KindMonthMarker || current.First == KindDayMarker || current.First == KindHourMarker || current.First == KindMinuteMarker || current.First == KindSecondMarker) {
                                // A unit marker tags the untyped token just before it with the
                                // matching field kind. A marker at index 0 has nothing to tag and
                                // is voided. A typed predecessor is left as it is.
                                if (tokenIndex == 0) {
                                    current.First = KindNone;
                                    tokens[tokenIndex] = current;
                                }
                                else {
                                    CronToken previousToken = tokens[tokenIndex - EmbeddedResourceReader.ReadInt32(21504)];
                                    if (previousToken.First == KindNone) {
                                        if (current.First == KindYearMarker) {
                                            previousToken.First = KindYear;
                                        }
                                        else if (current.First == KindMonthMarker) {
                                            previousToken.First = KindMonth;
                                        }
                                        else if (current.First == KindDayMarker) {
                                            previousToken.First = KindDay;
                                        }
                                        else if (current.First == KindHourMarker) {
                                            previousToken.First = KindHour;
                                        }
                                        else if (current.First == KindMinuteMarker) {
                                            previousToken.First = KindMinute;
                                        }
                                        else {
                                            previousToken.First = KindSecond;
                                        }
                                        tokens[tokenIndex - EmbeddedResourceReader.ReadInt32(21508)] = previousToken;
                                    }
                                }
                            }
                            else if (current.First >= KindAm && current.First <= KindPm) {
                                // Only the first AM or PM token counts; any later one is ignored.
                                if (!isAm && !isPm) {
                                    if (current.First == KindAm) {
                                        isAm = (byte)EmbeddedResourceReader.ReadInt32(21512) != 0;
                                    }
                                    else {
                                        isPm = (byte)EmbeddedResourceReader.ReadInt32(21516) != 0;
                                    }
                                }
                            }
                            else if (current.First >= FirstZoneKind && current.First <= LastZoneKind) {
                                // Only the first zone token counts. A sign offset found later, or
                                // isoFormat, still replaces it with ZoneFixedOffset.
                                if (zone == KindNone) {
                                    zone = current.First;
                                }
                            }
                            else if (current.First >= KindSunday && current.First <= KindSaturday && weekday == EmbeddedResourceReader.ReadInt32(21520)) {
                                // The weekday is stored as its distance from KindSunday, matching
                                // DayOfWeek numbering. For example, KindSunday + 3 gives 3, which
                                // the later check compares with (int)DayOfWeek.Wednesday. A
                                // weekday is taken only while weekday still equals its read-in
                                // initial value.
                                weekday = current.First - KindSunday;
                            }
                        }
                        // Second sweep. A KindDateJoiner at index 0 is voided; anywhere else,
                        // untyped tokens on either side of it become KindDateNumber.
                        for (int joinIndex = EmbeddedResourceReader.ReadInt32(21528), joinCount = tokens.Count; joinIndex < joinCount; joinIndex += EmbeddedResourceReader.ReadInt32(21552)) {
                            CronToken joinToken = tokens[joinIndex];
                            if (joinToken.First == KindDateJoiner) {
                                if (joinIndex == 0) {
                                    joinToken.First = KindNone;
                                    tokens[joinIndex] = joinToken;
                                }
                                else {
                                    CronToken neighbour = tokens[joinIndex - EmbeddedResourceReader.ReadInt32(21532)];
                                    if (neighbour.First == KindNone) {
                                        neighbour.First = KindDateNumber;
                                        tokens[joinIndex - EmbeddedResourceReader.ReadInt32(21536)] = neighbour;
                                    }
                                    if (joinIndex + EmbeddedResourceReader.ReadInt32(21540) < joinCount) {
                                        neighbour = tokens[joinIndex + EmbeddedResourceReader.ReadInt32(21544)];
                                        if (neighbour.First == KindNone) {
                                            neighbour.First = KindDateNumber;
                                        }
                                        tokens[joinIndex + EmbeddedResourceReader.ReadInt32(21548)] = neighbour;
                                    }
                                }
                            }
                        }
                        // Reads a zone offset after the sign. The sign must come after
                        // previousSignIndex by more than a read-in gap and have a token after it.
                        // Either form below sets zone to ZoneFixedOffset and stores the signed
                        // total in offsetSeconds. It also relabels the tokens as KindOffsetMarker
                        // or KindOffsetValue, so they are no longer untyped numbers or separators
                        // for the date and time scans.
                        if (signIndex >= EmbeddedResourceReader.ReadInt32(21556) && signIndex > previousSignIndex + EmbeddedResourceReader.ReadInt32(21560) && signIndex + EmbeddedResourceReader.ReadInt32(21564) < tokens.Count) {
                            CronToken signToken = tokens[signIndex];
                            CronToken offsetToken = tokens[signIndex + EmbeddedResourceReader.ReadInt32(21568)];
                            // A number with one read-in digit count is split by DivRem into a
                            // quotient and a remainder, and each is scaled by its own read-in
                            // factor. position and index are borrowed here for the two parts; both
                            // are reset before the date scan.
                            if (offsetToken.Third == EmbeddedResourceReader.ReadInt32(21572)) {
                                zone = ZoneFixedOffset;
                                position = System.Math.DivRem(offsetToken.Second, EmbeddedResourceReader.ReadInt32(21576), out index);
                                if (offsetNegative) {
                                    offsetSeconds = -position * EmbeddedResourceReader.ReadInt32(21580) + -index * EmbeddedResourceReader.ReadInt32(21584);
                                }
                                else {
                                    offsetSeconds = position * EmbeddedResourceReader.ReadInt32(21588) + index * EmbeddedResourceReader.ReadInt32(21592);
                                }
                                signToken.First = KindOffsetMarker;
                                tokens[signIndex] = signToken;
                                offsetToken.First = KindOffsetValue;
                                tokens[signIndex + EmbeddedResourceReader.ReadInt32(21596)] = offsetToken;
                            }
                            else if (offsetToken.Third == EmbeddedResourceReader.ReadInt32(21600)) {
                                if (signIndex + EmbeddedResourceReader.ReadInt32(21604) < tokens.Count) {
                                    CronToken colonToken = tokens[signIndex + EmbeddedResourceReader.ReadInt32(21608)];
                                    CronToken minutesToken = tokens[signIndex + EmbeddedResourceReader.ReadInt32(21612)];
                                    if (colonToken.First == KindTimeSeparator && minutesToken.Third == EmbeddedResourceReader.ReadInt32(21616)) {
                                        zone = ZoneFixedOffset;
                                        if (offsetNegative) {
                                            offsetSeconds = -offsetToken.Second * EmbeddedResourceReader.ReadInt32(21620) + -minutesToken.Second * EmbeddedResourceReader.ReadInt32(21624);
                                        }
                                        else {
                                            offsetSeconds = offsetToken.Second * EmbeddedResourceReader.ReadInt32(21628) + minutesToken.Second * EmbeddedResourceReader.ReadInt32(21632);
                                        }
                                        signToken.First = KindOffsetMarker;
                                        tokens[signIndex] = signToken;
                                        offsetToken.First = KindOffsetValue;
                                        tokens[signIndex + EmbeddedResourceReader.ReadInt32(21636)] = offsetToken;
                                        colonToken.First = KindOffsetMarker;
                                        tokens[signIndex + EmbeddedResourceReader.ReadInt32(21640)] = colonToken;
                                        minutesToken.First = KindOffsetValue;
                                        tokens[signIndex + EmbeddedResourceReader.ReadInt32(21644)] = minutesToken;
                                    }
                                }
                            }
                        }
                        // isoFormat always forces a fixed-offset zone. If no offset was read, the
                        // default offset then applies.
                        if (isoFormat) {
                            zone = ZoneFixedOffset;
                        }
                        // Finds the date start and the time start. The date start is an untyped
                        // token no longer than a read-in length, a date kind, or a month name. The
                        // time start is a token in KindTimeNumber..KindSecond. Each is set only
                        // while it is still below its read-in bound.
                        position = EmbeddedResourceReader.ReadInt32(21648);
                        index = EmbeddedResourceReader.ReadInt32(21652);
                        for (int scanIndex = EmbeddedResourceReader.ReadInt32(21656), scanCount = tokens.Count; scanIndex < scanCount; scanIndex += EmbeddedResourceReader.ReadInt32(21672)) {
                            CronToken scanToken = tokens[scanIndex];
                            if (position < EmbeddedResourceReader.ReadInt32(21660)) {
                                if (scanToken.First == KindNone && scanToken.Third <= EmbeddedResourceReader.ReadInt32(21664) || (scanToken.First >= KindDateNumber && scanToken.First <= KindDay || scanToken.First >= KindJanuary && scanToken.First <= KindDecember)) {
                                    position = scanIndex;
                                }
                            }
                            if (index < EmbeddedResourceReader.ReadInt32(21668) && scanToken.First >= KindTimeNumber && scanToken.First <= KindSecond) {
                                index = scanIndex;
                            }
                        }
                        // Without a date start this pass fails.
                        if (position < EmbeddedResourceReader.ReadInt32(21676)) {
                            tokens.Clear();
                        }
                        else {
                            // The date start may be moved back. This happens when the selected
                            // dateOrder entry, or the isoFormat value, is 0 and the start has a
                            // read-in digit count. The tokens on each side of it must also share a
                            // kind, and the token a read-in distance back must have a read-in
                            // digit count.
                            if (position - EmbeddedResourceReader.ReadInt32(21680) >= EmbeddedResourceReader.ReadInt32(21684)) {
                                if (position + EmbeddedResourceReader.ReadInt32(21688) < tokens.Count) {
                                    CronToken dateStart = tokens[position];
                                    if (dateStart.Third == EmbeddedResourceReader.ReadInt32(21692)) {
                                        if ((isoFormat ? EmbeddedResourceReader.ReadInt32(21700) : dateOrder[EmbeddedResourceReader.ReadInt32(21696)]) == 0) {
                                            CronToken beforeStart = tokens[position - EmbeddedResourceReader.ReadInt32(21704)];
                                            int beforeKind = beforeStart.First;
                                            CronToken afterStart = tokens[position + EmbeddedResourceReader.ReadInt32(21708)];
                                            if (beforeKind == afterStart.First) {
                                                CronToken twoBefore = tokens[position - EmbeddedResourceReader.ReadInt32(21712)];
                                                if (twoBefore.Third == EmbeddedResourceReader.ReadInt32(21716)) {
                                                    position -= EmbeddedResourceReader.ReadInt32(21720);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            int datePart0 = EmbeddedResourceReader.ReadInt32(21724);
                            int datePart1 = EmbeddedResourceReader.ReadInt32(21728);
                            int datePart2 = EmbeddedResourceReader.ReadInt32(21732);
                            // If no time start was found, every untyped token of a read-in length
                            // before the date start becomes KindTimeNumber, and index ends on the
                            // last of them.
                            if (index < EmbeddedResourceReader.ReadInt32(21736)) {
                                for (int numberIndex = EmbeddedResourceReader.ReadInt32(21740); numberIndex < position; numberIndex += EmbeddedResourceReader.ReadInt32(21748)) {
                                    CronToken numberToken = tokens[numberIndex];
                                    if (numberToken.First == KindNone && numberToken.Third == EmbeddedResourceReader.ReadInt32(21744)) {
                                        index = numberIndex;
                                        numberToken.First = KindTimeNumber;
                                        tokens[numberIndex] = numberToken;
                                    }
                                }
                            }
                            // Date parts run from the date start to the time start when the time
                            // follows the date, and otherwise to the end of tokens. Slot 0 fills
                            // datePart0, the read-in slot value fills datePart1, and any other
                            // slot fills datePart2. A second value for a slot that is already
                            // filled fails the pass.
                            for (int partIndex = position, partEnd = position > index || index < EmbeddedResourceReader.ReadInt32(21752) ? tokens.Count : index; partIndex < partEnd; partIndex += EmbeddedResourceReader.ReadInt32(21852)) {
                                CronToken partToken = tokens[partIndex];
                                if (partToken.First >= KindJanuary && partToken.First <= KindDecember) {
                                    int existing = EmbeddedResourceReader.ReadInt32(21756);
                                    orderSlot = isoFormat ? EmbeddedResourceReader.ReadInt32(21764) : dateOrder[EmbeddedResourceReader.ReadInt32(21760)];
                                    if (orderSlot == 0) {
                                        existing = datePart0;
                                    }
                                    else if (orderSlot == EmbeddedResourceReader.ReadInt32(21768)) {
                                        existing = datePart1;
                                    }
                                    else {
                                        existing = datePart2;
                                    }
                                    if (existing >= EmbeddedResourceReader.ReadInt32(21772)) {
                                        failed = (byte)EmbeddedResourceReader.ReadInt32(21776) != 0;
                                        break;
                                    }
                                    if (orderSlot == 0) {
                                        // A month name gives its distance from KindJanuary plus a
                                        // read-in base. KindJanuary..KindDecember must therefore
                                        // stay in calendar order.
                                        datePart0 = partToken.First - KindJanuary + EmbeddedResourceReader.ReadInt32(21780);
                                    }
                                    else if (orderSlot == EmbeddedResourceReader.ReadInt32(21784)) {
                                        datePart1 = partToken.First - KindJanuary + EmbeddedResourceReader.ReadInt32(21788);
                                    }
                                    else {
                                        datePart2 = partToken.First - KindJanuary + EmbeddedResourceReader.ReadInt32(21792);
                                    }
                                }
                                else if (partToken.First == KindYear || partToken.First == KindMonth || partToken.First == KindDay) {
                                    int existingPart = EmbeddedResourceReader.ReadInt32(21796);
                                    if (partToken.First == KindYear) {
                                        // Explicit year, month and day tokens go to the slot that
                                        // dateOrder, or the isoFormat value, assigns to their
                                        // field. Their own Second becomes the part value.
                                        orderSlot = isoFormat ? EmbeddedResourceReader.ReadInt32(21804) : dateOrder[EmbeddedResourceReader.ReadInt32(21800)];
                                    }
                                    else if (partToken.First == KindMonth) {
                                        orderSlot = isoFormat ? EmbeddedResourceReader.ReadInt32(21812) : dateOrder[EmbeddedResourceReader.ReadInt32(21808)];
                                    }
                                    else {
                                        orderSlot = isoFormat ? EmbeddedResourceReader.ReadInt32(21820) : dateOrder[EmbeddedResourceReader.ReadInt32(21816)];
                                    }
                                    if (orderSlot == 0) {
                                        existingPart = datePart0;
                                    }
                                    else if (orderSlot == EmbeddedResourceReader.ReadInt32(21824)) {
                                        existingPart = datePart1;
                                    }
                                    else {
                                        existingPart = datePart2;
                                    }
                                    if (existingPart >= EmbeddedResourceReader.ReadInt32(21828)) {
                                        failed = (byte)EmbeddedResourceReader.ReadInt32(21832) != 0;
                                        break;
                                    }
                                    if (orderSlot == 0) {
                                        datePart0 = partToken.Second;
                                    }
                                    else if (orderSlot == EmbeddedResourceReader.ReadInt32(21836)) {
                                        datePart1 = partToken.Second;
                                    }
                                    else {
                                        datePart2 = partToken.Second;
                                    }
                                }
                                else if (partToken.First == KindNone || partToken.First == KindDateNumber) {
                                    // Untyped and KindDateNumber values fill datePart0, datePart1
                                    // and datePart2 in that order, with 0 meaning empty. A fourth
                                    // value becomes the time start only when none was found and it
                                    // has a read-in length; otherwise it fails the pass.
                                    if (datePart0 == 0) {
                                        datePart0 = partToken.Second;
                                    }
                                    else if (datePart1 == 0) {
                                        datePart1 = partToken.Second;
                                    }
                                    else if (datePart2 == 0) {
                                        datePart2 = partToken.Second;
                                    }
                                    else {
                                        if (index < EmbeddedResourceReader.ReadInt32(21840) && partToken.Third == EmbeddedResourceReader.ReadInt32(21844)) {
                                            index = partIndex;
                                            partToken.First = KindTimeNumber;
                                            tokens[partIndex] = partToken;
                                            break;
                                        }
                                        failed = (byte)EmbeddedResourceReader.ReadInt32(21848) != 0;
                                        break;
                                    }
                                }
                            }
                            if (failed) {
                                tokens.Clear();
                            }
                            else {
                                // slot starts as the month's order position and orderSlot as the
                                // year's. The year is taken from its slot only when three parts
                                // exist or the year slot equals a read-in value. Years strictly
                                // between two read-in bounds are shifted by a read-in amount.
                                int slot = isoFormat ? EmbeddedResourceReader.ReadInt32(21860) : dateOrder[EmbeddedResourceReader.ReadInt32(21856)];
                                int year = EmbeddedResourceReader.ReadInt32(21864);
                                int month = EmbeddedResourceReader.ReadInt32(21868);
                                int day = EmbeddedResourceReader.ReadInt32(21872);
                                int hour = EmbeddedResourceReader.ReadInt32(21876);
                                int minute = EmbeddedResourceReader.ReadInt32(21880);
                                int second = EmbeddedResourceReader.ReadInt32(21884);
                                orderSlot = isoFormat ? EmbeddedResourceReader.ReadInt32(21892) : dateOrder[EmbeddedResourceReader.ReadInt32(21888)];
                                if (datePart2 != 0 || orderSlot == EmbeddedResourceReader.ReadInt32(21896)) {
                                    if (orderSlot == 0) {
                                        year = datePart0;
                                    }
                                    else if (orderSlot == EmbeddedResourceReader.ReadInt32(21900)) {
                                        year = datePart1;
                                    }
                                    else {
                                        year = datePart2;
                                    }
                                    if (year > EmbeddedResourceReader.ReadInt32(21904) && year < EmbeddedResourceReader.ReadInt32(21908)) {
                                        year += EmbeddedResourceReader.ReadInt32(21912);
                                    }
                                }
                                // With only two parts there is no year slot. A month or day slot
                                // that comes after the year slot therefore moves down by a read-in
                                // step to close the gap.
                                if (datePart2 == 0 && slot > orderSlot) {
                                    slot -= EmbeddedResourceReader.ReadInt32(21916);
                                }
                                if (slot == 0) {
                                    month = datePart0;
                                }
                                else if (slot == EmbeddedResourceReader.ReadInt32(21920)) {
                                    month = datePart1;
                                }
                                else {
                                    month = datePart2;
                                }
                                slot = isoFormat ? EmbeddedResourceReader.ReadInt32(21928) : dateOrder[EmbeddedResourceReader.ReadInt32(21924)];
                                if (datePart2 == 0 && slot > orderSlot) {
                                    slot -= EmbeddedResourceReader.ReadInt32(21932);
                                }
                                if (slot == 0) {
                                    day = datePart0;
                                }
                                else if (slot == EmbeddedResourceReader.ReadInt32(21936)) {
                                    day = datePart1;
                                }
                                else {
                                    day = datePart2;
                                }
                                // A missing month or day fails the pass.
                                if (month == 0 || day == 0) {
                                    tokens.Clear();
                                }
                                else {
                                    // With no year among the date parts, tokens are scanned from
                                    // the end for an untyped number of a read-in length. A match
                                    // of at least MinimumYear becomes the year and is retyped
                                    // KindYear; a smaller match stops the search. The search also
                                    // stops at the first token in KindDateNumber..KindPm.
                                    if (year == 0) {
                                        for (int yearIndex = tokens.Count - EmbeddedResourceReader.ReadInt32(21940); yearIndex >= EmbeddedResourceReader.ReadInt32(21952); yearIndex -= EmbeddedResourceReader.ReadInt32(21948)) {
                                            CronToken yearToken = tokens[yearIndex];
                                            if (yearToken.First == KindNone && yearToken.Third == EmbeddedResourceReader.ReadInt32(21944)) {
                                                if (yearToken.Second < MinimumYear) {
                                                    break;
                                                }
                                                year = yearToken.Second;
                                                yearToken.First = KindYear;
                                                tokens[yearIndex] = yearToken;
                                                break;
                                            }
                                            if (yearToken.First >= KindDateNumber && yearToken.First <= KindPm) {
                                                break;
                                            }
                                        }
                                    }
                                    // If there is still no year, the current UTC year is used, or
                                    // a year a read-in step earlier. The earlier year applies when
                                    // month lies ahead of the current month by a read-in margin,
                                    // or when now.Month has reached a read-in value and month is a
                                    // read-in step behind it. The result therefore depends on the
                                    // clock at call time.
                                    if (year == 0) {
                                        DateTime now = DateTime.UtcNow;
                                        if (now.Month + EmbeddedResourceReader.ReadInt32(21956) <= month || now.Month >= EmbeddedResourceReader.ReadInt32(21960) && month == now.Month - EmbeddedResourceReader.ReadInt32(21964)) {
                                            year = now.Year - EmbeddedResourceReader.ReadInt32(21968);
                                        }
                                        else {
                                            year = now.Year;
                                        }
                                    }
                                    // Range checks on year, month and day. DaysInMonth is
                                    // evaluated last, so short-circuit || skips it once an earlier
                                    // test rejects the date. It catches days past the month's end,
                                    // such as day 29 in a month where it returns 28.
                                    if (year < MinimumYear || EmbeddedResourceReader.ReadInt32(21972) < year || month < EmbeddedResourceReader.ReadInt32(21976) || EmbeddedResourceReader.ReadInt32(21980) < month || day < EmbeddedResourceReader.ReadInt32(21984) || EmbeddedResourceReader.ReadInt32(21988) < day || DateTime.DaysInMonth(year, month) < day) {
                                        tokens.Clear();
                                    }
                                    else {
                                        // A weekday word must agree with the built date. A
                                        // mismatch clears the tokens and moves on to the next
                                        // pass.
                                        if (weekday >= EmbeddedResourceReader.ReadInt32(21992)) {
                                            if ((int)new DateTime(year, month, day).DayOfWeek != weekday) {
                                                tokens.Clear();
                                                continue;
                                            }
                                        }
                                        if (index >= EmbeddedResourceReader.ReadInt32(21996)) {
                                            // Time parts run from the time start to the date start
                                            // when the date follows the time, and otherwise to the
                                            // end of tokens. An explicit hour, minute or second
                                            // whose field already reaches a read-in bound fails
                                            // the pass.
                                            for (int timeIndex = index, timeEnd = position < index ? tokens.Count : position; timeIndex < timeEnd; timeIndex += EmbeddedResourceReader.ReadInt32(22060)) {
                                                CronToken timeToken = tokens[timeIndex];
                                                if (timeToken.First == KindHour) {
                                                    if (hour >= EmbeddedResourceReader.ReadInt32(22000)) {
                                                        failed = (byte)EmbeddedResourceReader.ReadInt32(22004) != 0;
                                                        break;
                                                    }
                                                    hour = timeToken.Second;
                                                }
                                                else if (timeToken.First == KindMinute) {
                                                    if (minute >= EmbeddedResourceReader.ReadInt32(22008)) {
                                                        failed = (byte)EmbeddedResourceReader.ReadInt32(22012) != 0;
                                                        break;
                                                    }
                                                    minute = timeToken.Second;
                                                }
                                                else if (timeToken.First == KindSecond) {
                                                    if (second >= EmbeddedResourceReader.ReadInt32(22016)) {
                                                        failed = (byte)EmbeddedResourceReader.ReadInt32(22020) != 0;
                                                        break;
                                                    }
                                                    second = timeToken.Second;
                                                }
                                                else if (timeToken.First == KindNone || timeToken.First == KindTimeNumber) {
                                                    // A number of a read-in length is split by DivRem
                                                    // into hour and minute, but only while both are
                                                    // unset; otherwise it fails. Other numbers fill
                                                    // hour, minute and second in turn, and one more than
                                                    // that fails.
                                                    if (timeToken.Third == EmbeddedResourceReader.ReadInt32(22024)) {
                                                        if (hour == EmbeddedResourceReader.ReadInt32(22028) && minute == EmbeddedResourceReader.ReadInt32(22032)) {
                                                            hour = System.Math.DivRem(timeToken.Second, EmbeddedResourceReader.ReadInt32(22036), out minute);
                                                            continue;
                                                        }
                                                        failed = (byte)EmbeddedResourceReader.ReadInt32(22040) != 0;
                                                        break;
                                                    }
                                                    if (hour == EmbeddedResourceReader.ReadInt32(22044)) {
                                                        hour = timeToken.Second;
                                                    }
                                                    else if (minute == EmbeddedResourceReader.ReadInt32(22048)) {
                                                        minute = timeToken.Second;
                                                    }
                                                    else if (second == EmbeddedResourceReader.ReadInt32(22052)) {
                                                        second = timeToken.Second;
                                                    }
                                                    else {
                                                        failed = (byte)EmbeddedResourceReader.ReadInt32(22056) != 0;
                                                        break;
                                                    }
                                                }
                                            }
                                            if (failed) {
                                                tokens.Clear();
                                                continue;
                                            }
                                            // Unless hourIs24 is set, PM adds the read-in value to
                                            // an hour below it, and AM turns an hour equal to it
                                            // into 0. The same read-in value serves as both bound
                                            // and addend.
                                            if (isPm && !hourIs24 && hour < EmbeddedResourceReader.ReadInt32(22064)) {
                                                hour += EmbeddedResourceReader.ReadInt32(22064);
                                            }
                                            else if (isAm && !hourIs24 && hour == EmbeddedResourceReader.ReadInt32(22064)) {
                                                hour = 0;
                                            }
                                            // An hour or minute outside its read-in range fails
                                            // the pass.
                                            if (hour < EmbeddedResourceReader.ReadInt32(22068) || hour > EmbeddedResourceReader.ReadInt32(22072) || minute < EmbeddedResourceReader.ReadInt32(22076) || minute > EmbeddedResourceReader.ReadInt32(22080)) {
                                                tokens.Clear();
                                                continue;
                                            }
                                        }
                                        tokens.Clear();
                                        // Fixed-offset path. A zero offset, even an explicit one,
                                        // is replaced by defaultOffsetSeconds. The date is built
                                        // with the parsed hour and minute when a time was found,
                                        // and with read-in values otherwise. It takes a read-in
                                        // DateTimeKind and is shifted by
                                        // AddSeconds(offsetSeconds); the break leaves the pass
                                        // loop with result set.
                                        if (zone == ZoneFixedOffset) {
                                            if (offsetSeconds == 0) {
                                                offsetSeconds = defaultOffsetSeconds;
                                            }
                                            if (index >= EmbeddedResourceReader.ReadInt32(22084)) {
                                                result = new DateTime(year, month, day, hour, minute, EmbeddedResourceReader.ReadInt32(22088), (System.DateTimeKind)EmbeddedResourceReader.ReadInt32(22092)).AddSeconds(offsetSeconds);
                                                break;
                                            }
                                            result = new DateTime(year, month, day, EmbeddedResourceReader.ReadInt32(22096), EmbeddedResourceReader.ReadInt32(22100), EmbeddedResourceReader.ReadInt32(22104), (System.DateTimeKind)EmbeddedResourceReader.ReadInt32(22108)).AddSeconds(offsetSeconds);
                                            break;
                                        }
                                        // Named zones: defaultZone is used when no zone token was
                                        // seen. The zone kind is found in ZoneKindTable, its id is
                                        // taken from ZoneIdByKind, and that id is looked up in
                                        // ZoneIdTable. The index found there, held in position,
                                        // picks the TimeZoneInfo from Zones.
                                        if (zone == KindNone) {
                                            zone = defaultZone;
                                        }
                                        position = System.Array.IndexOf<int>(ZoneIdTable, ZoneIdByKind[System.Array.IndexOf<int>(ZoneKindTable, zone)]);
                                        // The wall time is converted from that zone to UTC.
                                        // TimeZoneInfo.ConvertTime throws ArgumentException when
                                        // the time is invalid in the source zone, or when its
                                        // DateTimeKind conflicts with that zone.
                                        if (index >= EmbeddedResourceReader.ReadInt32(22112)) {
                                            result = System.TimeZoneInfo.ConvertTime(new DateTime(year, month, day, hour, minute, EmbeddedResourceReader.ReadInt32(22116), (System.DateTimeKind)EmbeddedResourceReader.ReadInt32(22120)), Zones[position], System.TimeZoneInfo.Utc);
                                            break;
                                        }
                                        result = System.TimeZoneInfo.ConvertTime(new DateTime(year, month, day, EmbeddedResourceReader.ReadInt32(22124), EmbeddedResourceReader.ReadInt32(22128), EmbeddedResourceReader.ReadInt32(22132), (System.DateTimeKind)EmbeddedResourceReader.ReadInt32(22136)), Zones[position], System.TimeZoneInfo.Utc);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Still DateTime.MinValue unless some pass built a date and left the pass loop through
            // break.
            return result;
        }
    }
}
