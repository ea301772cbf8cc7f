using System;
using System.Collections.Generic;
using System.Globalization;

namespace App.Parsing
{
    using ContentReader;
    using static ContentReader.DataFile;

    /// <summary>
    /// Headline lists per site. An online job (THREADPROCESSID_TITLECONTENTDOWNLOADS) serves a
    /// list page that waits for its headlines and delivers them with CategoryConfig.HeadlinesLoadedResultType to
    /// the page of that site; an offline job (THREADPROCESSID_TITLECONTENTDOWNLOADSOFFLINE) only
    /// brings the site's cached list up to date. Both read the cache of TitleContentExecuter
    /// first and download the list only when that cache is missing or stale.
    /// </summary>
    public sealed class TitleContentProcess : ContentProcess
    {
        public TitleContentProcess()
        {
        }

        /////////////////////////////////////////////////

        /// <summary>
        /// QueueSites: the direction the user moved in, or none (Contiguous, a reload of the page
        /// in view). UpdateSites: Replace (a new site list), Reset (the categories were changed),
        /// Clear (the periodic full refresh) and Contiguous (a manual refresh). Hidden like the
        /// other constants; no value is known.
        /// </summary>
        public static readonly int ForwardFlag;
        public static readonly int BackwardFlag;
        public static readonly int ContiguousFlag;
        public static readonly int ReplaceFlag;
        public static readonly int ClearFlag;
        public static readonly int ResetFlag;

        /// <summary>
        /// Path of the headline list on a headline server, followed by the site id. Hidden like
        /// the other constants; no value is known.
        /// </summary>
        static readonly string TitleContentPath;

        /// <summary>
        /// What an online job delivers: the headlines, or null with a message when there are
        /// none to show.
        /// </summary>
        public sealed class ResultValue
        {
            public TitleContentParamReader.TitleContentItem[] Items;
            public string Message;
        }

        private sealed class TitleState
        {
            public long ActivityUniqueId;
            public int SystemId;
            public int IntervalType;

            public string Url;

            public CityHash.uint128 Hash;
        }

        TitleContentExecuter titleContentExecuter = new TitleContentExecuter();

        static Dictionary<long, TitleState> titleStates = new Dictionary<long, TitleState>();
        static Dictionary<CityHash.uint128, long> hashUniques = new Dictionary<CityHash.uint128, long>();

        /////////////////////////////////////////////////

        public override bool equalsThreadProcessId(int threadprocessid)
        {
            return (threadprocessid == THREADPROCESSID_TITLECONTENTDOWNLOADS || threadprocessid == THREADPROCESSID_TITLECONTENTDOWNLOADSOFFLINE);
        }

