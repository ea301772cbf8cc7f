using System;

namespace App.Parsing
{
    using ContentReader;
    using static ContentReader.DataFile;

    /// <summary>
    /// Cache pruning: CacheResizeExecuter.resize runs on a worker. A full pass stamps its start in
    /// CategoryConfig.LastCacheResizeTime; the next pass is due once that is CacheMaxAge old, the age
    /// after which resize treats cache files as stale. An interrupted pass leaves the stamp, so
    /// the next call picks it up again.
    /// </summary>
    internal sealed class CacheProcess : ContentProcess
    {
        public CacheProcess()
        {
        }

        /////////////////////////////////////////////////

        static long pendingUniqueId = 0;

        /////////////////////////////////////////////////

        public override bool equalsThreadProcessId(int threadprocessid)
        {
            return (threadprocessid == THREADPROCESSID_CACHE || threadprocessid == THREADPROCESSID_CACHERESIZE);
        }

        protected internal override void processChild(long uniqueid, int threadprocessid, ref int stateindex, int priority)
        {
            new CacheResizeExecuter().resize();

            bool locked = _lock.acquireWriterLock();

            _stateuniques.Remove(uniqueid);
            pendingUniqueId = 0;

            _lock.releaseWriterLock(locked);
        }

        public static void ScheduleResize()
        {
            long uniqueid = 0;

            if (Codec.UnixTimeNow() - CategoryConfig.CacheMaxAge < CategoryConfig.LastCacheResizeTime)
            {
                return;
            }

            bool locked = _lock.acquireWriterLock();

            if (pendingUniqueId == 0)
            {
                StateItem stateitem = new StateItem();

                uniqueid = Codec.UniqueRandomLong();
                pendingUniqueId = uniqueid;

                stateitem.threadprocessid = THREADPROCESSID_CACHERESIZE;
                stateitem.priority = TimerQueue.LowPriority;

                _stateuniques.Add(uniqueid, stateitem);
            }

            _lock.releaseWriterLock(locked);

            if (uniqueid != 0)
            {
                TimerQueue.Enqueue(THREADPROCESSID_CACHERESIZE, TimerQueue.LowPriority, uniqueid);
            }
        }
    }
}
