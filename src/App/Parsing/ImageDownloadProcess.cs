using System;
using System.Collections.Generic;
using System.Globalization;

namespace App.Parsing
{
    using ContentReader;
    using static ContentReader.DataFile;

    /// <summary>
    /// Thumbnails for the rows of list, bookmark and page lists: ArchiveEntryReader.LoadBitmap
    /// downloads and scales the image, and the bitmap goes with CategoryConfig.ThumbnailLoadedResultType to the
    /// page that asked, found by its system id or, failing that, by its page id.
    /// </summary>
    public sealed class ImageDownloadProcess : ContentProcess
    {
        public ImageDownloadProcess()
        {
        }

        /////////////////////////////////////////////////

        /// <summary>
        /// RequestKey is the image hash the row asked with, so the page can tell whether the row
        /// still shows that image; DisplayIndex is the row's item index.
        /// </summary>
        public sealed class DownloadResult
        {
            public int DisplayIndex;
            public ContentReader.Bitmap Image;
            public CityHash.uint128 RequestKey;
        }

        /// <summary>
        /// Frees the bitmap of a result that no page took.
        /// </summary>
        private sealed class DownloadResultItem : App.DisplayResultItem
        {
            public override void Destroy()
            {
                DownloadResult result = value as DownloadResult;
                if (result != null && result.Image != null)
                {
                    result.Image.Destroy(false);
                    result.Image = null;
                }
            }
        }

        private sealed class ImageState
        {
            public long ActivityUniqueId;
            public long PageViewUniqueId;
            public int SystemId;
            public int DisplayIndex;

            public string Url;
            public string Referer;

            public CityHash.uint128 Key;
            public CityHash.uint128 FirstHash;
            public CityHash.uint128 Hash;
        }

        static Dictionary<long, ImageState> imageStates = new Dictionary<long, ImageState>();
        static Dictionary<CityHash.uint128, long> hashUniques = new Dictionary<CityHash.uint128, long>();

        /////////////////////////////////////////////////

        public override bool equalsThreadProcessId(int threadprocessid)
        {
            return (threadprocessid == THREADPROCESSID_IMAGEDOWNLOAD);
        }

        protected internal override void processChild(long uniqueid, int threadprocessid, ref int stateindex, int priority)
        {
            ImageState item = null;

            bool locked = _lock.acquireReaderLock();

            // Throws KeyNotFoundException if no entry was registered for this id; EnqueueDownload
            // adds it under the same lock as the state item.
            item = imageStates[uniqueid];

            _lock.releaseReaderLock(locked);

            int errorcode;
            Android.Graphics.Bitmap bitmap = ArchiveEntryReader.LoadBitmap(uniqueid, ref stateindex, item.Referer, item.Url, item.Key, priority, out errorcode);

            // The image is still being downloaded; the job runs again when it has arrived.
            if (errorcode == ArchiveEntryReader.ResultMissing)
            {
                return;
            }

            // A freshly downloaded image is recorded against the first hash of its headline
            // group, as ContentDownloadProcess records its pages.
            if (errorcode == ArchiveEntryReader.ResultComplete && !item.FirstHash.Equals(default(CityHash.uint128)))
            {
                queueRelation(CacheRefreshExecuter.RELATONTYPE_NORMAL, item.Key, item.FirstHash);
            }

            locked = _lock.acquireWriterLock();

            _stateuniques.Remove(uniqueid);
            imageStates.Remove(uniqueid);
            hashUniques.Remove(item.Hash);

            _lock.releaseWriterLock(locked);

            // Without a bitmap there is nothing to show; the row keeps its placeholder.
            if (bitmap == null)
            {
                return;
            }

            DownloadResultItem displayresultitem = new DownloadResultItem();

            {
                displayresultitem.displayresulttype = CategoryConfig.ThumbnailLoadedResultType;
                displayresultitem.activityuniqueid = item.ActivityUniqueId;
                displayresultitem.pageviewuniqueid = item.PageViewUniqueId;
                displayresultitem.systeimid = item.SystemId;
                displayresultitem.uniqueid = uniqueid;
                displayresultitem.value = new DownloadResult() { DisplayIndex = item.DisplayIndex, Image = new ContentReader.Bitmap(bitmap), RequestKey = item.Key };
            }

            App.displayResult(displayresultitem);
        }

        /// <summary>
        /// Queues the thumbnail key (the hash of url) for the row at displayindex of the page
        /// given by systeimid, or by pageviewuniqueid when systeimid is 0. A second request for
        /// the same image from the same page is dropped while the first is outstanding.
        /// </summary>
        public static void EnqueueDownload(CityHash.uint128 key, string url, string referer, CityHash.uint128 firsthash, long activityuniqueid, long pageviewuniqueid, int systeimid, int displayindex)
        {
            long uniqueid = 0;

            CityHash.uint128 hash = CityHash.ComputeHash(string.Concat(key.ToString(), AppConstants.HashKeySeparator, activityuniqueid.ToString(CultureInfo.InvariantCulture), AppConstants.HashKeySeparator, pageviewuniqueid.ToString(CultureInfo.InvariantCulture), AppConstants.HashKeySeparator, systeimid.ToString(CultureInfo.InvariantCulture)));

            bool locked = _lock.acquireWriterLock();

            if (!hashUniques.ContainsKey(hash))
            {
                StateItem stateitem = new StateItem();
                ImageState myitem = new ImageState();

                uniqueid = Codec.UniqueRandomLong();

                stateitem.threadprocessid = THREADPROCESSID_IMAGEDOWNLOAD;
                stateitem.priority = TimerQueue.NormalPriority;

                _stateuniques.Add(uniqueid, stateitem);

                myitem.ActivityUniqueId = activityuniqueid;
                myitem.PageViewUniqueId = pageviewuniqueid;
                myitem.SystemId = systeimid;
                myitem.DisplayIndex = displayindex;
                myitem.Url = url;
                myitem.Referer = referer;
                myitem.Key = key;
                myitem.FirstHash = firsthash;
                myitem.Hash = hash;

                imageStates.Add(uniqueid, myitem);
                hashUniques.Add(hash, uniqueid);
            }

            _lock.releaseWriterLock(locked);

            if (uniqueid != 0)
            {
                TimerQueue.Enqueue(THREADPROCESSID_IMAGEDOWNLOAD, TimerQueue.NormalPriority, uniqueid);
            }
        }
    }
}
