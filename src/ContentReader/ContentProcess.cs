/*
 * ContentProcess is the base for the worker jobs run by TimerQueue. load starts the queue with
 * createThreadProcess as the job factory and onTimeout and onCancel as handlers. _stateuniques is
 * a static map from unique id to StateItem, guarded by _lock. process, onTimeout and onCancel each
 * look up their entry under a reader lock and release it before acting on the entry. queueRelation
 * hands relation records to the cache job through files in a queue directory.
 */
using System.Collections.Generic;
using App.Parsing;
using static ContentReader.DataFile;

namespace ContentReader
{
	public class ContentProcess : IWaitable
	{
		private bool waited;

		public bool Waited
		{
			get
			{
				return waited;
			}

			set
			{
				waited = value;
			}
		}

		protected internal static LockReadWriter _lock = new LockReadWriter();
		/// <summary>
		/// Maps each unique id to its thread process id, state index and priority. Reads here
		/// happen only under _lock.
		/// </summary>
		protected internal static Dictionary<long, StateItem> _stateuniques = new Dictionary<long, StateItem>();

		/// <summary>
		/// These ids are read at type initialisation. createThreadProcess tests them in order, so
		/// if two ids held equal values, the earlier branch would win.
		/// </summary>
		protected internal static readonly int THREADPROCESSID_AD = EmbeddedResourceReader.ReadInt32(33428);
		protected internal static readonly int THREADPROCESSID_CATEGORY = EmbeddedResourceReader.ReadInt32(33432);
		protected internal static readonly int THREADPROCESSID_REFRESHSERVER = EmbeddedResourceReader.ReadInt32(33436);
		protected internal static readonly int THREADPROCESSID_CONTENTDOWNLOAD = EmbeddedResourceReader.ReadInt32(33440);
		protected internal static readonly int THREADPROCESSID_TITLECONTENTDOWNLOADS = EmbeddedResourceReader.ReadInt32(33444);
		protected internal static readonly int THREADPROCESSID_TITLECONTENTDOWNLOADSOFFLINE = EmbeddedResourceReader.ReadInt32(33448);
		protected internal static readonly int THREADPROCESSID_IMAGEDOWNLOAD = EmbeddedResourceReader.ReadInt32(33452);
		protected internal static readonly int THREADPROCESSID_BOOKMARK = EmbeddedResourceReader.ReadInt32(33456);
		protected internal static readonly int THREADPROCESSID_BOOKMARKADD = EmbeddedResourceReader.ReadInt32(33460);
		protected internal static readonly int THREADPROCESSID_BOOKMARKREMOVE = EmbeddedResourceReader.ReadInt32(33464);
		protected internal static readonly int THREADPROCESSID_DOWNLOAD = EmbeddedResourceReader.ReadInt32(33468);
		protected internal static readonly int THREADPROCESSID_CACHE = EmbeddedResourceReader.ReadInt32(33472);
		protected internal static readonly int THREADPROCESSID_CACHERESIZE = EmbeddedResourceReader.ReadInt32(33476);

		protected internal static Dictionary<CityHash.uint128, long[]> _downloadhashqueues = new Dictionary<CityHash.uint128, long[]>();

		public virtual bool equalsThreadProcessId(int threadprocessid)
		{
			// The base class ignores its argument and returns a fixed embedded value. Subclasses
			// can override this.
			return EmbeddedResourceReader.ReadInt32(33416) != 0;
		}

		protected internal sealed class StateItem
		{
			public int threadprocessid;
			public int stateindex;
			public int priority;
		}

		private static void onTimeout(long uniqueid)
		{
			// The flag returned by acquireReaderLock is handed back to releaseReaderLock. The lock
			// is released before Park, so it is not held during the call, and an unknown id does
			// nothing.
			bool releaseRead = _lock.acquireReaderLock();
			StateItem item;
			bool success = _stateuniques.TryGetValue(uniqueid, out item);
			_lock.releaseReaderLock(releaseRead);
			if (success)
			{
				TimerQueue.Park(item.threadprocessid, item.priority, uniqueid);
			}
		}

		public void process(long uniqueid)
		{
			bool releaseRead = _lock.acquireReaderLock();
			StateItem item;
			bool success = _stateuniques.TryGetValue(uniqueid, out item);
			_lock.releaseReaderLock(releaseRead);
			if (success)
			{
				// Because StateItem is a class, the ref refers to the stored object's field, so
				// any change processChild makes to stateindex persists for later calls.
				processChild(uniqueid, item.threadprocessid, ref item.stateindex, item.priority);
			}
		}

