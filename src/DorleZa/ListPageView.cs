/*
 * Shows one pager page of headline rows, each backed by a title item holding a set of content
 * items. The page also has a message row, an ad row in some categories, and a row zero with its
 * own layout. The nested adapter rebuilds its headline tree and scroll position from saved
 * key/value text, and SaveState writes the same format back. Fresh headlines and downloaded
 * thumbnails arrive through displayResult; thumbnails live in a cache keyed by image hash, which
 * is trimmed around the visible rows when full. Downloads are requested only while the page is
 * active, which OnSelectChange switches through SetActive, and the menu handlers change theme or
 * display mode, refresh, pick a category or open the store page.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.Content;
using Android.Content.PM;
using Android.Util;
using Android.Views;
using App.Parsing;
using ContentReader;
using static ContentReader.CityHash;
using static ContentReader.DataFile;

namespace DorleZa
{
    public sealed partial class ListPageView : PagerPageView, IListRowListener
    {
        private sealed partial class ListAdapter : ContentReader.BaseAdapter
        {
            /// <summary>
            /// A downloaded thumbnail held by the adapter, together with the item index it was
            /// requested for. Position lets eviction tell on-screen entries from off-screen ones.
            /// The Image is destroyed when the entry is evicted or replaced, or when the cache is
            /// cleared.
            /// </summary>
            public sealed class CachedBitmap
            {
                public int Position;
                public Bitmap Image;
            }
            /// <summary>
            /// Thumbnail cache keyed by each title item's image hash, so rows that share an image
            /// share one bitmap. Destroy sets it to null. ApplyPageData checks for that, and
            /// ApplyImageResult returns early then because Destroy also drops resultvalue.
            /// </summary>
            private Dictionary<uint128, CachedBitmap> bitmapinfos;

            /// <summary>
            /// Snapshot of one cache entry, holding its hash and item index, so the entries can be
            /// sorted by position while the dictionary itself stays untouched during the eviction
            /// scan.
            /// </summary>
            public sealed class PositionedKey
            {
                public int Position;
                public uint128 Hash;
            }

            /// <summary>
            /// Parsed headlines: Items holds one title item per headline row with its content
            /// items, and Message holds text shown instead when there are no items. Null until data
            /// is restored or delivered; getCount treats null as a list with nothing loaded.
            /// </summary>
            private TitleContentProcess.ResultValue resultvalue;

            /// <summary>
            /// Caches the views of a headline row in the row's Tag, so showItem looks each view up
            /// once per row view instead of on every bind. ApplyImageResult also reads ImageView
            /// from it.
            /// </summary>
            private sealed class ListRowHolder : Java.Lang.Object, IRunnableDisposable
            {
                public TextView TitleView;
                public ImageRowView MemberMarkView;
                public ImageRowView ColumnMarkView;
                public ImageRowView VideoMarkView;
                public TextView CountView;
                public TextView DomainView;
                public ImageUrlRowView ImageView;
                public TextView DateView;

                /// <summary>
                /// Clears each cached view reference so the holder no longer points at the row's
                /// views.
                /// </summary>
                public void Run()
                {
                    TitleView = null;
                    MemberMarkView = null;
                    ColumnMarkView = null;
                    VideoMarkView = null;
                    CountView = null;
                    DomainView = null;
                    ImageView = null;
                    DateView = null;
                }
            }

            /// <summary>
            /// Row holder for the single message row, shown when the result has a Message but no
            /// Items.
            /// </summary>
            private sealed class MessageRowHolder : Java.Lang.Object, IRunnableDisposable
            {
                public TextView MessageView;

                public void Run()
                {
                    MessageView = null;
                }
            }

            /// <summary>
            /// Orders snapshots by ascending item index, so eviction can walk in from the lowest
            /// and highest positions toward the visible window. Subtraction gives the right sign
            /// here because positions are array indexes, which are non-negative and small.
            /// </summary>
            private sealed class PositionComparer : IComparer<PositionedKey>
            {
                public int Compare(PositionedKey x, PositionedKey y)
                {
                    return x.Position - y.Position;
                }
            }

            /// <summary>
            /// Whether the list is still waiting for headlines. It is restored from the saved
            /// LOADINGFLG, cleared by ApplyPageData, and exposed to the page as IsLoading.
            /// </summary>
            private bool loadingflg;
            /// <summary>
            /// True while the page is active, as set through SetActive. LoadVisibleImages and
            /// showItem only queue thumbnail downloads while it is set.
            /// </summary>
            private bool scrollflg;
            /// <summary>
            /// System id of the category this page shows. It decides whether an ad row is inserted
            /// and which item's member flag is drawn, and it travels with each download request.
            /// </summary>
            private int type;
            /// <summary>
            /// Activity unique id, passed along with each thumbnail download request.
            /// </summary>
            private long referenceid;
            /// <summary>
            /// Starts empty and loading. When both a reader and saved text are given, it rebuilds
            /// the headline tree and the scroll position from text in the format SaveState writes.
            /// Each entry is a key ended by CharConstant51 and, except for BREAK, a value ended by
            /// CharConstant50. A stream with one headline holding one content item reads: top COUNT
            /// 1, the title flags, COUNT 1, the content fields, BREAK (closes the content item),
            /// BREAK (closes the title item).
            /// </summary>
            public ListAdapter(long uniqueid, long referenceid, int systemid, AppParamReader paramreader, string valuetext, out ScrollPosition listinfo)
                : base(uniqueid)
            {
                // The cache starts empty on every construction, because images are never part of
                // the saved text.
                bitmapinfos = new Dictionary<uint128, CachedBitmap>();
                loadingflg = true;
                this.referenceid = referenceid;
                type = systemid;
                // listinfo is an out parameter, so it is assigned on every path. With no saved
                // position it stays at row zero, offset zero.
                listinfo = new ScrollPosition();
                if (paramreader != null && valuetext != null)
                {
                    // Title and content fields are gathered in separate variables because
                    // MEMBERFLG, VIDEOFLG and FIRSTHASH keys occur at both levels.
                    // contentitemtypeflg says which level an incoming key belongs to.
                    bool titleitemtypeflg = false, contentitemtypeflg = false, titlememberflg = false, memberflg = false, columnflg = false, titlevideoflg = false, videoflg = false;
                    int startpos = 0, datalength = valuetext.Length;
                    // j indexes the next title item, and l indexes the next content item within
                    // the current title.
                    int localid = 0, bodylength = 0, updatedate = 0, j = 0;
                    int l = 0;
                    uint128 hash = new uint128();
                    uint128 domainhash = new uint128();
                    uint128 imagehash = new uint128();
                    uint128 titlefirsthash = new uint128();
                    uint128 firsthash = new uint128();
                    string url = null;
                    string referer = null;
                    string title = null;
                    string imagesrc = null;
                    string imagereferer = null;
                    string thumbnailimageurl = null;
                    string domainname = null;
                    ApplicationExecuter executer = paramreader as ApplicationExecuter;
                    TitleContentParamReader.ContentParamItem[] titlecontentparamitems = null;
                    resultvalue = new TitleContentProcess.ResultValue();
                    // Runs at least once, consuming one key per pass, plus its value if it has
                    // one, until the text is used up.
                    do
                    {
                        int endpos = paramreader.indexofParam(valuetext, AppConstants.CharConstant51, startpos);
                        // The key text is found by binary search in PARAMITEMTYPES_TEXT, so that
                        // table has to be sorted. The found slot is mapped through
                        // PARAMITEMTYPES_INDEX to a parameter type.
                        int paramindex = executer.PARAMITEMTYPES_INDEX[Codec.BinarySearchRange(executer.PARAMITEMTYPES_TEXT, valuetext, startpos, endpos - startpos)];
                        // BREAK has no value, so parsing resumes straight after its separator.
                        startpos = endpos + 1;
                        if (paramindex == ApplicationExecuter.PARAMITEMTYPE_BREAK)
                        {
                            // A BREAK closes the innermost open item: a content item while content
                            // items are still expected, otherwise the title item.
                            if (contentitemtypeflg)
                            {
                                var titlecontentitem = new TitleContentParamReader.ContentParamItem()
                                {
                                    memberflg = memberflg,
                                    videoflg = videoflg,
                                    localid = localid,
                                    bodylength = bodylength,
                                    hash = hash,
                                    firsthash = firsthash,
                                    domainhash = domainhash,
                                    url = url,
                                    referer = referer,
                                    title = title,
                                    thumbnailimageurl = thumbnailimageurl,
                                    domainname = domainname,
                                    updatedate = updatedate
                                };
                                // The content fields are reset after storing, so a field missing
                                // from the next item reads as false, zero or null rather than
                                // carrying over from the previous one.
                                titlecontentparamitems[l] = titlecontentitem;
                                l++;
                                memberflg = false;
                                videoflg = false;
                                localid = 0;
                                bodylength = 0;
                                hash = new uint128();
                                firsthash = new uint128();
                                domainhash = new uint128();
                                url = null;
                                referer = null;
                                title = null;
                                thumbnailimageurl = null;
                                domainname = null;
                                updatedate = 0;
                                // Once the declared number of content items has been read, content
                                // mode ends and the next BREAK closes the title item instead. For
                                // example, after COUNT 2 the first two BREAKs fill slots 0 and 1,
                                // and the third closes the title.
                                if (l >= titlecontentparamitems.Length)
                                {
                                    contentitemtypeflg = false;
                                    l = 0;
                                }
                            }
                            else if (titleitemtypeflg)
                            {
                                // The content array read for this title is handed over as is. It
                                // is null if the title had no COUNT of its own.
                                var titlecontentitem = new TitleContentParamReader.TitleContentItem()
                                {
                                    memberflg = titlememberflg,
                                    columnflg = columnflg,
                                    videoflg = titlevideoflg,
                                    imagesrc = imagesrc,
                                    imagereferer = imagereferer,
                                    imagehash = imagehash,
                                    firsthash = titlefirsthash,
                                    contentparamitems = titlecontentparamitems
                                };
                                resultvalue.Items[j] = titlecontentitem;
                                j++;
                                titlememberflg = false;
                                columnflg = false;
                                titlevideoflg = false;
                                imagesrc = null;
                                imagereferer = null;
                                imagehash = new uint128();
                                titlefirsthash = new uint128();
                                titlecontentparamitems = null;
                                // Title items are stored in order. After the last declared slot,
                                // titleitemtypeflg goes off, so a further COUNT would allocate a
                                // new Items array.
                                if (j >= resultvalue.Items.Length)
                                {
                                    titleitemtypeflg = false;
                                    j = 0;
                                }
                            }
                        }
                        else
                        {
                            // Every key other than BREAK carries a value ending at the next
                            // CharConstant50.
                            int dataendpos = paramreader.indexofParam(valuetext, AppConstants.CharConstant50, startpos);
                            if (paramindex == ApplicationExecuter.PARAMITEMTYPE_LOADINGFLG)
                            {
                                // FlagTrueChar stands for true in every flag field, and any
                                // other character reads as false.
                                this.loadingflg = (valuetext[startpos] == AppConstants.FlagTrueChar);
                            }
                            else if (paramindex == ApplicationExecuter.PARAMITEMTYPE_COUNT)
                            {
                                // The first COUNT sizes the title array, and a later COUNT inside
                                // an open title sizes that title's content array. A content count
                                // of zero leaves content mode off, so the title's closing BREAK
                                // follows directly and the title keeps an empty array.
                                if (!titleitemtypeflg)
                                {
                                    titleitemtypeflg = true;
                                    resultvalue.Items = new TitleContentParamReader.TitleContentItem[Codec.ParseIntRange(valuetext, startpos, dataendpos)];
                                }
                                else if (!contentitemtypeflg)
                                {
                                    titlecontentparamitems = new TitleContentParamReader.ContentParamItem[Codec.ParseIntRange(valuetext, startpos, dataendpos)];
                                    contentitemtypeflg = titlecontentparamitems.Length > 0;
                                }
                            }
                            else if (paramindex == ApplicationExecuter.PARAMITEMTYPE_IMAGESRC)
                            {
                                imagesrc = paramreader.substringParam(valuetext, startpos, dataendpos);
                            }
                            else if (paramindex == ApplicationExecuter.PARAMITEMTYPE_IMAGEREFERER)
                            {
                                imagereferer = paramreader.substringParam(valuetext, startpos, dataendpos);
                            }
                            else if (paramindex == ApplicationExecuter.PARAMITEMTYPE_IMAGEHASH)
                            {
                                imagehash = new uint128(Codec.PackHexBytesRange(valuetext, startpos, dataendpos));
                            }
                            else if (paramindex == ApplicationExecuter.PARAMITEMTYPE_MEMBERFLG)
                            {
                                // Before the content COUNT this is the title's flag; after it, it
                                // belongs to the current content item.
                                if (!contentitemtypeflg)
                                    titlememberflg = valuetext[startpos] == AppConstants.FlagTrueChar;
                                else
                                    memberflg = valuetext[startpos] == AppConstants.FlagTrueChar;
                            }
                            else if (paramindex == ApplicationExecuter.PARAMITEMTYPE_COLUMNFLG)
                            {
                                columnflg = valuetext[startpos] == AppConstants.FlagTrueChar;
                            }
                            else if (paramindex == ApplicationExecuter.PARAMITEMTYPE_VIDEOFLG)
                            {
                                if (!contentitemtypeflg)
                                    titlevideoflg = valuetext[startpos] == AppConstants.FlagTrueChar;
                                else
                                    videoflg = valuetext[startpos] == AppConstants.FlagTrueChar;
                            }
                            else if (paramindex == ApplicationExecuter.PARAMITEMTYPE_LOCALID)
                            {
                                localid = Codec.ParseIntRange(valuetext, startpos, dataendpos);
                            }
                            else if (paramindex == ApplicationExecuter.PARAMITEMTYPE_BODYLENGTH)
                            {
                                bodylength = Codec.ParseIntRange(valuetext, startpos, dataendpos);
                            }
                            else if (paramindex == ApplicationExecuter.PARAMITEMTYPE_HASH)
                            {
                                hash = new uint128(Codec.PackHexBytesRange(valuetext, startpos, dataendpos));
                            }
                            else if (paramindex == ApplicationExecuter.PARAMITEMTYPE_FIRSTHASH)
                            {
                                // Same level split as the flags. SaveState writes the title's
                                // FIRSTHASH before the content COUNT, so on reading it lands in
                                // titlefirsthash.
                                if (!contentitemtypeflg)
                                    titlefirsthash = new uint128(Codec.PackHexBytesRange(valuetext, startpos, dataendpos));
                                else
                                    firsthash = new uint128(Codec.PackHexBytesRange(valuetext, startpos, dataendpos));
                            }
                            else if (paramindex == ApplicationExecuter.PARAMITEMTYPE_DOMAINHASH)
                            {
                                domainhash = new uint128(Codec.PackHexBytesRange(valuetext, startpos, dataendpos));
                            }
                            else if (paramindex == ApplicationExecuter.PARAMITEMTYPE_URL)
                            {
                                url = paramreader.substringParam(valuetext, startpos, dataendpos);
                            }
                            else if (paramindex == ApplicationExecuter.PARAMITEMTYPE_REFERER)
                            {
                                referer = paramreader.substringParam(valuetext, startpos, dataendpos);
                            }
                            else if (paramindex == ApplicationExecuter.PARAMITEMTYPE_TITLE)
                            {
                                title = paramreader.substringParam(valuetext, startpos, dataendpos);
                            }
                            else if (paramindex == ApplicationExecuter.PARAMITEMTYPE_THUMBNAILIMAGEURL)
                            {
                                thumbnailimageurl = paramreader.substringParam(valuetext, startpos, dataendpos);
                            }
                            else if (paramindex == ApplicationExecuter.PARAMITEMTYPE_DOMAINNAME)
                            {
                                domainname = paramreader.substringParam(valuetext, startpos, dataendpos);
                            }
                            else if (paramindex == ApplicationExecuter.PARAMITEMTYPE_UPDATEDATE)
                            {
                                updatedate = Codec.ParseIntRange(valuetext, startpos, dataendpos);
                            }
                            else if (paramindex == ApplicationExecuter.PARAMITEMTYPE_FIRSTVISIBLEPOSITION)
                            {
                                // The saved scroll position is handed back through listinfo, and
                                // initialize applies it with SetSelectionFromTop.
                                listinfo.FirstVisiblePosition = Codec.ParseIntRange(valuetext, startpos, dataendpos);
                            }
                            else if (paramindex == ApplicationExecuter.PARAMITEMTYPE_TOP)
                            {
                                listinfo.Top = Codec.ParseIntRange(valuetext, startpos, dataendpos);
                            }
                            else if (paramindex == ApplicationExecuter.PARAMITEMTYPE_MESSAGE)
                            {
                                resultvalue.Message = paramreader.substringParam(valuetext, startpos, dataendpos);
                            }
                            // Unrecognised keys fall through every branch above and have their
                            // value skipped here.
                            startpos = dataendpos + 1;
                        }
                    } while (startpos < datalength);
                    // Rows are refreshed only when saved data was parsed; an adapter left empty
                    // needs no change notice.
                    NotifyDataSetChanged();
                }
            }

            /// <summary>
            /// Turns a clicked list position into the content items of its headline by subtracting
            /// the row offset that applies before or after the ad slot. OnRowClick calls it only
            /// when IsPending is false, so Items is set and non-empty.
            /// </summary>
            public TitleContentParamReader.ContentParamItem[] GetContentParams(int position)
            {
                TitleContentParamReader.TitleContentItem[] itemparam = resultvalue.Items;
                // For types between AdRowMinSystemId and AdRowMaxSystemId, rows at or after the ad slot
                // are shifted by an extra offset, so the list position is turned into an item
                // index with a different subtraction there.
                int i = (CategoryConfig.AdRowMinSystemId <= type && type <= CategoryConfig.AdRowMaxSystemId && position >= CategoryConfig.AdRowPosition + EmbeddedResourceReader.ReadInt32(41264)) ? EmbeddedResourceReader.ReadInt32(41272) : EmbeddedResourceReader.ReadInt32(41268);
                return itemparam[position - i].contentparamitems;
            }
            /// <summary>
            /// Each state of the result maps to its own row count read from the resource: nothing
            /// loaded, an empty item list, items with or without the ad row, only a message, or
            /// neither. The count has to agree with showItem and getItemLayoutId, which index Items
            /// by position minus the same offsets.
            /// </summary>
            protected override int getCount()
            {
                if (resultvalue == null)
                {
                    return EmbeddedResourceReader.ReadInt32(41276);
                }
                if (resultvalue.Items != null)
                {
                    if (resultvalue.Items.Length == 0)
                        return EmbeddedResourceReader.ReadInt32(41280);
                    // The ad row is added to the count only when the type is in the ad range and
                    // there are at least AdRowPosition items; otherwise only the fixed extra
                    // rows are counted.
                    if (CategoryConfig.AdRowMinSystemId > type || type > CategoryConfig.AdRowMaxSystemId || resultvalue.Items.Length < CategoryConfig.AdRowPosition)
                        return resultvalue.Items.Length + EmbeddedResourceReader.ReadInt32(41284);
                    return resultvalue.Items.Length + EmbeddedResourceReader.ReadInt32(41288);
                }
                if (resultvalue.Message != null)
                {
                    return EmbeddedResourceReader.ReadInt32(41292);
                }
                return EmbeddedResourceReader.ReadInt32(41296);
            }

            /// <summary>
            /// Backs the page's IsLoading property.
            /// </summary>
            public bool IsLoading3
            {
                get { return this.loadingflg; }
                set { this.loadingflg = value; }
            }

            /// <summary>
            /// True while the list holds no headlines to open: nothing has arrived yet, the result
            /// was only a message, or it had no items.
            /// </summary>
            public bool IsPending
            {
                get { return resultvalue == null || resultvalue.Items == null || resultvalue.Items.Length == 0; }
            }

            /// <summary>
            /// The category system id given at construction; the page's getSystemId reads it.
            /// </summary>
            public int SystemId
            {
                get { return this.type; }
            }

            /// <summary>
            /// Writes the adapter's state as key/value text that the constructor can read back.
            /// Every call writes the loading flag. Only a save with pauseflg also writes the
            /// headlines, the message and the scroll position, and then empties the thumbnail
            /// cache. For example, a finished list saved with pauseflg records loading as
            /// CharConstant07, so on restore it is shown as loaded.
            /// </summary>
            public void SaveState(AppParamReader paramreader, ContentReader.ListView listview, bool pauseflg)
            {
                ApplicationExecuter executer = paramreader as ApplicationExecuter;
                paramreader.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_LOADINGFLG]);
                paramreader.append(AppConstants.CharConstant51);
                // A save without pauseflg, or of a list still loading, records FlagTrueChar, so a
                // restore from it starts out loading.
                paramreader.append((!this.loadingflg && pauseflg ? AppConstants.CharConstant07 : AppConstants.FlagTrueChar));
                paramreader.append(AppConstants.CharConstant50);
                if (pauseflg)
                {
                    if (this.resultvalue != null)
                    {
                        if (this.resultvalue.Items != null)
                        {
                            // The top-level COUNT comes first, so the constructor sizes Items
                            // before any title fields arrive.
                            paramreader.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_COUNT]);
                            paramreader.append(AppConstants.CharConstant51);
                            paramreader.append(this.resultvalue.Items.Length);
                            paramreader.append(AppConstants.CharConstant50);
                            for (int i = 0, j = this.resultvalue.Items.Length; i < j; i += 1)
                            {
                                TitleContentParamReader.TitleContentItem itemparam = this.resultvalue.Items[i];
                                // Title flags are written before the content COUNT, which is what
                                // routes them to the title-level variables when read back.
                                paramreader.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_MEMBERFLG]);
                                paramreader.append(AppConstants.CharConstant51);
                                paramreader.append(itemparam.memberflg ? AppConstants.FlagTrueChar : AppConstants.CharConstant07);
                                paramreader.append(AppConstants.CharConstant50);
                                paramreader.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_COLUMNFLG]);
                                paramreader.append(AppConstants.CharConstant51);
                                paramreader.append(itemparam.columnflg ? AppConstants.FlagTrueChar : AppConstants.CharConstant07);
                                paramreader.append(AppConstants.CharConstant50);
                                paramreader.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_VIDEOFLG]);
                                paramreader.append(AppConstants.CharConstant51);
                                paramreader.append(itemparam.videoflg ? AppConstants.FlagTrueChar : AppConstants.CharConstant07);
                                paramreader.append(AppConstants.CharConstant50);
                                // The referer and both hashes go with the image source, so they
                                // are written or skipped together. When skipped, they read back as
                                // null and zero hashes.
                                if (itemparam.imagesrc != null)
                                {
                                    paramreader.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_IMAGESRC]);
                                    paramreader.append(AppConstants.CharConstant51);
                                    paramreader.append(paramreader.convertParam(itemparam.imagesrc));
                                    paramreader.append(AppConstants.CharConstant50);
                                    paramreader.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_IMAGEREFERER]);
                                    paramreader.append(AppConstants.CharConstant51);
                                    paramreader.append(paramreader.convertParam(itemparam.imagereferer));
                                    paramreader.append(AppConstants.CharConstant50);
                                    paramreader.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_FIRSTHASH]);
                                    paramreader.append(AppConstants.CharConstant51);
                                    paramreader.append(itemparam.firsthash.ToChars());
                                    paramreader.append(AppConstants.CharConstant50);
                                    paramreader.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_IMAGEHASH]);
                                    paramreader.append(AppConstants.CharConstant51);
                                    paramreader.append(itemparam.imagehash.ToChars());
                                    paramreader.append(AppConstants.CharConstant50);
                                }
                                // Every title item saved here needs a content array, since its
                                // Length is read directly. Items parsed with a COUNT always have
                                // one.
                                paramreader.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_COUNT]);
                                paramreader.append(AppConstants.CharConstant51);
                                paramreader.append(itemparam.contentparamitems.Length);
                                paramreader.append(AppConstants.CharConstant50);
                                for (int k = 0, l = itemparam.contentparamitems.Length; k < l; k += 1)
                                {
                                    TitleContentParamReader.ContentParamItem contentitem = itemparam.contentparamitems[k];
                                    paramreader.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_MEMBERFLG]);
                                    paramreader.append(AppConstants.CharConstant51);
                                    paramreader.append(contentitem.memberflg ? AppConstants.FlagTrueChar : AppConstants.CharConstant07);
                                    paramreader.append(AppConstants.CharConstant50);
                                    paramreader.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_VIDEOFLG]);
                                    paramreader.append(AppConstants.CharConstant51);
                                    paramreader.append(contentitem.videoflg ? AppConstants.FlagTrueChar : AppConstants.CharConstant07);
                                    paramreader.append(AppConstants.CharConstant50);
                                    paramreader.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_LOCALID]);
                                    paramreader.append(AppConstants.CharConstant51);
                                    paramreader.append(contentitem.localid);
                                    paramreader.append(AppConstants.CharConstant50);
                                    paramreader.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_BODYLENGTH]);
                                    paramreader.append(AppConstants.CharConstant51);
                                    paramreader.append(contentitem.bodylength);
                                    paramreader.append(AppConstants.CharConstant50);
                                    paramreader.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_HASH]);
                                    paramreader.append(AppConstants.CharConstant51);
                                    paramreader.append(contentitem.hash.ToChars());
                                    paramreader.append(AppConstants.CharConstant50);
                                    paramreader.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_FIRSTHASH]);
                                    paramreader.append(AppConstants.CharConstant51);
                                    paramreader.append(contentitem.firsthash.ToChars());
                                    paramreader.append(AppConstants.CharConstant50);
                                    paramreader.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_DOMAINHASH]);
                                    paramreader.append(AppConstants.CharConstant51);
                                    paramreader.append(contentitem.domainhash.ToChars());
                                    paramreader.append(AppConstants.CharConstant50);
                                    paramreader.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_URL]);
                                    paramreader.append(AppConstants.CharConstant51);
                                    paramreader.append(paramreader.convertParam(contentitem.url));
                                    paramreader.append(AppConstants.CharConstant50);
                                    paramreader.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_REFERER]);
                                    paramreader.append(AppConstants.CharConstant51);
                                    paramreader.append(paramreader.convertParam(contentitem.referer));
                                    paramreader.append(AppConstants.CharConstant50);
                                    paramreader.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_TITLE]);
                                    paramreader.append(AppConstants.CharConstant51);
                                    paramreader.append(paramreader.convertParam(contentitem.title));
                                    paramreader.append(AppConstants.CharConstant50);
                                    // The thumbnail URL is optional and left out when null. The
                                    // constructor resets it to null at each BREAK, so leaving it
                                    // out reads back as null.
                                    if (contentitem.thumbnailimageurl != null)
                                    {
                                        paramreader.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_THUMBNAILIMAGEURL]);
                                        paramreader.append(AppConstants.CharConstant51);
                                        paramreader.append(paramreader.convertParam(contentitem.thumbnailimageurl));
                                        paramreader.append(AppConstants.CharConstant50);
                                    }
                                    paramreader.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_DOMAINNAME]);
                                    paramreader.append(AppConstants.CharConstant51);
                                    paramreader.append(paramreader.convertParam(contentitem.domainname));
                                    paramreader.append(AppConstants.CharConstant50);
                                    paramreader.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_UPDATEDATE]);
                                    paramreader.append(AppConstants.CharConstant51);
                                    paramreader.append(contentitem.updatedate);
                                    paramreader.append(AppConstants.CharConstant50);
                                    // Each content item ends with a BREAK key and its separator
                                    // only, matching the value-less BREAK the constructor expects.
                                    paramreader.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_BREAK]);
                                    paramreader.append(AppConstants.CharConstant51);
                                }
                                // A second BREAK after the content items closes the title item.
                                paramreader.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_BREAK]);
                                paramreader.append(AppConstants.CharConstant51);
                            }
                        }
                        if (this.resultvalue.Message != null)
                        {
                            paramreader.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_MESSAGE]);
                            paramreader.append(AppConstants.CharConstant51);
                            paramreader.append(paramreader.convertParam(this.resultvalue.Message));
                            paramreader.append(AppConstants.CharConstant50);
                        }
                    }
                    // The position is stored as the first visible row and the pixel top of the
                    // first child. With no children there is nothing to anchor, so the keys are
                    // left out and a restore starts at the top.
                    if (listview.ChildCount > 0)
                    {
                        paramreader.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_FIRSTVISIBLEPOSITION]);
                        paramreader.append(AppConstants.CharConstant51);
                        paramreader.append(listview.FirstVisiblePosition);
                        paramreader.append(AppConstants.CharConstant50);
                        paramreader.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_TOP]);
                        paramreader.append(AppConstants.CharConstant51);
                        paramreader.append(listview.GetChildAt(0).Top);
                        paramreader.append(AppConstants.CharConstant50);
                    }
                    // Bitmaps are not saved, so after a full save the cache is emptied and each
                    // image destroyed. resume refills the visible rows through LoadVisibleImages.
                    foreach (CachedBitmap bitmapinfo in bitmapinfos.Values)
                    {
                        bitmapinfo.Image.Destroy(true);
                    }
                    bitmapinfos.Clear();
                }
            }

            /// <summary>
            /// Queues downloads for the visible headline rows whose thumbnails are not cached. Row
            /// zero uses its own layout, so a first visible position of zero is replaced by a start
            /// value from the resource. The ad row is skipped, and each list row is converted to
            /// its item index with the offset before or after the ad slot.
            /// </summary>
            public void LoadVisibleImages(ContentReader.ListView listview)
            {
                if (this.resultvalue != null)
                {
                    if (this.resultvalue.Items != null)
                    {
                        for (int i = (listview.FirstVisiblePosition == 0) ? EmbeddedResourceReader.ReadInt32(41332) : listview.FirstVisiblePosition, j = listview.LastVisiblePosition; i <= j; i += 1)
                        {
                            if (CategoryConfig.AdRowMinSystemId <= type && type <= CategoryConfig.AdRowMaxSystemId && i == CategoryConfig.AdRowPosition + EmbeddedResourceReader.ReadInt32(41336))
                                continue;
                            int k = (CategoryConfig.AdRowMinSystemId <= type && type <= CategoryConfig.AdRowMaxSystemId && i >= CategoryConfig.AdRowPosition + EmbeddedResourceReader.ReadInt32(41340)) ? EmbeddedResourceReader.ReadInt32(41348) : EmbeddedResourceReader.ReadInt32(41344);
                            var itemparam = resultvalue.Items[i - k];
                            if (itemparam.imagesrc != null)
                            {
                                // Nothing is queued while the page is inactive; SetActive queues
                                // the visible rows once it becomes active.
                                if (!bitmapinfos.ContainsKey(itemparam.imagehash) && scrollflg)
                                {
                                    // The item index i - k is sent as the display index.
                                    // ApplyImageResult checks it against Items to drop results
                                    // that no longer match.
                                    ImageDownloadProcess.EnqueueDownload(itemparam.imagehash, itemparam.imagesrc, itemparam.imagereferer, itemparam.firsthash, referenceid, EmbeddedResourceReader.ReadInt32(41352), type, i - k);
                                }
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Replaces the shown headlines with freshly delivered data. Cached thumbnails belong
            /// to the old items, so they are destroyed first. The shared ad view is detached if it
            /// sits inside this list, so it is not left in a row that is about to be rebound.
            /// </summary>
            public void ApplyPageData(ContentReader.ListView listview, TitleContentProcess.ResultValue pagedata)
            {
                AdView adview = ActivityCast.AsActivity(listview.Context).AdViewSmall;
                if (bitmapinfos != null)
                {
                    foreach (CachedBitmap bitmapinfo in bitmapinfos.Values)
                    {
                        bitmapinfo.Image.Destroy(true);
                    }
                    bitmapinfos.Clear();
                }
                if (adview != null)
                {
                    if (adview.Parent != null)
                    {
                        if (ContentReader.Activity.isParentView(ViewCaster.AsView(adview.Parent), listview))
                        {
                            ViewGroupCast.AsViewGroup(adview.Parent).RemoveView(adview);
                        }
                    }
                }
                // Delivered data ends the loading state before the rows are refreshed, so getCount
                // already sees the new items.
                this.loadingflg = false;
                this.resultvalue = pagedata;
                NotifyDataSetChanged(listview);
            }

            /// <summary>
            /// Stores a downloaded thumbnail and draws it into its row if that row is on screen. A
            /// result is dropped when the list has no items, its index is out of range, or the item
            /// at that index now has a different image hash, as after new data replaced the items.
            /// It returns true on every path.
            /// </summary>
            public bool ApplyImageResult(ContentReader.ListView listview, ImageDownloadProcess.DownloadResult result)
            {
                if (this.resultvalue == null || this.resultvalue.Items == null || this.resultvalue.Items.Length <= result.DisplayIndex || !this.resultvalue.Items[result.DisplayIndex].imagehash.Equals(result.RequestKey))
                {
                    return true;
                }
                int k = 0;
                Bitmap bitmap = null;
                CachedBitmap bitmapinfo;
                if (!bitmapinfos.TryGetValue(result.RequestKey, out bitmapinfo))
                {
                    // A full cache is trimmed before the new entry goes in. Entries are sorted by
                    // item index and scanned from both ends toward the visible window: the front
                    // marks entries above it and the back marks those below it. With rows already
                    // converted, cached positions 30, 2, 15, 8 sort to 2, 8, 15, 30. With rows 10
                    // to 20 visible, the front marks 2 and 8 and the back marks 30, and both stop
                    // at 15.
                    if (bitmapinfos.Count >= CategoryConfig.MaxCacheEntries)
                    {
                        int firstvisibleposition = listview.FirstVisiblePosition;
                        int lastvisibleposition = listview.LastVisiblePosition;

                        int num = bitmapinfos.Count;
                        PositionedKey[] bitmapinfoitems = new PositionedKey[num];
                        List<uint128> removehashs = new List<uint128>();
                        foreach (var kvp in bitmapinfos)
                        {
                            PositionedKey bitmapinfoitem = new PositionedKey()
                            {
                                Hash = kvp.Key,
                                Position = kvp.Value.Position
                            };
                            bitmapinfoitems[k] = bitmapinfoitem;
                            k += 1;
                        }
                        // Sorting a single entry is skipped, since it is already in order.
                        if (bitmapinfoitems.Length > 1)
                        {
                            Array.Sort(bitmapinfoitems, new PositionComparer());
                        }
                        int front = 0;
                        int back = num - 1;
                        while (true)
                        {
                            // Front scan: entries before the first visible row are marked. The
                            // first entry at or after that row stops this scan by moving front to
                            // num.
                            if (front < num)
                            {
                                var bitmapinfoitem = bitmapinfoitems[front];
                                // Position is an item index, so an offset chosen by whether it
                                // lies at or after AdRowPosition turns it into a list row before
                                // it is compared with the visible range.
                                int position = (CategoryConfig.AdRowMinSystemId <= type && type <= CategoryConfig.AdRowMaxSystemId && bitmapinfoitem.Position >= CategoryConfig.AdRowPosition) ? EmbeddedResourceReader.ReadInt32(41400) : EmbeddedResourceReader.ReadInt32(41396);
                                if (bitmapinfoitem.Position + position >= firstvisibleposition)
                                {
                                    front = num;
                                    if (back < EmbeddedResourceReader.ReadInt32(41404)) break;
                                }
                                else
                                {
                                    removehashs.Add(bitmapinfoitem.Hash);
                                    // Eviction stops once MaxCacheEntries minus ThumbnailCacheKeepCount
                                    // entries are marked, so a single over-full insert frees a
                                    // batch of slots rather than one at a time.
                                    if (removehashs.Count >= CategoryConfig.MaxCacheEntries - CategoryConfig.ThumbnailCacheKeepCount) break;
                                    front++;
                                }
                            }
                            // Back scan: entries after the last visible row are marked. The first
                            // entry inside the range stops this scan, and the loop then goes on
                            // only while the front scan is still running.
                            if (back >= EmbeddedResourceReader.ReadInt32(41412))
                            {
                                var bitmapinfoitem = bitmapinfoitems[back];
                                int position = (CategoryConfig.AdRowMinSystemId <= type && type <= CategoryConfig.AdRowMaxSystemId && bitmapinfoitem.Position >= CategoryConfig.AdRowPosition) ? EmbeddedResourceReader.ReadInt32(41420) : EmbeddedResourceReader.ReadInt32(41416);
                                if (bitmapinfoitem.Position + position <= lastvisibleposition)
                                {
                                    back = EmbeddedResourceReader.ReadInt32(41424);
                                    if (front < num) continue;
                                    break;
                                }
                                else
                                {
                                    removehashs.Add(bitmapinfoitem.Hash);
                                    if (removehashs.Count >= CategoryConfig.MaxCacheEntries - CategoryConfig.ThumbnailCacheKeepCount) break;
                                    back--;
                                }
                            }
                        }
                        // Marked keys are copied out and removed after the scan, so the dictionary
                        // is not changed while it is being read. Each evicted image is destroyed
                        // as it leaves the cache.
                        uint128[] removehasharray = removehashs.ToArray();
                        removehashs.Clear();
                        for (int i = 0, j = removehasharray.Length; i < j; i++)
                        {
                            CachedBitmap removebitmapinfo = bitmapinfos[removehasharray[i]];
                            removebitmapinfo.Image.Destroy(true);
                            bitmapinfos.Remove(removehasharray[i]);
                        }
                    }
                    // A new entry records the item index, so later evictions can place it relative
                    // to the visible rows.
                    bitmapinfo = new CachedBitmap() { Position = result.DisplayIndex, Image = result.Image };
                    bitmapinfos.Add(result.RequestKey, bitmapinfo);
                }
                else
                {
                    // An entry for the same hash already exists. The new image replaces it, and
                    // the old bitmap is kept aside so it is destroyed only after the row shows the
                    // new one.
                    bitmap = bitmapinfo.Image;
                    bitmapinfo.Image = result.Image;
                }
                // Converts the item index back to a list row with the offset before or after the
                // ad slot. The child index is that row minus the first visible position, because
                // the list only has children for visible rows.
                k = ((CategoryConfig.AdRowMinSystemId <= type && type <= CategoryConfig.AdRowMaxSystemId && result.DisplayIndex >= CategoryConfig.AdRowPosition) ? EmbeddedResourceReader.ReadInt32(41448) : EmbeddedResourceReader.ReadInt32(41444));
                if (listview.FirstVisiblePosition <= result.DisplayIndex + k)
                {
                    if (result.DisplayIndex + k <= listview.LastVisiblePosition)
                    {
                        RowView rowview = RowViewCast.AsRowView(listview.GetChildAt(result.DisplayIndex + k - listview.FirstVisiblePosition));
                        ListRowHolder imagerowviewholder = rowview.Tag as ListRowHolder;
                        // The holder path is used when showItem has already bound this row;
                        // otherwise the image view is looked up directly.
                        if (imagerowviewholder != null && imagerowviewholder.ImageView != null)
                        {
                            imagerowviewholder.ImageView.setBitmap(result.Image);
                        }
                        else
                        {
                            rowview.FindViewById<ImageUrlRowView>(EmbeddedResourceReader.ReadInt32(41452)).setBitmap(result.Image);
                        }
                    }
                }
                // The replaced bitmap is destroyed last, once this row no longer shows it.
                if (bitmap != null)
                {
                    bitmap.Destroy(true);
                }
                return true;
            }

            /// <summary>
            /// Tears the adapter down. The shared ad view is detached from this list, the base
            /// adapter is destroyed and the result is dropped. Every cached bitmap is then
            /// destroyed before the cache itself is set to null, and later calls to
            /// ApplyImageResult return early because resultvalue is null.
            /// </summary>
            public override void Destroy(ContentReader.ListView view)
            {
                AdView adview = ActivityCast.AsActivity(view.Context).AdViewSmall;
                if (adview != null && adview.Parent != null)
                {
                    if (ContentReader.Activity.isParentView(ViewCaster.AsView(adview.Parent), view))
                    {
                        ViewGroupCast.AsViewGroup(adview.Parent).RemoveView(adview);
                    }
                }

                base.Destroy(view);
                resultvalue = null;
                if (bitmapinfos != null)
                {
                    foreach (CachedBitmap bitmapinfo in bitmapinfos.Values)
                    {
                        bitmapinfo.Image.Destroy(true);
                    }
                    bitmapinfos.Clear();
                    bitmapinfos = null;
                }
            }

            /// <summary>
            /// Called when the page is selected or deselected, and only a real change does
            /// anything. On activation with items, the visible headline rows get their missing
            /// thumbnails queued, and the ad row, if visible, receives the activity's shared ad
            /// view.
            /// </summary>
            public void SetActive(ContentReader.ListView listview, bool active)
            {
                if (active != scrollflg)
                {
                    scrollflg = active;
                    if (scrollflg && resultvalue != null && resultvalue.Items != null)
                    {
                        // Row zero uses its own layout, so in that case the walk starts at a
                        // resource value.
                        int i = (listview.FirstVisiblePosition == 0) ? EmbeddedResourceReader.ReadInt32(41468) : listview.FirstVisiblePosition;
                        for (int j = listview.LastVisiblePosition; i <= j; i += 1)
                        {
                            // Every row except the ad slot of an ad-enabled category is a headline
                            // row; this condition is the negation of the ad-row test in
                            // LoadVisibleImages.
                            if (CategoryConfig.AdRowMinSystemId > type || type > CategoryConfig.AdRowMaxSystemId || i != CategoryConfig.AdRowPosition + EmbeddedResourceReader.ReadInt32(41472))
                            {
                                int k = (CategoryConfig.AdRowMinSystemId > type || type > CategoryConfig.AdRowMaxSystemId || i < CategoryConfig.AdRowPosition + EmbeddedResourceReader.ReadInt32(41476)) ? EmbeddedResourceReader.ReadInt32(41480) : EmbeddedResourceReader.ReadInt32(41484);
                                var itemparam = resultvalue.Items[i - k];
                                if (itemparam.imagesrc != null)
                                {
                                    if (!bitmapinfos.ContainsKey(itemparam.imagehash))
                                    {
                                        ImageDownloadProcess.EnqueueDownload(itemparam.imagehash, itemparam.imagesrc, itemparam.imagereferer, itemparam.firsthash, referenceid, EmbeddedResourceReader.ReadInt32(41488), type, i - k);
                                    }
                                }
                            }
                            else
                            {
                                // Ad row: the activity has one ad view, and it is moved into this
                                // row's card layout. An Android view can have only one parent, so
                                // it is removed from any earlier parent before AddView and
                                // reloaded on each move. Nothing happens if it is already in this
                                // card.
                                AdView adview = ActivityCast.AsActivity(listview.Context).AdViewSmall;
                                if (adview != null)
                                {
                                    Android.Widget.LinearLayout cardlayout = LinearLayoutCaster.AsLinearLayout(ViewGroupCast.AsViewGroup(RowViewCast.AsRowView(listview.GetChildAt(i - listview.FirstVisiblePosition)).GetChildAt(EmbeddedResourceReader.ReadInt32(41492))).GetChildAt(EmbeddedResourceReader.ReadInt32(41496)));
                                    if (cardlayout != null)
                                    {
                                        if (!cardlayout.Equals(adview.Parent))
                                        {
                                            if (adview.Parent != null)
                                            {
                                                ViewGroupCast.AsViewGroup(adview.Parent).RemoveView(adview);
                                            }
                                            adview.reload();
                                            cardlayout.AddView(adview);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Chooses the layout for each row: row zero, the message row when the result has no
            /// Items, the ad slot in ad-enabled categories, or a headline row. GetItemViewType
            /// follows the same branches, so recycled rows match their layout.
            /// </summary>
            protected override int getItemLayoutId(int position)
            {
                if (position == 0)
                {
                    return EmbeddedResourceReader.ReadInt32(41504);
                }
                else if (resultvalue != null && resultvalue.Items == null)
                {
                    return EmbeddedResourceReader.ReadInt32(41508);
                }
                else if (CategoryConfig.AdRowMinSystemId <= type && type <= CategoryConfig.AdRowMaxSystemId && resultvalue != null && resultvalue.Items != null)
                {
                    if (position == CategoryConfig.AdRowPosition + EmbeddedResourceReader.ReadInt32(41512))
                    {
                        return EmbeddedResourceReader.ReadInt32(41516);
                    }
                }
                return EmbeddedResourceReader.ReadInt32(41520);
            }
            /// <summary>
            /// Returns the view type matching getItemLayoutId branch for branch. The two have to
            /// change together, or a recycled row could be bound with the wrong holder type.
            /// </summary>
            public override int GetItemViewType(int position)
            {
                if (position == 0)
                {
                    return EmbeddedResourceReader.ReadInt32(41524);
                }
                else if (resultvalue != null && resultvalue.Items == null)
                {
                    return EmbeddedResourceReader.ReadInt32(41528);
                }
                else if (CategoryConfig.AdRowMinSystemId <= type && type <= CategoryConfig.AdRowMaxSystemId && resultvalue != null && resultvalue.Items != null)
                {
                    if (position == CategoryConfig.AdRowPosition + EmbeddedResourceReader.ReadInt32(41532))
                    {
                        return EmbeddedResourceReader.ReadInt32(41536);
                    }
                }
                return EmbeddedResourceReader.ReadInt32(41540);
            }

            /// <summary>
            /// Has to be at least the number of distinct types GetItemViewType returns.
            /// </summary>
            public override int ViewTypeCount
            {
                get { return EmbeddedResourceReader.ReadInt32(41544); }
            }

            /// <summary>
            /// Binds one row past row zero, meaning positions above a resource threshold. The
            /// message row shows resultvalue.Message, and a headline row is filled from its title
            /// item and one content item. The ad row only gets the ad view while the page is
            /// active, as in SetActive.
            /// </summary>
            protected override void showItem(int position, RowView rowview)
            {
                if (position > EmbeddedResourceReader.ReadInt32(41548))
                {
                    // Items being null here means the result carries only a message, and
                    // getItemLayoutId gave this row the message layout.
                    if (resultvalue.Items == null)
                    {
                        MessageRowHolder viewholder = rowview.Tag as MessageRowHolder;
                        if (viewholder == null)
                        {
                            viewholder = new MessageRowHolder()
                            {
                                MessageView = rowview.FindViewById<TextView>(EmbeddedResourceReader.ReadInt32(41552))
                            };
                            rowview.Tag = viewholder;
                        }
                        viewholder.MessageView.Text = resultvalue.Message;
                    }
                    else if (CategoryConfig.AdRowMinSystemId > type || type > CategoryConfig.AdRowMaxSystemId || position != CategoryConfig.AdRowPosition + EmbeddedResourceReader.ReadInt32(41556))
                    {
                        // Same position-to-item translation as in GetContentParams and
                        // LoadVisibleImages.
                        int k = (CategoryConfig.AdRowMinSystemId > type || type > CategoryConfig.AdRowMaxSystemId || position < CategoryConfig.AdRowPosition + EmbeddedResourceReader.ReadInt32(41560)) ? EmbeddedResourceReader.ReadInt32(41564) : EmbeddedResourceReader.ReadInt32(41568);
                        TitleContentParamReader.TitleContentItem itemparam = resultvalue.Items[position - k];
                        // The title, domain and date shown come from the content item at a fixed
                        // index read from the resource.
                        TitleContentParamReader.ContentParamItem contentitem = itemparam.contentparamitems[EmbeddedResourceReader.ReadInt32(41572)];
                        var viewholder = rowview.Tag as ListRowHolder;
                        if (viewholder == null)
                        {
                            viewholder = new ListRowHolder()
                            {
                                TitleView = rowview.FindViewById<TextView>(EmbeddedResourceReader.ReadInt32(41576)),
                                MemberMarkView = rowview.FindViewById<ImageRowView>(EmbeddedResourceReader.ReadInt32(41580)),
                                ColumnMarkView = rowview.FindViewById<ImageRowView>(EmbeddedResourceReader.ReadInt32(41584)),
                                VideoMarkView = rowview.FindViewById<ImageRowView>(EmbeddedResourceReader.ReadInt32(41588)),
                                CountView = rowview.FindViewById<TextView>(EmbeddedResourceReader.ReadInt32(41592)),
                                DomainView = rowview.FindViewById<TextView>(EmbeddedResourceReader.ReadInt32(41596)),
                                ImageView = rowview.FindViewById<ImageUrlRowView>(EmbeddedResourceReader.ReadInt32(41600)),
                                DateView = rowview.FindViewById<TextView>(EmbeddedResourceReader.ReadInt32(41604))
                            };
                            rowview.Tag = viewholder;
                        }
                        viewholder.TitleView.Text = contentitem.title;
                        viewholder.TitleView.RequestLayout();
                        ImageRowView memberflgview = viewholder.MemberMarkView;
                        // For categories outside MinPageSize to MaxPageSize, the title item's
                        // member flag decides the mark; inside that range, a content item's flag
                        // does.
                        if ((CategoryConfig.MinPageSize > type || type > CategoryConfig.MaxPageSize) ? itemparam.memberflg : itemparam.contentparamitems[EmbeddedResourceReader.ReadInt32(41608)].memberflg)
                            memberflgview.Visibility = (ViewStates)EmbeddedResourceReader.ReadInt32(41616);
                        else
                            memberflgview.Visibility = (ViewStates)EmbeddedResourceReader.ReadInt32(41612);
                        viewholder.ColumnMarkView.Visibility = (ViewStates)(itemparam.columnflg ? EmbeddedResourceReader.ReadInt32(41624) : EmbeddedResourceReader.ReadInt32(41620));
                        viewholder.VideoMarkView.Visibility = (ViewStates)(itemparam.videoflg ? EmbeddedResourceReader.ReadInt32(41632) : EmbeddedResourceReader.ReadInt32(41628));
                        // The count text is the prefix followed by the number of content items
                        // less a resource value. It is shown only when the item has more content
                        // items than a resource threshold.
                        viewholder.CountView.Text = AppConstants.StringConstant15 + (itemparam.contentparamitems.Length - EmbeddedResourceReader.ReadInt32(41636)).ToString(CultureInfo.InvariantCulture);
                        viewholder.CountView.Visibility = (ViewStates)(itemparam.contentparamitems.Length > EmbeddedResourceReader.ReadInt32(41640) ? EmbeddedResourceReader.ReadInt32(41648) : EmbeddedResourceReader.ReadInt32(41644));
                        viewholder.DomainView.Text = contentitem.domainname;
                        viewholder.DateView.Text = ModifiedUtf7.FormatRelativeTime(contentitem.updatedate);
                        CachedBitmap bitmapinfo;
                        if (itemparam.imagesrc != null)
                        {
                            // A cached thumbnail is drawn at once and the bind ends here.
                            if (bitmapinfos.TryGetValue(itemparam.imagehash, out bitmapinfo))
                            {
                                viewholder.ImageView.setBitmap(bitmapinfo.Image);
                                viewholder.ImageView.Visibility = (ViewStates)EmbeddedResourceReader.ReadInt32(41652);
                                return;
                            }
                        }
                        if (itemparam.imagesrc == null)
                        {
                            viewholder.ImageView.Visibility = (ViewStates)EmbeddedResourceReader.ReadInt32(41656);
                        }
                        // The bitmap is cleared on every uncached bind, so a reused row view never
                        // shows the previous headline's image while the new one downloads.
                        viewholder.ImageView.setBitmap(null);
                        if (itemparam.imagesrc != null)
                        {
                            viewholder.ImageView.Visibility = (ViewStates)EmbeddedResourceReader.ReadInt32(41660);
                            // The download is queued only while the page is active.
                            // ApplyImageResult draws the image into this row when it arrives.
                            if (scrollflg)
                            {
                                ImageDownloadProcess.EnqueueDownload(itemparam.imagehash, itemparam.imagesrc, itemparam.imagereferer, itemparam.firsthash, referenceid, EmbeddedResourceReader.ReadInt32(41664), type, position - k);
                            }
                        }
                    }
                    else if (scrollflg)
                    {
                        // The ad row is filled the same way as in SetActive, but only for the
                        // active page.
                        AdView adview = ActivityCast.AsActivity(rowview.Context).AdViewSmall;
                        if (adview != null)
                        {
                            Android.Widget.LinearLayout cardlayout = LinearLayoutCaster.AsLinearLayout(ViewGroupCast.AsViewGroup(rowview.GetChildAt(EmbeddedResourceReader.ReadInt32(41668))).GetChildAt(EmbeddedResourceReader.ReadInt32(41672)));
                            if (!cardlayout.Equals(adview.Parent))
                            {
                                if (adview.Parent != null)
                                {
                                    ViewGroupCast.AsViewGroup(adview.Parent).RemoveView(adview);
                                }
                                adview.reload();
                                cardlayout.AddView(adview);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Saved scroll state returned by the adapter constructor: the first visible row and the
        /// pixel offset of its top, as written by SaveState.
        /// </summary>
        private struct ScrollPosition
        {
            public int FirstVisiblePosition;
            public int Top;
        }
        public ListPageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ListPageView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        /// <summary>
        /// Creates the adapter from the saved text. The system id comes from the enclosing pager's
        /// adapter for this page's Position, and the activity's unique id becomes the adapter's
        /// reference id. The saved scroll position is applied after the style refresh and
        /// invalidation.
        /// </summary>
        public override void initialize(AppParamReader paramreader, string valuetext)
        {
            base.initialize(paramreader, valuetext);
            ContentReader.ListView listview = FindViewById<ContentReader.ListView>(EmbeddedResourceReader.ReadInt32(1280));
            listview.Adapter = new ListAdapter(listview.UniqueId, ActivityCast.AsActivity(base.Context).UniqueId, (ContentReader.Activity.FindViewParentById<ContentReader.ViewPager>(this, EmbeddedResourceReader.ReadInt32(1284)).Adapter as TopPageView.TopPagerAdapter).getSystemId(Position), paramreader, valuetext, out var listinfo);
            listview.refreshStyle();
            listview.Invalidate();
            listview.SetSelectionFromTop(listinfo.FirstVisiblePosition, listinfo.Top);
        }

        /// <summary>
        /// Selection changes switch the adapter's active state, which starts or stops thumbnail
        /// requests and places the ad view.
        /// </summary>
        public override void OnSelectChange(bool selected)
        {
            base.OnSelectChange(selected);
            ContentReader.ListView listview = FindViewById<ContentReader.ListView>(EmbeddedResourceReader.ReadInt32(1288));
            (listview.Adapter as ListAdapter).SetActive(listview, selected);
        }

        /// <summary>
        /// Redraws the visible rows without changing the adapter's data.
        /// </summary>
        public override void refresh()
        {
            FindViewById<ContentReader.ListView>(EmbeddedResourceReader.ReadInt32(1292)).InvalidateViews();
        }

        /// <summary>
        /// A pause saves with pauseflg false, so only the loading flag is written and the cached
        /// bitmaps stay.
        /// </summary>
        public override void pause(AppParamReader paramreader)
        {
            base.pause(null);
            saveCache(paramreader, false);
        }

        /// <summary>
        /// Forwards to SaveState; pauseflg decides whether the full headline list and the scroll
        /// position are written.
        /// </summary>
        public override void saveCache(AppParamReader paramreader, bool pauseflg)
        {
            ContentReader.ListView listview = FindViewById<ContentReader.ListView>(EmbeddedResourceReader.ReadInt32(1300));
            (listview.Adapter as ListAdapter).SaveState(paramreader, listview, pauseflg);
        }

        /// <summary>
        /// On resume, thumbnails for the visible rows are requested again, since a full save may
        /// have emptied the cache. LoadVisibleImages queues nothing unless the page is active.
        /// </summary>
        public override void resume()
        {
            base.resume();
            ContentReader.ListView listview = FindViewById<ContentReader.ListView>(EmbeddedResourceReader.ReadInt32(1304));
            (listview.Adapter as ListAdapter).LoadVisibleImages(listview);
        }
        /// <summary>
        /// Routes background results to the adapter. Headline data replaces the list and, when the
        /// pager shows the list view and this page is current, hides the pager's loading view;
        /// thumbnail results go to ApplyImageResult. Other result types are also answered with
        /// true.
        /// </summary>
        public override bool displayResult(int displayresulttype, long uniqueid, object value)
        {
            if (displayresulttype == CategoryConfig.HeadlinesLoadedResultType)
            {
                ContentReader.ListView listview = FindViewById<ContentReader.ListView>(EmbeddedResourceReader.ReadInt32(1308));
                ContentReader.ViewPager viewpager = ContentReader.Activity.FindViewParentById<ContentReader.ViewPager>(this, EmbeddedResourceReader.ReadInt32(1312));
                (listview.Adapter as ListAdapter).ApplyPageData(listview, value as TitleContentProcess.ResultValue);
                if ((viewpager.Adapter as TopPageView.TopPagerAdapter).ViewType == TopPageView.TopPagerAdapter.VIEWTYPE_LIST)
                {
                    if (viewpager.CurrentItem == Position)
                    {
                        ContentReader.Activity.FindViewParentChildById<ContentReader.LoadingView>(viewpager, EmbeddedResourceReader.ReadInt32(1316)).hide();
                    }
                }
                return true;
            }
            else if (displayresulttype == CategoryConfig.ThumbnailLoadedResultType)
            {
                ContentReader.ListView listview = FindViewById<ContentReader.ListView>(EmbeddedResourceReader.ReadInt32(1324));
                return (listview.Adapter as ListAdapter).ApplyImageResult(listview, value as ImageDownloadProcess.DownloadResult);
            }
            return true;
        }

        /// <summary>
        /// Tapping a row in a list with headlines opens that row's content items through the pager
        /// adapter. While the list is pending, any row tap asks the pager to refresh instead.
        /// </summary>
        public void OnRowClick(ContentReader.ListView view, int position)
        {
            var adapter = view.Adapter as ListAdapter;
            var viewpager = ContentReader.Activity.FindViewParentById<ContentReader.ViewPager>(this, EmbeddedResourceReader.ReadInt32(1332));
            if (!adapter.IsPending)
            {
                (viewpager.Adapter as TopPageView.TopPagerAdapter).requestWeb(viewpager, adapter.GetContentParams(position));
            }
            else
            {
                (viewpager.Adapter as TopPageView.TopPagerAdapter).refresh(viewpager);
            }
        }

        /// <summary>
        /// Long clicks and check changes are part of IListRowListener and have no effect on this
        /// page.
        /// </summary>
        public void OnRowLongClick(ContentReader.ListView view, int position)
        {
        }

        public void OnCheckChange(ContentReader.ListView view, int position, bool @checked)
        {
        }

        /// <summary>
        /// Reads and writes the adapter's loading flag through the list view, so it needs the
        /// adapter set in initialize.
        /// </summary>
        public bool IsLoading
        {
            get { return (base.FindViewById<ContentReader.ListView>(EmbeddedResourceReader.ReadInt32(1336)).Adapter as ListAdapter).IsLoading3; }
            set { (base.FindViewById<ContentReader.ListView>(EmbeddedResourceReader.ReadInt32(1340)).Adapter as ListAdapter).IsLoading3 = value; }
        }
        /// <summary>
        /// Returns a resource default when the list has no ListAdapter yet, otherwise the category
        /// system id.
        /// </summary>
        public override int getSystemId()
        {
            var adapter = base.FindViewById<ContentReader.ListView>(EmbeddedResourceReader.ReadInt32(1344)).Adapter as ListAdapter;
            return (adapter == null) ? EmbeddedResourceReader.ReadInt32(1348) : adapter.SystemId;
        }
        /// <summary>
        /// Shows this page's menu items: one of two theme items depending on IsDarkTheme, the
        /// display mode sub-menu with the current mode checked, and several fixed items.
        /// </summary>
        public override void beforeShowMenu(IMenu menu)
        {
            base.beforeShowMenu(menu);
            var modemenuitem = menu.FindItem(EmbeddedResourceReader.ReadInt32(1352));
            if (!CategoryConfig.IsDarkTheme)
            {
                menu.FindItem(EmbeddedResourceReader.ReadInt32(1356)).SetVisible(true);
            }
            else
            {
                menu.FindItem(EmbeddedResourceReader.ReadInt32(1364)).SetVisible(true);
            }
            menu.FindItem(EmbeddedResourceReader.ReadInt32(1372)).SetVisible(true);
            menu.FindItem(EmbeddedResourceReader.ReadInt32(1380)).SetVisible(true);
            modemenuitem = menu.FindItem(EmbeddedResourceReader.ReadInt32(1388));
            // The checked display mode item follows the saved ScreenOrientationType value, so each mode must
            // keep its sub-menu index.
            modemenuitem.SubMenu.GetItem(CategoryConfig.ScreenOrientationType).SetChecked(true);
            modemenuitem.SetVisible(true);
            menu.FindItem(EmbeddedResourceReader.ReadInt32(1400)).SetVisible(true);
        }
        /// <summary>
        /// Handles this page's menu items and passes every other item to the base class. Theme and
        /// display mode choices are written out through SettingExecuter right after the setting
        /// changes.
        /// </summary>
        public override bool OnMenuItemSelected(IMenuItem item)
        {
            if (item.ItemId == EmbeddedResourceReader.ReadInt32(1408) || item.ItemId == EmbeddedResourceReader.ReadInt32(1412))
            {
                ContentReader.Activity activity = ActivityCast.AsActivity(base.Context);
                // The chosen item decides the new IsDarkTheme value, and the style and the menu
                // are then refreshed so both reflect it.
                CategoryConfig.IsDarkTheme = (item.ItemId == EmbeddedResourceReader.ReadInt32(1416)) ? EmbeddedResourceReader.ReadInt32(1424) != 0 : EmbeddedResourceReader.ReadInt32(1420) != 0;
                activity.refreshStyle();
                bool ret = new SettingExecuter().output();
                activity.refreshMenu(LayoutId);
                return true;
            }
            else if (item.ItemId == EmbeddedResourceReader.ReadInt32(1432))
            {
                // Refresh needs the enclosing pager; when none is found, the item falls through to
                // the base handler.
                ContentReader.ViewPager viewpager = ContentReader.Activity.FindViewParentById<ContentReader.ViewPager>(this, EmbeddedResourceReader.ReadInt32(1436));
                if (viewpager != null)
                {
                    (viewpager.Adapter as TopPageView.TopPagerAdapter).refresh(viewpager);
                    return true;
                }
            }
            else if (item.ItemId == EmbeddedResourceReader.ReadInt32(1444))
            {
                ContentReader.ViewPager viewpager = ContentReader.Activity.FindViewParentById<ContentReader.ViewPager>(this, EmbeddedResourceReader.ReadInt32(1448));
                (viewpager.Adapter as TopPageView.TopPagerAdapter).requestCategory(viewpager);
                return true;
            }
            else if (item.ItemId == EmbeddedResourceReader.ReadInt32(1456) || item.ItemId == EmbeddedResourceReader.ReadInt32(1460) || item.ItemId == EmbeddedResourceReader.ReadInt32(1464))
            {
                // Each display mode item sets both the saved mode value and the activity's
                // requested orientation. The mode value is also the sub-menu index that
                // beforeShowMenu checks.
                int readcontenttype = EmbeddedResourceReader.ReadInt32(1468);
                if (item.ItemId == EmbeddedResourceReader.ReadInt32(1472))
                {
                    readcontenttype = EmbeddedResourceReader.ReadInt32(1476);
                    ActivityCast.AsActivity(base.Context).RequestedOrientation = (ScreenOrientation)EmbeddedResourceReader.ReadInt32(1480);
                }
                else if (item.ItemId == EmbeddedResourceReader.ReadInt32(1484))
                {
                    readcontenttype = EmbeddedResourceReader.ReadInt32(1488);
                    ActivityCast.AsActivity(base.Context).RequestedOrientation = (ScreenOrientation)EmbeddedResourceReader.ReadInt32(1492);
                }
                else if (item.ItemId == EmbeddedResourceReader.ReadInt32(1496))
                {
                    readcontenttype = EmbeddedResourceReader.ReadInt32(1500);
                    ActivityCast.AsActivity(base.Context).RequestedOrientation = (ScreenOrientation)EmbeddedResourceReader.ReadInt32(1504);
                }

                CategoryConfig.ScreenOrientationType = readcontenttype;
                bool ret = new SettingExecuter().output();
                return true;
            }
            else if (item.ItemId == EmbeddedResourceReader.ReadInt32(1512))
            {
                // When no app on the device can open the address, ActivityNotFoundException is
                // raised and ignored. The intent is disposed either way, and the item still falls
                // through to the base handler.
                Intent newIntent = null;
                try
                {
                    // The store page address is built from StoreUrlPrefix plus the package name.
                    newIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(CategoryConfig.StoreUrlPrefix + base.Context.PackageName));
                    base.Context.StartActivity(newIntent);
                }
                catch (ActivityNotFoundException)
                {
                }
                if (newIntent != null) newIntent.Dispose();
            }
            return base.OnMenuItemSelected(item);
        }
    }
}
