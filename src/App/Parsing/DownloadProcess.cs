using System;
using System.Collections.Generic;
using System.Globalization;

namespace App.Parsing
{
    using ContentReader;
    using static ContentReader.DataFile;

    /// <summary>
    /// Resources of an article (images and the like) that the renderer found neither cached nor
    /// pending: ArchiveEntryReader.CheckCache downloads each into the cache file named by its
    /// hash, and the file is then recorded against the article's content hash. Downloads belong
    /// to the page that was current when they were queued and are dropped unstarted once another
    /// page has become current.
    /// </summary>
    internal sealed class DownloadProcess : ContentProcess
    {
        public DownloadProcess()
        {
        }

        /////////////////////////////////////////////////

        static long currentActivityUniqueId = 0;
        static long currentPageViewUniqueId = 0;

        static Dictionary<long, DownloadState> downloadStates = new Dictionary<long, DownloadState>();
        static Dictionary<CityHash.uint128, long> hashUniques = new Dictionary<CityHash.uint128, long>();

        /// <summary>
        /// One job downloads its hashes in turn; Index is the one under way.
        /// </summary>
        private sealed class DownloadState
        {
            public long ActivityUniqueId;
            public long PageViewUniqueId;
            public int Flags;
            public int Index;
            public bool Started;

            public string Referer;
            public string[] Urls;

            public CityHash.uint128 ContentHash;
            public CityHash.uint128[] Hashes;
        }

        /////////////////////////////////////////////////

        public override bool equalsThreadProcessId(int threadprocessid)
        {
            return (threadprocessid == THREADPROCESSID_DOWNLOAD);
        }

        protected internal override void processChild(long uniqueid, int threadprocessid, ref int stateindex, int priority)
        {
            bool current = false;

            DownloadState item = null;

            bool locked = _lock.acquireReaderLock();

            // Throws KeyNotFoundException if no entry was registered for this id; QueueDownload
            // adds it under the same lock as the state item.
            item = downloadStates[uniqueid];

            current = (item.ActivityUniqueId == currentActivityUniqueId && item.PageViewUniqueId == currentPageViewUniqueId);

            _lock.releaseReaderLock(locked);

            // A download not yet started for a page that is no longer current is dropped; one that
            // has started runs to its end, so its request is collected.
            item.Started = item.Started || current;

            while (item.Started && item.Index < item.Hashes.Length)
            {
                int downloadresult = ArchiveEntryReader.CheckCache(uniqueid, ref stateindex, item.Referer, item.Urls[item.Index], item.Hashes[item.Index], priority, item.Flags);

                // The request is under way; the job runs again when it has finished.
                if (downloadresult == ArchiveEntryReader.ResultMissing)
                {
                    return;
                }

                // The renderer records the files it finds cached or pending; a file it had to
                // queue is recorded here once it is there.
                if (downloadresult == ArchiveEntryReader.ResultComplete && !item.ContentHash.Equals(default(CityHash.uint128)))
                {
                    queueRelation(CacheRefreshExecuter.RELATONTYPE_NORMAL, item.Hashes[item.Index], item.ContentHash);
                }

                item.Index += 1;
                stateindex = 0;
            }

            locked = _lock.acquireWriterLock();

            _stateuniques.Remove(uniqueid);
            downloadStates.Remove(uniqueid);

            for (int i = 0, tmpsize = item.Hashes.Length; i < tmpsize; ++i)
            {
                long hashunique;

                if (hashUniques.TryGetValue(item.Hashes[i], out hashunique) && hashunique == uniqueid)
                {
                    hashUniques.Remove(item.Hashes[i]);
                }
            }

            _lock.releaseWriterLock(locked);
        }

        /// <summary>
        /// The page whose downloads run from now on; called when a web page is set up.
        /// </summary>
        public static void SetCurrentIds(long activityuniqueid, long pageviewuniqueid)
        {
            bool locked = _lock.acquireWriterLock();

            currentActivityUniqueId = activityuniqueid;
            currentPageViewUniqueId = pageviewuniqueid;

            _lock.releaseWriterLock(locked);
        }

        /// <summary>
        /// Queues url, whose cache file is named by hash, for the article of contenthash; referer
        /// is the article's address. requestid, the id of the article download that found the
        /// resource, is not needed here: the job belongs to the current page. Returns the job id,
        /// or 0 when the hash is already queued.
        /// </summary>
        public static long QueueDownload(CityHash.uint128 contenthash, CityHash.uint128 hash, string url, string referer, long requestid, int flags)
        {
            return queueDownload(contenthash, new CityHash.uint128[] { hash }, new string[] { url }, referer, flags);
        }

        /// <summary>
        /// As QueueDownload for two addresses of one region of the article (the element's two
        /// sources), downloaded one after the other by one job.
        /// </summary>
        public static long QueueDownloadWithRegion(CityHash.uint128 contenthash, CityHash.uint128 hash, string url, CityHash.uint128 secondhash, string secondurl, string referer, long requestid, int flags)
        {
            return queueDownload(contenthash, new CityHash.uint128[] { hash, secondhash }, new string[] { url, secondurl }, referer, flags);
        }

        private static long queueDownload(CityHash.uint128 contenthash, CityHash.uint128[] hashes, string[] urls, string referer, int flags)
        {
            long uniqueid = 0;

            bool locked = _lock.acquireWriterLock();

            bool queued = false;

            for (int i = 0, tmpsize = hashes.Length; i < tmpsize; ++i)
            {
                queued = queued || hashUniques.ContainsKey(hashes[i]);
            }

            if (!queued)
            {
                StateItem stateitem = new StateItem();
                DownloadState myitem = new DownloadState();

                uniqueid = Codec.UniqueRandomLong();

                stateitem.threadprocessid = THREADPROCESSID_DOWNLOAD;
                stateitem.priority = TimerQueue.LowPriority;

                _stateuniques.Add(uniqueid, stateitem);

                myitem.ActivityUniqueId = currentActivityUniqueId;
                myitem.PageViewUniqueId = currentPageViewUniqueId;
                myitem.Flags = flags;
                myitem.Referer = referer;
                myitem.Urls = urls;
                myitem.ContentHash = contenthash;
                myitem.Hashes = hashes;

                downloadStates.Add(uniqueid, myitem);

                for (int i = 0, tmpsize = hashes.Length; i < tmpsize; ++i)
                {
                    hashUniques[hashes[i]] = uniqueid;
                }
            }

            _lock.releaseWriterLock(locked);

            if (uniqueid != 0)
            {
                TimerQueue.Enqueue(THREADPROCESSID_DOWNLOAD, TimerQueue.LowPriority, uniqueid);
            }

            return uniqueid;
        }
    }
}
