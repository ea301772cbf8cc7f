/*
 * Turns the cached title-content text file for one site content id into grouped TitleContentItem
 * records, and copies per-domain parameter blocks from the domain data file into DomainItem
 * records. getTitleContentItems first checks under the domain reader lock that domain data is
 * loaded. It then decides from the interval type and the file's write time whether the cache may
 * be used, reads it, and walks its key and value pairs, grouping consecutive content entries that
 * share a hash. FillDomainItems walks domainHeaderItems and reads each block at its recorded
 * offset and length.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using App.Parsing;

namespace ContentReader {
    public static partial class DataFile {
        public sealed partial class TitleContentExecuter : TitleContentParamReader
        {
            /// <summary>
            /// Returns null when domain data is not loaded or the cache file is missing, stale or
            /// unreadable. It returns an empty array for an empty file or a fresh offline request,
            /// and otherwise the grouped items. updatedate gets the file write time only on the
            /// interval path and stays 0 otherwise.
            /// </summary>
            public TitleContentParamReader.TitleContentItem[] getTitleContentItems(long uniqueid, int sitecontentid, int intervaltype, out int updatedate)
            {
                updatedate = 0;
                bool lockflg = false;
                // The reader lock covers only this check and is released on both the early-return
                // path and the normal path.
                lockflg = DataFile.domainLock.acquireReaderLock();
                {
                    if ((CategoryConfig.DefaultDomainParams == null) || (DataFile.domainHeaderItems == null) || (DataFile.domainHeaderItems.Count <= 0))
                    {
                        DataFile.domainLock.releaseReaderLock(lockflg);
                        return null;
                    }
                }
                DataFile.domainLock.releaseReaderLock(lockflg);

                // Only slots 0, 1, 2, 4 and 6 are filled, and string.Concat treats the null slots
                // as empty. The path is therefore the data directory, the title-content file name,
                // the site content id and the two constants, in that order.
                string[] textarray = new string[16];
                textarray[0] = DataFile.dataDirectory;
                textarray[1] = DataFile.DATAFILES_TEXT[DataFile.DATAFILEINDEX_TITLECONTENT];
                textarray[2] = sitecontentid.ToString(CultureInfo.InvariantCulture);
                textarray[4] = AppConstants.StringConstant02;
                textarray[6] = AppConstants.StringConstant26;
                string path = string.Concat(textarray);
                // Only the four interval types check the file age; any other type reads the file
                // with no age check.
                if ((intervaltype == INTERVALTYPE_INTERVAL) || (intervaltype == INTERVALTYPE_INTERVALOFFLINE) || (intervaltype == INTERVALTYPE_INTERVALREFRESH) || (intervaltype == INTERVALTYPE_INTERVALOFFLINEREFRESH))
                {
                    if (!FileOperations.TryGetLastWriteTime(path, out updatedate)) { return null; }
                    // The cache counts as stale when its write time is at or before now minus the
                    // window. The refresh types use RefreshTitleCacheMaxAge as the window and the others use
                    // TitleCacheMaxAge. For example, with now 1000 and a window of 300, an update
                    // date of 700 is stale and 701 is still fresh.
                    if (Codec.UnixTimeNow() - ((intervaltype == INTERVALTYPE_INTERVALREFRESH) || (intervaltype == INTERVALTYPE_INTERVALOFFLINEREFRESH) ? CategoryConfig.RefreshTitleCacheMaxAge : CategoryConfig.TitleCacheMaxAge) >= updatedate) { return null; }
                    // Offline types return an empty array once the cache is known to be fresh,
                    // without reading it.
                    if ((intervaltype == INTERVALTYPE_INTERVALOFFLINE) || (intervaltype == INTERVALTYPE_INTERVALOFFLINEREFRESH)) { return new TitleContentParamReader.TitleContentItem[0]; }
                }

                string rssfeedtext;
                rssfeedtext = FileOperations.ReadTextFile(path, TitleCacheFileOptions.skipExistenceCheck, TitleCacheFileOptions.retry);
                // A null result means the read failed. The companion file, named by the path plus
                // two constants, is then deleted while ThreadCallRegistry is suspended, and null
                // tells the caller there is no usable cache.
                if (rssfeedtext == null)
                {
                    lockflg = ThreadCallRegistry.Suspend();
                    FileOperations.DeleteFile(path + AppConstants.StringConstant02 + AppConstants.StringConstant27, false, TitleCacheFileOptions.retry);
                    ThreadCallRegistry.Resume(lockflg);
                    return null;
                }
                else
                {
                    // An empty file is a valid cache with no items, so it yields an empty array
                    // rather than null.
                    if (rssfeedtext.Length == 0) { return new TitleContentParamReader.TitleContentItem[0]; }
                }

                // index is the read position and num2 the end of the current key or value. left
                // holds the hash of the group being collected and right the hash of the entry just
                // parsed; list gathers the group and list4 the finished items.
                int index = 0;
                int num2 = 0;
                int length = rssfeedtext.Length;
                int num4 = 0;
                CityHash.uint128 left = new CityHash.uint128();
                CityHash.uint128 right = new CityHash.uint128();
                ContentParamItem contentparamitem = null;
                List<ContentParamItem> list = new List<ContentParamItem>();
                List<TitleContentItem> list4 = new List<TitleContentItem>();
                while (true)
                {
                    if (index < length)
                    {
                        // Each entry is a key ended by CharConstant51 and a value ended by
                        // CharConstant50. The key text is matched against
                        // SETTINGOUTPUTITEMTYPES_TEXT and mapped to a type through
                        // SETTINGOUTPUTITEMTYPES_INDEX.
                        num2 = indexofParam(rssfeedtext, AppConstants.CharConstant51, index);
                        num4 = SETTINGOUTPUTITEMTYPES_INDEX[Codec.FindExactRange(SETTINGOUTPUTITEMTYPES_TEXT, rssfeedtext, index, (num2 - index))];
                        index = num2 + 1;
                        num2 = indexofParam(rssfeedtext, AppConstants.CharConstant50, index);
                        if (num4 == SETTINGOUTPUTITEMTYPE_CONTENT)
                        {
                            // Only content entries are parsed; getContentParamItem also returns
                            // the entry's grouping hash in right.
                            contentparamitem = this.getContentParamItem(rssfeedtext, index, num2, out right);
                        }
                        // The position moves two characters past the value end, so one more
                        // character after CharConstant50 is skipped.
                        index = num2 + 2;
                    }
                    // The first entry of an empty group sets the group hash.
                    if (list.Count == 0) { left = right; }
                    // A group closes at the end of the text or when the new entry's hash differs.
                    // Because right is reset after each added entry, a non-content entry leaves it
                    // at the default value, which closes the group unless the group hash is itself
                    // the default.
                    if ((index >= length) || !left.Equals(right))
                    {
                        // At the end of the text, a pending entry with the matching hash joins the
                        // group before it closes.
                        if (left.Equals(right) && (contentparamitem != null))
                        {
                            list.Add(contentparamitem);
                            contentparamitem = null;
                        }
                        // An item is built only when the group has more than one entry, and list
                        // is cleared only in that case.
                        if (list.Count > 1)
                        {
                            ContentParamItem[] contentparamitems = list.ToArray();
                            TitleContentItem item = new TitleContentItem();
                            list.Clear();
                            item.contentparamitems = contentparamitems;
                            // memberflg starts true and stays true only if every entry is a
                            // member; videoflg is set if any entry has video.
                            item.memberflg = true;
                            int num5 = 0;
                            for (int num6 = item.contentparamitems.Length; num5 < num6; num5++)
                            {
                                ContentParamItem item2 = item.contentparamitems[num5];
                                if (!item2.memberflg) { item.memberflg = false; }
                                if (!item2.memberflg)
                                {
                                    // Only non-member entries whose body length reaches ColumnMinBodyLength
                                    // mark the item as a column.
                                    if (item2.bodylength >= CategoryConfig.ColumnMinBodyLength) { item.columnflg = true; }
                                }
                                if (item2.videoflg) { item.videoflg = true; }
                                if (item.imagesrc == null)
                                {
                                    // For site content ids between MinPageSize and MaxPageSize,
                                    // only the first entry may supply the image. Outside that
                                    // range, the first entry with a non-null thumbnail is used.
                                    if (((sitecontentid < CategoryConfig.MinPageSize) || (sitecontentid > CategoryConfig.MaxPageSize)) || (num5 == 0))
                                    {
                                        item.imagesrc = item2.thumbnailimageurl;
                                        if (item.imagesrc != null)
                                        {
                                            item.firsthash = CityHash.ComputeHash(item2.url);
                                            item.imagereferer = item2.url;
                                            // The image hash mixes the image URL, the item's
                                            // position in the output and uniqueid. For example, an
                                            // image in the third finished item is hashed with
                                            // position 2.
                                            item.imagehash = CityHash.ComputeHash(item.imagesrc + AppConstants.HashKeySeparator + list4.Count.ToString(CultureInfo.InvariantCulture) + AppConstants.HashKeySeparator + uniqueid.ToString(CultureInfo.InvariantCulture));
                                        }
                                    }
                                }
                            }
                            list4.Add(item);
                        }
                        // The loop ends only at the end of the text with no entry pending. A
                        // pending entry with a new hash is first added to list and flushed on the
                        // next pass.
                        if ((index >= length) && (contentparamitem == null)) { break; }
                        left = right;
                    }
                    if (contentparamitem != null)
                    {
                        list.Add(contentparamitem);
                        // right is reset so the next pass does not reuse this entry's hash.
                        right = new CityHash.uint128();
                        contentparamitem = null;
                    }
                }
                TitleContentParamReader.TitleContentItem[] titleContentItemArray = list4.ToArray();
                list4.Clear();
                return titleContentItemArray;
            }
            /// <summary>
            /// Adds one DomainItem per header entry with a nonzero updatedate, reading length bytes
            /// at the header's index. It returns false if the file cannot be opened, a seek fails
            /// or ReadInto returns true, and items added before that stay in domainlist. The reader
            /// is closed on each exit.
            /// </summary>
            private bool FillDomainItems(List<DomainItem> domainlist)
            {
                BufferedFileReader reader = new BufferedFileReader();
                if (!reader.TryOpen(DataFile.dataDirectory + DataFile.DATAFILES_TEXT[DataFile.DATAFILEINDEX_DOMAIN], false, false)) { return false; }
                foreach (KeyValuePair<CityHash.uint128, DataFile.DomainInitializeParam.DomainHeaderItem> pair in DataFile.domainHeaderItems)
                {
                    KeyValuePair<CityHash.uint128, DataFile.DomainInitializeParam.DomainHeaderItem> item = pair;
                    DomainInitializeParam.DomainHeaderItem value = item.Value;
                    if (value.updatedate != 0)
                    {
                        if (!reader.TrySeek(value.index))
                        {
                            reader.Close();
                            return false;
                        }
                        byte[] buffer = new byte[value.length];
                        if (reader.ReadInto(buffer, 0, buffer.Length))
                        {
                            reader.Close();
                            return false;
                        }
                        DomainItem item2 = new DomainItem();
                        // The key is stored in binary form, together with the raw parameter bytes
                        // and the header's update date.
                        item2.hash = item.Key.ToBinary();
                        item2.domainparam = buffer;
                        item2.updatedate = value.updatedate;
                        domainlist.Add(item2);
                    }
                }
                reader.Close();
                return true;
            }
        }
    }
}
