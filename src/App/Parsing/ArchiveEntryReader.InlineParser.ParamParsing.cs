namespace App.Parsing
{
    internal sealed partial class ArchiveEntryReader : PatternMatcher
    {
        internal sealed partial class InlineParser : PatternMatcher.ParamTableReader
        {
            /// <summary>
            /// Reads the parameter text of a domain into IndexedValues. Records have the form key
            /// CharConstant51 value CharConstant50 (see DataFile.DomainSiteContentIdReader); the key
            /// is a Labels name, whose code in LabelOffsets becomes the entry's Offset. The value is
            /// read by the reader of that record: texts (IntTable74), numbers (IntTable75), head
            /// files (IntTable78), cut fragments (IntTable45); every other record is a list of
            /// block rules, read by ReadTokens with the record code as mode. A record with an
            /// unknown key or no value is skipped. The default parameters kept in Items follow the
            /// entries read, so a domain's own entries are found first; this is why cached entries
            /// are dropped when the defaults change.
            /// </summary>
            public void ReadParams(string text)
            {
                int start = 0, end = text != null ? text.Length : 0, pos = 0;
                while (start < end)
                {
                    pos = indexofParam(text, AppConstants.CharConstant51, start, end);
                    int labelIndex = Codec.FindExactRange(Labels, text, start, pos - start);
                    start = pos + 1;
                    pos = indexofParam(text, AppConstants.CharConstant50, start, end);
                    if (labelIndex >= 0 && start < pos)
                    {
                        int id = LabelOffsets[labelIndex];
                        object payload;
                        if (id == PatternMatcher.IntTable74)
                        {
                            payload = ParseItems(text, start, pos);
                        }
                        else if (id == PatternMatcher.IntTable75)
                        {
                            payload = ParseElements(text, start, pos);
                        }
                        else if (id == PatternMatcher.IntTable78)
                        {
                            payload = ParseDescriptors(text, start, pos);
                        }
                        else if (id == PatternMatcher.IntTable45)
                        {
                            payload = ParseOptionSegments(text, start, pos);
                        }
                        else
                        {
                            payload = ReadTokens(text, start, pos, id);
                        }
                        IndexedValues.Add(new PatternMatcher.IndexedValue() { Offset = id, Payload = payload });
                    }
                    start = pos + 1;
                }
                if (Items != null)
                {
                    IndexedValues.AddRange(Items);
                }
            }

            /// <summary>
            /// Reads the attributes a rendered tag keeps, split by CharConstant49: the attribute
            /// name (Level; an unknown one is KindSeparator with its hash in Number) and, after
            /// KeyValueSeparator, the name it is written under (Description). A leading CharConstant56
            /// drops the attribute (IsEnabled false).
            /// </summary>
            private ArchiveEntryReader.ParameterPart[] ParseValueParts(string text, int start, int end)
            {
                int pos = 0;
                do
                {
                    ArchiveEntryReader.ParameterPart part = new ArchiveEntryReader.ParameterPart() { IsEnabled = true };
                    pos = indexofParam(text, AppConstants.CharConstant49, start, end);
                    if (start < pos && text[start] == AppConstants.CharConstant56)
                    {
                        part.IsEnabled = false;
                        start++;
                    }
                    int nameEnd = indexofParam(text, AppConstants.KeyValueSeparator, start, pos);
                    string name = substringParam(text, start, nameEnd) ?? string.Empty;
                    if (!PatternMatcher.SByteByNameMap.TryGetValue(name, out part.Level))
                    {
                        part.Level = PatternMatcher.KindSeparator;
                        part.Number = name.GetHashCode();
                    }
                    if (nameEnd < pos)
                    {
                        part.Description = substringParam(text, nameEnd + 1, pos);
                    }
                    TextEntries.Add(part);
                    start = pos + 1;
                }
                while (end >= start);
                ArchiveEntryReader.ParameterPart[] result = TextEntries.ToArray();
                TextEntries.Clear();
                return result;
            }

            /// <summary>
            /// Reads the tags a group keeps, each ended by CharConstant54: the tag name (Code; an
            /// unknown one is ShortTable04 with its hash in Value), CharConstant53, the tag name
            /// written out (Name, the tag name itself when empty), CharConstant53 and the attributes
            /// it keeps (ParseValueParts). A leading CharConstant56 keeps the tag but hides it
            /// (IsVisible false).
            /// </summary>
            private ArchiveEntryReader.QueryParameter[] ParseQuery(string text, int start, int end)
            {
                int pos = 0;
                do
                {
                    ArchiveEntryReader.QueryParameter parameter = new ArchiveEntryReader.QueryParameter() { IsVisible = true };
                    int recordEnd = indexofParam(text, AppConstants.CharConstant54, start, end);
                    if (start < recordEnd && text[start] == AppConstants.CharConstant56)
                    {
                        parameter.IsVisible = false;
                        start++;
                    }
                    pos = indexofParam(text, AppConstants.CharConstant53, start, recordEnd);
                    string tag = substringParam(text, start, pos) ?? string.Empty;
                    if (!PatternMatcher.ShortByNameMap.TryGetValue(tag, out parameter.Code))
                    {
                        parameter.Code = PatternMatcher.ShortTable04;
                        parameter.Value = tag.GetHashCode();
                    }
                    start = pos + 1;
                    pos = indexofParam(text, AppConstants.CharConstant53, start, recordEnd);
                    parameter.Name = substringParam(text, start, pos) ?? tag;
                    if (pos < recordEnd)
                    {
                        parameter.Entries = ParseValueParts(text, pos + 1, recordEnd);
                    }
                    RecordEntries.Add(parameter);
                    start = recordEnd + 1;
                }
                while (end >= start);
                ArchiveEntryReader.QueryParameter[] result = RecordEntries.ToArray();
                RecordEntries.Clear();
                return result;
            }
        }
    }
}
