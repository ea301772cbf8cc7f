/*
 * Queues bookmark additions and removals in one shared pending list, turns each batch into a
 * single background job, and schedules delayed bookmark loads for an activity. The static methods
 * record requests under the inherited writer lock, register a StateItem under a random unique id,
 * and enqueue it on TimerQueue only when no job of that kind is already waiting. processChild then
 * runs the job. The add and remove branches drain their kind of entry from pendingItems and pass
 * it to BookmarkExecuter.output. The load branch waits behind pending entries through
 * waitingUniques, then reads the bookmarks and posts them with App.displayResult. Calls into the
 * executer are made outside the lock.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.Net.Wifi;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content.Res;
using Android.Support.V4.View;
using Android.Telephony;
using Android.Views;
using Android.Widget;
using Com.Astuetz;
using Java.Lang;
using Java.Net;

using OkHttp3;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using IOException = Java.IO.IOException;
using Uri = Android.Net.Uri;

namespace App.Parsing
{
    using ContentReader;
    using static ContentReader.DataFile;

    /// <summary>
    /// Background process that owns all three bookmark job kinds; every static field below is
    /// shared by those jobs and is read or written only while the writer lock is held.
    /// </summary>
    internal sealed class BookmarkProcess : ContentProcess
    {
        public BookmarkProcess()
        {
        }

        /////////////////////////////////////////////////

        BookmarkExecuter bookmarkExecuter = new BookmarkExecuter();

        /// <summary>
        /// Number of add entries (non-default hash) in pendingItems; zero means no add job is
        /// scheduled, which AddBookmark uses to decide whether to schedule one.
        /// </summary>
        static int pendingAddCount = 0;
        /// <summary>
        /// System id passed to the latest ScheduleBookmarkRemove call; the remove job reports it
        /// with its result and resets it to 0.
        /// </summary>
        static int removeSystemId = 0;

        /// <summary>
        /// Activity id passed to the latest ScheduleBookmarkRemove call, handled like
        /// removeSystemId, so only the most recent caller's ids are reported.
        /// </summary>
        static long removeActivityUniqueId = 0;

        /// <summary>
        /// Load job ids that are collected while a load is deferred or running; element 0 is the
        /// job that will deliver, and later arrivals are appended behind it.
        /// </summary>
        static long[] waitingUniques = null;

        /// <summary>
        /// Load job details keyed by the job's unique id, added by ScheduleBookmarkOpen and removed
        /// when that job loads.
        /// </summary>
        static Dictionary<long, BookmarkState> bookmarkStates = new Dictionary<long, BookmarkState>();
        /// <summary>
        /// Maps the hash of a system id and activity id pair to its scheduled load job, so a second
        /// open for the same pair is ignored until the first has loaded.
        /// </summary>
        static Dictionary<CityHash.uint128, long> hashUniques = new Dictionary<CityHash.uint128, long>();

        /// <summary>
        /// Pending adds and removals in arrival order; an entry whose hash equals default(uint128)
        /// is a removal, and every other entry is an add.
        /// </summary>
        static List<BookmarkExecuter.BookmarkItem> pendingItems = new List<BookmarkExecuter.BookmarkItem>();

        /// <summary>
        /// Remembers who asked for a load, so the result goes back to that activity and system id
        /// and the hash can be unregistered.
        /// </summary>
        private sealed class BookmarkState
        {
            public long ActivityUniqueId;
            public int SystemId;

            public CityHash.uint128 Hash;
        }

        /////////////////////////////////////////////////

        public override bool equalsThreadProcessId(int threadprocessid)
        {
            // Claims the load, add and remove job ids, so processChild only ever sees these three.
            return (threadprocessid == THREADPROCESSID_BOOKMARK || threadprocessid == THREADPROCESSID_BOOKMARKADD || threadprocessid == THREADPROCESSID_BOOKMARKREMOVE);
        }

        /// <summary>
        /// Runs one scheduled job; uniqueid is the key it was registered under in _stateuniques,
        /// and the load branch also expects an entry in bookmarkStates, whose indexer throws if the
        /// key is missing.
        /// </summary>
        protected internal override void processChild(long uniqueid, int threadprocessid, ref int stateindex, int priority)
        {
            if (threadprocessid == THREADPROCESSID_BOOKMARK)
            {
                bool b = false;

                long[] uniques = null;

                BookmarkState item = null;

                bool locked = _lock.acquireWriterLock();

                item = bookmarkStates[uniqueid];

                // No load is waiting yet, so this job becomes element 0 even when nothing is
                // pending; loads that arrive while it reads are then appended and return early.
                if (waitingUniques == null)
                {
                    if (stateindex == 0)
                    {
                        // Unwritten adds or removals exist, so the load returns and defers until
                        // they are written, keeping its id in waitingUniques.
                        if (pendingItems.Count > 0)
                        {
                            b = true;

                            stateindex = 0;
                        }

                        uniques = new long[1];
                        uniques[0] = uniqueid;

                        waitingUniques = uniques;
                    }
                }
                else
                {
                    uniques = waitingUniques;

                    // Another job is already first, so this one joins the list and returns; when
                    // the first job re-runs, uniques[0] equals its own id and it carries on.
                    if (stateindex == 0
                        && uniques[0] != uniqueid)
                    {
                        b = true;

                        stateindex = 0;

                        Array.Resize(ref uniques, uniques.Length + 1);
                        uniques[uniques.Length - 1] = (uniqueid);

                        waitingUniques = uniques;
                    }
                }

                _lock.releaseWriterLock(locked);

                if (b)
                {
                    return;
                }

                // Reading happens outside the lock so that adds and removals can still be queued
                // during the read.
                BookmarkExecuter.BookmarkItem[] items = bookmarkExecuter.getBookmarkItems(uniqueid);

                locked = _lock.acquireWriterLock();

                _stateuniques.Remove(uniqueid);
                bookmarkStates.Remove(uniqueid);

                // Dropping the hash lets a later ScheduleBookmarkOpen for the same activity and
                // system id schedule a new load.
                hashUniques.Remove(item.Hash);

                if (uniques != null && uniques[0] == uniqueid)
                {
                    // Re-reads waitingUniques under the lock so ids appended during the read are
                    // included, then clears it for the next load.
                    uniques = waitingUniques;
                    waitingUniques = null;
                }

                _lock.releaseWriterLock(locked);

                if (uniques != null && uniques[0] == uniqueid)
                {
                    // Cancels the expiry of every collected waiting id, including this job's own.
                    for (int j = 0, tmpsize = uniques.Length; j < tmpsize; ++j)
                    {
                        TimerQueue.CancelExpiry(uniques[j]);
                    }
                }

                App.DisplayResultItem displayresultitem = new App.DisplayResultItem();

                {
                    displayresultitem.displayresulttype = CategoryConfig.BookmarksLoadedResultType;
                    displayresultitem.activityuniqueid = item.ActivityUniqueId;
                    displayresultitem.systeimid = item.SystemId;
                    displayresultitem.value = items;
                }

                App.displayResult(displayresultitem);
            }
            else if (threadprocessid == THREADPROCESSID_BOOKMARKADD)
            {
                int bookmarkcount = 0;
                int addcount = 0;

                long[] uniques = new long[] { };

                BookmarkExecuter.BookmarkItem[] items = new BookmarkExecuter.BookmarkItem[] { };

                bool locked = _lock.acquireWriterLock();

                // First pass counts the add entries so that the batch array can be sized exactly.
                for (int i = 0, tmpsize = pendingItems.Count; i < tmpsize; ++i)
                {
                    if (!pendingItems[i].hash.Equals(default(CityHash.uint128)))
                    {
                        addcount++;
                    }
                }

                items = new BookmarkExecuter.BookmarkItem[addcount];

                // Walks backwards so RemoveAt does not shift unvisited entries, while filling the
                // array from its end keeps arrival order; for [A1, R1, A2], A2 goes to slot 1, R1
                // stays, and A1 goes to slot 0.
                for (int i = pendingItems.Count - 1; i >= 0; i--)
                {
                    BookmarkExecuter.BookmarkItem aitem = pendingItems[i];

                    if (!aitem.hash.Equals(default(CityHash.uint128)))
                    {
                        items[items.Length - bookmarkcount - 1] = aitem;

                        pendingItems.RemoveAt(i);

                        bookmarkcount++;
                        // Keeps pendingAddCount equal to the adds left in pendingItems; once it
                        // reaches 0, the next AddBookmark schedules a fresh add job.
                        pendingAddCount--;
                    }
                }

                uniques = waitingUniques;

                _lock.releaseWriterLock(locked);

                bookmarkExecuter.output(EmbeddedResourceReader.ReadInt32(36580), items);

                locked = _lock.acquireWriterLock();

                _stateuniques.Remove(uniqueid);

                _lock.releaseWriterLock(locked);

                // A load deferred behind this batch has its expiry cancelled once the batch is
                // written.
                if (uniques != null)
                {
                    TimerQueue.CancelExpiry(uniques[0]);
                }
            }
            else if (threadprocessid == THREADPROCESSID_BOOKMARKREMOVE)
            {
                int o = 0;
                int n = 0;
                int m = 0;

                long k = 0;

                long[] uniques = new long[] { };
                BookmarkExecuter.BookmarkItem[] items = new BookmarkExecuter.BookmarkItem[] { };
                BookmarkExecuter.BookmarkItem[] result = new BookmarkExecuter.BookmarkItem[] { };

                bool locked = _lock.acquireWriterLock();

                // Same two-pass drain as the add branch, this time taking only removal entries: m
                // counts them and n fills slots from the end.
                for (int nnn = 0, tmpsize = pendingItems.Count; nnn < tmpsize; ++nnn)
                {
                    if (pendingItems[nnn].hash.Equals(default(CityHash.uint128)))
                    {
                        m++;
                    }
                }

                items = new BookmarkExecuter.BookmarkItem[m];

                for (int nnn = pendingItems.Count - 1; nnn >= 0; nnn--)
                {
                    BookmarkExecuter.BookmarkItem aitem = pendingItems[nnn];

                    if (aitem.hash.Equals(default(CityHash.uint128)))
                    {
                        items[m - n - 1] = aitem;

                        pendingItems.RemoveAt(nnn);

                        n++;
                    }
                }

                uniques = waitingUniques;

                // Takes the requester ids and clears them under the lock, so a removal queued
                // afterwards reports its own ids.
                k = removeActivityUniqueId;

                o = removeSystemId;

                removeActivityUniqueId = 0;
                removeSystemId = 0;

                _lock.releaseWriterLock(locked);

                // Unlike the add branch, the executer's returned items are kept and posted to the
                // requester.
                result = bookmarkExecuter.output(uniqueid, items);

                locked = _lock.acquireWriterLock();

                _stateuniques.Remove(uniqueid);

                _lock.releaseWriterLock(locked);

                if (uniques != null)
                {
                    TimerQueue.CancelExpiry(uniques[0]);
                }

                App.DisplayResultItem displayresultitem = new App.DisplayResultItem();

                {
                    displayresultitem.displayresulttype = CategoryConfig.BookmarkRemovedResultType;
                    displayresultitem.activityuniqueid = k;
                    displayresultitem.systeimid = o;
                    displayresultitem.value = result;
                }

                App.displayResult(displayresultitem);
            }
        }

        /// <summary>
        /// Queues one add and returns false only when the limit check rejects it; b set to true
        /// skips that check, and the caller's item is expected to carry a non-default hash because
        /// a default hash marks removals.
        /// </summary>
        public static bool AddBookmark(BookmarkExecuter.BookmarkItem item, bool b)
        {
            int count = new BookmarkReader().getBookmarkCount();

            bool locked = _lock.acquireWriterLock();

            // Stored and pending adds together must stay below the limit; with a limit of 100, 98
            // stored and 2 pending give 100, so the add is refused.
            if (!b && pendingAddCount + count >= CategoryConfig.MaxBookmarkCount)
            {
                _lock.releaseWriterLock(locked);

                return false;
            }

            long uniqueid = 0;

            // No pending add means no add job is scheduled, so this call creates one; later adds
            // only append to the same batch.
            if (pendingAddCount == 0)
            {
                StateItem stateitem = new StateItem();

                uniqueid = Codec.UniqueRandomLong();

                stateitem.threadprocessid = THREADPROCESSID_BOOKMARKADD;
                stateitem.priority = TimerQueue.LowPriority;

                _stateuniques.Add(uniqueid, stateitem);
            }

            // Drops the newest pending entry with the same URL, ignoring case and whether it is an
            // add or a removal, so the new request replaces it.
            if (pendingItems.Count != 0)
            {
                for (int i = pendingItems.Count - 1; i >= 0; i--)
                {
                    BookmarkExecuter.BookmarkItem mitem = pendingItems[i];

                    if (mitem.url.Equals(item.url, StringComparison.OrdinalIgnoreCase))
                    {
                        if (!mitem.hash.Equals(default(CityHash.uint128)))
                        {
                            pendingAddCount--;
                        }

                        pendingItems.RemoveAt(i);

                        break;
                    }
                }
            }

            // Still at the limit, for example with b set, so the oldest pending add is evicted to
            // make room for this one.
            if (pendingAddCount >= CategoryConfig.MaxBookmarkCount)
            {
                for (int i = 0, tmpsize = pendingItems.Count; i < tmpsize; ++i)
                {
                    if (!pendingItems[i].hash.Equals(default(CityHash.uint128)))
                    {
                        pendingAddCount--;
                        pendingItems.RemoveAt(i);

                        break;
                    }
                }
            }

            pendingAddCount++;
            pendingItems.Add(item);

            _lock.releaseWriterLock(locked);

            // Enqueuing happens after the lock is released; uniqueid is non-zero only when this
            // call registered the job.
            if (uniqueid != 0)
            {
                TimerQueue.Enqueue(THREADPROCESSID_BOOKMARKADD, TimerQueue.LowPriority, uniqueid);
            }

            return true;
        }

        /// <summary>
        /// Schedules a delayed bookmark load for one activity and system id pair; if a load for the
        /// same pair is already pending, this call does nothing.
        /// </summary>
        public static void ScheduleBookmarkOpen(long activityuniqueid, int systeimid)
        {
            long uniqueid = 0;

            // The hash key is the system id and activity id joined by the separator, so each pair
            // gets one key.
            CityHash.uint128 hash = CityHash.ComputeHash(string.Concat(systeimid.ToString(CultureInfo.InvariantCulture), AppConstants.HashKeySeparator, activityuniqueid.ToString(CultureInfo.InvariantCulture)));

            bool locked = _lock.acquireWriterLock();

            if (!hashUniques.ContainsKey(hash))
            {
                StateItem stateitem = new StateItem();
                BookmarkState myitem = new BookmarkState();

                uniqueid = Codec.UniqueRandomLong();

                stateitem.threadprocessid = THREADPROCESSID_BOOKMARK;
                stateitem.priority = TimerQueue.NormalPriority;

                _stateuniques.Add(uniqueid, stateitem);

                myitem.ActivityUniqueId = activityuniqueid;
                myitem.SystemId = systeimid;
                myitem.Hash = hash;

                bookmarkStates.Add(uniqueid, myitem);
                hashUniques.Add(hash, uniqueid);
            }

            _lock.releaseWriterLock(locked);

            if (uniqueid != 0)
            {
                TimerQueue.EnqueueAfter(THREADPROCESSID_BOOKMARK, TimerQueue.NormalPriority, uniqueid, CategoryConfig.BookmarkOpenDelay * (long)EmbeddedResourceReader.ReadInt32(36700));
            }
        }

        /// <summary>
        /// Queues a removal for url and reports the result to the given activity and system id.
        /// </summary>
        public static void ScheduleBookmarkRemove(string url, long activityuniqueid, int systeimid)
        {
            long uniqueid = 0;

            BookmarkExecuter.BookmarkItem item = new BookmarkExecuter.BookmarkItem();

            bool locked = _lock.acquireWriterLock();

            // The removal reuses a remove job already scheduled; otherwise it schedules its own.
            // The item's hash stays default, which marks it as a removal.
            if (pendingItems.Count == pendingAddCount)
            {
                StateItem stateitem = new StateItem();

                uniqueid = Codec.UniqueRandomLong();

                stateitem.threadprocessid = THREADPROCESSID_BOOKMARKREMOVE;
                stateitem.priority = TimerQueue.NormalPriority;

                _stateuniques.Add(uniqueid, stateitem);
            }

            if (pendingItems.Count != 0)
            {
                for (int i = pendingItems.Count - 1; i >= 0; i--)
                {
                    BookmarkExecuter.BookmarkItem mitem = pendingItems[i];

                    if (mitem.url.Equals(url, StringComparison.OrdinalIgnoreCase))
                    {
                        if (!mitem.hash.Equals(default(CityHash.uint128)))
                        {
                            pendingAddCount--;
                        }

                        pendingItems.RemoveAt(i);

                        break;
                    }
                }
            }

            item.url = url;
            pendingItems.Add(item);

            removeActivityUniqueId = activityuniqueid;
            removeSystemId = systeimid;

            _lock.releaseWriterLock(locked);

            if (uniqueid != 0)
            {
                TimerQueue.Enqueue(THREADPROCESSID_BOOKMARKREMOVE, TimerQueue.NormalPriority, uniqueid);
            }
        }
    }
}
