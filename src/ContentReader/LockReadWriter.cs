/*
 * Wraps a ReaderWriterLockSlim in acquire and release pairs. Each acquire skips entering when the
 * calling thread already holds a lock that covers it, and returns a flag. The matching release
 * exits only when passed true and the mode is still held. Reads use upgradeable read mode, which
 * only one thread can hold at a time.
 */
using System.Threading;
using App.Parsing;

namespace ContentReader
{
public sealed class LockReadWriter
{
    
    private ReaderWriterLockSlim m_lock = new ReaderWriterLockSlim((LockRecursionPolicy)EmbeddedResourceReader.ReadInt32(8252));
    
    public LockReadWriter()
    {}
    
    public bool acquireReaderLock()
    {
        if (m_lock.IsUpgradeableReadLockHeld || m_lock.IsWriteLockHeld)
            return EmbeddedResourceReader.ReadInt32(8236) != 0;
        else
        {
            m_lock.EnterUpgradeableReadLock();
            return EmbeddedResourceReader.ReadInt32(8240) != 0;
        }
    }
    public void releaseReaderLock(bool locked)
    {        
        if (locked)
        {
            if (m_lock.IsUpgradeableReadLockHeld)
                m_lock.ExitUpgradeableReadLock();
        }
    }
    
    public bool acquireWriterLock()
    {
        // Only a held write lock causes the skip; a thread in upgradeable read mode can still call
        // EnterWriteLock to upgrade.
        if (m_lock.IsWriteLockHeld)
            return EmbeddedResourceReader.ReadInt32(8244) != 0;
        else
        {
            m_lock.EnterWriteLock();
            return EmbeddedResourceReader.ReadInt32(8248) != 0;
        }
    }

    public void releaseWriterLock(bool locked)
    {
        if (locked)
        {
            if (m_lock.IsWriteLockHeld)
                m_lock.ExitWriteLock();
        }
    }        
}
}