		protected internal virtual void processChild(long uniqueid, int threadprocessid, ref int stateindex, int priority) { }

		/// <summary>
		/// Queues a relation record for the cache job in a file of its own under
		/// RelationQueueDirectory: the type byte, then hash, then firsthash.
		/// </summary>
		protected internal static void queueRelation(int relationtype, CityHash.uint128 hash, CityHash.uint128 firsthash)
		{
			// The layout is 33 bytes: the type at offset 0, hash at 1..16 and firsthash at 17..32.
			// The byte cast keeps only the low 8 bits of relationtype.
			byte[] a = new byte[1 + 16 * 2];
			a[0] = (byte)relationtype;
			hash.CopyBinary(a, 1);
			firsthash.CopyBinary(a, 1 + 16);

			bool suspended = ThreadCallRegistry.Suspend();
			// Each call writes a separate file whose name is the prefix plus a random long,
			// formatted with invariant culture so the name does not depend on locale.
			FileOperations.WriteBytesAtomically(StringConcat3.Concatenate(CategoryConfig.RelationQueueDirectory, CategoryConfig.RelationQueueFilePrefix, Codec.UniqueRandomLong().ToString(System.Globalization.CultureInfo.InvariantCulture)), a, EmbeddedResourceReader.ReadInt32(33532) != 0);
			ThreadCallRegistry.Resume(suspended);
		}

		public static bool load()
		{
			if (TimerQueue.Start(CategoryConfig.WorkerThreadCount, new TimerQueue.ThreadFactory(createThreadProcess), new TimerQueue.TimeoutHandler(onTimeout), new TimerQueue.CancelHandler(onCancel)))
			{
				// Both the success and failure results are embedded values rather than literals.
				return EmbeddedResourceReader.ReadInt32(33420) != 0;
			}
			else
			{
				return EmbeddedResourceReader.ReadInt32(33424) != 0;
			}
		}

		private static IWaitable createThreadProcess(int threadprocessid)
		{
			if (threadprocessid == THREADPROCESSID_CATEGORY)
			{
				return new CategoryProcess();
			}
			if (threadprocessid == THREADPROCESSID_REFRESHSERVER)
			{
				return new RefreshServerProcess();
			}
			if (threadprocessid == THREADPROCESSID_CONTENTDOWNLOAD)
			{
				return new ContentDownloadProcess();
			}
			// Several ids share one process class: the online and offline title downloads, the
			// three bookmark ids, and cache and cache resize.
			if (threadprocessid == THREADPROCESSID_TITLECONTENTDOWNLOADS || threadprocessid == THREADPROCESSID_TITLECONTENTDOWNLOADSOFFLINE)
			{
				return new TitleContentProcess();
			}
			if (threadprocessid == THREADPROCESSID_IMAGEDOWNLOAD)
			{
				return new ImageDownloadProcess();
			}
			if (threadprocessid == THREADPROCESSID_BOOKMARK || threadprocessid == THREADPROCESSID_BOOKMARKADD || threadprocessid == THREADPROCESSID_BOOKMARKREMOVE)
			{
				return new BookmarkProcess();
			}
			if (threadprocessid == THREADPROCESSID_DOWNLOAD)
			{
				return new DownloadProcess();
			}
			if (threadprocessid == THREADPROCESSID_CACHE || threadprocessid == THREADPROCESSID_CACHERESIZE)
			{
				return new CacheProcess();
			}
			if (threadprocessid == THREADPROCESSID_AD)
			{
				return new AdsInitProcess();
			}
			// An id matching none of the constants yields null.
			return null;
		}

		private static void onCancel(long uniqueid)
		{
			bool releaseRead = _lock.acquireReaderLock();
			StateItem item;
			bool success = _stateuniques.TryGetValue(uniqueid, out item);
			_lock.releaseReaderLock(releaseRead);
			if (success)
			{
				// The flag passed to MarkEntry is true only for an offline title content download.
				PatternMatcher.MarkEntry(uniqueid, item.threadprocessid == THREADPROCESSID_TITLECONTENTDOWNLOADSOFFLINE);
			}
		}
	}
}
