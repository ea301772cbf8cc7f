/*
 * Turns a settings text for one site content id into grouped title-content items and, when the
 * text carries newer settings, saves domain, default-domain and user-agent data under the data
 * directory. output walks the text one setting at a time, using indexofParam to find the
 * delimiters. It collects content items into groups by hash, and it parses domain, default-domain
 * and user-agent key/value pairs only while settingflg is true. An update-date setting compares
 * the text's date with a date stored on disk and can change settingflg, which affects every later
 * setting and the persistence step. Persistence runs under DataFile.domainLock and changes shared
 * static state in DataFile, CategoryConfig, AppConstants and ArchiveEntryReader.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using App.Parsing;

namespace ContentReader
{
    public static partial class DataFile
    {
        public sealed partial class TitleContentExecuter : TitleContentParamReader
        {
            /// <summary>
            /// Returns the groups built from valuetext, or null when the domain merge or a file
            /// step inside the locked section ends early. updatedate receives the value TouchFile
            /// reports on the early path and the current Unix time on the full path. On a null
            /// return it keeps its starting table value.
            /// </summary>
            public TitleContentParamReader.TitleContentItem[] output(long uniqueid, int sitecontentid, int threadprocessid, string valuetext, out int updatedate)
            {
                // settingflg starts from the embedded resource table. It decides whether domain,
                // default-domain and user-agent settings are parsed and whether the locked
                // persistence section runs at all.
                bool settingflg = EmbeddedResourceReader.ReadInt32(46140) != 0;
                // settingstartindex is the single cursor into valuetext. Every parse step advances
                // it past the delimiter it has just found.
                int settingstartindex = EmbeddedResourceReader.ReadInt32(46144);
                int length = valuetext.Length;
                int checkupdatedate = EmbeddedResourceReader.ReadInt32(46148);
                // These start and end pairs bound slices of valuetext that are later saved
                // verbatim. Each start is taken from the first setting of its kind, and each end
                // from the latest one.
                int outputstartindex = EmbeddedResourceReader.ReadInt32(46152);
                int outputendindex = EmbeddedResourceReader.ReadInt32(46156);
                int defaultdomainstartindex = EmbeddedResourceReader.ReadInt32(46160);
                int defaultdomainendindex = EmbeddedResourceReader.ReadInt32(46164);
                int agentstartindex = EmbeddedResourceReader.ReadInt32(46168);
                int agentendindex = EmbeddedResourceReader.ReadInt32(46172);
                // parambegin and paramend receive the version numbers parsed from the
                // default-domain and user-agent settings. After parsing they are compared against
                // the versions held in CategoryConfig.
                int parambegin = EmbeddedResourceReader.ReadInt32(46180);
                int paramend = EmbeddedResourceReader.ReadInt32(46184);
                // firsthash is the hash of the group being collected, and hash is the hash of the
                // most recently parsed content item. A mismatch between them closes the group.
                CityHash.uint128 firsthash = new CityHash.uint128();
                CityHash.uint128 hash = new CityHash.uint128();

                // The update-check path is joined from the data directory, the title-content file
                // name, the site content id as invariant digits, and two constants. TouchFile and
                // the final WriteText target this path, and the update-date setting reads a file
                // whose name extends it.
                string[] updatedatecheckparams = StringArrayFactory.CreateArray(EmbeddedResourceReader.ReadInt32(46188));
                updatedatecheckparams[EmbeddedResourceReader.ReadInt32(46192)] = DataFile.dataDirectory;
                updatedatecheckparams[EmbeddedResourceReader.ReadInt32(46196)] = DataFile.DATAFILES_TEXT[DataFile.DATAFILEINDEX_TITLECONTENT];
                updatedatecheckparams[EmbeddedResourceReader.ReadInt32(46200)] = sitecontentid.ToString(System.Globalization.CultureInfo.InvariantCulture);
                updatedatecheckparams[EmbeddedResourceReader.ReadInt32(46204)] = AppConstants.StringConstant02;
                updatedatecheckparams[EmbeddedResourceReader.ReadInt32(46208)] = AppConstants.StringConstant26;
                string updatedatecheckpath = StringArrayConcat.JoinStrings(updatedatecheckparams);

                // outputbody and imagereferer are overwritten only by the user-agent and
                // default-domain settings. They become the new CategoryConfig texts when their
                // versions are newer.
                string outputbody = StringHolder.Value;

                string imagereferer = StringHolder.Value;
                TitleContentParamReader.ContentParamItem contentitem = null;
                // domainitems can be null. It is created at the first parsed domain setting, and
                // when it is still null the whole domain merge is skipped.
                List<DomainItem> domainitems = DomainItemListHolder.Value;
                List<TitleContentParamReader.ContentParamItem> contentitems = new List<TitleContentParamReader.ContentParamItem>();
                List<TitleContentParamReader.TitleContentItem> titlecontentitems = new List<TitleContentParamReader.TitleContentItem>();
                // updatedate is set here so that every return path leaves the out parameter
                // assigned.
                updatedate = EmbeddedResourceReader.ReadInt32(46212);
                // Each pass consumes one setting: a type name up to CharConstant51, then a body up
                // to CharConstant50. The only exit is the break below, reached once the cursor
                // passes the end of the text with no content item pending.
                while (true)
                {
                    int newsettingstartindex = indexofParam(valuetext, AppConstants.CharConstant51, settingstartindex);
                    int settingitemstartindex = settingstartindex;
                    // When the lookup index is below the table threshold, the type name is not
                    // known. itemtype then takes a fallback value from the table instead of
                    // indexing SETTINGOUTPUTITEMTYPES_INDEX.
                    int itemtypeindex = Codec.FindExactRange(SETTINGOUTPUTITEMTYPES_TEXT, valuetext, settingstartindex, newsettingstartindex - settingstartindex);
                    int itemtype;
                    if (itemtypeindex >= EmbeddedResourceReader.ReadInt32(46216))
                    {
                        itemtype = SETTINGOUTPUTITEMTYPES_INDEX[itemtypeindex];
                    }
                    else
                    {
                        itemtype = EmbeddedResourceReader.ReadInt32(46220);
                    }
                    // Steps over the type delimiter, then finds where this setting's body ends.
                    settingstartindex = newsettingstartindex + EmbeddedResourceReader.ReadInt32(46224);
                    newsettingstartindex = indexofParam(valuetext, AppConstants.CharConstant50, settingstartindex);
                    if (itemtype == TitleContentParamReader.SETTINGOUTPUTITEMTYPE_CONTENT)
                    {
                        // The first content setting fixes the slice start at the beginning of its
                        // type name, so the saved slice holds complete settings.
                        if (outputstartindex < EmbeddedResourceReader.ReadInt32(46228))
                        {
                            outputstartindex = settingitemstartindex;
                        }
                        outputendindex = newsettingstartindex + EmbeddedResourceReader.ReadInt32(46232);
                        // Content items are parsed only for the title-content downloads process.
                        // For any other process id, contentitem stays null, no group ever forms,
                        // and only the slice bounds are recorded.
                        if (threadprocessid == ContentProcess.THREADPROCESSID_TITLECONTENTDOWNLOADS)
                        {
                            contentitem = getContentParamItem(valuetext, settingstartindex, newsettingstartindex, out hash);
                        }
                    }
                    else if (itemtype == TitleContentParamReader.SETTINGOUTPUTITEMTYPE_DOMAIN)
                    {
                        if (settingflg)
                        {
                            // A domain body is a run of key, KeyValueSeparator, value,
                            // CharConstant51. Each key is resolved by a binary search in
                            // PARAMITEMTYPES_TEXT, and keys of other types are stepped over
                            // without being stored.
                            DomainItem domainitem = new DomainItem();
                            do
                            {
                                int paramendindex = indexofParam(valuetext, AppConstants.KeyValueSeparator, settingstartindex);
                                int paramitemtype = PARAMITEMTYPES_INDEX[Codec.BinarySearchRange(PARAMITEMTYPES_TEXT, valuetext, settingstartindex, paramendindex - settingstartindex)];
                                settingstartindex = paramendindex + EmbeddedResourceReader.ReadInt32(46236);
                                paramendindex = indexofParam(valuetext, AppConstants.CharConstant51, settingstartindex, newsettingstartindex);
                                if (paramitemtype == TitleContentParamReader.PARAMITEMTYPE_HASH)
                                {
                                    domainitem.hash = Codec.PackHexBytesRange(valuetext, settingstartindex, paramendindex);
                                }
                                else if (paramitemtype == TitleContentParamReader.PARAMITEMTYPE_DOMAINPARAM)
                                {
                                    // The domain parameter is stored as bytes in
                                    // BinaryRecordCodePage. Its byte length later becomes the
                                    // length field in the binary domain file.
                                    domainitem.domainparam = Encoding.GetEncoding(AppConstants.BinaryRecordCodePage).GetBytes(substringParam(valuetext, settingstartindex, paramendindex));
                                }
                                else if (paramitemtype == TitleContentParamReader.PARAMITEMTYPE_UPDATEDATE)
                                {
                                    domainitem.updatedate = Codec.ParseIntRange(valuetext, settingstartindex, paramendindex);
                                }
                                settingstartindex = paramendindex + EmbeddedResourceReader.ReadInt32(46240);
                            } while (settingstartindex < newsettingstartindex);
                            if (domainitems == null)
                            {
                                domainitems = new List<DomainItem>();
                            }
                            domainitems.Add(domainitem);
                        }
                    }
                    else if (itemtype == TitleContentParamReader.SETTINGOUTPUTITEMTYPE_DEFAULTDOMAIN)
                    {
                        if (settingflg)
                        {
                            // As with content, the first default-domain setting fixes the start of
                            // the slice that is saved to the default-domain file.
                            if (defaultdomainstartindex < EmbeddedResourceReader.ReadInt32(46244))
                            {
                                defaultdomainstartindex = settingstartindex;
                            }
                            defaultdomainendindex = newsettingstartindex;
                            do
                            {
                                int paramendindex = indexofParam(valuetext, AppConstants.KeyValueSeparator, settingstartindex);
                                int paramitemtype = PARAMITEMTYPES_INDEX[Codec.BinarySearchRange(PARAMITEMTYPES_TEXT, valuetext, settingstartindex, paramendindex - settingstartindex)];
                                settingstartindex = paramendindex + EmbeddedResourceReader.ReadInt32(46248);
                                paramendindex = indexofParam(valuetext, AppConstants.CharConstant51, settingstartindex, newsettingstartindex);
                                if (paramitemtype == TitleContentParamReader.PARAMITEMTYPE_DOMAINPARAM)
                                {
                                    // Here the DOMAINPARAM value becomes the default domain text,
                                    // and the UPDATEDATE value becomes its version in parambegin.
                                    imagereferer = substringParam(valuetext, settingstartindex, paramendindex);
                                }
                                else if (paramitemtype == TitleContentParamReader.PARAMITEMTYPE_UPDATEDATE)
                                {
                                    parambegin = Codec.ParseIntRange(valuetext, settingstartindex, paramendindex);
                                }
                                settingstartindex = paramendindex + EmbeddedResourceReader.ReadInt32(46252);
                            } while (settingstartindex < newsettingstartindex);
                        }
                    }
                    else if (itemtype == TitleContentParamReader.SETTINGOUTPUTITEMTYPE_USERAGENTS)
                    {
                        if (settingflg)
                        {
                            // The user-agent slice bounds are tracked the same way as the
                            // default-domain bounds.
                            if (agentstartindex < EmbeddedResourceReader.ReadInt32(46256))
                            {
                                agentstartindex = settingstartindex;
                            }
                            agentendindex = newsettingstartindex;
                            do
                            {
                                int paramendindex = indexofParam(valuetext, AppConstants.KeyValueSeparator, settingstartindex);
                                int paramitemtype = PARAMITEMTYPES_INDEX[Codec.BinarySearchRange(PARAMITEMTYPES_TEXT, valuetext, settingstartindex, paramendindex - settingstartindex)];
                                settingstartindex = paramendindex + EmbeddedResourceReader.ReadInt32(46260);
                                paramendindex = indexofParam(valuetext, AppConstants.CharConstant51, settingstartindex, newsettingstartindex);
                                if (paramitemtype == TitleContentParamReader.PARAMITEMTYPE_USERAGENTS)
                                {
                                    // The USERAGENTS value is the whole agent list text, and the
                                    // UPDATEDATE value becomes its version in paramend.
                                    outputbody = substringParam(valuetext, settingstartindex, paramendindex);
                                }
                                else if (paramitemtype == TitleContentParamReader.PARAMITEMTYPE_UPDATEDATE)
                                {
                                    paramend = Codec.ParseIntRange(valuetext, settingstartindex, paramendindex);
                                }
                                settingstartindex = paramendindex + EmbeddedResourceReader.ReadInt32(46264);
                            } while (settingstartindex < newsettingstartindex);
                        }
                    }
                    else if (itemtype == TitleContentParamReader.SETTINGOUTPUTITEMTYPE_UPDATEDATE)
                    {
                        // Parses the text's date, then reads the stored date from the file beside
                        // the update-check path. If that file has enough text and its date is not
                        // older than checkupdatedate, settingflg is reassigned from the table.
                        // Because settingflg is tested per setting, the change affects only
                        // settings that follow this one and the persistence decision after the
                        // loop.
                        checkupdatedate = Codec.ParseIntRange(valuetext, settingstartindex, newsettingstartindex);
                        string text = FileOperations.ReadTextFile(StringConcat3.Concatenate(updatedatecheckpath, AppConstants.StringConstant02, AppConstants.StringConstant27), EmbeddedResourceReader.ReadInt32(46268) != 0, EmbeddedResourceReader.ReadInt32(46272) != 0);
                        if (text != null && text.Length > EmbeddedResourceReader.ReadInt32(46276))
                        {
                            if (Codec.ParseInt(text) >= checkupdatedate)
                            {
                                settingflg = EmbeddedResourceReader.ReadInt32(46280) != 0;
                            }
                        }
                    }
                    // Moves the cursor past the body delimiter to the next setting's type name.
                    settingstartindex = newsettingstartindex + EmbeddedResourceReader.ReadInt32(46284);
                    // While nothing is queued, the group adopts the current hash, so the first
                    // content item never closes an empty group.
                    if (contentitems.Count == 0)
                    {
                        firsthash = hash;
                    }
                    // A group closes at the end of the text or when hash stops matching firsthash.
                    // A pending item that shares the group's hash joins the group before it
                    // closes. A pending item with a different hash stays in contentitem and is
                    // queued below, where it starts the next group.
                    if (settingstartindex >= length || !firsthash.Equals(hash))
                    {
                        if (firsthash.Equals(hash) && contentitem != null)
                        {
                            contentitems.Add(contentitem);
                            contentitem = null;
                        }
                        // Groups no larger than the table threshold are not emitted. contentitems
                        // is cleared only inside this branch, so those items stay queued and merge
                        // into the following group.
                        if (contentitems.Count > EmbeddedResourceReader.ReadInt32(46288))
                        {
                            // The array is taken before Clear, so the title item keeps its own
                            // copy of the group.
                            TitleContentParamReader.ContentParamItem[] contentparamitems = contentitems.ToArray();
                            TitleContentParamReader.TitleContentItem titlecontentitem = new TitleContentParamReader.TitleContentItem();
                            contentitems.Clear();
                            titlecontentitem.memberflg = EmbeddedResourceReader.ReadInt32(46292) != 0;
                            titlecontentitem.contentparamitems = contentparamitems;
                            // The group is a member group only if every item in it is; a column
                            // group needs a non-member item at least CategoryConfig.ColumnMinBodyLength long,
                            // and any video item marks the group as video.
                            for (int contentitemindex = EmbeddedResourceReader.ReadInt32(46296); contentitemindex < titlecontentitem.contentparamitems.Length; contentitemindex += EmbeddedResourceReader.ReadInt32(46336))
                            {
                                TitleContentParamReader.ContentParamItem generatecontentitem = titlecontentitem.contentparamitems[contentitemindex];
                                if (!generatecontentitem.memberflg)
                                {
                                    titlecontentitem.memberflg = EmbeddedResourceReader.ReadInt32(46300) != 0;
                                }
                                if (!generatecontentitem.memberflg && generatecontentitem.bodylength >= CategoryConfig.ColumnMinBodyLength)
                                {
                                    titlecontentitem.columnflg = EmbeddedResourceReader.ReadInt32(46304) != 0;
                                }
                                if (generatecontentitem.videoflg)
                                {
                                    titlecontentitem.videoflg = EmbeddedResourceReader.ReadInt32(46308) != 0;
                                }
                                // The thumbnail comes from the first item that has one when
                                // sitecontentid is outside MinPageSize to MaxPageSize. Otherwise
                                // only the item at index zero can supply it.
                                if (titlecontentitem.imagesrc == null)
                                {
                                    if (sitecontentid < CategoryConfig.MinPageSize || sitecontentid > CategoryConfig.MaxPageSize || contentitemindex == 0)
                                    {
                                        titlecontentitem.imagesrc = generatecontentitem.thumbnailimageurl;
                                        if (titlecontentitem.imagesrc != null)
                                        {
                                            // The title item's firsthash is the CityHash of the
                                            // chosen item's url, and that url also becomes its
                                            // image referer.
                                            titlecontentitem.firsthash = CityHash.ComputeHash(generatecontentitem.url);
                                            titlecontentitem.imagereferer = generatecontentitem.url;
                                            // imagehash is computed from the thumbnail url, two
                                            // HashKeySeparator parts, this group's position in the
                                            // result list and uniqueid. Two groups, or two calls
                                            // with different ids, that share an image therefore
                                            // get different hashes.
                                            string[] hashfilepath = StringArrayFactory.CreateArray(EmbeddedResourceReader.ReadInt32(46312));
                                            hashfilepath[EmbeddedResourceReader.ReadInt32(46316)] = titlecontentitem.imagesrc;
                                            hashfilepath[EmbeddedResourceReader.ReadInt32(46320)] = AppConstants.HashKeySeparator;
                                            hashfilepath[EmbeddedResourceReader.ReadInt32(46324)] = titlecontentitems.Count.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                            hashfilepath[EmbeddedResourceReader.ReadInt32(46328)] = AppConstants.HashKeySeparator;
                                            hashfilepath[EmbeddedResourceReader.ReadInt32(46332)] = uniqueid.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                            titlecontentitem.imagehash = CityHash.ComputeHash(StringArrayConcat.JoinStrings(hashfilepath));
                                        }
                                    }
                                }
                            }
                            titlecontentitems.Add(titlecontentitem);
                        }
                        // When the text is finished and nothing is pending, the loop stops.
                        // Otherwise the next group starts from the current hash.
                        if (settingstartindex >= length && contentitem == null)
                        {
                            break;
                        }
                        else
                        {
                            firsthash = hash;
                        }
                    }
                    // Queues the pending item and clears hash. A following setting that parses no
                    // content item therefore compares the default value against firsthash.
                    if (contentitem != null)
                    {
                        contentitems.Add(contentitem);
                        hash = default(CityHash.uint128);
                        contentitem = null;
                    }
                }
                // The result array is built before persistence so that both the early path and the
                // full path return the same groups.
                TitleContentParamReader.TitleContentItem[] titlecontentitemarray = titlecontentitems.ToArray();
                titlecontentitems.Clear();
                // When settingflg is false, TouchFile updates the check path and supplies
                // updatedate. The method returns without taking the lock, and domain data and
                // CategoryConfig stay untouched.
                if (!settingflg)
                {
                    FileOperations.TouchFile(updatedatecheckpath, out updatedate, EmbeddedResourceReader.ReadInt32(46340) != 0, EmbeddedResourceReader.ReadInt32(46344) != 0);
                    return titlecontentitemarray;
                }
                // Every return after this point releases the lock with the flag returned here. Any
                // new exit path must do the same.
                bool writelockflg = DataFile.domainLock.acquireWriterLock();
                if (domainitems != null)
                {
                    bool domainflg = EmbeddedResourceReader.ReadInt32(46348) != 0;
                    // The merge with stored headers runs only when the header map exists.
                    // Otherwise domainflg keeps its table value and alone decides whether the file
                    // is rewritten from the parsed list.
                    if (DataFile.domainHeaderItems != null)
                    {
                        DomainInitializeParam.DomainHeaderItem domainparamitem = new DomainInitializeParam.DomainHeaderItem();
                        domainflg = EmbeddedResourceReader.ReadInt32(46352) != 0;
                        // The list is walked from the end, so RemoveAt never shifts entries that
                        // have not been visited yet.
                        for (int domainitemindex = (domainitems.Count - EmbeddedResourceReader.ReadInt32(46356)); domainitemindex >= EmbeddedResourceReader.ReadInt32(46376); domainitemindex -= EmbeddedResourceReader.ReadInt32(46372))
                        {
                            DomainItem domainitem = domainitems[domainitemindex];
                            CityHash.uint128 hash128 = new CityHash.uint128(domainitem.hash);
                            // An entry counts as new when its hash is missing from the map or the
                            // stored updatedate is older. It stays in the list, marks the file for
                            // rewriting, and has its archive entry removed.
                            if (!DataFile.domainHeaderItems.TryGetValue(hash128, out domainparamitem) || domainparamitem.updatedate < domainitem.updatedate)
                            {
                                domainflg = EmbeddedResourceReader.ReadInt32(46360) != 0;
                                if (domainparamitem.updatedate > EmbeddedResourceReader.ReadInt32(46364))
                                {
                                    domainparamitem.updatedate = EmbeddedResourceReader.ReadInt32(46368);
                                    DataFile.domainHeaderItems[hash128] = domainparamitem;
                                }
                                ArchiveEntryReader.RemoveEntry(hash128);
                            }
                            else
                            {
                                // Entries that are not newer than the stored copy are dropped
                                // here. The stored versions are read back into the list by
                                // FillDomainItems.
                                domainitems.RemoveAt(domainitemindex);
                            }
                        }
                        // The stored entries that stay are read back into the list through
                        // FillDomainItems; when that fails, the method returns null here and the
                        // full rewrite below is skipped.
                        if (domainflg && !FillDomainItems(domainitems))
                        {
                            DataFile.domainLock.releaseWriterLock(writelockflg);
                            return null;
                        }
                    }
                    if (domainflg)
                    {
                        // File layout: the item count, then one header per item (hash, byte
                        // offset, byte length, updatedate), then all domainparam bytes in the same
                        // order. Field widths come from the table.
                        ChunkAccumulator sb = new ChunkAccumulator(AppConstants.FileBufferSize);
                        if (DataFile.domainHeaderItems == null)
                        {
                            DataFile.domainHeaderItems = new Dictionary<CityHash.uint128, DomainInitializeParam.DomainHeaderItem>();
                        }
                        else
                        {
                            // The header map is rebuilt from scratch so it mirrors exactly what is
                            // about to be written.
                            DataFile.domainHeaderItems.Clear();
                        }
                        sb.Append(BitConverter.GetBytes(domainitems.Count), EmbeddedResourceReader.ReadInt32(46380), EmbeddedResourceReader.ReadInt32(46384));
                        // paramindex starts at the first byte after all headers, and each offset
                        // adds the lengths before it. For example, with parameters of 5, 7 and 2
                        // bytes and a header block of size B, the offsets are B, B+5 and B+12.
                        int paramindex = EmbeddedResourceReader.ReadInt32(46388) + EmbeddedResourceReader.ReadInt32(46392) * domainitems.Count;
                        for (int domainitemindex = EmbeddedResourceReader.ReadInt32(46396); domainitemindex < domainitems.Count; domainitemindex += EmbeddedResourceReader.ReadInt32(46432))
                        {
                            DomainItem domainitem = domainitems[domainitemindex];
                            DomainInitializeParam.DomainHeaderItem domainheaderitem = new DomainInitializeParam.DomainHeaderItem();
                            domainheaderitem.index = paramindex;
                            domainheaderitem.length = domainitem.domainparam.Length;
                            domainheaderitem.updatedate = domainitem.updatedate;
                            DataFile.domainHeaderItems.Add(new CityHash.uint128(domainitem.hash), domainheaderitem);
                            sb.Append(domainitem.hash, EmbeddedResourceReader.ReadInt32(46400), EmbeddedResourceReader.ReadInt32(46404));
                            sb.Append(BitConverter.GetBytes(paramindex), EmbeddedResourceReader.ReadInt32(46408), EmbeddedResourceReader.ReadInt32(46412));
                            sb.Append(BitConverter.GetBytes(domainitem.domainparam.Length), EmbeddedResourceReader.ReadInt32(46416), EmbeddedResourceReader.ReadInt32(46420));
                            sb.Append(BitConverter.GetBytes(domainitem.updatedate), EmbeddedResourceReader.ReadInt32(46424), EmbeddedResourceReader.ReadInt32(46428));
                            paramindex += domainitem.domainparam.Length;
                        }
                        // The second pass appends the parameter bytes in header order, so each
                        // stored offset points at its own bytes.
                        for (int domainitemindex = EmbeddedResourceReader.ReadInt32(46436); domainitemindex < domainitems.Count; domainitemindex += EmbeddedResourceReader.ReadInt32(46444))
                        {
                            DomainItem domainitem = domainitems[domainitemindex];
                            sb.Append(domainitem.domainparam, EmbeddedResourceReader.ReadInt32(46440), domainitem.domainparam.Length);
                        }
                        byte[] domainparam = sb.ToArray();
                        sb.Reset();
                        // Writes the whole file atomically. If the write fails, the lock is
                        // released and null is returned, although the header map has already been
                        // rebuilt.
                        if (!FileOperations.WriteBytesAtomically(StringConcatenator.Concat(DataFile.dataDirectory, DataFile.DATAFILES_TEXT[DataFile.DATAFILEINDEX_DOMAIN]), domainparam, EmbeddedResourceReader.ReadInt32(46448) != 0))
                        {
                            DataFile.domainLock.releaseWriterLock(writelockflg);
                            return null;
                        }
                    }
                    domainitems.Clear();
                }
                // A newer default-domain version replaces the CategoryConfig text and version,
                // clears all archive entries, and saves the default-domain slice. When
                // SaveTextAtomic reports true, the method releases the lock and returns null.
                if (CategoryConfig.DefaultDomainVersion < parambegin)
                {
                    CategoryConfig.DefaultDomainParams = imagereferer;
                    CategoryConfig.DefaultDomainVersion = parambegin;
                    ArchiveEntryReader.ClearEntries();
                    if (FileOperations.SaveTextAtomic(StringConcatenator.Concat(DataFile.dataDirectory, DataFile.DATAFILES_TEXT[DataFile.DATAFILEINDEX_DEFAULTDOMAIN]), valuetext.Substring(defaultdomainstartindex, defaultdomainendindex - defaultdomainstartindex), EmbeddedResourceReader.ReadInt32(46452) != 0))
                    {
                        DataFile.domainLock.releaseWriterLock(writelockflg);
                        return null;
                    }
                }
                // A newer user-agent version replaces the stored text and splits it from the start
                // into AppConstants.UserAgents. It then saves the user-agent slice, with the same
                // null return when SaveTextAtomic reports true.
                if (CategoryConfig.UserAgentsVersion < paramend)
                {
                    CategoryConfig.UserAgentsText = outputbody;
                    CategoryConfig.UserAgentsVersion = paramend;
                    AppConstants.UserAgents = new ParamReader().splitParam(outputbody, EmbeddedResourceReader.ReadInt32(46456), outputbody.Length);
                    if (FileOperations.SaveTextAtomic(StringConcatenator.Concat(DataFile.dataDirectory, DataFile.DATAFILES_TEXT[DataFile.DATAFILEINDEX_USERAGENTS]), valuetext.Substring(agentstartindex, agentendindex - agentstartindex), EmbeddedResourceReader.ReadInt32(46460) != 0))
                    {
                        DataFile.domainLock.releaseWriterLock(writelockflg);
                        return null;
                    }
                }
                // The lock is released before the update-check file is written. updatedate becomes
                // the current Unix time.
                DataFile.domainLock.releaseWriterLock(writelockflg);
                updatedate = Codec.UnixTimeNow();
                // Saves the slice from the first content setting's type name to the last content
                // body end, along with checkupdatedate. An empty string is saved when no content
                // setting moved outputstartindex past the table threshold.
                FileOperations.WriteText(updatedatecheckpath, (outputstartindex >= EmbeddedResourceReader.ReadInt32(46464)) ? valuetext.Substring(outputstartindex, outputendindex - outputstartindex) : string.Empty, checkupdatedate, EmbeddedResourceReader.ReadInt32(46468) != 0);
                return titlecontentitemarray;
            }
        }
    }
}
