using System;

namespace App.Parsing
{
    using ContentReader;
    using static ContentReader.DataFile;

    /// <summary>
    /// The list of headline servers (REFRESHSERVER): downloaded again once its refresh date has
    /// come, stored in place of the data file and applied as DataFile.load applies it at start.
    /// </summary>
    internal sealed class RefreshServerProcess : ContentProcess
    {
        public RefreshServerProcess()
        {
        }

        /////////////////////////////////////////////////

        /// <summary>
        /// Address of the server list. Hidden like the other constants; no value is known.
        /// </summary>
        static readonly string RefreshServerUrl;

        static long pendingUniqueId = 0;

        /////////////////////////////////////////////////

        public override bool equalsThreadProcessId(int threadprocessid)
        {
            return (threadprocessid == THREADPROCESSID_REFRESHSERVER);
        }

        protected internal override void processChild(long uniqueid, int threadprocessid, ref int stateindex, int priority)
        {
            CityHash.uint128 urlhash = CityHash.ComputeHash(RefreshServerUrl);

            int downloadresult = ArchiveEntryReader.CheckCache(uniqueid, ref stateindex, RefreshServerUrl, RefreshServerUrl, urlhash, priority, ResponseCallback.FlagForceNetwork | ResponseCallback.FlagSaveToFile | ResponseCallback.ProtocolVersion);

            // The request is under way; the job runs again when it has finished.
            if (downloadresult == ArchiveEntryReader.ResultMissing)
            {
                return;
            }

            string path = StringConcat3.Concatenate(CategoryConfig.DataDirectory, CategoryConfig.CacheFilePrefix, urlhash.ToString());
            string content = (downloadresult == ArchiveEntryReader.ResultComplete) ? FileOperations.ReadTextFile(path) : null;

            bool suspended = ThreadCallRegistry.Suspend();
            FileOperations.DeleteFile(path);

            // The text replaces the data file, which lies in the same data folder, and is read
            // back through RefreshServerExecuter; a failed download leaves the old list in force.
            if (content != null && content.Length > 0)
            {
                FileOperations.SaveTextAtomic(StringConcatenator.Concat(CategoryConfig.DataDirectory, DATAFILES_TEXT[DATAFILEINDEX_REFRESHSERVER]), content);
            }
            ThreadCallRegistry.Resume(suspended);

            RefreshServerExecuter.RefreshServerItem refreshserveritem = (content != null && content.Length > 0) ? new RefreshServerExecuter().getRefreshServerItem() : null;

            if (refreshserveritem != null)
            {
                AppConstants.RefreshServerDomains = refreshserveritem.domains;
                CategoryConfig.ServerListRefreshDate = refreshserveritem.refreshdate;
            }

            bool locked = _lock.acquireWriterLock();

            _stateuniques.Remove(uniqueid);
            pendingUniqueId = 0;

            _lock.releaseWriterLock(locked);
        }

        /// <summary>
        /// Schedules a download of the server list when its refresh date (ServerListRefreshDate) has come
        /// and none is pending.
        /// </summary>
        public static void ScheduleRefresh()
        {
            long uniqueid = 0;

            if (Codec.UnixTimeNow() < CategoryConfig.ServerListRefreshDate)
            {
                return;
            }

            bool locked = _lock.acquireWriterLock();

            if (pendingUniqueId == 0)
            {
                StateItem stateitem = new StateItem();

                uniqueid = Codec.UniqueRandomLong();
                pendingUniqueId = uniqueid;

                stateitem.threadprocessid = THREADPROCESSID_REFRESHSERVER;
                stateitem.priority = TimerQueue.LowPriority;

                _stateuniques.Add(uniqueid, stateitem);
            }

            _lock.releaseWriterLock(locked);

            if (uniqueid != 0)
            {
                TimerQueue.Enqueue(THREADPROCESSID_REFRESHSERVER, TimerQueue.LowPriority, uniqueid);
            }
        }
    }
}
