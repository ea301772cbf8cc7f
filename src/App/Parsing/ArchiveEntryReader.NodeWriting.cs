/*
 * Writes the markup for one parsed archive node into a caller-supplied StringBuilder, and also
 * records cache relations or queues downloads for the texts the node refers to. AppendNode chooses
 * an element form or a record form from node.Width, writes the opening tag, and passes token
 * entries to WriteEntries. For each decoded title or description, it computes a CityHash and looks
 * in the data directory for a cache file named after that hash. If the file is present or pending,
 * it writes a relation record to the relation queue directory; otherwise it asks DownloadProcess
 * to fetch the text. The emitted attributes point at the same cache paths that were checked.
 */
using System;
using Android.Runtime;

namespace App.Parsing
{
	internal sealed partial class ArchiveEntryReader : PatternMatcher
	{
		/// <summary>
		/// Only appends to builder and never clears it, so the caller owns its earlier content.
		/// tokens may be null. width is compared only with KindFifth. includeFilter matters only
		/// for an element whose title and description are both uncached.
		/// </summary>
		private void AppendNode(ArchiveEntryReader.NodeInfo node, PatternMatcher.ParsedToken[] tokens, int width, bool includeFilter, global::System.Text.StringBuilder builder)
            {
                // Only one of element and record is assigned, using the same Width test that is
                // repeated at 50 and 53. A node whose Width is one of the three element kinds must
                // be an ElementNode, and any other node must be a FlaggedRecordHeader. Otherwise
                // the as cast yields null and the later member reads throw.
                ArchiveEntryReader.ElementNode element = null;
                ArchiveEntryReader.FlaggedRecordHeader record = null;
                if (node.Width == ElementKind1 || node.Width == ElementKind2 || node.Width == ElementKind3)
                {
                    element = node as ArchiveEntryReader.ElementNode;
                    builder.Append(AppConstants.TagOpenChar);
                    // CountSpecial selects SpecialTagText for both the element form and the record
                    // form, so the tag name alone does not tell the two forms apart.
                    if (node.Count == CountSpecial)
                    {
                        builder.Append(SpecialTagText);
                    }
                    else
                    {
                        builder.Append(ElementTagText);
                    }
                    
                    // CountInline also suppresses the download and cached attributes at 130, so an
                    // inline element carries InlineAttributeText instead of them.
                    if (node.Count == CountInline)
                    {
                        builder.Append(AppConstants.SpaceChar);
                        builder.Append(InlineAttributeText);
                    }
                    
                }
                else
                {
                    record = node as ArchiveEntryReader.FlaggedRecordHeader;
                    builder.Append(AppConstants.TagOpenChar);
                    if (node.Count == CountSpecial)
                    {
                        builder.Append(SpecialTagText);
                    }
                    else
                    {
                        builder.Append(RecordTagText);
                    }
                    
                }
                
                // With null tokens no entries are written. The entry list comes from element or
                // record through the same three-way Width test.
                if (tokens != null)
                {
                    WriteEntries(tokens, EntryStart, EmbeddedResourceReader.ReadInt32(28044), PatternMatcher.ShortTable05, node.Width == ElementKind1 || node.Width == ElementKind2 || node.Width == ElementKind3 ? element.Entries : record.Entries, builder);
                }
                
                if (node.Width == ElementKind1 || node.Width == ElementKind2 || node.Width == ElementKind3)
                {
                    // Only elements that are neither special nor built with width KindFifth are
                    // hashed, checked and possibly downloaded. The others get their raw Title in
                    // the else branch at 217.
                    if (node.Count != CountSpecial && width != KindFifth)
                    {
                        // The hash is taken over the decoded text, not over element.Title. The
                        // cache file name and the download therefore both depend on the decoded
                        // form.
                        var title = DecodeString(element.Title);
                        var titleHash = ContentReader.CityHash.ComputeHash(title);
                        ContentReader.CityHash.uint128 descriptionHash = default(ContentReader.CityHash.uint128);
                        var titleHashText = titleHash.ToString();
                        // descriptionHashText keeps StringHolder.Value unless a description
                        // exists, in which case 89 replaces it with the real hash text.
                        var descriptionHashText = StringHolder.Value;
                        bool titlePending;
                        // The cache file name is the category name, then CacheFilePrefix, then the
                        // hash text. The markup path attributes below repeat the same three parts,
                        // so any change to one must be matched in the other. The out flag reports
                        // a file that is pending rather than present.
                        bool titleCached = FileOperations.CheckFileExists(StringConcat3.Concatenate(CategoryConfig.DataDirectory, CategoryConfig.CacheFilePrefix, titleHashText), out titlePending, EmbeddedResourceReader.ReadInt32(28048) != 0);
                        // descriptionCached starts from a stored flag. It is recomputed only at
                        // 94, when the title is pending but not cached and a description exists.
                        // On every other path this stored flag decides 134 and 154.
                        var descriptionCached = EmbeddedResourceReader.ReadInt32(28052) != 0;
                        // A relation record is written for a pending file as well as a present
                        // one, so the link exists before the file arrives. A pending file also
                        // blocks a second download at 125.
                        if (titleCached || titlePending)
                        {
                            // While ContentHash still has its default value, no relation record is
                            // written. The download calls below still pass ContentHash as it is.
                            if (!ContentHash.Equals(default(ContentReader.CityHash.uint128)))
                            {
                                // The record holds one relation-type byte and two hashes, at a
                                // size and offsets read from the embedded resource. Each
                                // CopyBinary writes a whole hash, so the buffer length must cover
                                // both copies.
                                var buffer = ByteArrayFactory.CreateArray(EmbeddedResourceReader.ReadInt32(28056));
                                buffer[EmbeddedResourceReader.ReadInt32(28060)] = (byte)ContentReader.DataFile.CacheRefreshExecuter.RELATONTYPE_NORMAL;
                                titleHash.CopyBinary(buffer, EmbeddedResourceReader.ReadInt32(28064));
                                ContentHash.CopyBinary(buffer, EmbeddedResourceReader.ReadInt32(28068));
                                var localeCode = CategoryConfig.RelationQueueDirectory;
                                var emptyText = CategoryConfig.RelationQueueFilePrefix;
                                // The random long gives each relation record its own file name, so
                                // two records never share a path. Invariant culture keeps the
                                // digits independent of the current locale.
                                var uniqueId = Codec.UniqueRandomLong();
                                FileOperations.WriteBytesAtomically(StringConcat3.Concatenate(localeCode, emptyText, uniqueId.ToString(System.Globalization.CultureInfo.InvariantCulture)), buffer, EmbeddedResourceReader.ReadInt32(28072) != 0);
                            }
                            
                        }
                        
                        if (element.Description != null)
                        {
                            var description = DecodeString(element.Description);
                            descriptionHash = ContentReader.CityHash.ComputeHash(description);
                            descriptionHashText = descriptionHash.ToString();
                            // When the title file already exists, the description is neither
                            // checked nor downloaded, and descriptionCached keeps its stored
                            // value.
                            if (!titleCached)
                            {
                                // Suppose the title is pending and not cached. The description
                                // file is then checked, and because titlePending is reused as the
                                // out argument, from 94 on it holds the description's pending
                                // state. The test at 111 is therefore about the description, not
                                // the title.
                                if (titlePending)
                                {
                                    descriptionCached = FileOperations.CheckFileExists(StringConcat3.Concatenate(CategoryConfig.DataDirectory, CategoryConfig.CacheFilePrefix, descriptionHashText), out titlePending, EmbeddedResourceReader.ReadInt32(28076) != 0);
                                    if (descriptionCached || titlePending)
                                    {
                                        if (!ContentHash.Equals(default(ContentReader.CityHash.uint128)))
                                        {
                                            byte[] descriptionBuffer = ByteArrayFactory.CreateArray(EmbeddedResourceReader.ReadInt32(28080));
                                            descriptionBuffer[EmbeddedResourceReader.ReadInt32(28084)] = (byte)ContentReader.DataFile.CacheRefreshExecuter.RELATONTYPE_NORMAL;
                                            descriptionHash.CopyBinary(descriptionBuffer, EmbeddedResourceReader.ReadInt32(28088));
                                            ContentHash.CopyBinary(descriptionBuffer, EmbeddedResourceReader.ReadInt32(28092));
                                            var descriptionLocaleCode = CategoryConfig.RelationQueueDirectory;
                                            var descriptionEmptyText = CategoryConfig.RelationQueueFilePrefix;
                                            var descriptionUniqueId = Codec.UniqueRandomLong();
                                            FileOperations.WriteBytesAtomically(StringConcat3.Concatenate(descriptionLocaleCode, descriptionEmptyText, descriptionUniqueId.ToString(System.Globalization.CultureInfo.InvariantCulture)), descriptionBuffer, EmbeddedResourceReader.ReadInt32(28096) != 0);
                                        }
                                        
                                    }
                                    
                                    // This queues the description on its own, since the title is
                                    // already pending and needs no second request.
                                    if (!descriptionCached && !titlePending)
                                    {
                                        DownloadProcess.QueueDownload(ContentHash, descriptionHash, description, DefaultName, Offset, ResponseCallback.FlagForceNetwork | ResponseCallback.FlagSaveToFile | ResponseCallback.ProtocolVersion);
                                    }
                                    
                                }
                                else
                                {
                                    // Here the title is neither cached nor pending, so one call
                                    // queues both the title and the description together with
                                    // their hashes.
                                    DownloadProcess.QueueDownloadWithRegion(ContentHash, titleHash, title, descriptionHash, description, DefaultName, Offset, ResponseCallback.FlagForceNetwork | ResponseCallback.FlagSaveToFile | ResponseCallback.ProtocolVersion);
                                }
                                
                            }
                            
                        }
                        else if (!titleCached && !titlePending)
                        {
                            DownloadProcess.QueueDownload(ContentHash, titleHash, title, DefaultName, Offset, ResponseCallback.FlagForceNetwork | ResponseCallback.FlagSaveToFile | ResponseCallback.ProtocolVersion);
                        }
                        
                        // For non-inline elements, DownloadAttributeText is always written.
                        // CachedAttributeText is added if either text's file was found.
                        if (node.Count != CountInline)
                        {
                            builder.Append(AppConstants.SpaceChar);
                            builder.Append(DownloadAttributeText);
                            if (titleCached || descriptionCached)
                            {
                                builder.Append(AppConstants.SpaceChar);
                                builder.Append(CachedAttributeText);
                            }
                            
                        }
                        
                        // The title cache takes priority over the description cache. If neither
                        // file is present, the markup gets placeholder attributes: the hash and
                        // expected cache path of each text, so that the file can be matched once
                        // it exists.
                        if (titleCached)
                        {
                            builder.Append(AppConstants.SpaceChar);
                            builder.Append(TitleAttributeName);
                            builder.Append(AppConstants.KeyValueSeparator);
                            builder.Append(AppConstants.PrimaryQuoteChar);
                            builder.Append(AppConstants.LocalFileUrlPrefix);
                            builder.Append(CategoryConfig.DataDirectory);
                            builder.Append(CategoryConfig.CacheFilePrefix);
                            builder.Append(titleHashText);
                            builder.Append(AppConstants.PrimaryQuoteChar);
                        }
                        else if (descriptionCached)
                        {
                            builder.Append(AppConstants.SpaceChar);
                            builder.Append(TitleAttributeName);
                            builder.Append(AppConstants.KeyValueSeparator);
                            builder.Append(AppConstants.PrimaryQuoteChar);
                            builder.Append(AppConstants.LocalFileUrlPrefix);
                            builder.Append(CategoryConfig.DataDirectory);
                            builder.Append(CategoryConfig.CacheFilePrefix);
                            builder.Append(descriptionHashText);
                            builder.Append(AppConstants.PrimaryQuoteChar);
                        }
                        else
                        {
                            // includeFilter affects only this uncached element case. It writes a
                            // theme-dependent value under TitleAttributeName. The record branch at
                            // 300 writes its theme value unconditionally.
                            if (includeFilter)
                            {
                                builder.Append(AppConstants.SpaceChar);
                                builder.Append(TitleAttributeName);
                                builder.Append(AppConstants.KeyValueSeparator);
                                builder.Append(AppConstants.PrimaryQuoteChar);
                                builder.Append(CategoryConfig.IsDarkTheme ? FilterOnValue : FilterOffValue);
                                builder.Append(AppConstants.PrimaryQuoteChar);
                            }
                            
                            builder.Append(AppConstants.SpaceChar);
                            builder.Append(HashAttributeName);
                            builder.Append(AppConstants.KeyValueSeparator);
                            builder.Append(AppConstants.PrimaryQuoteChar);
                            builder.Append(titleHashText);
                            builder.Append(AppConstants.PrimaryQuoteChar);
                            builder.Append(AppConstants.SpaceChar);
                            builder.Append(PathAttributeName);
                            builder.Append(AppConstants.KeyValueSeparator);
                            builder.Append(AppConstants.PrimaryQuoteChar);
                            builder.Append(AppConstants.LocalFileUrlPrefix);
                            builder.Append(CategoryConfig.DataDirectory);
                            builder.Append(CategoryConfig.CacheFilePrefix);
                            builder.Append(titleHashText);
                            builder.Append(AppConstants.PrimaryQuoteChar);
                            // The description's hash and path are written only when a description
                            // exists, so the initial value of descriptionHashText never reaches
                            // the markup here.
                            if (element.Description != null)
                            {
                                builder.Append(AppConstants.SpaceChar);
                                builder.Append(DescriptionHashAttributeName);
                                builder.Append(AppConstants.KeyValueSeparator);
                                builder.Append(AppConstants.PrimaryQuoteChar);
                                builder.Append(descriptionHashText);
                                builder.Append(AppConstants.PrimaryQuoteChar);
                                builder.Append(AppConstants.SpaceChar);
                                builder.Append(DescriptionPathAttributeName);
                                builder.Append(AppConstants.KeyValueSeparator);
                                builder.Append(AppConstants.PrimaryQuoteChar);
                                builder.Append(AppConstants.LocalFileUrlPrefix);
                                builder.Append(CategoryConfig.DataDirectory);
                                builder.Append(CategoryConfig.CacheFilePrefix);
                                builder.Append(descriptionHashText);
                                builder.Append(AppConstants.PrimaryQuoteChar);
                            }
                            
                        }
                        
                    }
                    else
                    {
                        // Special elements and width KindFifth get element.Title exactly as
                        // stored: not decoded, not hashed, and with no cache check or download.
                        builder.Append(AppConstants.SpaceChar);
                        builder.Append(TitleAttributeName);
                        builder.Append(AppConstants.KeyValueSeparator);
                        builder.Append(AppConstants.PrimaryQuoteChar);
                        builder.Append(element.Title);
                        builder.Append(AppConstants.PrimaryQuoteChar);
                    }
                    
                    // A special element is closed within the same output. After CloseAttributeText
                    // the opening tag ends, and a second tag built from CharConstant54 and
                    // SpecialTagText follows. The TagCloseChar at 235 ends whichever tag is open.
                    if (node.Count == CountSpecial)
                    {
                        builder.Append(AppConstants.SpaceChar);
                        builder.Append(CloseAttributeText);
                        builder.Append(AppConstants.TagCloseChar);
                        builder.Append(AppConstants.TagOpenChar);
                        builder.Append(AppConstants.CharConstant54);
                        builder.Append(SpecialTagText);
                    }
                    
                    builder.Append(AppConstants.TagCloseChar);
                    // The early return keeps the record form below from running for element nodes.
                    // Non-special elements get no second tag.
                    return;
                }
                
                // The record title is written raw, without decoding, and is left out entirely for
                // CountUntitled.
                if (node.Count != CountUntitled)
                {
                    builder.Append(AppConstants.SpaceChar);
                    builder.Append(TitleAttributeName);
                    builder.Append(AppConstants.KeyValueSeparator);
                    builder.Append(AppConstants.PrimaryQuoteChar);
                    builder.Append(record.Title);
                    builder.Append(AppConstants.PrimaryQuoteChar);
                }
                
                // The record description goes through the same cache handling as an element title,
                // but there is only one text and it is never sent through QueueDownloadWithRegion.
                if (record.Description != null)
                {
                    var recordDescription = DecodeString(record.Description);
                    var recordHash = ContentReader.CityHash.ComputeHash(recordDescription);
                    var recordHashText = recordHash.ToString();
                    bool recordCached;
                    bool recordPending;
                    // If the file is present, the record gets a relation record plus the cached
                    // attribute and a local path. If it is only pending, it gets a relation record
                    // but no download, and it still takes the uncached attribute form at 294.
                    recordCached = FileOperations.CheckFileExists(StringConcat3.Concatenate(CategoryConfig.DataDirectory, CategoryConfig.CacheFilePrefix, recordHashText), out recordPending, EmbeddedResourceReader.ReadInt32(28100) != 0);
                    if (recordCached || recordPending)
                    {
                        if (!ContentHash.Equals(default(ContentReader.CityHash.uint128)))
                        {
                            var recordBuffer = ByteArrayFactory.CreateArray(EmbeddedResourceReader.ReadInt32(28104));
                            recordBuffer[EmbeddedResourceReader.ReadInt32(28108)] = (byte)ContentReader.DataFile.CacheRefreshExecuter.RELATONTYPE_NORMAL;
                            recordHash.CopyBinary(recordBuffer, EmbeddedResourceReader.ReadInt32(28112));
                            ContentHash.CopyBinary(recordBuffer, EmbeddedResourceReader.ReadInt32(28116));
                            var recordLocaleCode = CategoryConfig.RelationQueueDirectory;
                            var recordEmptyText = CategoryConfig.RelationQueueFilePrefix;
                            var recordUniqueId = Codec.UniqueRandomLong();
                            FileOperations.WriteBytesAtomically(StringConcat3.Concatenate(recordLocaleCode, recordEmptyText, recordUniqueId.ToString(System.Globalization.CultureInfo.InvariantCulture)), recordBuffer, EmbeddedResourceReader.ReadInt32(28120) != 0);
                        }
                        
                    }
                    
                    // A download is queued only when the file is neither present nor pending,
                    // which keeps repeated renders from requesting the same hash twice.
                    if (!recordCached && !recordPending)
                    {
                        DownloadProcess.QueueDownload(ContentHash, recordHash, recordDescription, DefaultName, Offset, ResponseCallback.FlagForceNetwork | ResponseCallback.FlagSaveToFile | ResponseCallback.ProtocolVersion);
                    }
                    
                    builder.Append(AppConstants.SpaceChar);
                    builder.Append(DownloadAttributeText);
                    // Unlike the element form, the record form uses RecordPathAttributeName for
                    // the cached path. In the uncached case it uses that same name for the theme
                    // value, followed by the hash and the expected path.
                    if (recordCached)
                    {
                        builder.Append(AppConstants.SpaceChar);
                        builder.Append(CachedAttributeText);
                        builder.Append(AppConstants.SpaceChar);
                        builder.Append(RecordPathAttributeName);
                        builder.Append(AppConstants.KeyValueSeparator);
                        builder.Append(AppConstants.PrimaryQuoteChar);
                        builder.Append(AppConstants.LocalFileUrlPrefix);
                        builder.Append(CategoryConfig.DataDirectory);
                        builder.Append(CategoryConfig.CacheFilePrefix);
                        builder.Append(recordHashText);
                        builder.Append(AppConstants.PrimaryQuoteChar);
                    }
                    else
                    {
                        builder.Append(AppConstants.SpaceChar);
                        builder.Append(RecordPathAttributeName);
                        builder.Append(AppConstants.KeyValueSeparator);
                        builder.Append(AppConstants.PrimaryQuoteChar);
                        builder.Append(CategoryConfig.IsDarkTheme ? FilterOnValue : FilterOffValue);
                        builder.Append(AppConstants.PrimaryQuoteChar);
                        builder.Append(AppConstants.SpaceChar);
                        builder.Append(HashAttributeName);
                        builder.Append(AppConstants.KeyValueSeparator);
                        builder.Append(AppConstants.PrimaryQuoteChar);
                        builder.Append(recordHashText);
                        builder.Append(AppConstants.PrimaryQuoteChar);
                        builder.Append(AppConstants.SpaceChar);
                        builder.Append(PathAttributeName);
                        builder.Append(AppConstants.KeyValueSeparator);
                        builder.Append(AppConstants.PrimaryQuoteChar);
                        builder.Append(AppConstants.LocalFileUrlPrefix);
                        builder.Append(CategoryConfig.DataDirectory);
                        builder.Append(CategoryConfig.CacheFilePrefix);
                        builder.Append(recordHashText);
                        builder.Append(AppConstants.PrimaryQuoteChar);
                    }
                    
                }
                
                // CountExtra is the only count that adds ExtraAttributeText, and this applies to
                // records only.
                if (node.Count == CountExtra)
                {
                    builder.Append(AppConstants.SpaceChar);
                    builder.Append(ExtraAttributeText);
                }
                
                // Every record, whether special or not, gets a separate closing tag at 340 to 351.
                // Elements get one only when special.
                builder.Append(AppConstants.SpaceChar);
                if (node.Count == CountSpecial)
                {
                    builder.Append(CloseAttributeText);
                    builder.Append(AppConstants.SpaceChar);
                    builder.Append(SpecialCloseText);
                }
                else
                {
                    builder.Append(RecordCloseText);
                }
                
                builder.Append(AppConstants.TagCloseChar);
                builder.Append(AppConstants.TagOpenChar);
                builder.Append(AppConstants.CharConstant54);
                // The closing tag name must match the opening choice made at 37: SpecialTagText
                // for CountSpecial, and RecordTagText otherwise.
                if (node.Count == CountSpecial)
                {
                    builder.Append(SpecialTagText);
                }
                else
                {
                    builder.Append(RecordTagText);
                }
                
                builder.Append(AppConstants.TagCloseChar);
            }
	}
}
