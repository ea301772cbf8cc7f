/*
 * Scans, extracts, escapes and splits parameter text in which a run of AppConstants.EscapeChar
 * characters can make the character after it literal. The indexofParam overloads find the next
 * unescaped delimiter, and the substringParam overloads copy a range while shortening escape runs.
 * convertParam adds escape characters in front of special characters, and splitParam combines
 * indexofParam and substringParam to cut a range at CharConstant54. All text-producing methods
 * build their result in the single textBuilder field and cut it back before returning, so calls on
 * one instance must not overlap.
 */
namespace ContentReader
{
    public class ParamReader
    {
        /// <summary>
        /// Scratch buffer shared by substringParam, convertParam and, through substringParam,
        /// splitParam; each result is taken with ToString and the length is then set back, so the
        /// next call starts from the same point.
        /// </summary>
        System.Text.StringBuilder textBuilder = new System.Text.StringBuilder();

        public ParamReader() { }

        /// <summary>
        /// Returns the position of the first occurrence of value at or after index that is not
        /// consumed by a preceding escape run, or a stored not-found value when the end of the
        /// string is reached.
        /// </summary>
        protected internal int indexofParam(string valuetext, char value, int index)
        {
            // escapeNum counts the consecutive escape characters just read; it is reassigned once
            // a non-escape character ends the run.
            int escapeNum = global::App.Parsing.EmbeddedResourceReader.ReadInt32(35732);
            for (int I = index, N = valuetext.Length; I < N; I += global::App.Parsing.EmbeddedResourceReader.ReadInt32(35760))
            {
                var Read = valuetext[I];
                // Escape characters themselves are never returned as matches, even when value is
                // the escape character.
                if (Read == global::App.Parsing.AppConstants.EscapeChar)
                {
                    escapeNum += global::App.Parsing.EmbeddedResourceReader.ReadInt32(35736);
                    continue;
                }
                else if (escapeNum > global::App.Parsing.EmbeddedResourceReader.ReadInt32(35740))
                {
                    // The run length taken modulo a stored value decides the outcome: on one
                    // result the character is treated as escaped and skipped, otherwise it is
                    // treated as an ordinary character and may match.
                    if (escapeNum % global::App.Parsing.EmbeddedResourceReader.ReadInt32(35744) == global::App.Parsing.EmbeddedResourceReader.ReadInt32(35748))
                    {
                        escapeNum = global::App.Parsing.EmbeddedResourceReader.ReadInt32(35752);
                        continue;
                    }
                    else
                    {
                        escapeNum = global::App.Parsing.EmbeddedResourceReader.ReadInt32(35756);
                    }
                }
                if (Read == value)
                {
                    return I;
                }
            }
            return global::App.Parsing.EmbeddedResourceReader.ReadInt32(35764);
        }
        /// <summary>
        /// Same scan as the single-character overload, but any member of values counts as a match;
        /// Array.IndexOf returning a position at or above the stored threshold is treated as found.
        /// </summary>
        protected internal int indexofParam(string valuetext, char[] values, int index)
        {
            int escapeNum = global::App.Parsing.EmbeddedResourceReader.ReadInt32(35768);
            for (int I = index, N = valuetext.Length; I < N; I += global::App.Parsing.EmbeddedResourceReader.ReadInt32(35800))
            {
                var Read = valuetext[I];
                if (Read == global::App.Parsing.AppConstants.EscapeChar)
                {
                    escapeNum += global::App.Parsing.EmbeddedResourceReader.ReadInt32(35772);
                    continue;
                }
                else if (escapeNum > global::App.Parsing.EmbeddedResourceReader.ReadInt32(35776))
                {
                    if (escapeNum % global::App.Parsing.EmbeddedResourceReader.ReadInt32(35780) == global::App.Parsing.EmbeddedResourceReader.ReadInt32(35784))
                    {
                        escapeNum = global::App.Parsing.EmbeddedResourceReader.ReadInt32(35788);
                        continue;
                    }
                    else
                    {
                        escapeNum = global::App.Parsing.EmbeddedResourceReader.ReadInt32(35792);
                    }
                }
                if (System.Array.IndexOf(values, Read) >= global::App.Parsing.EmbeddedResourceReader.ReadInt32(35796))
                {
                    return I;
                }
            }
            return global::App.Parsing.EmbeddedResourceReader.ReadInt32(35804);
        }

