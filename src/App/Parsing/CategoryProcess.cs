using System;
using System.Collections.Generic;
using Android.Views;
using Android.Graphics;
using ContentReader;
using static ContentReader.DataFile;

namespace App.Parsing
{
    internal sealed class CategoryProcess : ContentReader.ContentProcess
    {
        /// <summary>
        /// Batch of job ids folded into one load; element 0 is the job that performs it. Null means
        /// no load is running.
        /// </summary>
        private static long[] _categoryuniqueids;
        private static Dictionary<long, PendingRequest> _categorycacheitems = new Dictionary<long, PendingRequest>();
        /// <summary>
        /// Maps a page view id to its queued job id, so a page has at most one pending job.
        /// </summary>
        private static Dictionary<long,long> _categorycacheactivityuniques = new Dictionary<long,long>();

        private sealed class PendingRequest
        {
            public long ActivityUniqueId;
            public long PageViewUniqueId;
        }

        public override bool equalsThreadProcessId(int threadprocessid)
        {
            return threadprocessid == THREADPROCESSID_CATEGORY;
        }

        /// <summary>
        /// A job arriving at state 0 while another job's load is running is appended to the batch
        /// and stops with stateindex -1; the running job wakes it when its load is done, and it
        /// then loads for its own page.
        /// </summary>
        protected internal override void processChild(long uniqueid,int threadprocessid,ref int stateindex,int priority)
        {
            bool isreturn = false;
            long[] categoryuniqueids = null;
            bool isloop = _lock.acquireWriterLock();
            // Read before the job's entry is removed below; throws if the id was never queued.
            var item = _categorycacheitems[uniqueid];
            if (_categoryuniqueids == null)
            {
                if (stateindex == 0)
                {
                    var array = new long[1];
                    array[0] = uniqueid;
                    categoryuniqueids = array;
                    _categoryuniqueids = categoryuniqueids;
                }
            }
            else
            {
                categoryuniqueids = _categoryuniqueids;
                if (stateindex == 0 && categoryuniqueids[0] != uniqueid)
                {
                    isreturn = true;
                    stateindex = -1;
                    Array.Resize(ref categoryuniqueids, categoryuniqueids.Length + 1);
                    categoryuniqueids[categoryuniqueids.Length - 1] = uniqueid;
                    _categoryuniqueids = categoryuniqueids;
                }
            }
            _lock.releaseWriterLock(isloop);

            // Folded jobs stop here until the leader wakes them.
            if (isreturn) return;

            // Loads outside the lock so new requests can queue and fold in meanwhile.
            var result = new ContentReader.DataFile.CategoryReader().getCategorySettingItems();
            
            isloop = _lock.acquireWriterLock();
            _stateuniques.Remove(uniqueid);
            _categorycacheitems.Remove(uniqueid);
            _categorycacheactivityuniques.Remove(item.PageViewUniqueId);
            // Only the leading job takes the batch, rereading the shared array so ids appended
            // during the load are included.
            if (categoryuniqueids != null && categoryuniqueids[0] == uniqueid)
            {
                categoryuniqueids = _categoryuniqueids;
                _categoryuniqueids = null;
            }
            _lock.releaseWriterLock(isloop);

            if (categoryuniqueids != null && categoryuniqueids[0] == uniqueid)
            {
                // Cancels the expiry of every job in the batch, the leader included, as
                // BookmarkProcess does; a folded job still has its state, so it is parked again
                // and runs once more.
                for (int index1 = 0, count = categoryuniqueids.Length; index1 < count; index1 += 1)
                {
                    TimerQueue.CancelExpiry(categoryuniqueids[index1]);
                }
            }

            var value = new ContentReader.App.DisplayResultItem()
            {
                displayresulttype = DorleZa.TopPageView.TopPagerAdapter.DISPLAYRESULTTYPE_PAGER_WRITE,
                activityuniqueid = item.ActivityUniqueId,
                pageviewuniqueid=item.PageViewUniqueId,
                value = result
            };
            // Only the leader's own page gets this result; folded jobs receive none from this
            // call.
            ContentReader.App.displayResult(value);
        }

        public static void QueueCategoryLoad(long activityuniqueid,long pageviewuniqueid)
        {
            long result = 0;
            bool isloop = _lock.acquireWriterLock();
            // A repeat request for a page already pending is dropped, leaving result at 0.
            if (!_categorycacheactivityuniques.ContainsKey(pageviewuniqueid))
            {
                var stateitem = new StateItem();
                var cacheitem = new PendingRequest();
                result = Codec.UniqueRandomLong();
                stateitem.threadprocessid = THREADPROCESSID_CATEGORY;
                stateitem.priority = TimerQueue.NormalPriority;
                _stateuniques.Add(result, stateitem);
                cacheitem.ActivityUniqueId = activityuniqueid;
                cacheitem.PageViewUniqueId = pageviewuniqueid;
                _categorycacheitems.Add(result, cacheitem);
                _categorycacheactivityuniques.Add(pageviewuniqueid, result);
            }
            _lock.releaseWriterLock(isloop);

            // The id from UniqueRandomLong is assumed never to be 0, since 0 marks the skipped case.
            // EnqueueAfter counts in ticks (100 ns), so 10 * 1000 is one millisecond.
            if(result != 0)
            {
                TimerQueue.EnqueueAfter(THREADPROCESSID_CATEGORY, TimerQueue.NormalPriority, result, 10 * 1000);
            }
        }
    }
}