        protected internal override void processChild(long uniqueid, int threadprocessid, ref int stateindex, int priority)
        {
            bool online = (threadprocessid == THREADPROCESSID_TITLECONTENTDOWNLOADS);
            int updatedate = 0;
            string message = null;

            TitleState item = null;

            bool locked = _lock.acquireWriterLock();

            // UpdateSites drops the offline jobs of a replaced site list; such a job finds no
            // entry here and ends.
            titleStates.TryGetValue(uniqueid, out item);

            _lock.releaseWriterLock(locked);

            if (item == null)
            {
                return;
            }

            TitleContentParamReader.TitleContentItem[] items = null;

            // The cache is read only before the download has started; a job that runs again while
            // its request is under way goes straight back to the download.
            if (stateindex == 0 && item.Url == null)
            {
                items = titleContentExecuter.getTitleContentItems(uniqueid, item.SystemId, item.IntervalType, out updatedate);
            }

            if (items == null)
            {
                string[] domains = AppConstants.RefreshServerDomains;

                // The headline servers are the domains of the refresh-server list; each job picks
                // one of them, so the load is spread over all of them, and keeps it until its
                // download is done.
                if (item.Url == null && domains != null && domains.Length > 0)
                {
                    item.Url = StringConcat3.Concatenate(domains[Codec.RandomInRange(0, domains.Length)], TitleContentPath, item.SystemId.ToString(CultureInfo.InvariantCulture));
                }

                if (item.Url != null)
                {
                    string url = item.Url;
                    CityHash.uint128 urlhash = CityHash.ComputeHash(url);

                    int downloadresult = ArchiveEntryReader.CheckCache(uniqueid, ref stateindex, url, url, urlhash, priority, ResponseCallback.FlagForceNetwork | ResponseCallback.FlagSaveToFile | ResponseCallback.ProtocolVersion);

                    // The request is under way; the job runs again when it has finished.
                    if (downloadresult == ArchiveEntryReader.ResultMissing)
                    {
                        return;
                    }

                    // The download is only a carrier for the text: TitleContentExecuter keeps its
                    // own cache, so the file is removed once it has been read.
                    string path = StringConcat3.Concatenate(CategoryConfig.DataDirectory, CategoryConfig.CacheFilePrefix, urlhash.ToString());
                    string valuetext = (downloadresult == ArchiveEntryReader.ResultComplete) ? FileOperations.ReadTextFile(path) : null;

                    bool suspended = ThreadCallRegistry.Suspend();
                    FileOperations.DeleteFile(path);
                    ThreadCallRegistry.Resume(suspended);

                    if (valuetext != null && valuetext.Length > 0)
                    {
                        items = titleContentExecuter.output(uniqueid, item.SystemId, threadprocessid, valuetext, out updatedate);
                    }
                }

                // A page that waits gets the last list it could have, however old, before an
                // error message.
                if (items == null && online)
                {
                    items = titleContentExecuter.getTitleContentItems(uniqueid, item.SystemId, TitleContentExecuter.INTERVALTYPE_ONLINE, out updatedate);

                    // The message is the one an error page shows for the code of the failed
                    // download, in the variant the error page picks.
                    if (items == null)
                    {
                        message = ArchiveEntryReader.GetErrorMessage(ThreadCallRegistry.CurrentValue, EmbeddedResourceReader.ReadInt32(29312) != 0);
                    }
                }
            }

            locked = _lock.acquireWriterLock();

            _stateuniques.Remove(uniqueid);
            titleStates.Remove(uniqueid);

            // Removing the hash lets the same screen, site and job kind schedule again; a job
            // dropped by UpdateSites may meanwhile have been replaced under the same hash.
            long hashunique;
            if (hashUniques.TryGetValue(item.Hash, out hashunique) && hashunique == uniqueid)
            {
                hashUniques.Remove(item.Hash);
            }

            _lock.releaseWriterLock(locked);

            if (!online)
            {
                return;
            }

            App.DisplayResultItem displayresultitem = new App.DisplayResultItem();

            {
                displayresultitem.displayresulttype = CategoryConfig.HeadlinesLoadedResultType;
                displayresultitem.activityuniqueid = item.ActivityUniqueId;
                displayresultitem.systeimid = item.SystemId;
                displayresultitem.uniqueid = uniqueid;
                displayresultitem.value = new ResultValue() { Items = items, Message = message };
            }

            App.displayResult(displayresultitem);
        }

        /// <summary>
        /// Queues the site's headlines for the page that shows them. The other pages in siteids
        /// (the ones the pager holds) get their cache refreshed behind it; the direction flag
        /// picks which end of siteids goes first.
        /// </summary>
        public static void QueueSites(long activityuniqueid, int systeimid, int[] siteids, int index, int flag)
        {
            int intervaltype = (flag == ContiguousFlag) ? TitleContentExecuter.INTERVALTYPE_INTERVALREFRESH : TitleContentExecuter.INTERVALTYPE_INTERVAL;

            if (siteids != null)
            {
                // Normal priority runs the newest first, so the page queued last is refreshed
                // first.
                for (int i = 0, tmpsize = siteids.Length; i < tmpsize; ++i)
                {
                    int siteid = siteids[(flag == ForwardFlag) ? i : tmpsize - 1 - i];

                    // Lower site ids are bookmark tabs, which BookmarkProcess serves.
                    if (siteid != systeimid && siteid >= Message.BOOKMARK_SITECONTENTID)
                    {
                        queueSite(activityuniqueid, siteid, THREADPROCESSID_TITLECONTENTDOWNLOADSOFFLINE, TitleContentExecuter.INTERVALTYPE_INTERVALOFFLINE, TimerQueue.NormalPriority);
                    }
                }
            }

            queueSite(activityuniqueid, systeimid, THREADPROCESSID_TITLECONTENTDOWNLOADS, intervaltype, TimerQueue.HighPriority);
        }