        /// <summary>
        /// Bounded form: scans only [index, endindex) and returns endindex when nothing matches, so
        /// the result can be passed straight to substringParam as an end position. endindex must
        /// not exceed valuetext.Length or the indexer throws.
        /// </summary>
        protected internal int indexofParam(string valuetext, char value, int index, int endindex)
        {
            int escapeNum = global::App.Parsing.EmbeddedResourceReader.ReadInt32(35808);
            for (int I = index; I < endindex; I += global::App.Parsing.EmbeddedResourceReader.ReadInt32(35836))
            {
                var Read = valuetext[I];
                if (Read == global::App.Parsing.AppConstants.EscapeChar)
                {
                    escapeNum += global::App.Parsing.EmbeddedResourceReader.ReadInt32(35812);
                    continue;
                }
                else if (escapeNum > global::App.Parsing.EmbeddedResourceReader.ReadInt32(35816))
                {
                    if (escapeNum % global::App.Parsing.EmbeddedResourceReader.ReadInt32(35820) == global::App.Parsing.EmbeddedResourceReader.ReadInt32(35824))
                    {
                        escapeNum = global::App.Parsing.EmbeddedResourceReader.ReadInt32(35828);
                        continue;
                    }
                    else
                    {
                        escapeNum = global::App.Parsing.EmbeddedResourceReader.ReadInt32(35832);
                    }
                }
                if (Read == value)
                {
                    return I;
                }
            }
            return endindex;
        }
        /// <summary>
        /// Bounded multi-character form, returning endindex when no member of values is found
        /// before it.
        /// </summary>
        protected internal int indexofParam(string valuetext, char[] values, int index, int endindex)
        {
            int escapeNum = global::App.Parsing.EmbeddedResourceReader.ReadInt32(35840);
            for (int I = index; I < endindex; I += global::App.Parsing.EmbeddedResourceReader.ReadInt32(35872))
            {
                var Read = valuetext[I];
                if (Read == global::App.Parsing.AppConstants.EscapeChar)
                {
                    escapeNum += global::App.Parsing.EmbeddedResourceReader.ReadInt32(35844);
                    continue;
                }
                else if (escapeNum > global::App.Parsing.EmbeddedResourceReader.ReadInt32(35848))
                {
                    if (escapeNum % global::App.Parsing.EmbeddedResourceReader.ReadInt32(35852) == global::App.Parsing.EmbeddedResourceReader.ReadInt32(35856))
                    {
                        escapeNum = global::App.Parsing.EmbeddedResourceReader.ReadInt32(35860);
                        continue;
                    }
                    else
                    {
                        escapeNum = global::App.Parsing.EmbeddedResourceReader.ReadInt32(35864);
                    }
                }
                if (System.Array.IndexOf(values, Read) >= global::App.Parsing.EmbeddedResourceReader.ReadInt32(35868))
                {
                    return I;
                }
            }
            return endindex;
        }

        /// <summary>
        /// Copies valuetext[index..endindex) into textBuilder, writing each escape run back in
        /// shortened form before the character that ends it.
        /// </summary>
        protected internal string substringParam(string valuetext, int index, int endindex)
        {
            int escapeNum = global::App.Parsing.EmbeddedResourceReader.ReadInt32(35876);
            for (int I = index; I < endindex; I += global::App.Parsing.EmbeddedResourceReader.ReadInt32(35928))
            {
                var Read = valuetext[I];
                // Escape characters are only counted here; they are written out, in reduced
                // number, when the run ends.
                if (Read == global::App.Parsing.AppConstants.EscapeChar)
                {
                    escapeNum += global::App.Parsing.EmbeddedResourceReader.ReadInt32(35900);
                    continue;
                }
                else {
                    // The number of escape characters kept is escapeNum minus one of two stored
                    // amounts, chosen by whether escapeNum exceeds a stored threshold; a zero or
                    // negative count writes none.
                    for (int J = global::App.Parsing.EmbeddedResourceReader.ReadInt32(35904), M = (escapeNum > global::App.Parsing.EmbeddedResourceReader.ReadInt32(35908) ? escapeNum - global::App.Parsing.EmbeddedResourceReader.ReadInt32(35916) : escapeNum - global::App.Parsing.EmbeddedResourceReader.ReadInt32(35912)); J < M; J += global::App.Parsing.EmbeddedResourceReader.ReadInt32(35920))
                    {
                        textBuilder.Append(global::App.Parsing.AppConstants.EscapeChar);
                    }
                    escapeNum = global::App.Parsing.EmbeddedResourceReader.ReadInt32(35924);
                    textBuilder.Append(Read);
                }
            }
            // Flushes a run that reaches endindex using the same reduction as inside the loop, so
            // trailing escape characters are not lost.
            for (int J = global::App.Parsing.EmbeddedResourceReader.ReadInt32(35880), M = (escapeNum > global::App.Parsing.EmbeddedResourceReader.ReadInt32(35884) ? escapeNum - global::App.Parsing.EmbeddedResourceReader.ReadInt32(35892) : escapeNum - global::App.Parsing.EmbeddedResourceReader.ReadInt32(35888)); J < M; J += global::App.Parsing.EmbeddedResourceReader.ReadInt32(35896))
            {
                textBuilder.Append(global::App.Parsing.AppConstants.EscapeChar);
            }
            // When textBuilder ends up empty the method returns null rather than an empty string,
            // and splitParam places such nulls into its result.
            if (textBuilder.Length == 0)
            {
                return null;
            }
            else
            {
                string value = textBuilder.ToString();
                textBuilder.Length = global::App.Parsing.EmbeddedResourceReader.ReadInt32(35932);
                return value;
            }
        }

