/*
 * Turns the bookmark data file into an array of BookmarkItem values, each holding its own array of
 * ContentParamItem entries for the articles saved under it. getBookmarkItems scans the text once
 * from front to back, reading a tag name and then either a value or a close marker. The flags
 * bookmarkflg and titlecontentflg track how deep the scan is, and they choose whether a value
 * fills the bookmark-level locals or the matching title-prefixed content-item locals. Each close
 * marker turns the current locals into one finished item and then resets them.
 */
using System.Globalization;
using App.Parsing;

namespace ContentReader
{
    static public partial class DataFile
    {
        public sealed partial class BookmarkExecuter : ParamReader
        {
            /// <summary>
            /// With a nonzero uniqueid, each bookmark also gets a thumbnail hash keyed by its
            /// position and that id; with zero, thumbnailimagehash is left as BookmarkItem's
            /// constructor sets it.
            /// </summary>
            public BookmarkItem[] getBookmarkItems(long uniqueid = 0)
            {
                // The file path is the data directory plus the bookmark entry of DATAFILES_TEXT;
                // the two boolean options come from embedded resource integers, each tested
                // against zero.
                string text = FileOperations.ReadTextFile(DataFile.dataDirectory + DataFile.DATAFILES_TEXT[DataFile.DATAFILEINDEX_BOOKMARK], EmbeddedResourceReader.ReadInt32(43532) != 0, EmbeddedResourceReader.ReadInt32(43536) != 0);
                // A missing or empty file gives an empty array rather than null, so callers can
                // iterate the result without a check.
                if (text == null || text.Length == 0)
                {
                    return new BookmarkItem[0];
                }
                // bookmarkflg becomes true once the outer count tag has sized the bookmark array.
                // titlecontentflg is true while the content items of the current bookmark are
                // being read; it decides which set of locals each field tag fills.
                bool bookmarkflg = false;
                bool titlecontentflg = false;
                bool fitflg = false;
                bool memberflg = false;
                bool titlememberflg = false;
                bool columnflg = false;
                bool videoflg = false;
                bool titlevideoflg = false;
                int ptr = 0;
                int texts_length = text.Length;
                int localid = 0;
                int pageno = 0;
                int bookmark_length = 0;
                int titleupdatedate = 0;
                int bodylength = 0;
                int updatedate = 0;
                // The hashes start as default uint128 values, so a record that lacks a hash tag
                // keeps that default.
                CityHash.uint128 hash = new CityHash.uint128();
                CityHash.uint128 firsthash = new CityHash.uint128();
                CityHash.uint128 domainhash = new CityHash.uint128();
                CityHash.uint128 titlecontenthash = new CityHash.uint128();
                CityHash.uint128 titlefirsthash = new CityHash.uint128();
                CityHash.uint128 titledomainhash = new CityHash.uint128();
                // Strings start from the shared StringHolder.Value, and each finished record
                // resets them to it, so a field missing from one record never carries over from
                // the record before.
                string url = StringHolder.Value;
                string referer = StringHolder.Value;
                string title = StringHolder.Value;
                string domainname = StringHolder.Value;
                string thumbnailimageurl = StringHolder.Value;
                string titleurl = StringHolder.Value;
                string titlereferer = StringHolder.Value;
                string titletitle = StringHolder.Value;
                string titlethumbnailimageurl = StringHolder.Value;
                string titledomainname = StringHolder.Value;
                int id = 0;
                int titlecontentindex = 0;
                // If the file never holds a bookmark count tag, the method returns this holder
                // array unchanged.
                BookmarkItem[] bookmarkitems = BookmarkItemArrayHolder.Value;
                TitleContentParamReader.ContentParamItem[] titlecontenttitems = ContentParamItemArrayHolder.Value;

                // This is a do-while loop, and it can run because the text is known to be
                // non-empty here; it ends when ptr reaches or passes the text length.
                do
                {
                    // param_len is the index of the delimiter that ends the tag name. The text
                    // between ptr and that index is looked up in markupTokens, and the match is
                    // mapped through paramIndexes to one of the codes tested below.
                    int param_len = indexofParam(text, AppConstants.CharConstant51, ptr);
                    int paramindex = paramIndexes[Codec.BinarySearchRange(markupTokens, text, ptr, param_len - ptr)];
                    // ptr moves past the name delimiter. For a close marker it stays there; for a
                    // field tag the value starts here.
                    ptr = param_len + 1;
                    // Close markers are counted, not matched by name. The innermost open level,
                    // content item first and bookmark second, takes the next one.
                    if (paramindex == closeTagToken)
                    {
                        if (titlecontentflg)
                        {
                            // All accumulated title-prefixed fields go into a new content item,
                            // which is stored at the next slot of the current bookmark's content
                            // array.
                            TitleContentParamReader.ContentParamItem titlecontentitem = new TitleContentParamReader.ContentParamItem();
                            titlecontentitem.memberflg = titlememberflg;
                            titlecontentitem.videoflg = titlevideoflg;
                            titlecontentitem.localid = localid;
                            titlecontentitem.bodylength = bodylength;
                            titlecontentitem.updatedate = titleupdatedate;
                            titlecontentitem.hash = titlecontenthash;
                            titlecontentitem.firsthash = titlefirsthash;
                            titlecontentitem.domainhash = titledomainhash;
                            titlecontentitem.url = titleurl;
                            titlecontentitem.referer = titlereferer;
                            titlecontentitem.title = titletitle;
                            titlecontentitem.thumbnailimageurl = titlethumbnailimageurl;
                            titlecontentitem.domainname = titledomainname;
                            titlecontenttitems[titlecontentindex] = titlecontentitem;
                            titlecontentindex += 1;

                            // An article that is not a member article and whose body length
                            // reaches CategoryConfig.ColumnMinBodyLength marks its bookmark as a column. The
                            // bookmark's own column flag from the file is therefore only ever
                            // widened to true here, never cleared.
                            if (!titlememberflg)
                            {
                                if (bodylength >= CategoryConfig.ColumnMinBodyLength)
                                {
                                    columnflg = true;
                                }
                            }
                            // A content item that has its video flag set also sets the bookmark's
                            // video flag.
                            if (titlevideoflg)
                            {
                                videoflg = true;
                            }
                            // The per-item locals are cleared so the next content item starts from
                            // defaults.
                            titlememberflg = false;
                            titlevideoflg = false;
                            localid = 0;
                            bodylength = 0;
                            titleupdatedate = 0;
                            titlecontenthash = new CityHash.uint128();
                            titlefirsthash = new CityHash.uint128();
                            titledomainhash = new CityHash.uint128();
                            titleurl = StringHolder.Value;
                            titlereferer = StringHolder.Value;
                            titletitle = StringHolder.Value;
                            titlethumbnailimageurl = StringHolder.Value;
                            titledomainname = StringHolder.Value;
                            // After the declared number of content items, the scan goes back to
                            // the bookmark level. The next field tags then fill bookmark locals
                            // again, and the next close marker completes the bookmark.
                            if (titlecontentindex >= titlecontenttitems.Length)
                            {
                                titlecontentflg = false;
                                titlecontentindex = 0;
                            }
                        }
                        else if (bookmarkflg)
                        {
                            // The bookmark's locals are copied into a new item, including any
                            // column or video promotion made by its content items.
                            BookmarkItem bookmarkitem = new BookmarkItem();
                            bookmarkitem.localid = id;
                            bookmarkitem.pageno = pageno;
                            bookmarkitem.hash = hash;
                            bookmarkitem.firsthash = firsthash;
                            bookmarkitem.domainhash = domainhash;
                            bookmarkitem.url = url;
                            bookmarkitem.referer = referer;
                            bookmarkitem.title = title;
                            bookmarkitem.domainname = domainname;
                            bookmarkitem.fitflg = fitflg;
                            bookmarkitem.memberflg = memberflg;
                            bookmarkitem.columnflg = columnflg;
                            bookmarkitem.videoflg = videoflg;
                            bookmarkitem.thumbnailimageurl = thumbnailimageurl;
                            // The bookmark keeps a reference to the content array filled for it.
                            // If it had no count tag, it gets the shared holder array.
                            bookmarkitem.contentparamitems = titlecontenttitems;
                            bookmarkitem.updatedate = updatedate;

                            // The position part of the key counts from the end. For example, with
                            // 3 bookmarks the first one parsed (bookmark_length 0) uses 3 - 0 - 1
                            // = 2 and the last uses 0. The key joins the thumbnail URL, that
                            // position and uniqueid, with separators between them, and is then
                            // hashed.
                            if (uniqueid != 0)
                            {
                                bookmarkitem.thumbnailimagehash = CityHash.ComputeHash(StringArrayConcat.JoinStrings(new string[]
                                    {bookmarkitem.thumbnailimageurl,AppConstants.HashKeySeparator,(bookmarkitems.Length - bookmark_length - 1).ToString(CultureInfo.InvariantCulture), AppConstants.HashKeySeparator,uniqueid.ToString(CultureInfo.InvariantCulture)}));
                               
                            }
                            bookmarkitems[bookmark_length] = bookmarkitem;
                            bookmark_length += 1;

                            // Every bookmark field is reset, and titlecontenttitems goes back to
                            // the holder, so the next bookmark's count tag allocates a fresh
                            // content array instead of writing into this one.
                            fitflg = false;
                            memberflg = false;
                            columnflg = false;
                            videoflg = false;
                            id = 0;
                            pageno = 0;
                            hash = new CityHash.uint128();
                            firsthash = new CityHash.uint128();
                            domainhash = new CityHash.uint128();
                            url = StringHolder.Value;
                            referer = StringHolder.Value;
                            title = StringHolder.Value;
                            domainname = StringHolder.Value;
                            thumbnailimageurl = StringHolder.Value;
                            titlecontenttitems = ContentParamItemArrayHolder.Value;
                            updatedate = 0;

                            // When the declared number of bookmarks is reached, the bookmark level
                            // closes. A later count tag would then allocate a new bookmark array
                            // in place of this one.
                            if (bookmark_length >= bookmarkitems.Length)
                            {
                                bookmarkflg = false;
                                bookmark_length = 0;
                            }
                        }
                    }
                    else
                    {
                        // For a field tag, the value runs from ptr up to the next value delimiter.
                        param_len = indexofParam(text, AppConstants.CharConstant50, ptr);
                        // One tag code serves as the count for both levels. Its first occurrence
                        // sizes the bookmark array; later ones, seen at bookmark level, size the
                        // current bookmark's content array.
                        if (paramindex == bookmarkItemsCode)
                        {
                            if (!bookmarkflg)
                            {
                                bookmarkflg = true;
                                bookmarkitems = new BookmarkItem[Codec.ParseIntRange(text, ptr, param_len)];

                            }
                            else if (!titlecontentflg)
                            {
                                titlecontenttitems = new TitleContentParamReader.ContentParamItem[Codec.ParseIntRange(text, ptr, param_len)];
                                // A count of zero leaves titlecontentflg false, so the bookmark
                                // keeps an empty content array and the next close marker completes
                                // the bookmark itself.
                                titlecontentflg = titlecontenttitems.Length > 0;
                            }
                        }
                        else if (paramindex == localIdCode)
                        {
                            // The local id goes to the bookmark's id outside a content block and
                            // to the content item's localid inside one.
                            if (!titlecontentflg)
                            {
                                id = Codec.ParseIntRange(text, ptr, param_len);
                            }
                            else
                            {
                                localid = Codec.ParseIntRange(text, ptr, param_len);
                            }
                        }
                        else if (paramindex == pageNoCode)
                        {
                            // pageNo, fitFlag and columnFlag always set bookmark fields, even
                            // inside a content block. bodyLength always feeds the content item.
                            pageno = Codec.ParseIntRange(text, ptr, param_len);
                        }
                        else if (paramindex == hashCode)
                        {
                            if (!titlecontentflg)
                            {
                                hash = new CityHash.uint128(Codec.PackHexBytesRange(text, ptr, param_len));
                            }
                            else
                            {
                                titlecontenthash = new CityHash.uint128(Codec.PackHexBytesRange(text, ptr, param_len));
                            }
                        }
                        else if (paramindex == firstHashCode)
                        {
                            if (!titlecontentflg)
                            {
                                firsthash = new CityHash.uint128(Codec.PackHexBytesRange(text, ptr, param_len));
                            }
                            else
                            {
                                titlefirsthash = new CityHash.uint128(Codec.PackHexBytesRange(text, ptr, param_len));
                            }
                        }
                        else if (paramindex == domainHashCode)
                        {
                            if (!titlecontentflg)
                            {
                                domainhash = new CityHash.uint128(Codec.PackHexBytesRange(text, ptr, param_len));
                            }
                            else
                            {
                                titledomainhash = new CityHash.uint128(Codec.PackHexBytesRange(text, ptr, param_len));
                            }
                        }
                        else if (paramindex == urlCode)
                        {
                            if (!titlecontentflg)
                            {
                                url = substringParam(text, ptr, param_len);
                            }
                            else
                            {
                                titleurl = substringParam(text, ptr, param_len);
                            }
                        }
                        else if (paramindex == refererCode)
                        {
                            if (!titlecontentflg)
                            {
                                referer = substringParam(text, ptr, param_len);
                            }
                            else
                            {
                                titlereferer = substringParam(text, ptr, param_len);
                            }
                        }
                        else if (paramindex == titleCode)
                        {
                            if (!titlecontentflg)
                            {
                                title = substringParam(text, ptr, param_len);
                            }
                            else
                            {
                                titletitle = substringParam(text, ptr, param_len);
                            }
                        }
                        else if (paramindex == domainNameCode)
                        {
                            if (!titlecontentflg)
                            {
                                domainname = substringParam(text, ptr, param_len);
                            }
                            else
                            {
                                titledomainname = substringParam(text, ptr, param_len);
                            }
                        }
                        else if (paramindex == thumbnailImageUrlTagToken)
                        {
                            if (!titlecontentflg)
                            {
                                thumbnailimageurl = substringParam(text, ptr, param_len);
                            }
                            else
                            {
                                titlethumbnailimageurl = substringParam(text, ptr, param_len);
                            }
                        }
                        else if (paramindex == updateDateCode)
                        {
                            if (!titlecontentflg)
                            {
                                updatedate = Codec.ParseIntRange(text, ptr, param_len);
                            }
                            else
                            {
                                titleupdatedate = Codec.ParseIntRange(text, ptr, param_len);
                            }
                        }
                        else if (paramindex == fitFlagCode)
                        {
                            // A flag is true only when the first character of its value equals
                            // FlagTrueChar; the rest of the value is ignored.
                            fitflg = text[ptr] == AppConstants.FlagTrueChar;
                        }
                        else if (paramindex == memberFlagCode)
                        {
                            if (!titlecontentflg)
                            {
                                memberflg = text[ptr] == AppConstants.FlagTrueChar;
                            }
                            else
                            {
                                titlememberflg = text[ptr] == AppConstants.FlagTrueChar;
                            }
                        }
                        else if (paramindex == columnFlagCode)
                        {
                            // This tag writes the bookmark's column flag directly and can
                            // overwrite a promotion made earlier by a content item.
                            columnflg = text[ptr] == AppConstants.FlagTrueChar;
                        }
                        else if (paramindex == videoFlagCode)
                        {
                            if (!titlecontentflg)
                            {
                                videoflg = text[ptr] == AppConstants.FlagTrueChar;
                            }
                            else
                            {
                                titlevideoflg = text[ptr] == AppConstants.FlagTrueChar;
                            }
                        }
                        else if (paramindex == bodyLengthCode)
                        {
                            // bodylength is read only when a content item is completed, where it
                            // also drives the column promotion.
                            bodylength = Codec.ParseIntRange(text, ptr, param_len);

                        }
                        // ptr moves past the value delimiter to the start of the next tag name.
                        ptr = param_len + 1;
                    }
                } while (ptr < texts_length);
                // After a complete file the array is full. If the text ends early, the slots not
                // yet reached stay null.
                return bookmarkitems;
            }
        };
    }
}
