/*
 * Guards a private sync object with Monitor and remembers which managed thread entered it, so a
 * second TryEnter by that thread returns before calling Monitor.Enter. Wait blocks on the monitor
 * only when _signaled is false. Signal pulses while a waiter is flagged and otherwise updates
 * _signaled, which the next Wait checks before blocking. Exit releases the monitor only when
 * passed true.
 */
using System.Threading;

namespace App.Parsing
{
    sealed class MonitorLock
    {
        private bool _waiting;
        private bool _signaled;
        private int _ownerThreadId;
        private object _syncRoot = new object();
        public MonitorLock() { }
        public bool TryEnter()
        {
            var threadId = Thread.CurrentThread.ManagedThreadId;
            if (_ownerThreadId == threadId)
                return EmbeddedResourceReader.ReadInt32(8200) != 0;
            Monitor.Enter(_syncRoot);
            _ownerThreadId = threadId;
            return EmbeddedResourceReader.ReadInt32(8204) != 0;
        }
        public void Signal()
        {
            if (_waiting)
            {
                Monitor.Pulse(_syncRoot);
                return;
            }
            _signaled = EmbeddedResourceReader.ReadInt32(8208) != 0;
        }
        public void Wait(int timeout = -1)
        {
            if (!_signaled)
            {
                var previousOwner = _ownerThreadId;
                _ownerThreadId = EmbeddedResourceReader.ReadInt32(8212);
                _waiting = EmbeddedResourceReader.ReadInt32(8216) != 0;
                // Monitor.Wait releases _syncRoot while blocked and takes it back before
                // returning, so the caller must already hold the monitor through TryEnter; the
                // recorded owner id is swapped out meanwhile and put back right after.
                Monitor.Wait(_syncRoot, timeout);
                _waiting = EmbeddedResourceReader.ReadInt32(8220) != 0;
                _signaled = EmbeddedResourceReader.ReadInt32(8224) != 0;
                _ownerThreadId = previousOwner;
                return;
            }
            _signaled = EmbeddedResourceReader.ReadInt32(8228) != 0;
        }
        public void Exit(bool acquired)
        {
            if (!acquired) return;
            _ownerThreadId = EmbeddedResourceReader.ReadInt32(8232);
            Monitor.Exit(_syncRoot);
        }
    }
}
