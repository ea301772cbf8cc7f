/*
 * Tracks an int value and Subscriber records for each managed thread id, using a live pair of
 * dictionaries and a second pair that takes over while the thread's live state has IsSuspended
 * set. Record starts a thread's entry over with a new array holding the given subscriber.
 * Subscribe only appends to an array that an earlier Record created, and skips an Id that is
 * already present. Suspend and Resume are meant as a pair, with Suspend's return value handed to
 * Resume. CurrentValue reads or writes whichever state the suspension flag selects, and Remove
 * drops every entry for a thread id.
 */
using ContentReader;
using System;
using System.Collections.Generic;
using System.Threading;

namespace App.Parsing
{
    /// <summary>
    /// Per-thread store keyed by ManagedThreadId. _states holds the active value. Once a thread is
    /// suspended, new records go to _suspendedStates and _suspendedSubscribers until Resume throws
    /// them away. All of these dictionaries are read and written only under _lock.
    /// </summary>
    static class ThreadCallRegistry
    {        
        private static LockReadWriter _lock = new LockReadWriter();
        private static Dictionary<int, ThreadState> _states = new Dictionary<int,ThreadState>();        
        private static Dictionary<int, ThreadState> _suspendedStates = new Dictionary<int,ThreadState>();
        private static Dictionary<int, Subscriber[]> _subscribers = new Dictionary<int,Subscriber[]>();
        private static Dictionary<int, Subscriber[]> _suspendedSubscribers = new Dictionary<int, Subscriber[]>();

        public static int CurrentValue
        {
            get
            {
                var threadId = Thread.CurrentThread.ManagedThreadId;
                // The getter falls back to AppConstants.IntConstant15 when the thread has no live
                // state, or when it is suspended and has no suspended state yet.
                var result = AppConstants.IntConstant15;
                var locked = _lock.acquireReaderLock();
                if (_states.TryGetValue(threadId, out var state))
                {
                    if (!state.IsSuspended)
                        result = state.Value;
                    else if (_suspendedStates.TryGetValue(threadId, out state))
                        result = state.Value;
                }
                _lock.releaseReaderLock(locked);
                return result;
            }
            set
            {
                var threadId = Thread.CurrentThread.ManagedThreadId;
                var locked = _lock.acquireWriterLock();
                // If the thread has no live state, or is suspended with no suspended state, the
                // assigned value is dropped without any error.
                if (_states.TryGetValue(threadId, out var state))
                {
                    if (!state.IsSuspended)
                    {
                        state.Value = value;
                        _states[threadId] = state;
                    }
                    else if (_suspendedStates.TryGetValue(threadId, out state))
                    {
                        state.Value = value;
                        _suspendedStates[threadId] = state;
                    }
                }
                _lock.releaseWriterLock(locked);
            }
        }

        /// <summary>
        /// ThreadState is a struct, so a dictionary lookup returns a copy; the setter, Suspend and
        /// Resume each write the changed copy back through the indexer, otherwise the change would
        /// be lost.
        /// </summary>
        struct ThreadState
        {
            public DateTime Timestamp;
            public int Value;
            public bool IsSuspended;
        };

        /// <summary>
        /// Reports the live state's IsSuspended flag; a thread with no live state gets the flag
        /// read from EmbeddedResourceReader instead.
        /// </summary>
        private static bool IsCurrentThreadSuspended()
        {
            var threadId = Thread.CurrentThread.ManagedThreadId;
            var suspended = EmbeddedResourceReader.ReadInt32(8256) != 0;
            var locked = _lock.acquireReaderLock();              
            if (_states.TryGetValue(threadId, out var entry))
                suspended = entry.IsSuspended;
            _lock.releaseReaderLock(locked);
            return suspended;
        }
        /// <summary>
        /// The stored subscriber is a fresh Subscriber with default Id and the class's initial
        /// Payload.
        /// </summary>
        public static void Record(int value)
        {
            var threadId = Thread.CurrentThread.ManagedThreadId;
            ThreadState state = default(ThreadState);
            state.Timestamp = DateTime.Now;
            state.Value = value;
            Record(threadId, state, new Subscriber());
        }
        public static void Record(int value, int id, long payload)
        {
            var threadId = Thread.CurrentThread.ManagedThreadId;
            ThreadState state = default(ThreadState);
            Subscriber subscriber = new Subscriber();
            state.Timestamp = DateTime.Now;
            state.Value = value;
            subscriber.Id = id;
            subscriber.Payload = payload;
            Record(threadId, state, subscriber);
        }

