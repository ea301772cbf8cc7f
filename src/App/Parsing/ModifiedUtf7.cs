/*
 * Static text helpers for an Android app: resolving a link against a base address by its leading
 * chars, expanding CharConstant66 escapes into chars or code-page bytes, replacing
 * CharConstant64-led references by number or by name, creating the app's folder paths, and
 * formatting times and numbered placeholders. DecodeModifiedUtf7 streams its output through the
 * nested Utf7Writer, which holds escaped bytes until a plain char or the end of input forces them
 * through the AppConstants.TextCodePage encoding. InitializePaths is the only method here that
 * writes shared state, the directory fields of CategoryConfig. Most positions, thresholds, flags
 * and step sizes come from EmbeddedResourceReader.ReadInt32 and ReadDouble instead of literals.
 */
using System;
using System.Text;
using System.Globalization;

namespace App.Parsing
{
    /// <summary>
    /// Holds only static methods; besides the per-call Utf7Writer, the only state they touch lives
    /// in CategoryConfig, whose directory fields InitializePaths writes and whose
    /// NamedCharacterLookup EncodeModifiedUtf7 reads.
    /// </summary>
    internal static class ModifiedUtf7
    {
        /// <summary>
        /// Resolves a link against a base address. Returns the link itself when it already holds
        /// CharConstant17-style text, and returns null for an empty link or when the base lacks
        /// UrlSchemeSeparator where it is needed.
        /// </summary>
        public static string ExtractFolderName(string baseUrl, string link)
        {
            // baseUrl is first read after these two early checks, so an empty link or one already
            // holding UrlSchemeSeparator returns without touching the base; every later branch
            // dereferences baseUrl and needs it non-null.
            if (string.IsNullOrEmpty(link))
            {
                return null;
            }
            // A link that contains UrlSchemeSeparator after its first position counts as complete
            // and is returned unchanged.
            if (link.IndexOf(AppConstants.UrlSchemeSeparator, (StringComparison)EmbeddedResourceReader.ReadInt32(8732)) > EmbeddedResourceReader.ReadInt32(8736))
            {
                return link;
            }
            // A link starting with StringConstant18 keeps only the base's prefix up to and
            // including UrlSchemeSeparator, followed by the rest of the link.
            if (link.StartsWith(AppConstants.StringConstant18, (StringComparison)EmbeddedResourceReader.ReadInt32(8740)))
            {
                int schemeIndex;
                schemeIndex = baseUrl.IndexOf(AppConstants.UrlSchemeSeparator, (StringComparison)EmbeddedResourceReader.ReadInt32(8744));
                if (schemeIndex < EmbeddedResourceReader.ReadInt32(8748))
                {
                    return null;
                }
                // Substring keeps schemeIndex plus UrlSchemeSeparator.Length chars, counted from
                // the offset read just before it, and the link loses exactly
                // StringConstant18.Length leading chars before the two parts are joined.
                return StringConcatenator.Concat(baseUrl.Substring(EmbeddedResourceReader.ReadInt32(8752), schemeIndex + AppConstants.UrlSchemeSeparator.Length), link.Substring(AppConstants.StringConstant18.Length));
            }
            // link is non-empty here because of the first check; the char at the position read
            // through EmbeddedResourceReader decides which of the remaining branches runs, with
            // CharConstant54, CharConstant52 and UrlQueryMarker each leading to their own.
            Char firstChar = link[EmbeddedResourceReader.ReadInt32(8756)];
            // Link led by CharConstant54: the base is cut where its host part ends and the link is
            // appended. Both searches start right after UrlSchemeSeparator, so nothing inside the
            // scheme part can be taken for that end.
            if (firstChar == AppConstants.CharConstant54)
            {
                int start;
                start = baseUrl.IndexOf(AppConstants.UrlSchemeSeparator, (StringComparison)EmbeddedResourceReader.ReadInt32(8760));
                if (start < EmbeddedResourceReader.ReadInt32(8764))
                {
                    return null;
                }
                start += AppConstants.UrlSchemeSeparator.Length;
                int end = baseUrl.IndexOf(AppConstants.UrlQueryMarker, start);
                // end has to be found before start is overwritten, because both searches begin
                // just past UrlSchemeSeparator; start is then reused to hold the first
                // CharConstant54 from there on.
                start = baseUrl.IndexOf(AppConstants.CharConstant54, start);
                if (end < EmbeddedResourceReader.ReadInt32(8768))
                {
                    end = baseUrl.Length;
                }
                // Whichever of CharConstant54 and UrlQueryMarker comes first ends the host part.
                // If neither exists, the whole base is used.
                if (start >= EmbeddedResourceReader.ReadInt32(8772) && start < end)
                {
                    end = start;
                }
                if (end >= baseUrl.Length)
                {
                    return StringConcatenator.Concat(baseUrl, link);
                }
                // No separator is inserted between the parts, since the link itself begins with
                // CharConstant54; the cut length end is counted from the offset read for this
                // Substring.
                return StringConcatenator.Concat(baseUrl.Substring(EmbeddedResourceReader.ReadInt32(8776), end), link);
            }
            else if (EmbeddedResourceReader.ReadInt32(8780) < link.Length && firstChar == AppConstants.CharConstant52)
            {
                // Only a link whose leading section matches StringConstant20 over that string's
                // full length takes the parent-walking path; any other CharConstant52 link falls
                // through to the checks that follow this block.
                if (string.Compare(link, EmbeddedResourceReader.ReadInt32(8784), AppConstants.StringConstant20, EmbeddedResourceReader.ReadInt32(8788), AppConstants.StringConstant20.Length, (StringComparison)EmbeddedResourceReader.ReadInt32(8792)) == 0)
                {
                    int start;
                    start = baseUrl.IndexOf(AppConstants.UrlSchemeSeparator, (StringComparison)EmbeddedResourceReader.ReadInt32(8796));
                    if (start < EmbeddedResourceReader.ReadInt32(8800))
                    {
                        return null;
                    }
                    start += AppConstants.UrlSchemeSeparator.Length;
                    int position;
                    int parentCount;
                    position = EmbeddedResourceReader.ReadInt32(8804);
                    parentCount = EmbeddedResourceReader.ReadInt32(8808);
                    while (true)
                    {
                        position = link.IndexOf(AppConstants.StringConstant19, position, (StringComparison)EmbeddedResourceReader.ReadInt32(8812));
                        if (position < EmbeddedResourceReader.ReadInt32(8816))
                        {
                            break;
                        }
                        // Each match of StringConstant19 anywhere from position onward adds the
                        // read step to parentCount, and position skips past the whole match, so
                        // overlapping matches are not counted twice.
                        position += AppConstants.StringConstant19.Length;
                        parentCount += EmbeddedResourceReader.ReadInt32(8820);
                    }
                    // With the counting done, position and start are reused: position becomes the
                    // base's first UrlQueryMarker after the scheme, or the base's length, and
                    // start the first CharConstant54 after the scheme.
                    position = baseUrl.IndexOf(AppConstants.UrlQueryMarker, start);
                    start = baseUrl.IndexOf(AppConstants.CharConstant54, start);
                    if (position < EmbeddedResourceReader.ReadInt32(8824))
                    {
                        position = baseUrl.Length;
                    }
                    // When the base has no CharConstant54 after the scheme, or its first one lies
                    // beyond the query part, start moves to position, so the host part is taken to
                    // run up to the query or to the end.
                    if (start < EmbeddedResourceReader.ReadInt32(8828) || position < start)
                    {
                        start = position;
                    }
                    int step;
                    // Each step moves position back to the previous CharConstant54, searching from
                    // position minus the read offset; reaching start or going before it stops the
                    // walk, so surplus parent steps cannot climb into the host part.
                    for (step = EmbeddedResourceReader.ReadInt32(8832); step <= parentCount; step += EmbeddedResourceReader.ReadInt32(8840))
                    {
                        position = baseUrl.LastIndexOf(AppConstants.CharConstant54, position - EmbeddedResourceReader.ReadInt32(8836));
                        if (position <= start)
                        {
                            break;
                        }
                    }
                    // The base is kept up to the later of position and start, so a walk that ran
                    // out of path ends at the host boundary; StringConstant07 then joins it to the
                    // link with StringConstant19.Length times parentCount leading chars removed.
                    return StringConcat3.Concatenate(baseUrl.Substring(EmbeddedResourceReader.ReadInt32(8844), position < start ? start : position), AppConstants.StringConstant07, link.Substring(AppConstants.StringConstant19.Length * parentCount));
                }
            }
            // Second CharConstant52 case, also reached when the StringConstant20 comparison above
            // failed: if the char at the read position is CharConstant54, the link is joined to
            // the base up to its last CharConstant54 before the query part or end.
            if (EmbeddedResourceReader.ReadInt32(8848) < link.Length && firstChar == AppConstants.CharConstant52)
            {
                if (link[EmbeddedResourceReader.ReadInt32(8852)] == AppConstants.CharConstant54)
                {
                    int start;
                    start = baseUrl.IndexOf(AppConstants.UrlSchemeSeparator, (StringComparison)EmbeddedResourceReader.ReadInt32(8856));
                    if (start < EmbeddedResourceReader.ReadInt32(8860))
                    {
                        return null;
                    }
                    start += AppConstants.UrlSchemeSeparator.Length;
                    int end;
                    end = baseUrl.IndexOf(AppConstants.UrlQueryMarker, start);
                    start = baseUrl.IndexOf(AppConstants.CharConstant54, start);
                    if (end < EmbeddedResourceReader.ReadInt32(8864))
                    {
                        end = baseUrl.Length;
                    }
                    if (start < EmbeddedResourceReader.ReadInt32(8868) || end < start)
                    {
                        start = end;
                    }
                    // The backward search starts before end by the read offset; a result before
                    // the host boundary is replaced by start in the Substring below, so the cut
                    // never falls inside the host or scheme part.
                    end = baseUrl.LastIndexOf(AppConstants.CharConstant54, end - EmbeddedResourceReader.ReadInt32(8872));
                    // The link drops its leading chars up to the read offset before
                    // StringConstant07 joins the two parts.
                    return StringConcat3.Concatenate(baseUrl.Substring(EmbeddedResourceReader.ReadInt32(8876), end < start ? start : end), AppConstants.StringConstant07, link.Substring(EmbeddedResourceReader.ReadInt32(8880)));
                }
            }
            // A link starting with UrlQueryMarker replaces only the base's part from its first
            // UrlQueryMarker on. A base without one, or with one at the very start, gets the link
            // appended as is.
            if (firstChar == AppConstants.UrlQueryMarker)
            {
                int queryIndex;
                // A char argument makes IndexOf search ordinally; unlike the branches around it,
                // this one never looks for UrlSchemeSeparator in the base.
                queryIndex = baseUrl.IndexOf(AppConstants.UrlQueryMarker);
                if (queryIndex <= EmbeddedResourceReader.ReadInt32(8884))
                {
                    return StringConcatenator.Concat(baseUrl, link);
                }
                return StringConcatenator.Concat(baseUrl.Substring(EmbeddedResourceReader.ReadInt32(8888), queryIndex), link);
            }
            // Any other link is resolved against the base's path: the same host-boundary search as
            // in the CharConstant52 cases, then the link is attached after StringConstant07 at the
            // base's last CharConstant54 before the query part or end.
            int hostStart = baseUrl.IndexOf(AppConstants.UrlSchemeSeparator, (StringComparison)EmbeddedResourceReader.ReadInt32(8892));
            if (hostStart < EmbeddedResourceReader.ReadInt32(8896))
            {
                return null;
            }
            hostStart += AppConstants.UrlSchemeSeparator.Length;
            int pathEnd = baseUrl.IndexOf(AppConstants.UrlQueryMarker, hostStart);
            hostStart = baseUrl.IndexOf(AppConstants.CharConstant54, hostStart);
            if (pathEnd < EmbeddedResourceReader.ReadInt32(8900))
            {
                pathEnd = baseUrl.Length;
            }
            if (hostStart < EmbeddedResourceReader.ReadInt32(8904) || pathEnd < hostStart)
            {
                hostStart = pathEnd;
            }
            pathEnd = baseUrl.LastIndexOf(AppConstants.CharConstant54, pathEnd - EmbeddedResourceReader.ReadInt32(8908));
            return StringConcat3.Concatenate(baseUrl.Substring(EmbeddedResourceReader.ReadInt32(8912), pathEnd < hostStart ? hostStart : pathEnd), AppConstants.StringConstant07, link);
        }
        /// <summary>
        /// Rewrites CharConstant45 as SpaceChar and expands escapes led by CharConstant66: four
        /// digits after a CharConstant27 become one char, and two digits become one byte. Bytes
        /// wait in the Utf7Writer and are decoded together with the AppConstants.TextCodePage
        /// encoding, so a multi-byte sequence spread over several escapes decodes as one unit.
        /// </summary>
        public static string DecodeModifiedUtf7(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            // The char buffer is sized to the input length because each input char, or each whole
            // escape, adds at most one char or one byte; the byte buffer later gets the same size.
            Utf7Writer writer = new Utf7Writer(text.Length, Encoding.GetEncoding(AppConstants.TextCodePage));
            for (int index = EmbeddedResourceReader.ReadInt32(8916), length = text.Length; index < length; index += EmbeddedResourceReader.ReadInt32(9008))
            {
                char current = text[index];
                // CharConstant45 is only replaced; a CharConstant66 starts an escape only when the
                // read bound leaves room after it, otherwise it is copied like any other char.
                if (current == AppConstants.CharConstant45)
                {
                    current = AppConstants.SpaceChar;
                }
                else if (current == AppConstants.CharConstant66 && index < length - EmbeddedResourceReader.ReadInt32(8920))
                {
                    // The four-digit form needs the larger room read here; a CharConstant27 too
                    // near the end fails this test, and the chars after CharConstant66 are then
                    // tried as the two-digit form instead.
                    if (text[index + EmbeddedResourceReader.ReadInt32(8924)] == AppConstants.CharConstant27 && index < length - EmbeddedResourceReader.ReadInt32(8928))
                    {
                        int digit1 = HexDigitValue(text[index + EmbeddedResourceReader.ReadInt32(8932)]);
                        int digit2 = HexDigitValue(text[index + EmbeddedResourceReader.ReadInt32(8936)]);
                        int digit3 = HexDigitValue(text[index + EmbeddedResourceReader.ReadInt32(8940)]);
                        int digit4 = HexDigitValue(text[index + EmbeddedResourceReader.ReadInt32(8944)]);
                        // HexDigitValue returns -1 for a char outside its ranges, so one bad digit
                        // cancels the escape: no continue runs, the CharConstant66 is written by
                        // the generic step below, and the following chars are handled on later
                        // iterations.
                        if (digit1 >= EmbeddedResourceReader.ReadInt32(8948) && digit2 >= EmbeddedResourceReader.ReadInt32(8952) && digit3 >= EmbeddedResourceReader.ReadInt32(8956) && digit4 >= EmbeddedResourceReader.ReadInt32(8960))
                        {
                            // The four digit values are shifted by read amounts and OR-ed into one
                            // char, which is written directly and bypasses the code-page decode.
                            current = (Char)((digit1 << EmbeddedResourceReader.ReadInt32(8964)) | (digit2 << EmbeddedResourceReader.ReadInt32(8968)) | (digit3 << EmbeddedResourceReader.ReadInt32(8972)) | digit4);
                            // index moves over the escaped chars; the for loop's own step then
                            // moves past the last one.
                            index += EmbeddedResourceReader.ReadInt32(8976);
                            writer.Write(current);
                            continue;
                        }
                    }
                    else
                    {
                        int high = HexDigitValue(text[index + EmbeddedResourceReader.ReadInt32(8980)]);
                        int low = HexDigitValue(text[index + EmbeddedResourceReader.ReadInt32(8984)]);
                        if (high >= EmbeddedResourceReader.ReadInt32(8988) && low >= EmbeddedResourceReader.ReadInt32(8992))
                        {
                            // The two digit values form one byte, which waits in the writer's byte
                            // buffer for the code-page decode instead of becoming a char on its
                            // own.
                            byte value = (byte)((high << EmbeddedResourceReader.ReadInt32(8996)) | low);
                            index += EmbeddedResourceReader.ReadInt32(9000);
                            writer.Write(value);
                            continue;
                        }
                    }
                }
                // A char with none of the bits of the read mask set goes in as a byte, so it is
                // decoded in sequence with any pending escaped bytes; any other char is stored as
                // is, which first flushes those bytes.
                if ((current & EmbeddedResourceReader.ReadInt32(9004)) == 0)
                {
                    writer.Write((byte)current);
                }
                else
                {
                    writer.Write(current);
                }
            }
            // GetResult flushes the remaining bytes and returns null when no chars were produced.
            return writer.GetResult();
        }
        /// <summary>
        /// Maps a char in any of three ranges to its digit value, each range with its own base; -1
        /// marks a char outside them, which DecodeModifiedUtf7 treats as a failed escape.
        /// </summary>
        private static int HexDigitValue(char value)
        {
            if ((value >= AppConstants.CharConstant07 && value <= AppConstants.LastDigitChar))
            {
                return value - AppConstants.DigitCharBase;
            }
            if ((value >= AppConstants.CharConstant10 && value <= AppConstants.CharConstant11))
            {
                return value - AppConstants.UnsignedConstant03 + EmbeddedResourceReader.ReadInt32(9012);
            }
            if ((value >= AppConstants.CharConstant16 && value <= AppConstants.CharConstant19))
            {
                return value - AppConstants.UnsignedConstant04 + EmbeddedResourceReader.ReadInt32(9016);
            }
            return -1;
        }
        /// <summary>
        /// Returns null for null input. Text without CharConstant64 is returned with leading chars
        /// at or below SpaceChar removed, yet all-whitespace text comes back whole.
        /// </summary>
        public static string EncodeModifiedUtf7(string text)
        {
            if (text == null)
            {
                return null;
            }
            // Without any CharConstant64 there is nothing to replace, so only the leading trim is
            // applied and no StringBuilder is allocated.
            if (text.IndexOf(AppConstants.CharConstant64) < EmbeddedResourceReader.ReadInt32(9020))
            {
                for (int index = EmbeddedResourceReader.ReadInt32(9024), length = text.Length; index < length; index += EmbeddedResourceReader.ReadInt32(9028))
                {
                    if (text[index] > AppConstants.SpaceChar)
                    {
                        // Returning text itself when its first char already passes the test avoids
                        // allocating a copy.
                        if (index == 0)
                        {
                            return text;
                        }
                        return text.Substring(index);
                    }
                }
                return text;
            }
            else
            {
                // Leading chars at or below SpaceChar are dropped until the first other char
                // is seen. After that, every char is kept.
                bool started;
                started = EmbeddedResourceReader.ReadInt32(9032) != 0;
                int length;
                length = text.Length;
                // digits collects the chars of the reference being read so they can be copied back
                // unchanged if it is rejected; buffer receives the output.
                StringBuilder digits = new StringBuilder();
                StringBuilder buffer = new StringBuilder();
                for (int index = EmbeddedResourceReader.ReadInt32(9036); index < length; index += EmbeddedResourceReader.ReadInt32(9168))
                {
                    Char current = text[index];
                    if (!started)
                    {
                        if (current <= AppConstants.SpaceChar)
                        {
                            continue;
                        }
                        started = EmbeddedResourceReader.ReadInt32(9040) != 0;
                    }
                    // CharConstant64 needs room after it per the read bound; one too near the end
                    // is copied by the final else. index is moved onto the marker char.
                    if (current == AppConstants.CharConstant64 && index + EmbeddedResourceReader.ReadInt32(9044) < length)
                    {
                        Char marker = text[index + EmbeddedResourceReader.ReadInt32(9048)];
                        index += EmbeddedResourceReader.ReadInt32(9052);
                        // A CharConstant63 marker starts a numeric reference, and kind picks the
                        // form: CharConstant14 or CharConstant29 lead the form whose digits fall
                        // in the same three ranges HexDigitValue accepts, while a char from
                        // CharConstant07 to LastDigitChar is itself the first digit of the
                        // digits-only form.
                        if (marker == AppConstants.CharConstant63 && index + EmbeddedResourceReader.ReadInt32(9056) < length)
                        {
                            Char kind = text[index + EmbeddedResourceReader.ReadInt32(9060)];
                            index += EmbeddedResourceReader.ReadInt32(9064);
                            if (kind == AppConstants.CharConstant14 || kind == AppConstants.CharConstant29)
                            {
                                int code = EmbeddedResourceReader.ReadInt32(9068);
                                Char next = AppConstants.NoCharSentinel;
                                // scan walks ahead from kind while index is bumped once per
                                // examined char, terminator included, so the outer loop's step
                                // resumes after the last char used here.
                                int scan = index + EmbeddedResourceReader.ReadInt32(9072);
                                while (true)
                                {
                                    // Reaching the end of the text leaves next as NoCharSentinel,
                                    // which counts as an acceptable terminator and is not copied
                                    // back.
                                    if (scan >= length)
                                    {
                                        next = AppConstants.NoCharSentinel;
                                        break;
                                    }
                                    next = text[scan];
                                    index += EmbeddedResourceReader.ReadInt32(9076);
                                    // Accumulation stops at the first char outside the three digit
                                    // ranges or once code exceeds the read limit, so a long digit
                                    // run cannot grow code without bound; the terminator is judged
                                    // after the loop.
                                    if (EmbeddedResourceReader.ReadInt32(9080) < code || (next < AppConstants.CharConstant07 || next > AppConstants.LastDigitChar) && (next < AppConstants.CharConstant10 || next > AppConstants.CharConstant11) && (next < AppConstants.CharConstant16 || next > AppConstants.CharConstant19))
                                    {
                                        break;
                                    }
                                    digits.Append(next);
                                    if (next >= AppConstants.CharConstant07 && next <= AppConstants.LastDigitChar)
                                    {
                                        // Each digit folds into code as code times the read
                                        // multiplier plus its value, using the same per-range
                                        // bases, DigitCharBase, UnsignedConstant03 and
                                        // UnsignedConstant04, as HexDigitValue.
                                        code = code * EmbeddedResourceReader.ReadInt32(9084) + (next - AppConstants.DigitCharBase);
                                    }
                                    else if (next >= AppConstants.CharConstant10 && next <= AppConstants.CharConstant11)
                                    {
                                        code = code * EmbeddedResourceReader.ReadInt32(9088) + (next - AppConstants.UnsignedConstant03) + EmbeddedResourceReader.ReadInt32(9092);
                                    }
                                    else
                                    {
                                        code = code * EmbeddedResourceReader.ReadInt32(9096) + (next - AppConstants.UnsignedConstant04) + EmbeddedResourceReader.ReadInt32(9100);
                                    }
                                    scan += EmbeddedResourceReader.ReadInt32(9104);
                                }
                                // A reference counts only when followed by a char at or below
                                // SpaceChar, CharConstant50, or end of text, and only when
                                // its value fits the limit. Otherwise the original chars are
                                // restored in full.
                                if ((next <= AppConstants.SpaceChar || next == AppConstants.CharConstant50) && EmbeddedResourceReader.ReadInt32(9108) >= code)
                                {
                                    buffer.Append((char)code);
                                }
                                else
                                {
                                    buffer.Append(current);
                                    buffer.Append(marker);
                                    buffer.Append(kind);
                                    buffer.Append(digits.ToString());
                                    if (next != AppConstants.NoCharSentinel)
                                    {
                                        buffer.Append(next);
                                    }
                                }
                                // Setting Length clears digits for the next reference without
                                // creating a new StringBuilder.
                                digits.Length = EmbeddedResourceReader.ReadInt32(9112);
                            }
                            else if (kind >= AppConstants.CharConstant07 && kind <= AppConstants.LastDigitChar)
                            {
                                // In the digits-only form kind is already the first digit, so it
                                // is stored in digits and folded into code before the rest is
                                // scanned; only chars from CharConstant07 to LastDigitChar
                                // continue it.
                                int code = EmbeddedResourceReader.ReadInt32(9116);
                                Char next = AppConstants.NoCharSentinel;
                                digits.Append(kind);
                                code = code * EmbeddedResourceReader.ReadInt32(9120) + (kind - AppConstants.DigitCharBase);
                                int scan = index + EmbeddedResourceReader.ReadInt32(9124);
                                while (true)
                                {
                                    if (scan >= length)
                                    {
                                        next = AppConstants.NoCharSentinel;
                                        break;
                                    }
                                    next = text[scan];
                                    index += EmbeddedResourceReader.ReadInt32(9128);
                                    if (EmbeddedResourceReader.ReadInt32(9132) < code || next < AppConstants.CharConstant07 || next > AppConstants.LastDigitChar)
                                    {
                                        break;
                                    }
                                    digits.Append(next);
                                    code = code * EmbeddedResourceReader.ReadInt32(9136) + (next - AppConstants.DigitCharBase);
                                    scan += EmbeddedResourceReader.ReadInt32(9140);
                                }
                                if ((next <= AppConstants.SpaceChar || next == AppConstants.CharConstant50) && EmbeddedResourceReader.ReadInt32(9144) >= code)
                                {
                                    buffer.Append((char)code);
                                }
                                else
                                {
                                    // kind is not appended separately here because digits already
                                    // begins with it.
                                    buffer.Append(current);
                                    buffer.Append(marker);
                                    buffer.Append(digits.ToString());
                                    if (next != AppConstants.NoCharSentinel)
                                    {
                                        buffer.Append(next);
                                    }
                                }
                                digits.Length = EmbeddedResourceReader.ReadInt32(9148);
                            }
                            else
                            {
                                // Any other kind is not a reference: CharConstant64, the marker
                                // and kind are copied as they are, and scanning continues after
                                // kind.
                                buffer.Append(current);
                                buffer.Append(marker);
                                buffer.Append(kind);
                            }
                        }
                        else
                        {
                            // A marker other than CharConstant63 starts a named reference: the
                            // marker is the name's first char, following chars in the three ranges
                            // tested below extend it, and no length limit applies.
                            Char next = AppConstants.NoCharSentinel;
                            Char replacement;
                            digits.Append(marker);
                            int scan;
                            for (scan = index + EmbeddedResourceReader.ReadInt32(9152); ; scan += EmbeddedResourceReader.ReadInt32(9160))
                            {
                                if (scan >= length)
                                {
                                    next = AppConstants.NoCharSentinel;
                                    break;
                                }
                                next = text[scan];
                                index += EmbeddedResourceReader.ReadInt32(9156);
                                if ((next < AppConstants.CharConstant07 || next > AppConstants.LastDigitChar) && (next < AppConstants.CharConstant10 || next > AppConstants.CharConstant15) && (next < AppConstants.CharConstant16 || next > AppConstants.CharConstant30))
                                {
                                    break;
                                }
                                digits.Append(next);
                            }
                            string name = digits.ToString();
                            digits.Length = EmbeddedResourceReader.ReadInt32(9164);
                            // The name is looked up in CategoryConfig.NamedCharacterLookup only
                            // when followed by a char at or below SpaceChar, CharConstant50 or the
                            // end of text; continue skips the restore code after a hit.
                            if (next <= AppConstants.SpaceChar || next == AppConstants.CharConstant50)
                            {
                                if (CategoryConfig.NamedCharacterLookup.TryGetValue(name, out replacement))
                                {
                                    buffer.Append(replacement);
                                    continue;
                                }
                            }
                            // On a miss or an unaccepted terminator, CharConstant64 and the whole
                            // name are copied back, plus the terminator unless the text ended.
                            buffer.Append(current);
                            buffer.Append(name);
                            if (next != AppConstants.NoCharSentinel)
                            {
                                buffer.Append(next);
                            }
                        }
                    }
                    else
                    {
                        buffer.Append(current);
                    }
                }
                return buffer.ToString();
            }
        }
        /// <summary>
        /// Builds the app's folder paths, each ending in FolderSeparatorChar so file names can be joined
        /// directly. Order matters: each step may return early, which leaves later paths unset.
        /// </summary>
        public static bool InitializePaths()
        {
            // The base folder is the special folder whose enum value is read through
            // EmbeddedResourceReader; FolderSeparator is appended only when the last char is not
            // already FolderSeparatorChar.
            string path = System.Environment.GetFolderPath((System.Environment.SpecialFolder)EmbeddedResourceReader.ReadInt32(9172));
            if (path[path.Length - EmbeddedResourceReader.ReadInt32(9176)] != AppConstants.FolderSeparatorChar)
            {
                path = StringConcatenator.Concat(path, AppConstants.FolderSeparator);
            }
            // DataDirectory and RelationQueueDirectory both sit under that folder, named by
            // CategoryConfig, and each must pass FileOperations.EnsureDirectory before the next
            // step runs.
            CategoryConfig.DataDirectory = StringConcat3.Concatenate(path, CategoryConfig.DataDirectoryName, AppConstants.FolderSeparator);
            if (!FileOperations.EnsureDirectory(CategoryConfig.DataDirectory, EmbeddedResourceReader.ReadInt32(9180) != 0))
            {
                return EmbeddedResourceReader.ReadInt32(9184) != 0;
            }
            CategoryConfig.RelationQueueDirectory = StringConcat3.Concatenate(path, CategoryConfig.RelationQueueDirectoryName, AppConstants.FolderSeparator);
            if (!FileOperations.EnsureDirectory(CategoryConfig.RelationQueueDirectory, EmbeddedResourceReader.ReadInt32(9188) != 0))
            {
                return EmbeddedResourceReader.ReadInt32(9192) != 0;
            }
            // The public downloads directory and the app's cache directory are only recorded, each
            // with FolderSeparator appended when absent; neither goes through EnsureDirectory.
            path = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads).ToString();
            if (path[path.Length - EmbeddedResourceReader.ReadInt32(9196)] != AppConstants.FolderSeparatorChar)
            {
                path = StringConcatenator.Concat(path, AppConstants.FolderSeparator);
            }
            CategoryConfig.DownloadsDirectory = path;
            path = ContentReader.App.Context.CacheDir.AbsolutePath;
            if (path[path.Length - EmbeddedResourceReader.ReadInt32(9200)] != AppConstants.FolderSeparatorChar)
            {
                path = StringConcatenator.Concat(path, AppConstants.FolderSeparator);
            }
            CategoryConfig.CacheDirectory = path;
            // ContentReader.DataFile.load runs only after all four directory fields are set; its
            // result, then PatternMatcher.CheckAvailability, decides which read flag is returned.
            if (ContentReader.DataFile.load())
            {
                return EmbeddedResourceReader.ReadInt32(9204) != 0;
            }
            if (PatternMatcher.CheckAvailability())
            {
                return EmbeddedResourceReader.ReadInt32(9208) != 0;
            }
            return EmbeddedResourceReader.ReadInt32(9212) != 0;
        }
        /// <summary>
        /// Describes how long ago a Unix timestamp was: the difference from Codec.UnixTimeNow falls
        /// into rising brackets, each giving a count plus a suffix from an app string resource, and
        /// anything not above the lower threshold or past the last bracket gets an absolute local
        /// date.
        /// </summary>
        public static string FormatRelativeTime(int timestamp)
        {
            int elapsed = Codec.UnixTimeNow() - timestamp;
            if (elapsed <= EmbeddedResourceReader.ReadInt32(9216) && elapsed >= EmbeddedResourceReader.ReadInt32(9220))
            {
                elapsed = EmbeddedResourceReader.ReadInt32(9224);
            }
            if (elapsed > EmbeddedResourceReader.ReadInt32(9228))
            {
                if (elapsed < EmbeddedResourceReader.ReadInt32(9232))
                {
                    // The first bracket shows StringConstant04 with its suffix instead of a count.
                    return StringConcatenator.Concat(AppConstants.StringConstant04, ContentReader.App.Context.GetString(EmbeddedResourceReader.ReadInt32(9236)));
                }
                else if (elapsed < EmbeddedResourceReader.ReadInt32(9240))
                {
                    // Math.Floor on elapsed divided by the read double truncates to whole units;
                    // InvariantCulture keeps the digits free of culture-specific formatting.
                    elapsed = (int)Math.Floor(elapsed / EmbeddedResourceReader.ReadDouble(9244));
                    string count = elapsed.ToString(CultureInfo.InvariantCulture);
                    return StringConcatenator.Concat(count, ContentReader.App.Context.GetString(EmbeddedResourceReader.ReadInt32(9252)));
                }
                else if (elapsed < EmbeddedResourceReader.ReadInt32(9256))
                {
                    // Here the floored quotient is multiplied by a read value, so the count shown
                    // is rounded down to a multiple of it.
                    elapsed = (int)Math.Floor(elapsed / EmbeddedResourceReader.ReadDouble(9260)) * EmbeddedResourceReader.ReadInt32(9268);
                    string count = elapsed.ToString(CultureInfo.InvariantCulture);
                    return StringConcatenator.Concat(count, ContentReader.App.Context.GetString(EmbeddedResourceReader.ReadInt32(9272)));
                }
                else if (elapsed < EmbeddedResourceReader.ReadInt32(9276))
                {
                    elapsed = (int)Math.Floor(elapsed / EmbeddedResourceReader.ReadDouble(9280));
                    string count = elapsed.ToString(CultureInfo.InvariantCulture);
                    return StringConcatenator.Concat(count, ContentReader.App.Context.GetString(EmbeddedResourceReader.ReadInt32(9288)));
                }
                else if (elapsed < EmbeddedResourceReader.ReadInt32(9292))
                {
                    elapsed = (int)Math.Floor(elapsed / EmbeddedResourceReader.ReadDouble(9296));
                    string count = elapsed.ToString(CultureInfo.InvariantCulture);
                    return StringConcatenator.Concat(count, ContentReader.App.Context.GetString(EmbeddedResourceReader.ReadInt32(9304)));
                }
            }
            // The result of Codec.FromUnixTime is treated as UTC and converted to the device's
            // local zone before CategoryConfig.AbsoluteDateFormat is applied.
            return TimeZoneInfo.ConvertTime(Codec.FromUnixTime(timestamp), TimeZoneInfo.Utc, TimeZoneInfo.Local).ToString(CategoryConfig.AbsoluteDateFormat);
        }
        /// <summary>
        /// Fetches a string resource and replaces each placeholder made of StringConstant14 plus an
        /// index with the matching element of values.
        /// </summary>
        public static string FormatPlaceholders(int resourceId, params string[] values)
        {
            string text = ContentReader.App.Context.GetString(resourceId);
            // The loop runs from the array's length downward, so StringConstant14 followed by 12
            // is replaced before StringConstant14 followed by 1, whose text is a prefix of it and
            // would otherwise break it apart.
            for (int index = (int)StringArrayLength.GetLength(values); index > EmbeddedResourceReader.ReadInt32(9316); index -= EmbeddedResourceReader.ReadInt32(9312))
            {
                // index maps to a position in values by subtracting the read offset;
                // InvariantCulture keeps the index digits plain.
                text = text.Replace(StringConcatenator.Concat(AppConstants.StringConstant14, index.ToString(CultureInfo.InvariantCulture)), values[index - EmbeddedResourceReader.ReadInt32(9308)]);
            }
            return text;
        }
        /// <summary>
        /// Collects decoded output as chars while holding raw bytes in a second buffer; bytes are
        /// converted through the given Encoding and appended at charCount whenever a char is
        /// written or the result is taken, which preserves input order.
        /// </summary>
        sealed class Utf7Writer
        {
            private int charCount;
            private char[] chars;
            private int byteCount;
            private byte[] bytes;
            private Encoding encoding;
            public Utf7Writer(int capacity, Encoding encoding)
            {
                // The byte buffer is not created here; Write(byte) creates it on first use with
                // the char buffer's length.
                this.chars = CharArrayFactory.CreateCharArray(capacity);
                this.encoding = encoding;
            }
            void Flush()
            {
                if (this.byteCount > EmbeddedResourceReader.ReadInt32(46712))
                {
                    // GetChars writes the decoded chars right after those already stored and
                    // returns how many it wrote, which advances charCount; byteCount is then reset
                    // so the byte buffer is reused.
                    this.charCount += this.encoding.GetChars(this.bytes, EmbeddedResourceReader.ReadInt32(46716), this.byteCount, this.chars, this.charCount);
                    this.byteCount = EmbeddedResourceReader.ReadInt32(46720);
                }
            }
            public void Write(char value)
            {
                // Pending bytes are decoded before the char is stored, keeping escaped bytes ahead
                // of the char that followed them.
                if (this.byteCount > EmbeddedResourceReader.ReadInt32(46724))
                {
                    this.Flush();
                }
                int index = this.charCount;
                this.charCount = index + EmbeddedResourceReader.ReadInt32(46728);
                this.chars[index] = value;
            }
            public void Write(byte value)
            {
                if (this.bytes == null)
                {
                    // Created lazily, so input that never yields a byte never allocates this
                    // buffer.
                    this.bytes = ByteArrayFactory.CreateArray((int)CharArrayLength.GetLength(this.chars));
                }
                int index = this.byteCount;
                this.byteCount = index + EmbeddedResourceReader.ReadInt32(46732);
                this.bytes[index] = value;
            }
            public string GetResult()
            {
                if (this.byteCount > EmbeddedResourceReader.ReadInt32(46736))
                {
                    this.Flush();
                }
                // After the final flush the buffers and encoding are replaced by the values of
                // ByteArrayHolder, EncodingHolder and CharArrayHolder; DecodeModifiedUtf7 makes
                // this its last call on the writer.
                this.bytes = ByteArrayHolder.Value;
                this.encoding = EncodingHolder.Value;
                if (this.charCount == 0)
                {
                    this.chars = CharArrayHolder.Value;
                    // No chars written yields null rather than an empty string, matching the null
                    // DecodeModifiedUtf7 returns for empty input.
                    return null;
                }
                string result = new string(this.chars, EmbeddedResourceReader.ReadInt32(46740), this.charCount);
                this.charCount = EmbeddedResourceReader.ReadInt32(46744);
                this.chars = CharArrayHolder.Value;
                return result;
            }
        }
    }
}
