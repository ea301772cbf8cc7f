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
            /// Rewrites the whole bookmark file and returns the resulting list, oldest first. A
            /// uniqueid of 0 adds or refreshes the given items; any other value removes the stored
            /// items whose url matches one of them. Firsthashes of items that were added or dropped
            /// are queued to a binary file. When the save call returns true, the method returns
            /// null and queues nothing.
            /// </summary>
            public DataFile.BookmarkExecuter.BookmarkItem[] output(long uniqueid, DataFile.BookmarkExecuter.BookmarkItem[] bookmarkitems)
            {
                // Counts how many leading entries of uint128List are additions. The add loop fills
                // those first, and everything appended after them counts as a removal when the
                // queue is written.
                int findCount = 0;
                List<CityHash.uint128> uint128List = new List<CityHash.uint128>();
                List<DataFile.BookmarkExecuter.BookmarkItem> bookmarkItemList = new List<DataFile.BookmarkExecuter.BookmarkItem>(this.getBookmarkItems(uniqueid));
                StringBuilder stringBuilder1 = new StringBuilder();
                // Add mode. Each incoming item replaces a stored item with the same url, and the
                // list is then trimmed from the front so the cap holds before the new items go on
                // the end.
                if (uniqueid == 0L)
                {
                    for (int index1 = 0; index1 < (int)BookmarkItemLength.GetLength(bookmarkitems); ++index1)
                    {
                        DataFile.BookmarkExecuter.BookmarkItem bookmarkitem = bookmarkitems[index1];
                        // Searches from the newest end and stops at the first match, so at most
                        // one stored copy per incoming url is dropped. Such a replaced copy is not
                        // queued as a removal, because the same url is being added back.
                        for (int index2 = bookmarkItemList.Count - 1; index2 >= 0; --index2)
                        {
                            if (bookmarkitem.url.Equals(bookmarkItemList[index2].url, StringComparison.Ordinal))
                            {
                                bookmarkItemList.RemoveAt(index2);
                                break;
                            }
                        }
                        // An all-zero firsthash is never queued, so items without one cause no
                        // sync record.
                        if (!bookmarkitem.firsthash.Equals(new CityHash.uint128()))
                        {
                            ++findCount;
                            uint128List.Add(bookmarkitem.firsthash);
                        }
                    }
                    // The cap counts the incoming items too. With a cap of 100, 98 stored items
                    // and 5 incoming, 3 of the oldest stored items are dropped.
                    if (bookmarkItemList.Count + (int)BookmarkItemLength.GetLength(bookmarkitems) > CategoryConfig.PendingItemCount)
                    {
                        int num1 = bookmarkItemList.Count + (int)BookmarkItemLength.GetLength(bookmarkitems) - CategoryConfig.PendingItemCount;
                        for (int index = 0; index < num1; ++index)
                        {
                            // Evicted items come from index 0 upward, the oldest end, because new
                            // items are always appended at the back. Their hashes land after the
                            // first findCount entries, so they are written as removals.
                            CityHash.uint128 firsthash = bookmarkItemList[index].firsthash;
                            if (!firsthash.Equals(new CityHash.uint128()))
                                uint128List.Add(firsthash);
                        }
                        bookmarkItemList.RemoveRange(0, num1);
                    }
                    // Appending last keeps the newest bookmarks at the end of the list. The
                    // eviction step above relies on that order.
                    bookmarkItemList.AddRange(bookmarkitems);
                }
                else
                {
                    // Remove mode. Incoming items only supply urls to match, and it is the stored
                    // item's firsthash that gets queued, not the incoming one. findCount stays 0,
                    // so every queued hash is written as a removal.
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
                // The file starts with the item count so a reader knows how many records follow.
                // Every field is written as token, separator, value, terminator, in a fixed order
                // that the reader must match.
                StringBuilder stringBuilder2 = stringBuilder1.Append(this.markupTokens[bookmarkItemsCode]);
                StringBuilder stringBuilder3 = stringBuilder1.Append(AppConstants.CharConstant51);
                StringBuilder stringBuilder4 = stringBuilder1;
                int num2 = bookmarkItemList.Count;
                string str1 = num2.ToString(CultureInfo.InvariantCulture);
                stringBuilder4.Append(str1);
                StringBuilder stringBuilder5 = stringBuilder1.Append(AppConstants.CharConstant50);
                for (int index = 0; index < bookmarkItemList.Count; ++index)
                {
                    DataFile.BookmarkExecuter.BookmarkItem bookmarkItem = bookmarkItemList[index];
                    stringBuilder1.Append(this.markupTokens[fitFlagCode]);
                    StringBuilder stringBuilder6 = stringBuilder1.Append(AppConstants.CharConstant51);
                    // Flags are stored as one of two constant characters, not as "true" or
                    // "false".
                    StringBuilder stringBuilder7 = stringBuilder1.Append(bookmarkItem.fitflg ? AppConstants.CharConstant08 : AppConstants.CharConstant07);
                    StringBuilder stringBuilder8 = stringBuilder1.Append(AppConstants.CharConstant50);
                    stringBuilder1.Append(this.markupTokens[memberFlagCode]);
                    StringBuilder stringBuilder9 = stringBuilder1.Append(AppConstants.CharConstant51);
                    StringBuilder stringBuilder10 = stringBuilder1.Append(bookmarkItem.memberflg ? AppConstants.CharConstant08 : AppConstants.CharConstant07);
                    stringBuilder1.Append(AppConstants.CharConstant50);
                    StringBuilder stringBuilder11 = stringBuilder1.Append(this.markupTokens[columnFlagCode]);
                    StringBuilder stringBuilder12 = stringBuilder1.Append(AppConstants.CharConstant51);
                    StringBuilder stringBuilder13 = stringBuilder1.Append(bookmarkItem.columnflg ? AppConstants.CharConstant08 : AppConstants.CharConstant07);
                    StringBuilder stringBuilder14 = stringBuilder1.Append(AppConstants.CharConstant50);
                    StringBuilder stringBuilder15 = stringBuilder1.Append(this.markupTokens[videoFlagCode]);
                    StringBuilder stringBuilder16 = stringBuilder1.Append(AppConstants.CharConstant51);
                    StringBuilder stringBuilder17 = stringBuilder1.Append(bookmarkItem.videoflg ? AppConstants.CharConstant08 : AppConstants.CharConstant07);
                    StringBuilder stringBuilder18 = stringBuilder1.Append(AppConstants.CharConstant50);
                    StringBuilder stringBuilder19 = stringBuilder1.Append(this.markupTokens[localIdCode]);
                    StringBuilder stringBuilder20 = stringBuilder1.Append(AppConstants.CharConstant51);
                    StringBuilder stringBuilder21 = stringBuilder1;
                    num2 = bookmarkItem.localid;
                    // Numbers use the invariant culture so the file reads the same under any
                    // device locale.
                    string str2 = num2.ToString(CultureInfo.InvariantCulture);
                    StringBuilder stringBuilder22 = stringBuilder21.Append(str2);
                    StringBuilder stringBuilder23 = stringBuilder1.Append(AppConstants.CharConstant50);
                    stringBuilder1.Append(this.markupTokens[pageNoCode]);
                    StringBuilder stringBuilder24 = stringBuilder1.Append(AppConstants.CharConstant51);
                    StringBuilder stringBuilder25 = stringBuilder1;
                    num2 = bookmarkItem.pageno;
                    string str3 = num2.ToString(CultureInfo.InvariantCulture);
                    StringBuilder stringBuilder26 = stringBuilder25.Append(str3);
                    StringBuilder stringBuilder27 = stringBuilder1.Append(AppConstants.CharConstant50);
                    StringBuilder stringBuilder28 = stringBuilder1.Append(this.markupTokens[hashCode]);
                    StringBuilder stringBuilder29 = stringBuilder1.Append(AppConstants.CharConstant51);
                    // Hashes are written through ToChars, not as decimal numbers.
                    StringBuilder stringBuilder30 = stringBuilder1.Append(bookmarkItem.hash.ToChars());
                    StringBuilder stringBuilder31 = stringBuilder1.Append(AppConstants.CharConstant50);
                    StringBuilder stringBuilder32 = stringBuilder1.Append(this.markupTokens[firstHashCode]);
                    StringBuilder stringBuilder33 = stringBuilder1.Append(AppConstants.CharConstant51);
                    StringBuilder stringBuilder34 = stringBuilder1.Append(bookmarkItem.firsthash.ToChars());
                    StringBuilder stringBuilder35 = stringBuilder1.Append(AppConstants.CharConstant50);
                    stringBuilder1.Append(this.markupTokens[domainHashCode]);
                    StringBuilder stringBuilder36 = stringBuilder1.Append(AppConstants.CharConstant51);
                    StringBuilder stringBuilder37 = stringBuilder1.Append(bookmarkItem.domainhash.ToChars());
                    StringBuilder stringBuilder38 = stringBuilder1.Append(AppConstants.CharConstant50);
                    StringBuilder stringBuilder39 = stringBuilder1.Append(this.markupTokens[urlCode]);
                    StringBuilder stringBuilder40 = stringBuilder1.Append(AppConstants.CharConstant51);
                    // Free-text fields pass through convertParam before they are written. Ids,
                    // flags, hashes and dates are written as they are.
                    StringBuilder stringBuilder41 = stringBuilder1.Append(this.convertParam(bookmarkItem.url));
                    StringBuilder stringBuilder42 = stringBuilder1.Append(AppConstants.CharConstant50);
                    StringBuilder stringBuilder43 = stringBuilder1.Append(this.markupTokens[refererCode]);
                    StringBuilder stringBuilder44 = stringBuilder1.Append(AppConstants.CharConstant51);
                    stringBuilder1.Append(this.convertParam(bookmarkItem.referer));
                    StringBuilder stringBuilder45 = stringBuilder1.Append(AppConstants.CharConstant50);
                    StringBuilder stringBuilder46 = stringBuilder1.Append(this.markupTokens[titleCode]);
                    StringBuilder stringBuilder47 = stringBuilder1.Append(AppConstants.CharConstant51);
                    StringBuilder stringBuilder48 = stringBuilder1.Append(this.convertParam(bookmarkItem.title));
                    StringBuilder stringBuilder49 = stringBuilder1.Append(AppConstants.CharConstant50);
                    StringBuilder stringBuilder50 = stringBuilder1.Append(this.markupTokens[domainNameCode]);
                    StringBuilder stringBuilder51 = stringBuilder1.Append(AppConstants.CharConstant51);
                    StringBuilder stringBuilder52 = stringBuilder1.Append(this.convertParam(bookmarkItem.domainname));
                    StringBuilder stringBuilder53 = stringBuilder1.Append(AppConstants.CharConstant50);
                    StringBuilder stringBuilder54 = stringBuilder1.Append(this.markupTokens[thumbnailImageUrlTagToken]);
                    StringBuilder stringBuilder55 = stringBuilder1.Append(AppConstants.CharConstant51);
                    StringBuilder stringBuilder56 = stringBuilder1.Append(this.convertParam(bookmarkItem.thumbnailimageurl));
                    StringBuilder stringBuilder57 = stringBuilder1.Append(AppConstants.CharConstant50);
                    StringBuilder stringBuilder58 = stringBuilder1.Append(this.markupTokens[updateDateCode]);
                    StringBuilder stringBuilder59 = stringBuilder1.Append(AppConstants.CharConstant51);
                    StringBuilder stringBuilder60 = stringBuilder1;
                    num2 = bookmarkItem.updatedate;
                    string str4 = num2.ToString(CultureInfo.InvariantCulture);
                    StringBuilder stringBuilder61 = stringBuilder60.Append(str4);
                    StringBuilder stringBuilder62 = stringBuilder1.Append(AppConstants.CharConstant50);
                    // Content items are optional. When the array is null, nothing is written for
                    // them: no token and no count.
                    if (bookmarkItem.contentparamitems != null)
                    {
                        // The nested block reuses the bookmarkItemsCode token, followed by its own
                        // count, so the reader must tell it apart by nesting. Each nested record
                        // has no fit, column or page fields, and it carries a body length.
                        StringBuilder stringBuilder63 = stringBuilder1.Append(this.markupTokens[bookmarkItemsCode]);
                        StringBuilder stringBuilder64 = stringBuilder1.Append(AppConstants.CharConstant51);
                        StringBuilder stringBuilder65 = stringBuilder1;
                        num2 = (int)ContentParamItemLength.GetLength(bookmarkItem.contentparamitems);
                        string str5 = num2.ToString(CultureInfo.InvariantCulture);
                        StringBuilder stringBuilder66 = stringBuilder65.Append(str5);
                        StringBuilder stringBuilder67 = stringBuilder1.Append(AppConstants.CharConstant50);
                        for (int index1 = 0; index1 < (int)ContentParamItemLength.GetLength(bookmarkItem.contentparamitems); ++index1)
                        {
                            DataFile.TitleContentParamReader.ContentParamItem contentparamitem = bookmarkItem.contentparamitems[index1];
                            StringBuilder stringBuilder68 = stringBuilder1.Append(this.markupTokens[memberFlagCode]);
                            StringBuilder stringBuilder69 = stringBuilder1.Append(AppConstants.CharConstant51);
                            StringBuilder stringBuilder70 = stringBuilder1.Append(contentparamitem.memberflg ? AppConstants.CharConstant08 : AppConstants.CharConstant07);
                            StringBuilder stringBuilder71 = stringBuilder1.Append(AppConstants.CharConstant50);
                            StringBuilder stringBuilder72 = stringBuilder1.Append(this.markupTokens[videoFlagCode]);
                            StringBuilder stringBuilder73 = stringBuilder1.Append(AppConstants.CharConstant51);
                            StringBuilder stringBuilder74 = stringBuilder1.Append(contentparamitem.videoflg ? AppConstants.CharConstant08 : AppConstants.CharConstant07);
                            StringBuilder stringBuilder75 = stringBuilder1.Append(AppConstants.CharConstant50);
                            stringBuilder1.Append(this.markupTokens[localIdCode]);
                            StringBuilder stringBuilder76 = stringBuilder1.Append(AppConstants.CharConstant51);
                            StringBuilder stringBuilder77 = stringBuilder1;
                            num2 = contentparamitem.localid;
                            string str6 = num2.ToString(CultureInfo.InvariantCulture);
                            StringBuilder stringBuilder78 = stringBuilder77.Append(str6);
                            StringBuilder stringBuilder79 = stringBuilder1.Append(AppConstants.CharConstant50);
                            stringBuilder1.Append(this.markupTokens[bodyLengthCode]);
                            StringBuilder stringBuilder80 = stringBuilder1.Append(AppConstants.CharConstant51);
                            StringBuilder stringBuilder81 = stringBuilder1;
                            num2 = contentparamitem.bodylength;
                            string str7 = num2.ToString(CultureInfo.InvariantCulture);
                            StringBuilder stringBuilder82 = stringBuilder81.Append(str7);
                            StringBuilder stringBuilder83 = stringBuilder1.Append(AppConstants.CharConstant50);
                            StringBuilder stringBuilder84 = stringBuilder1.Append(this.markupTokens[updateDateCode]);
                            StringBuilder stringBuilder85 = stringBuilder1.Append(AppConstants.CharConstant51);
                            StringBuilder stringBuilder86 = stringBuilder1;
                            num2 = contentparamitem.updatedate;
                            string str8 = num2.ToString(CultureInfo.InvariantCulture);
                            StringBuilder stringBuilder87 = stringBuilder86.Append(str8);
                            StringBuilder stringBuilder88 = stringBuilder1.Append(AppConstants.CharConstant50);
                            StringBuilder stringBuilder89 = stringBuilder1.Append(this.markupTokens[hashCode]);
                            StringBuilder stringBuilder90 = stringBuilder1.Append(AppConstants.CharConstant51);
                            StringBuilder stringBuilder91 = stringBuilder1.Append(contentparamitem.hash.ToChars());
                            StringBuilder stringBuilder92 = stringBuilder1.Append(AppConstants.CharConstant50);
                            StringBuilder stringBuilder93 = stringBuilder1.Append(this.markupTokens[firstHashCode]);
                            StringBuilder stringBuilder94 = stringBuilder1.Append(AppConstants.CharConstant51);
                            StringBuilder stringBuilder95 = stringBuilder1.Append(contentparamitem.firsthash.ToChars());
                            StringBuilder stringBuilder96 = stringBuilder1.Append(AppConstants.CharConstant50);
                            stringBuilder1.Append(this.markupTokens[domainHashCode]);
                            StringBuilder stringBuilder97 = stringBuilder1.Append(AppConstants.CharConstant51);
                            StringBuilder stringBuilder98 = stringBuilder1.Append(contentparamitem.domainhash.ToChars());
                            StringBuilder stringBuilder99 = stringBuilder1.Append(AppConstants.CharConstant50);
                            StringBuilder stringBuilder100 = stringBuilder1.Append(this.markupTokens[urlCode]);
                            StringBuilder stringBuilder101 = stringBuilder1.Append(AppConstants.CharConstant51);
                            StringBuilder stringBuilder102 = stringBuilder1.Append(this.convertParam(contentparamitem.url));
                            StringBuilder stringBuilder103 = stringBuilder1.Append(AppConstants.CharConstant50);
                            StringBuilder stringBuilder104 = stringBuilder1.Append(this.markupTokens[refererCode]);
                            StringBuilder stringBuilder105 = stringBuilder1.Append(AppConstants.CharConstant51);
                            stringBuilder1.Append(this.convertParam(contentparamitem.referer));
                            StringBuilder stringBuilder106 = stringBuilder1.Append(AppConstants.CharConstant50);
                            StringBuilder stringBuilder107 = stringBuilder1.Append(this.markupTokens[titleCode]);
                            StringBuilder stringBuilder108 = stringBuilder1.Append(AppConstants.CharConstant51);
                            StringBuilder stringBuilder109 = stringBuilder1.Append(this.convertParam(contentparamitem.title));
                            StringBuilder stringBuilder110 = stringBuilder1.Append(AppConstants.CharConstant50);
                            StringBuilder stringBuilder111 = stringBuilder1.Append(this.markupTokens[domainNameCode]);
                            StringBuilder stringBuilder112 = stringBuilder1.Append(AppConstants.CharConstant51);
                            StringBuilder stringBuilder113 = stringBuilder1.Append(this.convertParam(contentparamitem.domainname));
                            StringBuilder stringBuilder114 = stringBuilder1.Append(AppConstants.CharConstant50);
                            StringBuilder stringBuilder115 = stringBuilder1.Append(this.markupTokens[thumbnailImageUrlTagToken]);
                            StringBuilder stringBuilder116 = stringBuilder1.Append(AppConstants.CharConstant51);
                            StringBuilder stringBuilder117 = stringBuilder1.Append(this.convertParam(contentparamitem.thumbnailimageurl));
                            StringBuilder stringBuilder118 = stringBuilder1.Append(AppConstants.CharConstant50);
                            // Each nested record ends with its own close token, before the close
                            // token of the outer item.
                            StringBuilder stringBuilder119 = stringBuilder1.Append(this.markupTokens[closeTagToken]);
                            StringBuilder stringBuilder120 = stringBuilder1.Append(AppConstants.CharConstant51);
                        }
                    }
                    // Closes the bookmark record. It is written whether or not there were content
                    // items.
                    StringBuilder stringBuilder121 = stringBuilder1.Append(this.markupTokens[closeTagToken]);
                    StringBuilder stringBuilder122 = stringBuilder1.Append(AppConstants.CharConstant51);
                }
                string str = stringBuilder1.ToString();
                // Clears the builder once its text has been taken, which releases the buffer
                // before the file I/O.
                stringBuilder1.Length = 0;
                if (FileOperations.SaveTextAtomicAsync(StringConcatenator.Concat(DataFile.dataDirectory, DataFile.DATAFILES_TEXT[DataFile.DATAFILEINDEX_BOOKMARK]), str, true))
                    return null;
                if (uint128List.Count > 0)
                {
                    int num3 = 0;
                    // Each queue record is 17 bytes: one type byte, then the 16-byte hash. Three
                    // hashes give 51 bytes, with records starting at offsets 0, 17 and 34.
                    byte[] numArray = ByteArrayFactory.CreateArray(uint128List.Count * 17);
                    for (int index = 0; index < uint128List.Count; ++index)
                    {
                        // The first findCount records are marked as bookmarks and the rest as
                        // removals. The cast keeps only the low 8 bits of the type constant.
                        numArray[num3] = (byte)(index < findCount ? DataFile.CacheRefreshExecuter.RELATONTYPE_BOOKMARK : DataFile.CacheRefreshExecuter.RELATONTYPE_BOOKMARKREMOVE);
                        CityHash.uint128 uint128 = uint128List[index];
                        uint128.CopyBinary(numArray, num3 + 1);
                        num3 += 17;
                    }
                    // A random long goes into the file name so that each batch gets its own file
                    // instead of overwriting an earlier one.
                    FileOperations.WriteBytesAtomically(StringConcat3.Concatenate(CategoryConfig.CurrentLocaleCode, CategoryConfig.EmptyStateText, Codec.UniqueRandomLong().ToString(CultureInfo.InvariantCulture)), numArray, true);
                }
                // Copies the list to an array before clearing it, so the caller gets a snapshot
                // that no longer shares this list.
                DataFile.BookmarkExecuter.BookmarkItem[] bookmarkItemArray = bookmarkItemList.ToArray();
                bookmarkItemList.Clear();
                return bookmarkItemArray;
            }
        }
    }
}