        /// <summary>
        /// A null payload still records the value, but the stored Subscriber keeps its default Id
        /// and initial Payload, whereas Subscribe(int, string) ignores a null payload entirely.
        /// </summary>
        public static void Record(int value, int id, string payload)
        {
            var threadId = Thread.CurrentThread.ManagedThreadId;
            ThreadState state = default(ThreadState);
            Subscriber subscriber = new Subscriber();
            state.Timestamp = DateTime.Now;
            state.Value = value;
            if (payload != null)
            {
                subscriber.Id = id;
                subscriber.Payload = payload;
            }
            Record(threadId, state, subscriber);
        }

        /// <summary>
        /// Adds to the current thread's existing entry; the private overload decides when this does
        /// nothing.
        /// </summary>
        public static void Subscribe(int id, long payload)
        {        
            var threadId = Thread.CurrentThread.ManagedThreadId;
            var subscriber = new Subscriber(){ Id = id, Payload = payload };
            Subscribe(threadId, subscriber);    
        }
        public static void Subscribe(int id, string payload)
        {
            if (payload == null) return;
            var threadId = Thread.CurrentThread.ManagedThreadId;
            var subscriber = new Subscriber(){ Id = id, Payload = payload };
            Subscribe(threadId, subscriber);
        }

        /// <summary>
        /// Replaces rather than updates: the Remove and Add pair discards the thread's previous
        /// state and subscriber array in whichever dictionary pair the suspension flag selects.
        /// That flag is read through IsCurrentThreadSuspended, which takes and releases the reader
        /// lock before the writer lock is taken here.
        /// </summary>
        private static void Record(int threadId, ThreadState state, Subscriber subscriber)
        {
            var suspended = IsCurrentThreadSuspended();
            var locked = _lock.acquireWriterLock();
            if (!suspended)
            {
                _states.Remove(threadId);
                _subscribers.Remove(threadId);
                _states.Add(threadId, state);
                var subscribers = new Subscriber[EmbeddedResourceReader.ReadInt32(8260)];
                subscribers[EmbeddedResourceReader.ReadInt32(8264)] = subscriber;
                _subscribers.Add(threadId, subscribers);
            }
            else
            {
                _suspendedStates.Remove(threadId);
                _suspendedSubscribers.Remove(threadId);
                _suspendedStates.Add(threadId, state);
                var subscribers = new Subscriber[EmbeddedResourceReader.ReadInt32(8268)];
                subscribers[EmbeddedResourceReader.ReadInt32(8272)] = subscriber;
                _suspendedSubscribers.Add(threadId, subscribers);
            }
            _lock.releaseWriterLock(locked);
        }
        /// <summary>
        /// Appends only: if the selected dictionary has no array for this thread, nothing is added,
        /// so a Record must come first. When an Id is already present, the method returns early and
        /// releases the writer lock on that path as well.
        /// </summary>
        private static void Subscribe(int threadId, Subscriber subscriber)
        {            
            var suspended = IsCurrentThreadSuspended();            
            var subscribers = EmptyArrays.Entries;
            var locked = _lock.acquireWriterLock();            
            if (!suspended)
            {                                
                if (_subscribers.TryGetValue(threadId, out subscribers))
                {                                      
                    for (var i = EmbeddedResourceReader.ReadInt32(8276); i < (int)ResourceArrayLength.GetLength(subscribers); i += EmbeddedResourceReader.ReadInt32(8280))
                        if (subscribers[i].Id == subscriber.Id)
                        {
                            _lock.releaseWriterLock(locked);
                            return;
                        }
                    // Array.Resize allocates a new array and points the local at it, so the
                    // dictionary entry has to be reassigned after the write or the added
                    // subscriber would be lost.
                    Array.Resize(ref subscribers, (int)ResourceArrayLength.GetLength(subscribers) + EmbeddedResourceReader.ReadInt32(8284));
                    subscribers[(int)ResourceArrayLength.GetLength(subscribers) - EmbeddedResourceReader.ReadInt32(8288)] = subscriber;
                    _subscribers[threadId] = subscribers;
                }
            }
            else if (_suspendedSubscribers.TryGetValue(threadId, out subscribers))
            {
                for (var i = EmbeddedResourceReader.ReadInt32(8292); i < (int)ResourceArrayLength.GetLength(subscribers); i += EmbeddedResourceReader.ReadInt32(8296))
                    if (subscribers[i].Id == subscriber.Id)
                    {
                        _lock.releaseWriterLock(locked);
                        return;
                    }
                Array.Resize(ref subscribers, (int)ResourceArrayLength.GetLength(subscribers) + EmbeddedResourceReader.ReadInt32(8300));
                subscribers[(int)ResourceArrayLength.GetLength(subscribers) - EmbeddedResourceReader.ReadInt32(8304)] = subscriber;
                _suspendedSubscribers[threadId] = subscribers;
            }                                               
            _lock.releaseWriterLock(locked);
        }