        /// <summary>
        /// Refreshes the cached lists of every headline site of the screen in the background,
        /// starting at offset and wrapping round. A new or changed site list first drops the
        /// offline jobs still queued for the old one.
        /// </summary>
        public static void UpdateSites(long activityuniqueid, CategoryReader.CategoryItem[] items, int offset, int flag)
        {
            int intervaltype = (flag == ClearFlag || flag == ContiguousFlag) ? TitleContentExecuter.INTERVALTYPE_INTERVALOFFLINEREFRESH : TitleContentExecuter.INTERVALTYPE_INTERVALOFFLINE;

            if (flag == ReplaceFlag || flag == ResetFlag)
            {
                bool locked = _lock.acquireWriterLock();

                List<long> uniques = new List<long>();

                foreach (KeyValuePair<long, TitleState> pair in titleStates)
                {
                    StateItem stateitem;

                    // A job whose download has started (Url set) is left to finish, so its
                    // request is collected.
                    if (pair.Value.ActivityUniqueId == activityuniqueid
                        && pair.Value.Url == null
                        && _stateuniques.TryGetValue(pair.Key, out stateitem)
                        && stateitem.threadprocessid == THREADPROCESSID_TITLECONTENTDOWNLOADSOFFLINE)
                    {
                        uniques.Add(pair.Key);
                    }
                }

                for (int i = 0, tmpsize = uniques.Count; i < tmpsize; ++i)
                {
                    hashUniques.Remove(titleStates[uniques[i]].Hash);
                    titleStates.Remove(uniques[i]);
                    _stateuniques.Remove(uniques[i]);
                }

                _lock.releaseWriterLock(locked);
            }

            if (items == null)
            {
                return;
            }

            // Low priority runs in queue order, so the list is walked from offset onwards.
            for (int i = 0, tmpsize = items.Length; i < tmpsize; ++i)
            {
                int siteid = items[(offset + i) % tmpsize].sitecontentid;

                // Lower site ids are bookmark tabs, which BookmarkProcess serves.
                if (siteid >= Message.BOOKMARK_SITECONTENTID)
                {
                    queueSite(activityuniqueid, siteid, THREADPROCESSID_TITLECONTENTDOWNLOADSOFFLINE, intervaltype, TimerQueue.LowPriority);
                }
            }
        }

        private static void queueSite(long activityuniqueid, int systeimid, int threadprocessid, int intervaltype, int priority)
        {
            long uniqueid = 0;

            // The hash of site, screen and job kind blocks a second job for the same list while
            // one is outstanding.
            CityHash.uint128 hash = CityHash.ComputeHash(string.Concat(systeimid.ToString(CultureInfo.InvariantCulture), AppConstants.HashKeySeparator, activityuniqueid.ToString(CultureInfo.InvariantCulture), AppConstants.HashKeySeparator, threadprocessid.ToString(CultureInfo.InvariantCulture)));

            bool locked = _lock.acquireWriterLock();

            if (!hashUniques.ContainsKey(hash))
            {
                StateItem stateitem = new StateItem();
                TitleState myitem = new TitleState();

                uniqueid = Codec.UniqueRandomLong();

                stateitem.threadprocessid = threadprocessid;
                stateitem.priority = priority;

                _stateuniques.Add(uniqueid, stateitem);

                myitem.ActivityUniqueId = activityuniqueid;
                myitem.SystemId = systeimid;
                myitem.IntervalType = intervaltype;
                myitem.Hash = hash;

                titleStates.Add(uniqueid, myitem);
                hashUniques.Add(hash, uniqueid);
            }

            _lock.releaseWriterLock(locked);

            if (uniqueid != 0)
            {
                TimerQueue.Enqueue(threadprocessid, priority, uniqueid);
            }
        }
    }
}
