/*
 * Merges incoming bookmark items into the stored bookmark list, or removes matching entries, then
 * writes the whole list back as token-delimited text and queues the affected first-hash values as
 * relation records. The stored list comes from getBookmarkItems. The uniqueid argument decides
 * whether the incoming array adds entries or removes them. The text is saved atomically before any
 * queue file is written, and the surviving list is returned to the caller. The nested BookmarkItem
 * type is the record handled at every step, and each bookmark's content param items are serialized
 * inside it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using App.Parsing;

namespace ContentReader
{
    public static partial class DataFile
    {
        public sealed partial class BookmarkExecuter : ParamReader
        {
            /// <summary>
            /// Plain mutable record for one bookmark. A firsthash equal to a default-constructed
            /// uint128 is treated as having no hash, so such items add nothing to the relation
            /// queue. A null contentparamitems makes output skip the nested block for that
            /// bookmark.
            /// </summary>
            public sealed class BookmarkItem
            {
                public bool fitflg;
                public bool memberflg;
                public bool columnflg;
                public bool videoflg;
                public int localid;
                public int pageno;
                public CityHash.uint128 hash;
                public CityHash.uint128 firsthash;
                public CityHash.uint128 domainhash;
                public string url;
                public string referer;
                public string title;
                public string domainname;
                public string thumbnailimageurl;
                public CityHash.uint128 thumbnailimagehash;
                public DataFile.TitleContentParamReader.ContentParamItem[] contentparamitems;
                public int updatedate;
            }

            /// <summary>
            /// With uniqueid 0 the incoming items are appended to the stored list and replace
            /// stored entries with the same URL; with any other uniqueid they act as removals.
            /// Returns the resulting list as a new array, or null when the save call returns true.
            /// </summary>
            public DataFile.BookmarkExecuter.BookmarkItem[] output(long uniqueid, DataFile.BookmarkExecuter.BookmarkItem[] bookmarkitems)
            {
                // Counts how many leading entries of uint128List come from added items. Records at
                // indexes below it get the bookmark type and the rest get the remove type. It
                // stays 0 in the removal branch.
                int findCount = 0;
                // Collects the first hashes to queue: added items first, then trimmed or removed
                // ones. The type-byte loop further down depends on this order.
                List<CityHash.uint128> uint128List = new List<CityHash.uint128>();
                // Copied into a List so entries can be removed and appended in place.
                List<DataFile.BookmarkExecuter.BookmarkItem> bookmarkItemList = new List<DataFile.BookmarkExecuter.BookmarkItem>(this.getBookmarkItems(uniqueid));
                StringBuilder stringBuilder1 = new StringBuilder();
                if (uniqueid == 0L)
                {
                    for (int index1 = 0; index1 < (int)BookmarkItemLength.GetLength(bookmarkitems); ++index1)
                    {
                        DataFile.BookmarkExecuter.BookmarkItem bookmarkitem = bookmarkitems[index1];
                        // Scanning from the end and breaking on the first ordinal URL match
                        // removes only the most recent stored duplicate for each incoming item.
                        // The replaced entry's hash is not queued because the incoming item takes
                        // its place.
                        for (int index2 = bookmarkItemList.Count - 1; index2 >= 0; --index2)
                        {
                            if (bookmarkitem.url.Equals(bookmarkItemList[index2].url, StringComparison.Ordinal))
                            {
                                bookmarkItemList.RemoveAt(index2);
                                break;
                            }
                        }
                        // Items whose firsthash equals the default value are appended to the list
                        // but are not counted or queued.
                        if (!bookmarkitem.firsthash.Equals(new CityHash.uint128()))
                        {
                            ++findCount;
                            uint128List.Add(bookmarkitem.firsthash);
                        }
                    }
                    // Trims the oldest entries from the front so that stored plus incoming items
                    // fit the limit. Example: 5 entries left after deduplication, 3 incoming and a
                    // limit of 6 give num1 = 2, so entries 0 and 1 are dropped and their
                    // non-default first hashes are queued as removals.
                    if (bookmarkItemList.Count + (int)BookmarkItemLength.GetLength(bookmarkitems) > CategoryConfig.MaxBookmarkCount)
                    {
                        int num1 = bookmarkItemList.Count + (int)BookmarkItemLength.GetLength(bookmarkitems) - CategoryConfig.MaxBookmarkCount;
                        for (int index = 0; index < num1; ++index)
                        {
                            CityHash.uint128 firsthash = bookmarkItemList[index].firsthash;
                            if (!firsthash.Equals(new CityHash.uint128()))
                                uint128List.Add(firsthash);
                        }
                        bookmarkItemList.RemoveRange(0, num1);
                    }
                    // Appended after trimming, so new items are never trimmed themselves and sit
                    // at the end of the list.
                    bookmarkItemList.AddRange(bookmarkitems);
                }
                else
                {
                    // Removal branch: each incoming item deletes at most one stored entry with the
                    // same URL, and the hash queued is the stored entry's firsthash, not the
                    // incoming one. Because findCount stays 0, every queued record here gets the
                    // remove type.
                    for (int index1 = 0; index1 < (int)BookmarkItemLength.GetLength(bookmarkitems); ++index1)
                    {
                        DataFile.BookmarkExecuter.BookmarkItem bookmarkitem = bookmarkitems[index1];
                        for (int index2 = bookmarkItemList.Count - 1; index2 >= 0; --index2)
                        {
                            DataFile.BookmarkExecuter.BookmarkItem bookmarkItem = bookmarkItemList[index2];
                            if (bookmarkitem.url.Equals(bookmarkItem.url, StringComparison.Ordinal))
                            {
                                if (!bookmarkItem.firsthash.Equals(new CityHash.uint128()))
                                    uint128List.Add(bookmarkItem.firsthash);
                                bookmarkItemList.RemoveAt(index2);
                                break;
                            }
                        }
                    }
                }
                // The header is the list token, CharConstant51, the item count and CharConstant50.
                // Every field below follows the same token, CharConstant51, value, CharConstant50
                // shape.
                stringBuilder1.Append(this.markupTokens[bookmarkItemsCode]);
                stringBuilder1.Append(AppConstants.CharConstant51);
                StringBuilder stringBuilder4 = stringBuilder1;
                int num2 = bookmarkItemList.Count;
                // InvariantCulture keeps the digits free of culture-specific formatting.
                string str1 = num2.ToString(CultureInfo.InvariantCulture);
                stringBuilder4.Append(str1);
                stringBuilder1.Append(AppConstants.CharConstant50);
                for (int index = 0; index < bookmarkItemList.Count; ++index)
                {
                    DataFile.BookmarkExecuter.BookmarkItem bookmarkItem = bookmarkItemList[index];
                    stringBuilder1.Append(this.markupTokens[fitFlagCode]);
                    stringBuilder1.Append(AppConstants.CharConstant51);
                    // Boolean flags are written as FlagTrueChar or CharConstant07.
                    stringBuilder1.Append(bookmarkItem.fitflg ? AppConstants.FlagTrueChar : AppConstants.CharConstant07);
                    stringBuilder1.Append(AppConstants.CharConstant50);
                    stringBuilder1.Append(this.markupTokens[memberFlagCode]);
                    stringBuilder1.Append(AppConstants.CharConstant51);
                    stringBuilder1.Append(bookmarkItem.memberflg ? AppConstants.FlagTrueChar : AppConstants.CharConstant07);
                    stringBuilder1.Append(AppConstants.CharConstant50);
                    stringBuilder1.Append(this.markupTokens[columnFlagCode]);
                    stringBuilder1.Append(AppConstants.CharConstant51);
                    stringBuilder1.Append(bookmarkItem.columnflg ? AppConstants.FlagTrueChar : AppConstants.CharConstant07);
                    stringBuilder1.Append(AppConstants.CharConstant50);
                    stringBuilder1.Append(this.markupTokens[videoFlagCode]);
                    stringBuilder1.Append(AppConstants.CharConstant51);
                    stringBuilder1.Append(bookmarkItem.videoflg ? AppConstants.FlagTrueChar : AppConstants.CharConstant07);
                    stringBuilder1.Append(AppConstants.CharConstant50);
                    stringBuilder1.Append(this.markupTokens[localIdCode]);
                    stringBuilder1.Append(AppConstants.CharConstant51);
                    StringBuilder stringBuilder21 = stringBuilder1;
                    num2 = bookmarkItem.localid;
                    string str2 = num2.ToString(CultureInfo.InvariantCulture);
                    stringBuilder21.Append(str2);
                    stringBuilder1.Append(AppConstants.CharConstant50);
                    stringBuilder1.Append(this.markupTokens[pageNoCode]);
                    stringBuilder1.Append(AppConstants.CharConstant51);
                    StringBuilder stringBuilder25 = stringBuilder1;
                    num2 = bookmarkItem.pageno;
                    string str3 = num2.ToString(CultureInfo.InvariantCulture);
                    stringBuilder25.Append(str3);
                    stringBuilder1.Append(AppConstants.CharConstant50);
                    stringBuilder1.Append(this.markupTokens[hashCode]);
                    stringBuilder1.Append(AppConstants.CharConstant51);
                    // Hashes are written through ToChars and do not pass through convertParam.
                    stringBuilder1.Append(bookmarkItem.hash.ToChars());
                    stringBuilder1.Append(AppConstants.CharConstant50);
                    stringBuilder1.Append(this.markupTokens[firstHashCode]);
                    stringBuilder1.Append(AppConstants.CharConstant51);
                    stringBuilder1.Append(bookmarkItem.firsthash.ToChars());
                    stringBuilder1.Append(AppConstants.CharConstant50);
                    stringBuilder1.Append(this.markupTokens[domainHashCode]);
                    stringBuilder1.Append(AppConstants.CharConstant51);
                    stringBuilder1.Append(bookmarkItem.domainhash.ToChars());
                    stringBuilder1.Append(AppConstants.CharConstant50);
                    stringBuilder1.Append(this.markupTokens[urlCode]);
                    stringBuilder1.Append(AppConstants.CharConstant51);
                    // String fields pass through convertParam before they are appended.
                    stringBuilder1.Append(this.convertParam(bookmarkItem.url));
                    stringBuilder1.Append(AppConstants.CharConstant50);
                    stringBuilder1.Append(this.markupTokens[refererCode]);
                    stringBuilder1.Append(AppConstants.CharConstant51);
                    stringBuilder1.Append(this.convertParam(bookmarkItem.referer));
                    stringBuilder1.Append(AppConstants.CharConstant50);
                    stringBuilder1.Append(this.markupTokens[titleCode]);
                    stringBuilder1.Append(AppConstants.CharConstant51);
                    stringBuilder1.Append(this.convertParam(bookmarkItem.title));
                    stringBuilder1.Append(AppConstants.CharConstant50);
                    stringBuilder1.Append(this.markupTokens[domainNameCode]);
                    stringBuilder1.Append(AppConstants.CharConstant51);
                    stringBuilder1.Append(this.convertParam(bookmarkItem.domainname));
                    stringBuilder1.Append(AppConstants.CharConstant50);
                    stringBuilder1.Append(this.markupTokens[thumbnailImageUrlTagToken]);
                    stringBuilder1.Append(AppConstants.CharConstant51);
                    stringBuilder1.Append(this.convertParam(bookmarkItem.thumbnailimageurl));
                    stringBuilder1.Append(AppConstants.CharConstant50);
                    stringBuilder1.Append(this.markupTokens[updateDateCode]);
                    stringBuilder1.Append(AppConstants.CharConstant51);
                    StringBuilder stringBuilder60 = stringBuilder1;
                    num2 = bookmarkItem.updatedate;
                    string str4 = num2.ToString(CultureInfo.InvariantCulture);
                    stringBuilder60.Append(str4);
                    stringBuilder1.Append(AppConstants.CharConstant50);
                    // The nested block is written only when contentparamitems is not null. It
                    // reuses the bookmarkItemsCode header token with the nested count. Nested
                    // items carry no fit or column flags and put updatedate before the hashes, so
                    // their field order differs from the outer item.
                    if (bookmarkItem.contentparamitems != null)
                    {
                        stringBuilder1.Append(this.markupTokens[bookmarkItemsCode]);
                        stringBuilder1.Append(AppConstants.CharConstant51);
                        StringBuilder stringBuilder65 = stringBuilder1;
                        num2 = (int)ContentParamItemLength.GetLength(bookmarkItem.contentparamitems);
                        string str5 = num2.ToString(CultureInfo.InvariantCulture);
                        stringBuilder65.Append(str5);
                        stringBuilder1.Append(AppConstants.CharConstant50);
                        for (int index1 = 0; index1 < (int)ContentParamItemLength.GetLength(bookmarkItem.contentparamitems); ++index1)
                        {
                            DataFile.TitleContentParamReader.ContentParamItem contentparamitem = bookmarkItem.contentparamitems[index1];
                            stringBuilder1.Append(this.markupTokens[memberFlagCode]);
                            stringBuilder1.Append(AppConstants.CharConstant51);
                            stringBuilder1.Append(contentparamitem.memberflg ? AppConstants.FlagTrueChar : AppConstants.CharConstant07);
                            stringBuilder1.Append(AppConstants.CharConstant50);
                            stringBuilder1.Append(this.markupTokens[videoFlagCode]);
                            stringBuilder1.Append(AppConstants.CharConstant51);
                            stringBuilder1.Append(contentparamitem.videoflg ? AppConstants.FlagTrueChar : AppConstants.CharConstant07);
                            stringBuilder1.Append(AppConstants.CharConstant50);
                            stringBuilder1.Append(this.markupTokens[localIdCode]);
                            stringBuilder1.Append(AppConstants.CharConstant51);
                            StringBuilder stringBuilder77 = stringBuilder1;
                            num2 = contentparamitem.localid;
                            string str6 = num2.ToString(CultureInfo.InvariantCulture);
                            stringBuilder77.Append(str6);
                            stringBuilder1.Append(AppConstants.CharConstant50);
                            stringBuilder1.Append(this.markupTokens[bodyLengthCode]);
                            stringBuilder1.Append(AppConstants.CharConstant51);
                            StringBuilder stringBuilder81 = stringBuilder1;
                            num2 = contentparamitem.bodylength;
                            string str7 = num2.ToString(CultureInfo.InvariantCulture);
                            stringBuilder81.Append(str7);
                            stringBuilder1.Append(AppConstants.CharConstant50);
                            stringBuilder1.Append(this.markupTokens[updateDateCode]);
                            stringBuilder1.Append(AppConstants.CharConstant51);
                            StringBuilder stringBuilder86 = stringBuilder1;
                            num2 = contentparamitem.updatedate;
                            string str8 = num2.ToString(CultureInfo.InvariantCulture);
                            stringBuilder86.Append(str8);
                            stringBuilder1.Append(AppConstants.CharConstant50);
                            stringBuilder1.Append(this.markupTokens[hashCode]);
                            stringBuilder1.Append(AppConstants.CharConstant51);
                            stringBuilder1.Append(contentparamitem.hash.ToChars());
                            stringBuilder1.Append(AppConstants.CharConstant50);
                            stringBuilder1.Append(this.markupTokens[firstHashCode]);
                            stringBuilder1.Append(AppConstants.CharConstant51);
                            stringBuilder1.Append(contentparamitem.firsthash.ToChars());
                            stringBuilder1.Append(AppConstants.CharConstant50);
                            stringBuilder1.Append(this.markupTokens[domainHashCode]);
                            stringBuilder1.Append(AppConstants.CharConstant51);
                            stringBuilder1.Append(contentparamitem.domainhash.ToChars());
                            stringBuilder1.Append(AppConstants.CharConstant50);
                            stringBuilder1.Append(this.markupTokens[urlCode]);
                            stringBuilder1.Append(AppConstants.CharConstant51);
                            stringBuilder1.Append(this.convertParam(contentparamitem.url));
                            stringBuilder1.Append(AppConstants.CharConstant50);
                            stringBuilder1.Append(this.markupTokens[refererCode]);
                            stringBuilder1.Append(AppConstants.CharConstant51);
                            stringBuilder1.Append(this.convertParam(contentparamitem.referer));
                            stringBuilder1.Append(AppConstants.CharConstant50);
                            stringBuilder1.Append(this.markupTokens[titleCode]);
                            stringBuilder1.Append(AppConstants.CharConstant51);
                            stringBuilder1.Append(this.convertParam(contentparamitem.title));
                            stringBuilder1.Append(AppConstants.CharConstant50);
                            stringBuilder1.Append(this.markupTokens[domainNameCode]);
                            stringBuilder1.Append(AppConstants.CharConstant51);
                            stringBuilder1.Append(this.convertParam(contentparamitem.domainname));
                            stringBuilder1.Append(AppConstants.CharConstant50);
                            stringBuilder1.Append(this.markupTokens[thumbnailImageUrlTagToken]);
                            stringBuilder1.Append(AppConstants.CharConstant51);
                            stringBuilder1.Append(this.convertParam(contentparamitem.thumbnailimageurl));
                            stringBuilder1.Append(AppConstants.CharConstant50);
                            // Each nested item ends with closeTagToken and CharConstant51.
                            stringBuilder1.Append(this.markupTokens[closeTagToken]);
                            stringBuilder1.Append(AppConstants.CharConstant51);
                        }
                    }
                    // This close token ends the bookmark itself, after any nested items.
                    stringBuilder1.Append(this.markupTokens[closeTagToken]);
                    stringBuilder1.Append(AppConstants.CharConstant51);
                }
                string str = stringBuilder1.ToString();
                // Setting Length to 0 empties the builder once its text has been copied into str.
                stringBuilder1.Length = 0;
                // The text is saved before any queue file is written. When the save call returns
                // true, the method returns null at once, so no relation records are queued and no
                // list is returned.
                if (FileOperations.SaveTextAtomicAsync(StringConcatenator.Concat(DataFile.dataDirectory, DataFile.DATAFILES_TEXT[DataFile.DATAFILEINDEX_BOOKMARK]), str, true))
                    return null;
                // A queue file is written only when at least one hash was collected.
                if (uint128List.Count > 0)
                {
                    int num3 = 0;
                    // Each record is 17 bytes: one type byte followed by the 16 bytes of the
                    // 128-bit hash, copied at offset + 1. Example: 2 added hashes and 1 trimmed
                    // hash give 51 bytes, with type bytes at offsets 0 and 17 set to bookmark and
                    // offset 34 set to remove.
                    byte[] numArray = ByteArrayFactory.CreateArray(uint128List.Count * 17);
                    for (int index = 0; index < uint128List.Count; ++index)
                    {
                        // The int type code is cast to byte to fit the record's single type slot.
                        numArray[num3] = (byte)(index < findCount ? DataFile.CacheRefreshExecuter.RELATONTYPE_BOOKMARK : DataFile.CacheRefreshExecuter.RELATONTYPE_BOOKMARKREMOVE);
                        CityHash.uint128 uint128 = uint128List[index];
                        uint128.CopyBinary(numArray, num3 + 1);
                        num3 += 17;
                    }
                    // The file name is the directory, the prefix and a random long, so each call
                    // writes its own queue file instead of appending to a shared one.
                    FileOperations.WriteBytesAtomically(StringConcat3.Concatenate(CategoryConfig.RelationQueueDirectory, CategoryConfig.RelationQueueFilePrefix, Codec.UniqueRandomLong().ToString(CultureInfo.InvariantCulture)), numArray, true);
                }
                // The caller gets a new array; the working list is cleared afterwards.
                DataFile.BookmarkExecuter.BookmarkItem[] bookmarkItemArray = bookmarkItemList.ToArray();
                bookmarkItemList.Clear();
                return bookmarkItemArray;
            }
        }
    }
}
