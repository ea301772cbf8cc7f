/*
 * Reads the program's data files: a tagged text list of categories, a binary domain file whose
 * header maps 128-bit hashes to byte ranges, and a small text file of default-domain settings.
 * getDomainHeaderItems builds a dictionary of the same type that the two domain lookups read from
 * the shared domainHeaderItems under the domainLock reader lock. Each lookup finds its hash there,
 * then reads exactly that record's bytes from the domain file. The text formats share one layout
 * of name, separator character, value and terminator character, scanned with indexofParam and
 * substringParam.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using App.Parsing;
using static ContentReader.CityHash;

namespace ContentReader
{
    public static partial class DataFile
    {

        public sealed partial class CategoryReader : ParamReader
        {
            /// <summary>
            /// One accepted category record from the parse, or one generated default.
            /// </summary>
            public sealed class CategoryItem
            {
                public int sitecontentid;
                public string category;
            }
            /// <summary>
            /// Adds the visibleflg state that the Gamma tag carries in the text format.
            /// </summary>
            public sealed class CategorySettingItem
            {
                public bool visibleflg;
                public int sitecontentid;
                public string category;
            }

            /// <summary>
            /// Returns the category list, writing and returning generated defaults when the file is
            /// missing or empty. Otherwise the text is scanned tag by tag, and only Alpha tags add
            /// items.
            /// </summary>
            public CategoryItem[] getCategoryItems()
            {
                string path = dataDirectory + DATAFILES_TEXT[DATAFILEINDEX_CATEGORY];
                string cache = FileOperations.ReadTextFile(path, EmbeddedResourceReader.ReadInt32(44984) != 0, EmbeddedResourceReader.ReadInt32(44988) != 0);
                CategoryItem[] hottitles = new CategoryItem[] { };
                if (cache == null || 0 == cache.Length)
                {
                    // The default list is written in the same tag/separator layout that the parser
                    // below reads back. Each record starts with the Gamma tag set to
                    // FlagTrueChar, so the defaults parse as active entries next time.
                    StringBuilder str_build = new StringBuilder();
                    // Defaults come from ResolveCategory for indexes 0 to CategoryCount - 1. It
                    // returns the id and fills the name through its out parameter.
                    hottitles = new CategoryItem[CategoryCount];
                    for (int i = 0, size = hottitles.Length; i < size; ++i)
                    {
                        CategoryItem item = new CategoryItem();
                        item.sitecontentid = ResolveCategory(i, out item.category);
                        str_build.Append(tagNames[CodeGamma])
                                 .Append(AppConstants.CharConstant51)
                                 .Append(AppConstants.FlagTrueChar)
                                 .Append(AppConstants.CharConstant50)
                                 .Append(tagNames[CodeBeta])
                                 .Append(AppConstants.CharConstant51)
                                 .Append(item.sitecontentid.ToString(CultureInfo.InvariantCulture))
                                 .Append(AppConstants.CharConstant50)
                                 .Append(tagNames[CodeAlpha])
                                 .Append(AppConstants.CharConstant51)
                                 .Append(convertParam(item.category))
                                 .Append(AppConstants.CharConstant50);
                        hottitles[i] = item;
                    }
                    cache = str_build.ToString();
                    str_build.Length = 0;
                    FileOperations.SaveTextAtomicAsync(path, cache, false);
                    // The generated items are returned as built, without parsing the text that was
                    // just handed to the save.
                    return hottitles;
                }
                bool param = false;
                int pos = 0;
                int len = cache.Length;
                int sitecontentid = 0;
                List<CategoryItem> ret = new List<CategoryItem>();
                do
                {
                    // Tag names end at CharConstant51 and values end at CharConstant50.
                    int cup = indexofParam(cache, AppConstants.CharConstant51, pos);
                    // tagNames and LabelCodes are parallel arrays, so the position of the matched
                    // name selects the tag code.
                    int t = LabelCodes[Codec.FindExactRange(tagNames, cache, pos, cup - pos)];
                    pos = cup + 1;
                    cup = indexofParam(cache, AppConstants.CharConstant50, pos);
                    if (t == CodeGamma)
                    {
                        // Only the first character of the value is tested. The flag stays set
                        // across later records until another Gamma tag changes it, so entries
                        // after a non-true Gamma are skipped.
                        param = cache[pos] == AppConstants.FlagTrueChar;
                    }
                    else if (t == CodeBeta)
                    {
                        if (param)
                        {
                            // sitecontentid persists between tags. An Alpha tag with no Beta
                            // before it in its record reuses the last accepted id, or 0 at the
                            // start.
                            sitecontentid = Codec.ParseIntRange(cache, pos, cup);
                        }
                    }
                    else if (t == CodeAlpha)
                    {
                        if (param)
                        {
                            // A record is emitted only at its Alpha tag, so Beta must come before
                            // Alpha for the id to belong to that record. With Gamma true, Beta 12
                            // and Alpha "x", the result is an item with id 12 and category "x".
                            CategoryItem item = new CategoryItem
                            {
                                sitecontentid = sitecontentid,
                                category = substringParam(cache, pos, cup),
                            };
                            ret.Add(item);
                        }
                    }
                    pos = cup + 1;
                }
                while (pos < len);
                hottitles = ret.ToArray();
                ret.Clear();
                return hottitles;
            }
        }

        /// <summary>
        /// Returns the raw text of one domain record.
        /// </summary>
        public sealed class DomainParamReader : ParamReader
        {
            public DomainParamReader() : base()
            { }

            /// <summary>
            /// Returns null when no header map is loaded, the hash is unknown, or opening, seeking
            /// or reading the file fails. Every one of these exits releases the reader lock with
            /// the value acquireReaderLock returned.
            /// </summary>
            public string getDomainParam(uint128 hash)
            {
                bool locked = domainLock.acquireReaderLock();
                DomainInitializeParam.DomainHeaderItem domains;
                if (null == domainHeaderItems || !domainHeaderItems.TryGetValue(hash, out domains))
                {
                    domainLock.releaseReaderLock(locked);
                    return null;
                }
                BufferedFileReader accessfile = new BufferedFileReader();
                if (!accessfile.TryOpen(dataDirectory + DATAFILES_TEXT[DATAFILEINDEX_DOMAIN], EmbeddedResourceReader.ReadInt32(45076) != 0, EmbeddedResourceReader.ReadInt32(45080) != 0))
                {
                    domainLock.releaseReaderLock(locked);
                    return null;
                }
                // domains.index is the record's byte offset in the domain file, and domains.length
                // is its size in bytes.
                if (!accessfile.TrySeek(domains.index))
                {
                    accessfile.Close();
                    domainLock.releaseReaderLock(locked);
                    return null;
                }
                byte[] buffer = new byte[domains.length];
                if (accessfile.ReadInto(buffer, 0, buffer.Length))
                {
                    accessfile.Close();
                    domainLock.releaseReaderLock(locked);
                    return null;
                }
                accessfile.Close();
                domainLock.releaseReaderLock(locked);
                // The record bytes are decoded with the code page in AppConstants.BinaryRecordCodePage.
                // The header offsets count bytes, not characters.
                return System.Text.Encoding.GetEncoding(AppConstants.BinaryRecordCodePage).GetString(buffer);
            }
        }

        /// <summary>
        /// Extracts one integer from a nested key/value structure inside a domain record.
        /// </summary>
        public sealed class DomainSiteContentIdReader : ParamReader
        {
            /// <summary>
            /// The two lookup names come from the resource strings. The first selects an outer
            /// field, the second a pair inside that field's value.
            /// </summary>
            private readonly string contentIdKey = ResourceStrings.ReadString(29475);
            private readonly string contentIdValueKey = ResourceStrings.ReadString(29209);
            public DomainSiteContentIdReader() : base()
            { }

            /// <summary>
            /// Reads the record the same way as getDomainParam and returns 0 on every failure or
            /// when nothing matches. A stored value of 0 therefore cannot be told apart from a
            /// miss.
            /// </summary>
            public int getDomainSiteContentId(uint128 hash)
            {
                bool locked = domainLock.acquireReaderLock();
                DomainInitializeParam.DomainHeaderItem domains;
                if (null == domainHeaderItems || !domainHeaderItems.TryGetValue(hash, out domains))
                {
                    domainLock.releaseReaderLock(locked);
                    return 0;
                }
                BufferedFileReader accessfile = new BufferedFileReader();
                if (!accessfile.TryOpen(dataDirectory + DATAFILES_TEXT[DATAFILEINDEX_DOMAIN], EmbeddedResourceReader.ReadInt32(45092) != 0, EmbeddedResourceReader.ReadInt32(45096) != 0))
                {
                    domainLock.releaseReaderLock(locked);
                    return 0;
                }
                if (!accessfile.TrySeek(domains.index))
                {
                    accessfile.Close();
                    domainLock.releaseReaderLock(locked);
                    return 0;
                }
                byte[] buffer = new byte[domains.length];
                if (accessfile.ReadInto(buffer, 0, buffer.Length))
                {
                    accessfile.Close();
                    domainLock.releaseReaderLock(locked);
                    return 0;
                }
                accessfile.Close();
                // The lock is released before parsing, since the rest works only on the local
                // buffer.
                domainLock.releaseReaderLock(locked);

                bool found_index = false;
                int pos = 0;
                int target_pos = 0;
                string s = System.Text.Encoding.GetEncoding(AppConstants.BinaryRecordCodePage).GetString(buffer);
                do
                {
                    target_pos = indexofParam(s, AppConstants.CharConstant51, pos);
                    if (target_pos < 0)
                    {
                        break;
                    }
                    // Name comparison ignores case and requires an exact length match, so a name
                    // that only starts with contentIdKey does not match.
                    found_index = contentIdKey.Length == target_pos - pos && string.Compare(s, pos, contentIdKey, 0, target_pos - pos, StringComparison.OrdinalIgnoreCase) == 0;
                    pos = target_pos + 1;
                    // target_pos marks the end of the outer value and bounds the inner scan.
                    target_pos = indexofParam(s, AppConstants.CharConstant50, pos);
                    if (target_pos < 0)
                    {
                        break;
                    }
                    if (found_index)
                    {
                        // Inside the matched value, pairs have the form name KeyValueSeparator number
                        // CharConstant51. The last pair has no trailing CharConstant51, so it ends
                        // at the outer CharConstant50.
                        int sup = pos;
                        do
                        {
                            // The inner loop walks pairs until one name matches contentIdValueKey
                            // or pos passes target_pos. For a value holding two pairs where only
                            // the second name matches, pos skips past the first pair's
                            // CharConstant51. The second pair's value then runs to target_pos and
                            // is parsed as the result.
                            sup = indexofParam(s, AppConstants.KeyValueSeparator, pos);
                            if (sup < 0)
                            {
                                break;
                            }
                            found_index = contentIdValueKey.Length == sup - pos && string.Compare(s, pos, contentIdValueKey, 0, sup - pos, StringComparison.OrdinalIgnoreCase) == 0;
                            pos = sup + 1;
                            sup = indexofParam(s, AppConstants.CharConstant51, pos, target_pos);
                            if (sup < 0)
                            {
                                sup = target_pos;
                            }
                            if (found_index)
                            {
                                return Codec.ParseIntRange(s, pos, sup);
                            }
                            pos = sup + 1;
                        }
                        while (pos < target_pos);
                    }
                    // A non-matching outer field, or a matched one whose pairs held no
                    // contentIdValueKey, continues with the next field.
                    pos = target_pos + 1;
                }
                while (true);
                // Reached only when a separator search fails, which ends the scan.
                return 0;
            }
        }
        /// <summary>
        /// Parses the binary domain header and the default-domain text file.
        /// </summary>
        public sealed class DomainInitializeParam : ParamReader
        {
            /// <summary>
            /// tagNames and tagIds are parallel. The instance initializer can read the two static
            /// codes because static fields are set before any instance is built.
            /// </summary>
            private readonly string[] tagNames = new string[] { ResourceStrings.ReadString(29492), ResourceStrings.ReadString(28055) };
            private readonly int[] tagIds = new int[] { domainNameCode, domainIdCode };
            private static readonly int domainNameCode = EmbeddedResourceReader.ReadInt32(45308);
            private static readonly int domainIdCode = EmbeddedResourceReader.ReadInt32(45312);
            public DomainInitializeParam() : base()
            { }

            /// <summary>
            /// Header entry for one domain: index and length locate its record, and updatedate is
            /// stored as read.
            /// </summary>
            public struct DomainHeaderItem
            {
                public int index;
                public int length;
                public int updatedate;
            }

            /// <summary>
            /// Returns null if the file cannot be opened or any read fails. Otherwise each hash
            /// maps to its entry.
            /// </summary>
            public Dictionary<uint128, DomainHeaderItem> getDomainHeaderItems()
            {
                byte[] buffer = new byte[EmbeddedResourceReader.ReadInt32(45200)];
                BufferedFileReader accessfile = new BufferedFileReader();
                if (!accessfile.TryOpen(dataDirectory + DATAFILES_TEXT[DATAFILEINDEX_DOMAIN], EmbeddedResourceReader.ReadInt32(45204) != 0, EmbeddedResourceReader.ReadInt32(45208) != 0))
                {
                    return null;
                }
                if (accessfile.ReadInto(buffer, EmbeddedResourceReader.ReadInt32(45212), EmbeddedResourceReader.ReadInt32(45216)))
                {
                    accessfile.Close();
                    return null;
                }
                // eow_index comes from the first header read and bounds the entry loop.
                int eow_index = BitConverter.ToInt32(buffer, EmbeddedResourceReader.ReadInt32(45220));
                Dictionary<uint128, DomainHeaderItem> ret = new Dictionary<uint128, DomainHeaderItem>();
                // The loop counter is compared against eow_index and is not passed to the reads,
                // so how many entries are read depends only on the start value, the step and
                // eow_index.
                for (int index = EmbeddedResourceReader.ReadInt32(45224);
                    index < eow_index;
                    index += EmbeddedResourceReader.ReadInt32(45248))
                {
                    if (accessfile.ReadInto(buffer, EmbeddedResourceReader.ReadInt32(45228), EmbeddedResourceReader.ReadInt32(45232)))
                    {
                        accessfile.Close();
                        return null;
                    }
                    DomainHeaderItem entry = new DomainHeaderItem();
                    unchecked
                    {
                        // The key is built from the entry bytes just read. A repeated hash makes
                        // Dictionary.Add throw ArgumentException.
                        uint128 k = new uint128(buffer);
                        entry.index = BitConverter.ToInt32(buffer, EmbeddedResourceReader.ReadInt32(45236));
                        entry.length = BitConverter.ToInt32(buffer, EmbeddedResourceReader.ReadInt32(45240));
                        entry.updatedate = BitConverter.ToInt32(buffer, EmbeddedResourceReader.ReadInt32(45244));
                        ret.Add(k, entry);
                    }
                }
                accessfile.Close();
                return ret;
            }

            /// <summary>
            /// Reads two settings from name KeyValueSeparator value CharConstant51 pairs and stores
            /// them in CategoryConfig. Returns false, leaving CategoryConfig unchanged, when the
            /// file is missing or empty.
            /// </summary>
            public bool readDefaultDomain()
            {
                string cache = FileOperations.ReadTextFile(dataDirectory + DATAFILES_TEXT[DATAFILEINDEX_DEFAULTDOMAIN], EmbeddedResourceReader.ReadInt32(45252) != 0, EmbeddedResourceReader.ReadInt32(45256) != 0);

                if (cache == null || 0 == cache.Length)
                {
                    return false;
                }
                int pos = 0;
                int len = cache.Length;
                int target_length = 0;
                // If the name key is absent, StringHolder.Value is stored. If the id key is
                // absent, 0 is stored.
                string target_language = StringHolder.Value;
                do
                {
                    int next = indexofParam(cache, AppConstants.KeyValueSeparator, pos);
                    int t = tagIds[Codec.FindExactRange(tagNames, cache, pos, next - pos)];
                    pos = next + 1;
                    // This search is bounded by len, so a last pair with no CharConstant51 still
                    // ends at the end of the text.
                    next = indexofParam(cache, AppConstants.CharConstant51, pos, len);
                    // A key that appears twice keeps its later value.
                    if (t == domainNameCode)
                    {
                        target_language = substringParam(cache, pos, next);
                    }
                    else if (t == domainIdCode)
                    {
                        target_length = Codec.ParseIntRange(cache, pos, next);
                    }
                    pos = next + 1;
                } while (pos < len); 
                // The two fields are written one after the other, not under a lock.
                CategoryConfig.DefaultDomainParams = target_language;
                CategoryConfig.DefaultDomainVersion = target_length;
                return true;
            }
        }

        public sealed partial class RefreshServerExecuter : ParamReader
        {
            /// <summary>
            /// keyNames and keyIds are parallel: the name at each position maps to the id at the
            /// same position.
            /// </summary>
            private readonly string[] keyNames = new string[] { ResourceStrings.ReadString(29515), ResourceStrings.ReadString(29538) };
            private readonly int[] keyIds = new int[] { RefreshDateKeyId, DomainsKeyId };
            private static readonly int RefreshDateKeyId = EmbeddedResourceReader.ReadInt32(45392);
            private static readonly int DomainsKeyId = EmbeddedResourceReader.ReadInt32(45396);
            public RefreshServerExecuter() : base()
            { }
        }
    }
}
