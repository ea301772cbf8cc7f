/*
 * Keeps a page list's items and their thumbnail bitmaps in step with the rows of a ListView. Each
 * thumbnail is keyed by a CityHash of the item's thumbnail URL, its item index and endId. showItem
 * and PreloadThumbnails look the key up in bitmapCache and, on a miss, queue a download through
 * ImageDownloadProcess. ApplyLoadedThumbnail later receives the result, rebuilds the key to reject
 * stale results, stores the bitmap and paints it into the row if that row is visible.
 * SerializeItems writes the item list out as tagged text, and Destroy releases the bitmaps when
 * the adapter is dropped.
 */
using System;
using System.Globalization;
using Android.Views;
using ContentReader;
using static ContentReader.DataFile;
using App.Parsing;
namespace DorleZa
{
    /// <summary>
    /// ウェブページビュー
    /// </summary>
    public sealed partial class WebPageView : PagerPageView, IWebViewListener, IListRowListener
    {
        /// <summary>
        /// ページ一覧アダプター
        /// </summary>
        private sealed partial class PageListAdapter : ContentReader.BaseAdapter
        {
            /// <summary>
            /// アイテムを書き出す
            /// </summary>
            /// <param name="appExecuter">書き出し先</param>
            /// <param name="currentDegradeApp">ビットマップキャッシュを破棄するか</param>
            public void SerializeItems(AppParamReader appExecuter, bool currentDegradeApp)
            {
                // The downcast is only used to read the PARAMITEMTYPES_TEXT tag table. All writing
                // still goes through the appExecuter parameter.
                ApplicationExecuter executer = appExecuter as ApplicationExecuter;
                // The item count is written before any item record, so a reader knows how many
                // records follow. Every field below has the same shape: tag text, CharConstant51,
                // value, CharConstant50.
                appExecuter.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_COUNT]);
                appExecuter.append(AppConstants.CharConstant51);
                appExecuter.append(items.Length);
                appExecuter.append(AppConstants.CharConstant50);
                // The loop's start and step come from EmbeddedResourceReader, and the upper bound
                // is items.Length. Items are written in array order.
                for (int index = EmbeddedResourceReader.ReadInt32(41824), count = items.Length; index < count; index += EmbeddedResourceReader.ReadInt32(41828))
                {
                    var item = items[index];
                    appExecuter.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_MEMBERFLG]);
                    appExecuter.append(AppConstants.CharConstant51);
                    // Booleans are written as a single marker: FlagTrueChar when set,
                    // CharConstant07 otherwise. The video flag below uses the same pair.
                    appExecuter.append(item.memberflg ? AppConstants.FlagTrueChar : AppConstants.CharConstant07);
                    appExecuter.append(AppConstants.CharConstant50);
                    appExecuter.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_VIDEOFLG]);
                    appExecuter.append(AppConstants.CharConstant51);
                    appExecuter.append(item.videoflg ? AppConstants.FlagTrueChar : AppConstants.CharConstant07);
                    appExecuter.append(AppConstants.CharConstant50);
                    appExecuter.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_LOCALID]);
                    appExecuter.append(AppConstants.CharConstant51);
                    // Numeric fields are appended as they are, while string fields further down
                    // pass through convertParam first.
                    appExecuter.append(item.localid);
                    appExecuter.append(AppConstants.CharConstant50);
                    appExecuter.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_BODYLENGTH]);
                    appExecuter.append(AppConstants.CharConstant51);
                    appExecuter.append(item.bodylength);
                    appExecuter.append(AppConstants.CharConstant50);
                    appExecuter.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_HASH]);
                    appExecuter.append(AppConstants.CharConstant51);
                    // Each hash is written through ToChars(), not as a number.
                    appExecuter.append(item.hash.ToChars());
                    appExecuter.append(AppConstants.CharConstant50);
                    appExecuter.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_FIRSTHASH]);
                    appExecuter.append(AppConstants.CharConstant51);
                    appExecuter.append(item.firsthash.ToChars());
                    appExecuter.append(AppConstants.CharConstant50);
                    appExecuter.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_DOMAINHASH]);
                    appExecuter.append(AppConstants.CharConstant51);
                    appExecuter.append(item.domainhash.ToChars());
                    appExecuter.append(AppConstants.CharConstant50);
                    appExecuter.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_URL]);
                    appExecuter.append(AppConstants.CharConstant51);
                    appExecuter.append(appExecuter.convertParam(item.url));
                    appExecuter.append(AppConstants.CharConstant50);
                    appExecuter.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_REFERER]);
                    appExecuter.append(AppConstants.CharConstant51);
                    appExecuter.append(appExecuter.convertParam(item.referer));
                    appExecuter.append(AppConstants.CharConstant50);
                    appExecuter.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_TITLE]);
                    appExecuter.append(AppConstants.CharConstant51);
                    appExecuter.append(appExecuter.convertParam(item.title));
                    appExecuter.append(AppConstants.CharConstant50);
                    // The thumbnail URL record is left out entirely when the URL is null, so a
                    // reader must treat this tag as optional.
                    if (item.thumbnailimageurl != null)
                    {
                        appExecuter.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_THUMBNAILIMAGEURL]);
                        appExecuter.append(AppConstants.CharConstant51);
                        appExecuter.append(appExecuter.convertParam(item.thumbnailimageurl));
                        appExecuter.append(AppConstants.CharConstant50);
                    }
                    appExecuter.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_DOMAINNAME]);
                    appExecuter.append(AppConstants.CharConstant51);
                    appExecuter.append(appExecuter.convertParam(item.domainname));
                    appExecuter.append(AppConstants.CharConstant50);
                    appExecuter.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_UPDATEDATE]);
                    appExecuter.append(AppConstants.CharConstant51);
                    appExecuter.append(item.updatedate);
                    appExecuter.append(AppConstants.CharConstant50);
                    // Each item ends with the BREAK tag followed only by CharConstant51, with no
                    // value and no CharConstant50. That is the only record shaped this way.
                    appExecuter.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_BREAK]);
                    appExecuter.append(AppConstants.CharConstant51);
                }
                // When currentDegradeApp is set, every cached thumbnail is destroyed after the
                // items are written. Later showItem calls then miss the cache and queue the
                // downloads again.
                if (currentDegradeApp)
                {
                    foreach (var i in bitmapCache.Values)
                    {
                        i.Destroy(EmbeddedResourceReader.ReadInt32(41832) != 0);
                    }
                    bitmapCache.Clear();
                }
            }

            /// <summary>
            /// 表示中の行のサムネイルを先読みする
            /// </summary>
            /// <param name="parent">親</param>
            public void PreloadThumbnails(ListView parent)
            {
                // This covers only the rows the ListView reports as visible, bounds inclusive.
                // Each row position is mapped to an item index the same way showItem does it.
                for (int index = parent.FirstVisiblePosition, count = parent.LastVisiblePosition; index <= count; index += EmbeddedResourceReader.ReadInt32(41868))
                {
                    // Positions at or after currentIndex are shifted by an offset before indexing
                    // items. ApplyLoadedThumbnail subtracts an offset to map back, so the two
                    // amounts must stay matched, or a result would land on the wrong row.
                    int index_ = currentIndex <= index ? index + EmbeddedResourceReader.ReadInt32(41836) : index;
                    TitleContentParamReader.ContentParamItem item = items[index_];
                    if (item.thumbnailimageurl != null)
                    {
                        // The key pieces are the thumbnail URL, the item index and endId, placed
                        // with separators. The index uses InvariantCulture so its digits do not
                        // depend on the device locale. The same pieces are built in
                        // ApplyLoadedThumbnail and showItem, and all three must agree, or results
                        // are rejected and the cache always misses.
                        string[] data = StringArrayFactory.CreateArray(EmbeddedResourceReader.ReadInt32(41840));
                        data[EmbeddedResourceReader.ReadInt32(41844)] = item.thumbnailimageurl;
                        data[EmbeddedResourceReader.ReadInt32(41848)] = AppConstants.HashKeySeparator;
                        data[EmbeddedResourceReader.ReadInt32(41852)] = index_.ToString(CultureInfo.InvariantCulture);
                        data[EmbeddedResourceReader.ReadInt32(41856)] = AppConstants.HashKeySeparator;
                        data[EmbeddedResourceReader.ReadInt32(41860)] = endId.ToString(CultureInfo.InvariantCulture);
                        CityHash.uint128 cyhkey = CityHash.ComputeHash(StringArrayConcat.JoinStrings(data));
                        // Only cache presence is checked here before a download is queued.
                        if (!bitmapCache.ContainsKey(cyhkey))
                        {
                            ImageDownloadProcess.EnqueueDownload(cyhkey, item.thumbnailimageurl, item.url, item.firsthash, sessionId, endId, EmbeddedResourceReader.ReadInt32(41864), index_);
                        }
                    }
                }
            }

            /// <summary>
            /// 読み込まれたサムネイルを反映する
            /// </summary>
            /// <param name="parent">親</param>
            /// <param name="bean">読み込み結果</param>
            /// <returns>真理値</returns>
            public bool ApplyLoadedThumbnail(ListView parent, ImageDownloadProcess.DownloadResult bean)
            {
                // A result is dropped when its index no longer fits the item array or the item
                // there has no thumbnail.
                if (items.Length <= bean.DisplayIndex || items[bean.DisplayIndex].thumbnailimageurl == null)
                {
                    return EmbeddedResourceReader.ReadInt32(41872) != 0;
                }
                TitleContentParamReader.ContentParamItem item = items[bean.DisplayIndex];
                string[] data = StringArrayFactory.CreateArray(EmbeddedResourceReader.ReadInt32(41876));
                data[EmbeddedResourceReader.ReadInt32(41880)] = item.thumbnailimageurl;
                data[EmbeddedResourceReader.ReadInt32(41884)] = AppConstants.HashKeySeparator;
                data[EmbeddedResourceReader.ReadInt32(41888)] = bean.DisplayIndex.ToString(CultureInfo.InvariantCulture);
                data[EmbeddedResourceReader.ReadInt32(41892)] = AppConstants.HashKeySeparator;
                data[EmbeddedResourceReader.ReadInt32(41896)] = endId.ToString(CultureInfo.InvariantCulture);
                // The key is rebuilt from the current items and endId. For example, if endId moved
                // from 3 to 4 after the request was made, the rebuilt key differs from
                // bean.RequestKey. A result whose item changed is likewise discarded.
                CityHash.uint128 key = CityHash.ComputeHash(StringArrayConcat.JoinStrings(data));
                if (!key.Equals(bean.RequestKey))
                {
                    return EmbeddedResourceReader.ReadInt32(41900) != 0;
                }
                Bitmap oldbitmap;
                // An entry already stored under this key is taken out as oldbitmap so it can be
                // released once the new image is in place.
                if (!bitmapCache.TryGetValue(bean.RequestKey, out oldbitmap))
                {
                    bitmapCache.Add(bean.RequestKey, bean.Image);
                }
                else
                {
                    bitmapCache[bean.RequestKey] = bean.Image;
                }
                // This turns the item index back into a ListView position, undoing the shift
                // applied in showItem and PreloadThumbnails.
                int position = currentIndex <= bean.DisplayIndex ? bean.DisplayIndex - EmbeddedResourceReader.ReadInt32(41904) : bean.DisplayIndex;
                if (parent.FirstVisiblePosition <= position)
                {
                    if (position <= parent.LastVisiblePosition)
                    {
                        // GetChildAt counts from the first visible row, so the child index is the
                        // position minus FirstVisiblePosition. Rows that are off screen get the
                        // image from the cache the next time showItem runs.
                        parent.GetChildAt(position - parent.FirstVisiblePosition).FindViewById<ImageUrlRowView>(EmbeddedResourceReader.ReadInt32(41908)).setBitmap(bean.Image);
                    }
                }
                // The old bitmap is destroyed only after the cache and the visible row point at
                // the new image, so nothing on screen keeps using a released bitmap.
                if (oldbitmap != null)
                {
                    oldbitmap.Destroy(EmbeddedResourceReader.ReadInt32(41912) != 0);
                }
                return EmbeddedResourceReader.ReadInt32(41916) != 0;
            }

            /// <summary>
            /// アダプターが使われなくなったら
            /// </summary>
            public override void Destroy(ListView view)
            {
                // The base cleanup runs first. The items are then swapped for the shared holder
                // array, so later calls index that array instead.
                base.Destroy(view);
                items = ContentParamItemArrayHolder.Value;
                // Every cached bitmap is destroyed before the dictionary is replaced by the shared
                // holder value.
                if (bitmapCache != null)
                {
                    foreach (var i in bitmapCache.Values)
                    {
                        i.Destroy(EmbeddedResourceReader.ReadInt32(41920) != 0);
                    }
                    bitmapCache.Clear();
                    bitmapCache = UInt128BitmapDictionaryHolder.Value;
                }
            }

            /// <summary>
            /// アイテムの行リソースIDを取得する
            /// </summary>
            /// <param name="position">位置</param>
            /// <returns>リソースID</returns>
            protected override int getItemLayoutId(int position)
            {
                // Every row uses the same layout, whatever the position.
                return EmbeddedResourceReader.ReadInt32(41924);
            }


            /// <summary>
            /// アイテムを表示する
            /// </summary>
            /// <param name="position">アイテム位置</param>
            /// <param name="rowview">行</param>
            protected override void showItem(int position, RowView rowview)
            {
                // The position is mapped to an item index with the same shift PreloadThumbnails
                // uses.
                int index = currentIndex <= position ? position + EmbeddedResourceReader.ReadInt32(41928) : position;
                TitleContentParamReader.ContentParamItem item = items[index];
                CityHash.uint128 cyhkey;
                if (item.thumbnailimageurl == null)
                {
                    // Items without a thumbnail get a default key. It is used neither for a cache
                    // lookup nor for a download.
                    cyhkey = new CityHash.uint128();
                }
                else
                {
                    string[] data = StringArrayFactory.CreateArray(EmbeddedResourceReader.ReadInt32(41932));
                    data[EmbeddedResourceReader.ReadInt32(41936)] = item.thumbnailimageurl;
                    data[EmbeddedResourceReader.ReadInt32(41940)] = AppConstants.HashKeySeparator;
                    data[EmbeddedResourceReader.ReadInt32(41944)] = index.ToString(CultureInfo.InvariantCulture);
                    data[EmbeddedResourceReader.ReadInt32(41948)] = AppConstants.HashKeySeparator;
                    data[EmbeddedResourceReader.ReadInt32(41952)] = endId.ToString(CultureInfo.InvariantCulture);
                    cyhkey = CityHash.ComputeHash(StringArrayConcat.JoinStrings(data));
                }
                // The child views are looked up once per row view and kept in its Tag. A recycled
                // row reuses them instead of calling FindViewById again.
                var holder = rowview.Tag as LayoutHolder;
                if (holder == null)
                {
                    holder = new LayoutHolder
                    {
                        TitleView = rowview.FindViewById<TextView>(EmbeddedResourceReader.ReadInt32(41956)),
                        FirstImageRow = rowview.FindViewById<ImageRowView>(EmbeddedResourceReader.ReadInt32(41960)),
                        SecondImageRow = rowview.FindViewById<ImageRowView>(EmbeddedResourceReader.ReadInt32(41964)),
                        ThirdImageRow = rowview.FindViewById<ImageRowView>(EmbeddedResourceReader.ReadInt32(41968)),
                        SubtitleView = rowview.FindViewById<TextView>(EmbeddedResourceReader.ReadInt32(41972)),
                        ImageUrlRow = rowview.FindViewById<ImageUrlRowView>(EmbeddedResourceReader.ReadInt32(41976)),
                        FooterView = rowview.FindViewById<TextView>(EmbeddedResourceReader.ReadInt32(41980))
                    };
                    rowview.Tag = holder;
                }
                holder.TitleView.Text = item.title;
                // Each of the three badges picks one of two visibility values read from
                // EmbeddedResourceReader, according to its flag.
                holder.FirstImageRow.Visibility = (ViewStates)(item.memberflg ? EmbeddedResourceReader.ReadInt32(41988) : EmbeddedResourceReader.ReadInt32(41984));
                // The second badge depends on the member flag or on a body shorter than
                // CategoryConfig.ColumnMinBodyLength, so short free articles share the member badge's
                // visibility.
                holder.SecondImageRow.Visibility = (ViewStates)(item.memberflg || item.bodylength < CategoryConfig.ColumnMinBodyLength ? EmbeddedResourceReader.ReadInt32(41992) : EmbeddedResourceReader.ReadInt32(41996));
                // The third badge follows only the video flag.
                holder.ThirdImageRow.Visibility = (ViewStates)(item.videoflg ? EmbeddedResourceReader.ReadInt32(42004) : EmbeddedResourceReader.ReadInt32(42000));
                holder.SubtitleView.Text = item.domainname;
                // The footer shows the update date through ModifiedUtf7.FormatRelativeTime, not
                // the raw value.
                holder.FooterView.Text = ModifiedUtf7.FormatRelativeTime(item.updatedate);
                Bitmap bitmap;
                if (item.thumbnailimageurl != null)
                {
                    // On a cache hit the bitmap is shown at once. The early return skips the
                    // placeholder and the download.
                    if (bitmapCache.TryGetValue(cyhkey, out bitmap))
                    {
                        holder.ImageUrlRow.setBitmap(bitmap);
                        holder.ImageUrlRow.Visibility = (ViewStates)EmbeddedResourceReader.ReadInt32(42008);
                        return;
                    }
                }
                if (item.thumbnailimageurl == null)
                {
                    holder.ImageUrlRow.Visibility = (ViewStates)EmbeddedResourceReader.ReadInt32(42012);
                }
                // The placeholder is set on every miss, so a recycled row never keeps the previous
                // item's thumbnail.
                holder.ImageUrlRow.setBitmap(BitmapHolder.Value);
                if (item.thumbnailimageurl != null)
                {
                    holder.ImageUrlRow.Visibility = (ViewStates)EmbeddedResourceReader.ReadInt32(42016);
                    // The download uses the same key and item index that ApplyLoadedThumbnail will
                    // rebuild and compare. The only difference from PreloadThumbnails' call is the
                    // constant argument read from EmbeddedResourceReader.
                    ImageDownloadProcess.EnqueueDownload(cyhkey, item.thumbnailimageurl, item.url, item.firsthash, sessionId, endId, EmbeddedResourceReader.ReadInt32(42020), index);
                }
            }
        }
    }
}
