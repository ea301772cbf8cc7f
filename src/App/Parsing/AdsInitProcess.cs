namespace App.Parsing
{
    using ContentReader;

    internal sealed class AdsInitProcess : ContentProcess
    {
        public AdsInitProcess()
        {
        }

        /////////////////////////////////////////////////

        static long pendingActivityUniqueId = 0;

        /////////////////////////////////////////////////

        public override bool equalsThreadProcessId(int threadprocessid)
        {
            return (threadprocessid == THREADPROCESSID_AD);
        }

        protected internal override void processChild(long uniqueid, int threadprocessid, ref int stateindex, int priority)
        {
            long activityuniqueid = 0;

            // Both ad units are initialized before the lock is taken, so the lock is not held
            // during these calls.
            Android.Gms.Ads.MobileAds.Initialize(App.Context, CategoryConfig.SmallAdUnitId);
            Android.Gms.Ads.MobileAds.Initialize(App.Context, CategoryConfig.FillAdUnitId);

            bool locked = _lock.acquireWriterLock();

            // The screen id is taken and cleared under the lock so a new request made after this
            // point can schedule again.
            activityuniqueid = pendingActivityUniqueId;
            pendingActivityUniqueId = 0;

            _stateuniques.Remove(uniqueid);

            _lock.releaseWriterLock(locked);

            App.DisplayResultItem displayresultitem = new App.DisplayResultItem();

            {
                displayresultitem.displayresulttype = CategoryConfig.AdsInitializedResultType;
                displayresultitem.activityuniqueid = activityuniqueid;
            }

            App.displayResult(displayresultitem);
        }

        public static void ScheduleAdsInit(long uniqueid)
        {
            long activityuniqueid = 0;

            bool locked = _lock.acquireWriterLock();

            // Only the first request schedules initialization; later ones are ignored until it has
            // run and reset pendingActivityUniqueId to 0.
            if (pendingActivityUniqueId == 0)
            {
                StateItem stateitem = new StateItem();

                // The caller's uniqueid is held here and reported back by processChild, while the
                // random key made below only names the queued state entry. A caller id of 0 must
                // not be passed, since 0 marks the slot as free.
                pendingActivityUniqueId = uniqueid;

                activityuniqueid = Codec.UniqueRandomLong();

                stateitem.threadprocessid = THREADPROCESSID_AD;
                stateitem.priority = TimerQueue.LowPriority;

                // The entry is added under the lock before the enqueue, so it exists by the time
                // the queued item runs and processChild removes it.
                _stateuniques.Add(activityuniqueid, stateitem);
            }

            _lock.releaseWriterLock(locked);

            if (activityuniqueid != 0)
            {
                TimerQueue.Enqueue(THREADPROCESSID_AD, TimerQueue.LowPriority, activityuniqueid);
            }
        }
    }
}