        /// <summary>
        /// Copies from index until an unescaped value or endindex and reports the stopping position
        /// in index2; the delimiter itself is not copied. The result is null when nothing was
        /// copied.
        /// </summary>
        protected internal string substringParam(string valuetext, char value, int index, int endindex, out int index2)
        {
            int escapeNum = global::App.Parsing.EmbeddedResourceReader.ReadInt32(35936);
            int I = index;
            while (true)
            {
                // Reaching endindex flushes any pending escape run and sets index2 to endindex,
                // which tells the caller that no delimiter was found.
                if (I >= endindex)
                {
                    for (int J = global::App.Parsing.EmbeddedResourceReader.ReadInt32(35940), M = (escapeNum > global::App.Parsing.EmbeddedResourceReader.ReadInt32(35944) ? escapeNum - global::App.Parsing.EmbeddedResourceReader.ReadInt32(35952) : escapeNum - global::App.Parsing.EmbeddedResourceReader.ReadInt32(35948)); J < M; J += global::App.Parsing.EmbeddedResourceReader.ReadInt32(35956))
                    {
                        textBuilder.Append(global::App.Parsing.AppConstants.EscapeChar);
                    }
                    index2 = endindex;
                    break;
                }
                var Read = valuetext[I];
                if (Read == global::App.Parsing.AppConstants.EscapeChar)
                {
                    escapeNum += global::App.Parsing.EmbeddedResourceReader.ReadInt32(35960);
                }
                else
                {
                    // Only a character with escapeNum equal to zero, meaning no escape character
                    // right before it, can stop the copy; any other character, including value
                    // after a run, is appended.
                    if (escapeNum > global::App.Parsing.EmbeddedResourceReader.ReadInt32(35964))
                    {
                        for (int J = global::App.Parsing.EmbeddedResourceReader.ReadInt32(35968), M = (escapeNum > global::App.Parsing.EmbeddedResourceReader.ReadInt32(35972) ? escapeNum - global::App.Parsing.EmbeddedResourceReader.ReadInt32(35980) : escapeNum - global::App.Parsing.EmbeddedResourceReader.ReadInt32(35976)); J < M; J += global::App.Parsing.EmbeddedResourceReader.ReadInt32(35984))
                        {
                            textBuilder.Append(global::App.Parsing.AppConstants.EscapeChar);
                        }
                    }
                    else if (Read == value && escapeNum == 0)
                    {
                        index2 = I;
                        break;
                    }
                    escapeNum = global::App.Parsing.EmbeddedResourceReader.ReadInt32(35988);
                    textBuilder.Append(Read);
                }
                I += global::App.Parsing.EmbeddedResourceReader.ReadInt32(35992);
            }
            if (textBuilder.Length == 0)
            {
                return null;
            }
            else
            {
                string text = textBuilder.ToString();
                textBuilder.Length = global::App.Parsing.EmbeddedResourceReader.ReadInt32(35996);
                return text;
            }
        }

        /// <summary>
        /// Same as the previous overload, but stops at the first member of values that has no
        /// escape run directly before it.
        /// </summary>
        protected internal string substringParam(string valuetext, char[] values, int index, int endindex, out int index2)
        {
            int escapeNum = global::App.Parsing.EmbeddedResourceReader.ReadInt32(36000);
            int I = index;
            while (true)
            {
                if (I >= endindex)
                {
                    for (int J = global::App.Parsing.EmbeddedResourceReader.ReadInt32(36004), M = (escapeNum > global::App.Parsing.EmbeddedResourceReader.ReadInt32(36008) ? escapeNum - global::App.Parsing.EmbeddedResourceReader.ReadInt32(36016) : escapeNum - global::App.Parsing.EmbeddedResourceReader.ReadInt32(36012)); J < M; J += global::App.Parsing.EmbeddedResourceReader.ReadInt32(36020))
                    {
                        textBuilder.Append(global::App.Parsing.AppConstants.EscapeChar);
                    }
                    index2 = endindex;
                    break;
                }
                var Read = valuetext[I];
                if (Read == global::App.Parsing.AppConstants.EscapeChar)
                {
                    escapeNum += global::App.Parsing.EmbeddedResourceReader.ReadInt32(36024);
                }
                else
                {
                    if (escapeNum > global::App.Parsing.EmbeddedResourceReader.ReadInt32(36028))
                    {
                        for (int J = global::App.Parsing.EmbeddedResourceReader.ReadInt32(36032), M = (escapeNum > global::App.Parsing.EmbeddedResourceReader.ReadInt32(36036) ? escapeNum - global::App.Parsing.EmbeddedResourceReader.ReadInt32(36044) : escapeNum - global::App.Parsing.EmbeddedResourceReader.ReadInt32(36040)); J < M; J += global::App.Parsing.EmbeddedResourceReader.ReadInt32(36048))
                        {
                            textBuilder.Append(global::App.Parsing.AppConstants.EscapeChar);
                        }
                    }
                    else if (escapeNum == 0)
                    {
                        // Array.IndexOf compared with a stored threshold decides membership, as in
                        // the char[] indexofParam overloads.
                        if (System.Array.IndexOf(values, Read) >= global::App.Parsing.EmbeddedResourceReader.ReadInt32(36052))
                        {
                            index2 = I;
                            break;
                        }
                    }
                    escapeNum = global::App.Parsing.EmbeddedResourceReader.ReadInt32(36056);
                    textBuilder.Append(Read);
                }
                I += global::App.Parsing.EmbeddedResourceReader.ReadInt32(36060);
            }
            if (textBuilder.Length == 0)
            {
                return null;
            }
            else
            {
                string value = textBuilder.ToString();
                textBuilder.Length = global::App.Parsing.EmbeddedResourceReader.ReadInt32(36064);
                return value;
            }
        }