        /// <summary>
        /// The result is meant for Resume. A thread with no live state gets a new ThreadState with
        /// Value 0 and no subscriber array. A thread whose live state already has IsSuspended set
        /// is left untouched and gets back the flag read at the start.
        /// </summary>
        public static bool Suspend()
        {
            var suspended = EmbeddedResourceReader.ReadInt32(8308) != 0;            
            var threadId = Thread.CurrentThread.ManagedThreadId;
            var locked = _lock.acquireWriterLock();            
            if (_states.TryGetValue(threadId, out var state))
            {
                if (!state.IsSuspended)
                {
                    suspended = EmbeddedResourceReader.ReadInt32(8312) != 0;
                    state.IsSuspended = EmbeddedResourceReader.ReadInt32(8316) != 0;
                    _states[threadId] = state;
                }
            }
            else
            {
                suspended = EmbeddedResourceReader.ReadInt32(8320) != 0;
                state = new ThreadState { IsSuspended = EmbeddedResourceReader.ReadInt32(8324) != 0 };
                _states.Add(threadId, state);
            }                                    
            _lock.releaseWriterLock(locked);
            return suspended;
        }
        /// <summary>
        /// A false argument returns at once, so only a call that Suspend flagged undoes anything.
        /// Example: Suspend on a thread that never called Record adds a live state without
        /// subscribers; Resume then finds no _subscribers key and removes that state again.
        /// </summary>
        public static void Resume(bool suspended)
        {
            if (!suspended) return;
            var threadId = Thread.CurrentThread.ManagedThreadId;
            var locked = _lock.acquireWriterLock();                        
            if (_states.TryGetValue(threadId, out var state))
            {
                _suspendedStates.Remove(threadId);
                _suspendedSubscribers.Remove(threadId);
                if (_subscribers.ContainsKey(threadId))
                {                    
                    state.IsSuspended = EmbeddedResourceReader.ReadInt32(8328) != 0;
                    _states[threadId] = state;
                }
                else _states.Remove(threadId);
            }
            _lock.releaseWriterLock(locked);
        }

        public static void Remove(int threadId)
        {
            // The lookup and the removals all run under the write lock; a thread without a state
            // leaves the other dictionaries as they are.
            var locked = _lock.acquireWriterLock();
            if (!_states.Remove(threadId))
            {
                _lock.releaseWriterLock(locked);
                return;
            }
            _subscribers.Remove(threadId);
            _suspendedStates.Remove(threadId);
            _suspendedSubscribers.Remove(threadId);
            _lock.releaseWriterLock(locked);                
        }

        /// <summary>
        /// Payload is typed object so one field can hold the value from either the long or the
        /// string overload; a long is boxed when it is assigned.
        /// </summary>
        internal sealed class Subscriber
        {
            public int Id;
            public object Payload = EmbeddedResourceReader.ReadInt32(42840);
        };
    }
}
