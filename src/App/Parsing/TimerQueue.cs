/*
 * Schedules work items, each named by a group and a uniqueid, onto a fixed set of dedicated worker
 * threads, with three priority lanes, delayed items and per-id expiry times. Callers add items
 * through Enqueue, Park and EnqueueAfter, and set or cancel expiries through SetExpiry and
 * CancelExpiry. Each of these changes the shared collections under one static lock and then wakes
 * or re-arms a worker after releasing it. Each worker's Run loop calls process_do_thread, which
 * finishes the previous item, moves due delayed items and expired ids forward, picks the next
 * item, resolves a waitable for its group and calls its process method. Only the worker whose id
 * is in _currentProcessIndex runs the timer checks, sleeping until _nextProcessTime.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace App.Parsing
{
    /// <summary>Timer queue with dedicated worker threads for processing tasks.
    /// Warning: locks are required to be handled manually to prevent race conditions and instability.</summary>
    internal static class TimerQueue
    {
        /// <summary>
        /// Priorities are matched by equality wherever an item is queued, so a priority equal to
        /// none of these three puts the item in no collection.
        /// </summary>
        public static readonly int LowPriority = EmbeddedResourceReader.ReadInt32(36396);
        public static readonly int NormalPriority = EmbeddedResourceReader.ReadInt32(36400);
        public static readonly int HighPriority = EmbeddedResourceReader.ReadInt32(36404);
        public static readonly int ModeCancelled = EmbeddedResourceReader.ReadInt32(36408);
        public static readonly int ModeExpired = EmbeddedResourceReader.ReadInt32(36412);
        public static readonly int ModeStopped = EmbeddedResourceReader.ReadInt32(36416);

        /// <summary>stack size of the worker threads.</summary>
        static readonly int _workerStackSize = EmbeddedResourceReader.ReadInt32(36420);
        /// <summary>smallest change of the next wake-up time that re-arms a worker.</summary>
        static readonly int _shortestInterval = EmbeddedResourceReader.ReadInt32(36424);

        /// <summary>round-robin position in the list of waitables.</summary>
        static int _waitableIndex = EmbeddedResourceReader.ReadInt32(36428);
        /// <summary>id of the worker armed for the next wake-up.</summary>
        static int _currentProcessIndex = EmbeddedResourceReader.ReadInt32(36432);

        /// <summary>
        /// Tick time at which the armed worker next runs the timer checks. EnqueueAfter and
        /// SetExpiry only lower it, and process_do_thread rebuilds it from _earliestNextTime and
        /// _processUntil.
        /// </summary>
        static long _nextProcessTime = EmbeddedResourceReader.ReadInt64(36436);
        /// <summary>
        /// Earliest deadline among _scheduledTasks; the list is scanned only once the current time
        /// reaches this value.
        /// </summary>
        static long _earliestNextTime = EmbeddedResourceReader.ReadInt64(36444);
        /// <summary>
        /// Earliest expiry in _repetitionTimers; the dictionary is scanned only once the current
        /// time reaches this value.
        /// </summary>
        static long _processUntil = EmbeddedResourceReader.ReadInt64(36452);

        /// <summary>
        /// One lock guards every static collection and scheduling field; workers are woken or
        /// resumed only after it is released.
        /// </summary>
        static MonitorLock _lock = new MonitorLock();

        /// <summary>Callback for retrieving the waitable of a group.</summary>
        static ThreadFactory _getTimerByIdEvent = null;
        /// <summary>Callback invoked when an expiry is cancelled.</summary>
        static TimeoutHandler _tasksBeginEvent = null;
        /// <summary>Callback invoked when an expiry has run out.</summary>
        static CancelHandler _tasksCompleteEvent = null;

        /// <summary>uniqueids whose expiry has run out.</summary>
        static List<long> _removable = new List<long>();

        /// <summary>Idle workers to be woken up.</summary>
        static List<Worker> _workersToWake = new List<Worker>();

        /// <summary>Stacks of tasks waiting for execution.</summary>
        static Stack<Request2> _toAddFirst = new Stack<Request2>();
        /// <summary>
        /// High and normal items sit on stacks, so the newest is popped first within each lane;
        /// _toAddFirst is always drained before _toAddLast, and both before the first-in-first-out
        /// _toAddAfter.
        /// </summary>
        static Stack<Request2> _toAddLast = new Stack<Request2>();
        /// <summary>Queue of low priority tasks waiting for execution.</summary>
        static Queue<Request2> _toAddAfter = new Queue<Request2>();

        /// <summary>Tasks waiting for their deadline.</summary>
        static List<ScheduledRequest> _scheduledTasks = new List<ScheduledRequest>();
        /// <summary>Hashset of uniqueids for tasks currently executing.</summary>
        static HashSet<long> _executingById = new HashSet<long>();
        /// <summary>Hashset of uniqueids whose expiry has run out.</summary>
        static HashSet<long> _expiredById = new HashSet<long>();

        /// <summary>Tasks held back until the running task with the same uniqueid completes.</summary>
        static Dictionary<long, ParkedRequest> _collectionOfTasksWaitingForPlacementInQueue = new Dictionary<long, ParkedRequest>();
        /// <summary>Expiry times by uniqueid.</summary>
        static Dictionary<long, long> _repetitionTimers = new Dictionary<long, long>();

        /// <summary>Waitables created for the groups.</summary>
        static List<IWaitable> _waitables = new List<IWaitable>();
        /// <summary>Worker threads.</summary>
        static Worker[] _workers = WorkerArrays.Value;

        /// <summary>Starts the worker threads; returns true on failure.</summary>
        public static bool Start(int SIZE, ThreadFactory getTimerById, TimeoutHandler EventTasksBegin, CancelHandler EventTasksComplete)
        {
            // Worker ids equal their array index (for SIZE 3 they are 0, 1 and 2), which lets
            // _workers[_currentProcessIndex] map an id back to its worker.
            _workers = new Worker[SIZE];

            for (int i = 0; i < _workers.Length; i += 1)
            {
                Worker worker = new Worker();
                // Launch starts the thread at once, and it enters process_do_thread right away; on
                // failure Start returns true immediately, leaving this and later slots null and
                // the callbacks unassigned.
                if (worker.Launch(i))
                    return true;
                _workers[i] = worker;
            }

            // The callbacks are assigned only here, after every thread has started.
            _getTimerByIdEvent = getTimerById;
            _tasksBeginEvent = EventTasksBegin;
            _tasksCompleteEvent = EventTasksComplete;

            return false;
        }

        /// <summary>Remove the expiry of a task.</summary>
        public static void CancelExpiry(long uniqueid)
        {
            bool lockTaken = _lock.TryEnter();

            bool wasRemoved = _repetitionTimers.Remove(uniqueid);
            // Removing one id leaves _processUntil at the old minimum, and the next scan
            // recomputes it; only an empty dictionary resets it here.
            if (_repetitionTimers.Count == 0)
                _processUntil = EmbeddedResourceReader.ReadInt64(36116);

            _lock.Exit(lockTaken);

            // Called outside the lock with the callback passed to Start as EventTasksBegin,
            // whether or not the id had an expiry.
            _tasksBeginEvent(uniqueid);
        }

        /// <summary>Add to queue for execution.</summary>
        public static void Enqueue(int Group, int Priority, long uniqueid)
        {
            Worker processWithNull = null;

            bool lockTaken = _lock.TryEnter();
            // A queued request carries only group and id; its priority is expressed by which
            // collection receives it.
            Request2 newTask = default(Request2);
            newTask.Group = Group;
            newTask.UniqueId = uniqueid;

            if (Priority == HighPriority)
            {
                _toAddFirst.Push(newTask);
            }
            else if (Priority == NormalPriority)
            {
                _toAddLast.Push(newTask);
            }
            else if (Priority == LowPriority)
            {
                _toAddAfter.Enqueue(newTask);
            }

            // Looks for an idle worker that is not the armed timer owner, so that the owner's
            // timed sleep is left alone when another worker can take the item.
            for (int i = 0; i < _workers.Length; i += 1)
            {
                processWithNull = _workers[i];
                if (processWithNull.IsIdle)
                    if (_currentProcessIndex != processWithNull.ThreadProcessId)
                        break;
                processWithNull = null;
            }
            // If no such worker exists but one is armed, that worker is taken off timer duty:
            // SetIdle clears its wake time and _currentProcessIndex is reset, so a worker that
            // later finds nothing to run can arm itself.
            if (processWithNull == null && _currentProcessIndex >= EmbeddedResourceReader.ReadInt32(36132))
            {
                processWithNull = _workers[_currentProcessIndex];
                processWithNull.SetIdle(EmbeddedResourceReader.ReadInt32(36136) != 0);
                _currentProcessIndex = EmbeddedResourceReader.ReadInt32(36140);
            }

            _lock.Exit(lockTaken);

            // Wake sets the worker's _woken flag, which makes Run leave its wait loop and call
            // process_do_thread again.
            if (processWithNull != null)
                processWithNull.Wake();
        }

        /// <summary>Add to queue for execution after a delay.</summary>
        public static void EnqueueAfter(int Group, int Priority, long uniqueid, long expiresInTicks)
        {
            Worker processWithNull = null;

            bool lockTaken = _lock.TryEnter();

            // The deadline is an absolute UTC tick count; an expiresInTicks of 10,000,000 places
            // it one second after now.
            long expirationTime = DateTime.UtcNow.Ticks + expiresInTicks;
            ScheduledRequest newTask = new ScheduledRequest { Group = Group, Priority = Priority, UniqueId = uniqueid, DeadlineTicks = expirationTime };
            _scheduledTasks.Add(newTask);

            // Only lowered here; it can rise again only through the rescan in process_do_thread.
            if (expirationTime < _earliestNextTime)
            {
                _earliestNextTime = expirationTime;
            }

            // The armed wake-up is moved only when the new deadline is at least _shortestInterval
            // earlier. For example, with _nextProcessTime at T+1000 and an interval of 500, a
            // deadline at T+700 is not re-armed and the item is queued when the worker wakes at
            // T+1000.
            if (expirationTime < _nextProcessTime)
            {
                if (_nextProcessTime - expirationTime >= _shortestInterval)
                {
                    _nextProcessTime = expirationTime;
                    // With no worker holding the timer, the first idle worker is armed and
                    // recorded as owner; otherwise the current owner just gets the earlier time.
                    if (_currentProcessIndex < EmbeddedResourceReader.ReadInt32(36144))
                    {
                        for (int i = 0; i < _workers.Length; i += 1)
                        {
                            processWithNull = _workers[i];
                            if (processWithNull.IsIdle)
                            {
                                processWithNull.ArmAt(_nextProcessTime);
                                _currentProcessIndex = processWithNull.ThreadProcessId;
                                break;
                            }
                            processWithNull = null;
                        }
                    }
                    else
                    {
                        processWithNull = _workers[_currentProcessIndex];
                        processWithNull.ArmAt(_nextProcessTime);
                    }
                }
            }

            _lock.Exit(lockTaken);

            // Resume signals without setting _woken, so Run recomputes its wait from the new wake
            // time, and runs process_do_thread only once that time has passed.
            if (processWithNull != null)
                processWithNull.Resume();
        }

        /// <summary>Add to queue for execution, or hold back while the task with the same uniqueid is running.</summary>
        public static void Park(int Group, int Priority, long uniqueid)
        {
            Worker processWithNull = null;

            bool lockTaken = _lock.TryEnter();
            // A new request clears any earlier expiry mark for the same id.
            _expiredById.Remove(uniqueid);

            // Ids in _executingById are held back; any other id is queued and a worker chosen
            // exactly as in Enqueue.
            if (!_executingById.Contains(uniqueid))
            {
                Request2 newTask = default(Request2);
                newTask.Group = Group;
                newTask.UniqueId = uniqueid;

                if (Priority == HighPriority)
                {
                    _toAddFirst.Push(newTask);
                }
                else if (Priority == NormalPriority)
                {
                    _toAddLast.Push(newTask);
                }
                else if (Priority == LowPriority)
                {
                    _toAddAfter.Enqueue(newTask);
                }

                for (int i = 0; i < _workers.Length; i += 1)
                {
                    processWithNull = _workers[i];
                    if (processWithNull.IsIdle)
                        if (_currentProcessIndex != processWithNull.ThreadProcessId)
                            break;
                    processWithNull = null;
                }
                if (processWithNull == null && _currentProcessIndex >= EmbeddedResourceReader.ReadInt32(36164))
                {
                    processWithNull = _workers[_currentProcessIndex];
                    processWithNull.SetIdle(EmbeddedResourceReader.ReadInt32(36168) != 0);
                    _currentProcessIndex = EmbeddedResourceReader.ReadInt32(36172);
                }
            }
            else
            {
                // Only one held-back request is kept per id; process_do_thread queues it with its
                // own priority once the running task for that id returns.
                ParkedRequest parked = new ParkedRequest { Group = Group, UniqueId = uniqueid, Priority = Priority };
                // A later request for this uniqueid replaces one already held back.
                _collectionOfTasksWaitingForPlacementInQueue[uniqueid] = parked;
            }

            _lock.Exit(lockTaken);

            if (processWithNull != null)
                processWithNull.Wake();
        }

        /// <summary>Set or replace the expiry of a task.</summary>
        public static void SetExpiry(long uniqueid, long expiresInTicks)
        {
            Worker processWithNull = null;

            bool lockTaken = _lock.TryEnter();

            long expirationTime = DateTime.UtcNow.Ticks + expiresInTicks;

            // Adds or overwrites the expiry. _processUntil is only lowered, so replacing an expiry
            // with a later one leaves the old minimum until a scan finds nothing due and
            // recomputes it.
            if (!_repetitionTimers.ContainsKey(uniqueid))
                _repetitionTimers.Add(uniqueid, expirationTime);
            else
                _repetitionTimers[uniqueid] = expirationTime;

            if (expirationTime < _processUntil)
            {
                _processUntil = expirationTime;
            }

            // Unlike EnqueueAfter, there is no _shortestInterval threshold: any earlier expiry
            // re-arms the timer owner.
            if (expirationTime < _nextProcessTime)
            {
                _nextProcessTime = expirationTime;
                if (_currentProcessIndex < EmbeddedResourceReader.ReadInt32(36176))
                {
                    for (int i = 0; i < _workers.Length; i += 1)
                    {
                        processWithNull = _workers[i];
                        if (processWithNull.IsIdle)
                        {
                            _currentProcessIndex = processWithNull.ThreadProcessId;
                            processWithNull.ArmAt(_nextProcessTime);
                            break;
                        }
                        processWithNull = null;
                    }
                }
                else
                {
                    processWithNull = _workers[_currentProcessIndex];
                    processWithNull.ArmAt(_nextProcessTime);
                }
            }

            _lock.Exit(lockTaken);

            if (processWithNull != null)
                processWithNull.Resume();
        }

        /// <summary>Wakes up the worker armed for the next wake-up.</summary>
        public static void WakeActive()
        {
            Worker activeWorker = null;

            bool lockTaken = _lock.TryEnter();
            // Resume makes the owner re-check its wake time; it runs queued items only if that
            // time has already passed.
            if (_currentProcessIndex >= EmbeddedResourceReader.ReadInt32(36188))
            {
                activeWorker = _workers[_currentProcessIndex];
            }
            _lock.Exit(lockTaken);

            if (activeWorker != null)
                activeWorker.Resume();
        }

        /// <summary>Runs queued tasks on a worker thread until the queues are empty.</summary>
        static void process_do_thread(Worker worker)
        {
            // group and uniqueid carry the item run on the previous pass into the next pass, where
            // it is finished.
            int workerId = worker.ThreadProcessId;
            int group = EmbeddedResourceReader.ReadInt32(36192);
            long uniqueid = EmbeddedResourceReader.ReadInt32(36196);
            IWaitable waitable = WaitableHolder.Value;

            while (true)
            {
                int wakeCount = EmbeddedResourceReader.ReadInt32(36200);
                long[] expiredIds = LongArrayHolder.Value;
                Worker[] toWake = WorkerArrays.Value;
                // Each pass takes the lock once to finish the previous item, run the timer checks
                // and pick the next item, then releases it before waking workers, invoking
                // callbacks or running the item.
                bool lockTaken = _lock.TryEnter();

                // Finishing the previous item: for higher groups the waitable's Waited flag is
                // written, which is the flag the round-robin search below checks before reusing a
                // waitable; a held-back request for the id is queued, and the id leaves
                // _executingById.
                if (group != 0 && group < EmbeddedResourceReader.ReadInt32(36204))
                {
                    if (group > EmbeddedResourceReader.ReadInt32(36208))
                    {
                        waitable.Waited = EmbeddedResourceReader.ReadInt32(36212) != 0;
                    }
                    ParkedRequest parked;
                    // The held-back request is queued only now that its predecessor has returned,
                    // so Park never starts a second task for an id still in _executingById.
                    if (_collectionOfTasksWaitingForPlacementInQueue.TryGetValue(uniqueid, out parked))
                    {
                        Request2 actualToken = default(Request2);
                        actualToken.Group = parked.Group;
                        actualToken.UniqueId = parked.UniqueId;
                        if (parked.Priority == HighPriority)
                        {
                            _toAddFirst.Push(actualToken);
                        }
                        else if (parked.Priority == NormalPriority)
                        {
                            _toAddLast.Push(actualToken);
                        }
                        else if (parked.Priority == LowPriority)
                        {
                            _toAddAfter.Enqueue(actualToken);
                        }
                        _collectionOfTasksWaitingForPlacementInQueue.Remove(uniqueid);
                    }
                    _executingById.Remove(uniqueid);
                    uniqueid = EmbeddedResourceReader.ReadInt32(36216);
                    waitable = WaitableHolder.Value;
                }

                // group is reset so that, when every queue is empty, it keeps this value and the
                // worker leaves the loop below.
                group = EmbeddedResourceReader.ReadInt32(36220);

                // Only the timer owner checks delayed items and expiries, and only once
                // _nextProcessTime has been reached.
                if (_currentProcessIndex == workerId)
                {
                    long now = DateTime.UtcNow.Ticks;
                    if (now >= _nextProcessTime)
                    {
                        // Reset here and rebuilt by the scans below, then set to the earlier of
                        // the two minimums.
                        _nextProcessTime = EmbeddedResourceReader.ReadInt64(36224);

                        if (now >= _earliestNextTime)
                        {
                            _earliestNextTime = EmbeddedResourceReader.ReadInt64(36232);

                            // Walks backward so RemoveAt(i) does not shift entries not yet
                            // visited. With now at 100 and deadlines 90, 150 and 120, the 90 entry
                            // is queued and removed, and _earliestNextTime becomes 120.
                            for (int i = _scheduledTasks.Count - 1; i >= 0; i -= 1)
                            {
                                ScheduledRequest value = _scheduledTasks[i];
                                if (now >= value.DeadlineTicks)
                                {
                                    Request2 timer = default(Request2);
                                    timer.Group = value.Group;
                                    timer.UniqueId = value.UniqueId;
                                    if (value.Priority == HighPriority)
                                    {
                                        _toAddFirst.Push(timer);
                                    }
                                    else if (value.Priority == NormalPriority)
                                    {
                                        _toAddLast.Push(timer);
                                    }
                                    else if (value.Priority == LowPriority)
                                    {
                                        _toAddAfter.Enqueue(timer);
                                    }

                                    // Each item moved into a queue adds to wakeCount, which
                                    // decides below how many idle workers are woken.
                                    _scheduledTasks.RemoveAt(i);
                                    wakeCount += EmbeddedResourceReader.ReadInt32(36244);
                                }
                                else if (_earliestNextTime > value.DeadlineTicks)
                                {
                                    _earliestNextTime = value.DeadlineTicks;
                                }
                            }
                        }

                        // Due ids are collected and marked in _expiredById, and deleted afterwards
                        // because a Dictionary cannot be changed while it is being enumerated; the
                        // rest lower _processUntil.
                        if (now >= _processUntil)
                        {
                            _processUntil = EmbeddedResourceReader.ReadInt64(36256);
                            foreach (var pair in _repetitionTimers)
                            {
                                if (now >= pair.Value)
                                {
                                    _removable.Add(pair.Key);
                                    bool added = _expiredById.Add(pair.Key);
                                }
                                else if (_processUntil > pair.Value)
                                {
                                    _processUntil = pair.Value;
                                }
                            }

                            for (int i = 0; i < _removable.Count; i += 1)
                            {
                                _repetitionTimers.Remove(_removable[i]);
                            }
                        }

                        // Takes the earlier of the two minimums; with _earliestNextTime at 200 and
                        // _processUntil at 300, the next wake-up is 200.
                        if (_nextProcessTime > _earliestNextTime && _processUntil > _earliestNextTime)
                        {
                            _nextProcessTime = _earliestNextTime;
                        }
                        else if (_nextProcessTime > _processUntil)
                        {
                            _nextProcessTime = _processUntil;
                        }
                    }
                }

                // Expired ids are copied out so their callbacks run after the lock is released.
                if (_removable.Count > 0)
                {
                    expiredIds = _removable.ToArray();
                    _removable.Clear();
                }
                // One item per pass: the high stack first, then the normal stack, then the low
                // queue.
                if (_toAddFirst.Count > 0)
                {
                    Request2 timer = _toAddFirst.Pop();
                    group = timer.Group;
                    uniqueid = timer.UniqueId;
                }
                else if (_toAddLast.Count > 0)
                {
                    Request2 timer = _toAddLast.Pop();
                    group = timer.Group;
                    uniqueid = timer.UniqueId;
                }
                else if (_toAddAfter.Count > 0)
                {
                    Request2 timer = _toAddAfter.Dequeue();
                    group = timer.Group;
                    uniqueid = timer.UniqueId;
                }

                bool armed = false;
                // With nothing to run and a wake time pending, this worker arms itself as timer
                // owner, but only if no other worker holds that role.
                if (group == 0)
                {
                    if (_nextProcessTime < EmbeddedResourceReader.ReadInt64(36288))
                    {
                        if (_currentProcessIndex < EmbeddedResourceReader.ReadInt32(36296) || _currentProcessIndex == workerId)
                        {
                            worker.ArmAt(_nextProcessTime);
                            _currentProcessIndex = workerId;
                            armed = true;
                        }
                    }
                }
                // Otherwise the worker's idle state follows the value of group, and it gives up
                // timer ownership if it held it.
                if (!armed)
                {
                    worker.SetIdle(group == EmbeddedResourceReader.ReadInt32(36300));
                    if (_currentProcessIndex == workerId)
                    {
                        _currentProcessIndex = EmbeddedResourceReader.ReadInt32(36304);
                    }
                }

                // When enough delayed items became due, idle workers are collected to share them.
                // wakeCount drops by one step per worker, and an armed owner among them is taken
                // off timer duty first.
                if (wakeCount > EmbeddedResourceReader.ReadInt32(36308))
                {
                    for (int i = 0; i < _workers.Length; i += 1)
                    {
                        Worker other = _workers[i];
                        if (other.IsIdle)
                        {
                            if (_currentProcessIndex == other.ThreadProcessId)
                            {
                                other.SetIdle(EmbeddedResourceReader.ReadInt32(36316) != 0);
                                _currentProcessIndex = EmbeddedResourceReader.ReadInt32(36320);
                            }
                            _workersToWake.Add(other);
                            wakeCount -= EmbeddedResourceReader.ReadInt32(36324);
                            if (wakeCount <= EmbeddedResourceReader.ReadInt32(36328))
                                break;
                        }
                    }
                    if (_workersToWake.Count > 0)
                    {
                        toWake = _workersToWake.ToArray();
                        _workersToWake.Clear();
                    }
                }

                // Groups below one bound get their waitable straight from the callback. Others
                // search _waitables round-robin from the last position, wrapping at count, for one
                // with Waited set that matches the group; if none matches, a new one is fetched
                // and added. The id is then marked as executing.
                if (group != 0 && group < EmbeddedResourceReader.ReadInt32(36340))
                {
                    if (group < EmbeddedResourceReader.ReadInt32(36344))
                    {
                        waitable = _getTimerByIdEvent(group);
                    }
                    else
                    {
                        bool found = false;
                        for (int i = 0, count = _waitables.Count; i < count; i += 1)
                        {
                            _waitableIndex += EmbeddedResourceReader.ReadInt32(36356);
                            if (_waitableIndex >= count)
                            {
                                _waitableIndex = EmbeddedResourceReader.ReadInt32(36360);
                            }
                            waitable = _waitables[_waitableIndex];
                            if (waitable.Waited)
                            {
                                if (waitable.equalsThreadProcessId(group))
                                {
                                    found = true;
                                    waitable.Waited = EmbeddedResourceReader.ReadInt32(36368) != 0;
                                    break;
                                }
                            }
                        }
                        if (!found)
                        {
                            waitable = _getTimerByIdEvent(group);
                            _waitables.Add(waitable);
                        }
                    }
                    _executingById.Add(uniqueid);
                }

                _lock.Exit(lockTaken);

                // Waking and callbacks happen outside the static lock.
                if (toWake != null)
                {
                    for (int i = 0; i < toWake.Length; i += 1)
                    {
                        toWake[i].Wake();
                    }
                }
                if (expiredIds != null)
                {
                    for (int i = 0; i < expiredIds.Length; i += 1)
                    {
                        // Calls the callback passed to Start as EventTasksComplete once for each
                        // expired id.
                        _tasksCompleteEvent(expiredIds[i]);
                    }
                }
                // Leaving the loop returns to Run, which sleeps until the next wake or wake time.
                if (group == 0 || group == EmbeddedResourceReader.ReadInt32(36392))
                {
                    break;
                }
                // The item runs outside the lock; the next pass finishes it by removing its id
                // from _executingById.
                waitable.process(uniqueid);
                // Drops the registry entry keyed by this thread's managed id after each item.
                ThreadCallRegistry.Remove(Thread.CurrentThread.ManagedThreadId);
            }
        }

        /// <summary>Task held back while the task with the same uniqueid is running.</summary>
        private sealed class ParkedRequest
        {
            public int Group;
            public int Priority;
            public long UniqueId;
        }

        /// <summary>Task waiting for its deadline.</summary>
        private sealed class ScheduledRequest
        {
            public int Group;
            public int Priority;
            public long UniqueId;
            public long DeadlineTicks;
        }

        /// <summary>Dedicated thread for processing queued tasks.</summary>
        internal sealed class Worker
        {
            /// <summary>
            /// Read and written by the queue under the static lock, not under this worker's own
            /// lock.
            /// </summary>
            private bool _isIdle;
            /// <summary>
            /// Set by Wake and read by Run under the worker's own lock.
            /// </summary>
            private bool _woken;
            private Thread _thread;
            private int _threadProcessId = EmbeddedResourceReader.ReadInt32(52396);
            /// <summary>
            /// Run compares this value with a stored one to choose between an untimed wait, a timed
            /// wait and running another pass.
            /// </summary>
            private long _nextWakeTicks = EmbeddedResourceReader.ReadInt64(52400);
            private MonitorLock _lock = new MonitorLock();

            /// <summary>Starts the thread; returns true on failure.</summary>
            public bool Launch(int threadId)
            {
                try
                {
                    // Each worker gets its own thread with _workerStackSize; the background flag
                    // and thread priority come from the resource table.
                    Thread process_thread = new Thread(new ThreadStart(Run), _workerStackSize)
                    {
                        IsBackground = EmbeddedResourceReader.ReadInt32(52340) != 0,
                        Priority = (ThreadPriority)EmbeddedResourceReader.ReadInt32(52344),
                    };
                    // The id is set before Start so that the new thread reads the right value in
                    // process_do_thread.
                    _threadProcessId = threadId;
                    process_thread.Start();
                    _thread = process_thread;
                }
                catch (Exception e)
                {
                    // The error is recorded and true returned; _thread stays unset.
                    ThreadCallRegistry.Record(AppConstants.IntConstant29, AppConstants.IntConstant03, e.Message);
                    return true;
                }
                return false;
            }

            public bool IsIdle
            {
                get
                {
                    return _isIdle;
                }
            }

            public int ThreadProcessId
            {
                get
                {
                    return _threadProcessId;
                }
            }

            public void ArmAt(long time)
            {
                // Arming fixes when Run's timed wait ends; a Resume then makes Run pick up the new
                // time.
                _isIdle = EmbeddedResourceReader.ReadInt32(52356) != 0;
                _nextWakeTicks = time;
            }

            public void SetIdle(bool b)
            {
                _isIdle = b;
                // Clears the wake time, so Run falls back to its fixed wait until woken.
                _nextWakeTicks = EmbeddedResourceReader.ReadInt64(52360);
            }

            /// <summary>Wakeup thread for execution now.</summary>
            public void Wake()
            {
                bool lockTaken = _lock.TryEnter();
                _woken = EmbeddedResourceReader.ReadInt32(52368) != 0;
                // Wake sets _woken before signalling, which makes Run start a new processing pass
                // rather than just re-check its time.
                _lock.Signal();
                _lock.Exit(lockTaken);
            }

            /// <summary>Wakeup thread to re-check its wake-up time.</summary>
            public void Resume()
            {
                bool lockTaken = _lock.TryEnter();
                _lock.Signal();
                _lock.Exit(lockTaken);
            }

            private void Run()
            {
                while (true)
                {
                    // Each processing pass returns only when no item is left, after which the
                    // worker sleeps below.
                    process_do_thread(this);
                    bool woken, lockTaken;
                    long wakeupTicks;
                    do
                    {
                        lockTaken = _lock.TryEnter();
                        wakeupTicks = _nextWakeTicks;
                        // When the wake time equals the stored value, Run waits with a fixed
                        // timeout; otherwise it waits only until the wake time, converting ticks
                        // with a divisor from the resource table and truncating to int.
                        if (wakeupTicks == EmbeddedResourceReader.ReadInt64(52376))
                        {
                            _lock.Wait(EmbeddedResourceReader.ReadInt32(52384));
                        }
                        else
                        {
                            long currentTime = DateTime.UtcNow.Ticks;
                            if (wakeupTicks > currentTime)
                            {
                                _lock.Wait((int)((wakeupTicks - currentTime) / EmbeddedResourceReader.ReadDouble(52388)));
                            }
                        }
                        woken = _woken;
                        _lock.Exit(lockTaken);
                        // A Wake ends the wait loop at once; otherwise the loop repeats while the
                        // wake time changed during the wait, and an unchanged time leads to a new
                        // pass.
                        if (woken)
                            break;
                    } while (wakeupTicks != _nextWakeTicks);
                }
            }
        }

        /// <summary>Callback for retrieving the waitable of a group.</summary>
        public delegate IWaitable ThreadFactory(int threadprocessid);

        /// <summary>
        /// A queued item; which collection holds it decides its priority.
        /// </summary>
        private struct Request2
        {
            public int Group;
            public long UniqueId;
        }

        /// <summary>Callback invoked when an expiry is cancelled.</summary>
        public delegate void TimeoutHandler(long uniqueid);

        /// <summary>Callback invoked when an expiry has run out.</summary>
        public delegate void CancelHandler(long uniqueid);
    }
}