        /// <summary>
        /// Escapes valuetext so the methods above can read it back; null input gives null. Unlike
        /// substringParam, it returns the builder contents even when they are empty.
        /// </summary>
        public string convertParam(string valuetext)
        {
            if (valuetext == null) return null;
            // scape is a flag assigned from stored numbers: by the escape branch when it is false,
            // and by the next non-escape character when it is true.
            bool scape = global::App.Parsing.EmbeddedResourceReader.ReadInt32(36068) != 0;
            for (int I = global::App.Parsing.EmbeddedResourceReader.ReadInt32(36072), N = valuetext.Length; I < N; I += global::App.Parsing.EmbeddedResourceReader.ReadInt32(36084))
            {
                var Read = valuetext[I];
                if (Read == global::App.Parsing.AppConstants.EscapeChar)
                {
                    // When scape is false, an escape character is written three times in total:
                    // twice here and once by the shared Append at the end of the loop body. When
                    // scape is true, it is written once.
                    if (!scape)
                    {
                        scape = global::App.Parsing.EmbeddedResourceReader.ReadInt32(36076) != 0;
                        textBuilder.Append(global::App.Parsing.AppConstants.EscapeChar);
                        textBuilder.Append(global::App.Parsing.AppConstants.EscapeChar);
                    }
                }
                else if(scape)
                {
                    // A non-escape character arriving while scape is true is written as it is,
                    // skipping the special-character check below.
                    scape = global::App.Parsing.EmbeddedResourceReader.ReadInt32(36080) != 0;
                }
                else if (Read == global::App.Parsing.AppConstants.CharConstant49 || Read == global::App.Parsing.AppConstants.CharConstant51 ||
                    Read == global::App.Parsing.AppConstants.CharConstant50 || Read == global::App.Parsing.AppConstants.CharConstant54 ||
                    Read == global::App.Parsing.AppConstants.CharConstant53 || Read == global::App.Parsing.AppConstants.CharConstant61)
                {
                    // Each of the six listed characters gets one escape character in front;
                    // CharConstant54, the separator that splitParam cuts on, is among them.
                    textBuilder.Append(global::App.Parsing.AppConstants.EscapeChar);
                }
                textBuilder.Append(Read);
            }
            var value= textBuilder.ToString();
            textBuilder.Length = global::App.Parsing.EmbeddedResourceReader.ReadInt32(36088);
            return value;
        }

        /// <summary>
        /// Splits valuetext[startindex..endindex) at unescaped CharConstant54 characters and passes
        /// each piece through substringParam, so pieces come back with escape runs shortened and
        /// pieces that produce no text come back as null.
        /// </summary>
        public string[] splitParam(string valuetext, int startindex, int endindex)
        {
            int index = global::App.Parsing.EmbeddedResourceReader.ReadInt32(36092);
            System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
            do
            {
                // Bounded indexofParam returns endindex when no separator remains, so the last
                // piece runs to the end of the range.
                index = indexofParam(valuetext, global::App.Parsing.AppConstants.CharConstant54, startindex, endindex);
                list.Add(substringParam(valuetext, startindex, index));
                // Advances past the separator by a stored step; when that lands exactly on
                // endindex, the loop runs once more and adds the substring of an empty range.
                startindex = index + global::App.Parsing.EmbeddedResourceReader.ReadInt32(36096);
            } while (endindex >= startindex);
            string[] result = list.ToArray();
            list.Clear();
            return result;
        }

    }
}
