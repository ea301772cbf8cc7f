/*
 * Queues page-content downloads and runs them on a worker thread. requestContent registers a
 * PendingDownload under a random id, keyed by a hash of the URL plus page-view id, and enqueues
 * that id on TimerQueue. A repeat request for the same pair returns the existing id instead.
 * processChild later looks the state up and lets only one download per URL run while later ids
 * wait in a queue. It then calls the extractor, records relations and a cache file, removes the
 * state under the writer lock, releases the waiting ids and posts a ContentItem to
 * App.displayResult. The static dictionaries are shared between threads and are read or changed
 * only while _lock is held.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Interop;
using Java.IO;
using App.Parsing;
using Path = System.IO.Path;
using Stream = System.IO.Stream;
using String = System.String;
using PatternMatcher = App.Parsing.PatternMatcher;
using UInt128 = ContentReader.CityHash.uint128;
using Exception = System.Exception;

namespace ContentReader
{
	/// <summary>
	/// コンテンツダウンロードプロセス
	/// </summary>
	public sealed class ContentDownloadProcess : ContentProcess
	{
		/// <summary>
		/// Extractor shared by every processChild call made on this process object.
		/// </summary>
		ArchiveEntryReader _contentengine = new ArchiveEntryReader();

		/// <summary>
		/// ダウンロード方法
		/// </summary>
		public static readonly int DOWNLOADTYPE_NONE = EmbeddedResourceReader.ReadInt32(33580);
		public static readonly int DOWNLOADTYPE_NORMAL = EmbeddedResourceReader.ReadInt32(33584);
		public static readonly int DOWNLOADTYPE_REFRESH = EmbeddedResourceReader.ReadInt32(33588);
		/// <summary>
		/// processChild tests the fit type as a bitmask ((downloadtype &amp; DOWNLOADTYPE_FIT) ==
		/// DOWNLOADTYPE_FIT), so a caller's downloadtype may combine these values as flags.
		/// </summary>
		public static readonly int DOWNLOADTYPE_FIT = EmbeddedResourceReader.ReadInt32(33592);

		/// <summary>
		/// ダウンロード状態
		/// </summary>
		sealed class PendingDownload
		{
			public bool contentchangeflg = false;
			/// <summary>リクエストURL</summary>
			public String requesturl;
			/// <summary>参照URL</summary>
			public String referer;
			/// <summary>クッキー</summary>
			public String cookie;
			public Java.Lang.Long uniqueidprev = new Java.Lang.Long(EmbeddedResourceReader.ReadInt32(52160));
			/// <summary>DOWNLOADTYPE_NONE|DOWNLOADTYPE_NORMAL|DOWNLOADTYPE_REFRESH|DOWNLOADTYPE_FIT</summary>
			public int downloadtype;
			/// <summary>Hash値生成用</summary>
			public int localid;
			/// <summary>ページ番号</summary>
			public int pageno;
			/// <summary>Hash値(初回)</summary>
			public UInt128 firsthash;
			/// <summary>Hash値(ドメインHash)</summary>
			public UInt128 domainhash;
			/// <summary>Hash値(コンテンツ)</summary>
			public UInt128 hash;
			/// <summary>Hash値(URL)</summary>
			public UInt128 urlhash;
			/// <summary>親プロセスUniqueId</summary>
			public long activityuniqueid;
			/// <summary>
			/// Both parent ids are copied into the DisplayResultItem so the result reaches the
			/// activity and page view that asked for it.
			/// </summary>
			public long pageviewuniqueid;
		}

		/// <summary>
		/// Maps the id returned by requestContent to its state; the entry is removed near the end
		/// of processChild.
		/// </summary>
		static Dictionary<long,PendingDownload> _ContentStates = new Dictionary<long,PendingDownload>();
		/// <summary>
		/// Maps the URL-plus-page-view hash (PendingDownload.hash) to its id, which is how
		/// requestContent detects a repeat request.
		/// </summary>
		static Dictionary<UInt128,long> _urlhashuniques = new Dictionary<UInt128,long>();

		/// <summary>
		/// 判別
		/// </summary>
		/// <param name="threadprocessid">THREADPROCESSID_</param>
		/// <returns>true=処理する false=処理しない</returns>
		public override bool equalsThreadProcessId(int threadprocessid)
		{
			return (threadprocessid == THREADPROCESSID_CONTENTDOWNLOAD);
		}

		/// <summary>
		/// 処理
		/// </summary>
		/// <param name="uniqueid">Unique-Id</param>
		/// <param name="threadprocessid">THREADPROCESSID_</param>
		/// <param name="stateindex">状態インデックス</param>
		/// <param name="priority">優先度</param>
		protected internal override void processChild(long uniqueid, int threadprocessid,ref int stateindex,int priority)
		{
			// Set when this call is parked behind another download of the same URL and must return
			// without downloading.
			bool unit = false;

			bool alc = _lock.acquireWriterLock();
			// The indexer throws if the id was never registered by requestContent or has already
			// been cleaned up.
			PendingDownload cs = _ContentStates[uniqueid];
			long[] suqueues;
			// Element 0 of the array is the download that is running; any later elements are ids
			// waiting for it.
			if (!_downloadhashqueues.TryGetValue(cs.urlhash,out suqueues)){
				if (stateindex == 0){
					suqueues = new long[] {uniqueid};
					_downloadhashqueues.Add(cs.urlhash,suqueues);
				}
			}else if (stateindex == 0 && suqueues[0] != uniqueid){
				unit = true;
				stateindex = 1;
				Array.Resize(ref suqueues,suqueues.Length + 1);
				suqueues[suqueues.Length - 1] = uniqueid;
				_downloadhashqueues[cs.urlhash] = suqueues;
			}
			_lock.releaseWriterLock(alc);

			if (unit){
				return;
			}

			String cookie = cs.cookie;
			// The cookie is passed by ref so any value updated by the download is what ends up in
			// the ContentItem.
			string[] htmltexts = _contentengine.downloadAndExtract(uniqueid,ref stateindex,cs.requesturl,cs.referer,ref cookie,cs.localid,cs.pageno,cs.firsthash,cs.domainhash,cs.urlhash,cs.uniqueidprev,cs.downloadtype,priority,out int downloadresult,out bool fitexistsflg,out bool videoflg,out String title,out String domainname,out String domainnameshort,out String thumbnailimageurl,out String adcookie,out ContentRelationItem[] contentrelationitems);

			//ERR
			if (downloadresult == ArchiveEntryReader.ResultMissing){
				// Returns before cleanup, so the state, id and queue entries stay registered and
				// no result is displayed.
				return;
			}

			//記録
			if ((downloadresult == ArchiveEntryReader.ResultComplete || downloadresult == ArchiveEntryReader.ResultSuccess) && !cs.firsthash.Equals(default(UInt128)))
            {
				// Runs only on a complete or successful result and only when firsthash differs
				// from its default value; page 0 records an update relation, every other page a
				// normal one.
				queueRelation((cs.pageno == 0) ? DataFile.CacheRefreshExecuter.RELATONTYPE_UPDATE : DataFile.CacheRefreshExecuter.RELATONTYPE_NORMAL, cs.urlhash, cs.firsthash);
			}

			if (downloadresult == ArchiveEntryReader.ResultSuccess){
				bool suspended = ThreadCallRegistry.Suspend();
				// Touches the cache file named by the data directory, the cache prefix and the URL
				// hash, with ThreadCallRegistry suspended around the call.
				FileOperations.TouchFile(StringConcat3.Concatenate(CategoryConfig.DataDirectory,CategoryConfig.CacheFilePrefix,cs.urlhash.ToString()),out _,EmbeddedResourceReader.ReadInt32(33536) != 0,EmbeddedResourceReader.ReadInt32(33540) != 0);
				ThreadCallRegistry.Resume(suspended);
			}

			//後始末
			alc = _lock.acquireWriterLock();
			_stateuniques.Remove(uniqueid);
			_ContentStates.Remove(uniqueid);
			_urlhashuniques.Remove(cs.hash);
			// The array is read again because waiting ids may have been appended after the first
			// lock was released; only the running download removes the queue.
			if (suqueues != null && suqueues[0] == uniqueid){
				suqueues = _downloadhashqueues[cs.urlhash];
				_downloadhashqueues.Remove(cs.urlhash);
			}
			_lock.releaseWriterLock(alc);

			//待機中の同一ダウンロードを解除
			if (suqueues != null && suqueues[0] == uniqueid){
				// Starts at 1 because index 0 is this call itself.
				for (int i = 1,n = suqueues.Length;i < n;i++){
					TimerQueue.CancelExpiry(suqueues[i]);
				}
			}

			//結果表示
			App.displayResult(new App.DisplayResultItem() {displayresulttype = CategoryConfig.ContentLoadedResultType,activityuniqueid = cs.activityuniqueid,pageviewuniqueid = cs.pageviewuniqueid,uniqueid = uniqueid,value = new ContentItem() {errorflg=(downloadresult == ArchiveEntryReader.ResultDeferred || downloadresult == ArchiveEntryReader.ResultSuccess),fitexistsflg = fitexistsflg,fitflg = ((cs.downloadtype & DOWNLOADTYPE_FIT) == DOWNLOADTYPE_FIT),videoflg = videoflg,cookie = cookie,title = title,domainname = domainname,domainnameshort = domainnameshort,thumbnailimageurl = thumbnailimageurl,adcookie = adcookie,htmltexts = htmltexts,contentrelationitems = contentrelationitems}});
		}

		/// <summary>
		/// Request
		/// </summary>
		/// <param name="url"></param>
		/// <param name="referer"></param>
		/// <param name="cookie"></param>
		/// <param name="localid"></param>
		/// <param name="pageno"></param>
		/// <param name="firsthash"></param>
		/// <param name="domainhash"></param>
		/// <param name="activityuniqueid"></param>
		/// <param name="pageviewuniqueid"></param>
		/// <param name="downloadtype"></param>
		/// <returns></returns>
		public static long requestContent(String url,String referer,String cookie,int localid,int pageno,UInt128 firsthash,UInt128 domainhash,long activityuniqueid,long pageviewuniqueid,int downloadtype)
		{
			bool unit = false;

			// The key includes pageviewuniqueid, so the same URL requested from two page views
			// gets two ids, while cs.urlhash (the URL alone) still makes those downloads run one
			// at a time.
			UInt128 urlhash = CityHash.ComputeHash(StringConcat3.Concatenate(url,AppConstants.HashKeySeparator,pageviewuniqueid.ToString(CultureInfo.InvariantCulture)));

			bool alc = _lock.acquireWriterLock();
			long uniqueid;
			if (!_urlhashuniques.TryGetValue(urlhash,out uniqueid)){
				StateItem si = new StateItem();
				PendingDownload cs = new PendingDownload();

				unit = true;
				// A new random id is created only when no pending request matches the key.
				uniqueid = Codec.UniqueRandomLong();

				si.threadprocessid = THREADPROCESSID_CONTENTDOWNLOAD;
				si.priority = TimerQueue.NormalPriority;

				_stateuniques.Add(uniqueid,si);
				cs.downloadtype = downloadtype;
				cs.firsthash = firsthash;
				cs.urlhash = CityHash.ComputeHash(url);
				cs.hash = urlhash;
				cs.domainhash = domainhash;
				cs.localid = localid;
				cs.pageno = pageno;
				cs.requesturl = url;
				cs.referer = referer;
				cs.cookie = cookie;
				cs.activityuniqueid = activityuniqueid;
				cs.pageviewuniqueid = pageviewuniqueid;
				_ContentStates.Add(uniqueid,cs);
				_urlhashuniques.Add(urlhash,uniqueid);
			}
			_lock.releaseWriterLock(alc);

			// The enqueue happens after the lock is released; a repeat request instead calls
			// PatternMatcher.Refresh for the existing id at normal priority.
			if (unit){
				TimerQueue.Enqueue(ContentDownloadProcess.THREADPROCESSID_CONTENTDOWNLOAD,TimerQueue.NormalPriority,uniqueid);
			}else{
				PatternMatcher.Refresh(uniqueid,TimerQueue.NormalPriority);
			}
			return uniqueid;
		}

		/// <summary>
		/// コンテンツ
		/// </summary>
		public sealed class ContentItem
		{
			/// <summary>
			/// Filled by processChild from the download result and the request's downloadtype.
			/// </summary>
			public bool errorflg;
			public bool fitexistsflg;
			public bool fitflg;
			public bool videoflg;
			public String cookie;
			public String title;
			public String thumbnailimageurl;
			public String domainname;
			public String domainnameshort;
			public String adcookie;
			public string[] htmltexts;
			public ContentRelationItem[] contentrelationitems;
		}

		/// <summary>
		/// 関連アイテム
		/// </summary>
		public sealed class ContentRelationItem
		{
			/// <summary>
			/// Built by downloadAndExtract and handed through unchanged in
			/// ContentItem.contentrelationitems.
			/// </summary>
			public int localid;
			public String url;
			public String title;
		}
	}
}
