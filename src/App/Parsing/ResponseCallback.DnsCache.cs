/*
 * Cancels an in-flight OkHttp request, clears the callback's state when it is disposed, and
 * supplies a caching DNS resolver for OkHttp. CancelRequest acts on the current RequestSession
 * only when its sequence matches the caller's id. DnsCache keeps resolved addresses keyed by a
 * CityHash of the normalized hostname, with every read and write of that dictionary going through
 * one LockReadWriter. Lookup can first seed the cache from HostsExecuter items, then serves fresh
 * entries, resolves misses with System.Net.Dns under timeouts and retries, stores the result and
 * trims the cache by last use. WriteHostsFile takes a snapshot of the cache and hands it to
 * HostsExecuter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ContentReader;
using static ContentReader.DataFile;
using Java.Net;
using Square.OkHttp3;
using uint128 = ContentReader.CityHash.uint128;

namespace App.Parsing
{
	internal sealed partial class ResponseCallback : Java.Lang.Object, ICallback, IDisposable
	{
		public void CancelRequest(long id, bool force = false)
		{
			// Works on a local copy of cacheEntryRef, so a concurrent swap of that field cannot
			// change which session is torn down halfway through.
			RequestSession request = cacheEntryRef;
			if (request != null)
			{
				// A stale id for a session that has since been replaced does nothing.
				if (request.sequence == id)
				{
					// A non-forced cancel records the id in Checksum, while a forced cancel leaves
					// Checksum unchanged.
					if (!force)
					{
						Checksum = id;
					}
					// Each shutdown step has its own try block, so a throw from cancelling the
					// call still lets the stream, body and response be closed.
					try
					{
						ICall call = request.call;
						if (call != null)
						{
							call.Cancel();
						}
					}
					catch (Exception)
					{
					}
					try
					{
						Stream responseStream = request.responseStream;
						if (responseStream != null)
						{
							responseStream.Close();
						}
					}
					catch (Exception)
					{
					}
					try
					{
						ResponseBody responseBody = request.responseBody;
						if (responseBody != null)
						{
							responseBody.Close();
						}
					}
					catch (Exception)
					{
					}
					try
					{
						Response response = request.response;
						if (response != null)
						{
							response.Close();
						}
					}
					catch (Exception)
					{
					}
				}
			}
		}

		public sealed class CookieEntry
		{
			public bool secureflg;
			public int updatedate;
			public int validdate;
			public string domain;
			public string path;
			public string key;
			public string value;
		}

		/// <summary>
		/// Holds the OkHttp objects of one request so that CancelRequest can release all of them;
		/// sequence is the id callers match against.
		/// </summary>
		private sealed class RequestSession
		{
			public long sequence;
			public OkHttpClient client;
			public ICall call;
			public Request request;
			public RequestBody requestBody;
			public Response response;
			public ResponseBody responseBody;
			public Stream responseStream;
		}

		public void Dispose()
		{
			// Both flags are read from embedded resources rather than written as literals.
			ResetState(EmbeddedResourceReader.ReadInt32(35400) != 0);
			base.Dispose(EmbeddedResourceReader.ReadInt32(35404) != 0);
		}

		private void ResetState(bool disposing)
		{
			// isCacheHit is the guard here: when it is set, the reset is skipped, and at the end
			// it is reassigned from a resource-read value.
			if (isCacheHit)
			{
				return;
			}
			// Each buffer and list field is replaced with the value held by its holder rather than
			// cleared in place.
			keyBytes = ByteArrayHolder.Value;
			bodyText = StringBuilderHolder.Value;
			Buffer = ViewHolderSlot.Value;
			Entries = ItemListHolder.Value;
			completedEntries = ItemListHolder.Value;
			comparer = null;
			isCacheHit = EmbeddedResourceReader.ReadInt32(35408) != 0;
		}

		private sealed class DnsCache :
				Java.Lang.Object,
				IDns
		{
			/// <summary>
			/// While set, the next Lookup loads hosts items into an empty cache; Lookup then
			/// reassigns it from a resource value.
			/// </summary>
			private bool isHostsLoaded;
			private LockReadWriter cacheLock;
			/// <summary>
			/// Keys are hashes of normalized hostnames, so names that normalize alike share one
			/// entry.
			/// </summary>
			private Dictionary<uint128, CacheEntry> entries;
			private HostDiscovery.AddressFamilyComparer addressComparer;

			public DnsCache()
			{
				isHostsLoaded = EmbeddedResourceReader.ReadInt32(52308) != 0;
				cacheLock = new LockReadWriter();
				entries = new Dictionary<uint128, CacheEntry>();
				addressComparer = new HostDiscovery.AddressFamilyComparer();
			}

			/// <summary>
			/// Pins hostname to one given address, marking it fresh and used now and replacing any
			/// earlier address list.
			/// </summary>
			public void AddOrUpdate(string hostname, System.Net.IPAddress ipaddress)
			{
				int tick = Codec.UnixTimeNow();
				uint128 hosthash = CityHash.ComputeHash(Codec.NormalizeLetters(hostname));
				bool scope = cacheLock.acquireWriterLock();
				CacheEntry customitem;
				if (!entries.TryGetValue(hosthash, out customitem))
				{
					Java.Net.InetAddress[] resolvedips = new Java.Net.InetAddress[EmbeddedResourceReader.ReadInt32(52164)];
					resolvedips[EmbeddedResourceReader.ReadInt32(52168)] = Java.Net.InetAddress.GetByAddress(ipaddress.GetAddressBytes());
					customitem = new CacheEntry(){ updateDate = tick, lastUsed = tick, addresses = resolvedips };
					entries.Add(hosthash, customitem);
				}
				else
				{
					customitem.updateDate = tick;
					customitem.lastUsed = tick;
					Java.Net.InetAddress[] resolvedips = new Java.Net.InetAddress[EmbeddedResourceReader.ReadInt32(52172)];
					resolvedips[EmbeddedResourceReader.ReadInt32(52176)] = Java.Net.InetAddress.GetByAddress(ipaddress.GetAddressBytes());
					customitem.addresses = resolvedips;
				}
				cacheLock.releaseWriterLock(scope);
			}

			/// <summary>
			/// The key is hashed exactly as in Lookup, so the same hostname spelling rules apply.
			/// </summary>
			public void Remove(string hostname)
			{
				uint128 hosthash = CityHash.ComputeHash(Codec.NormalizeLetters(hostname));
				bool scope = cacheLock.acquireWriterLock();
				entries.Remove(hosthash);
				cacheLock.releaseWriterLock(scope);
			}

			/// <summary>
			/// Copies the cache as raw address bytes plus update dates under the reader lock, then
			/// writes outside the lock so file output never blocks resolvers.
			/// </summary>
			public bool WriteHostsFile()
			{
				HostsExecuter.HostItem[] hostitems = null;
				bool scope = cacheLock.acquireReaderLock();
				// When the count does not exceed the resource-read threshold, hostitems stays null
				// and a resource-read result is returned without calling HostsExecuter.
				if (entries.Count > EmbeddedResourceReader.ReadInt32(52180))
				{
					int item = EmbeddedResourceReader.ReadInt32(52184);
					hostitems = new HostsExecuter.HostItem[entries.Count];
					foreach (var pair in entries)
					{
						int index = EmbeddedResourceReader.ReadInt32(52188);
						HostsExecuter.HostItem hostitem = new HostsExecuter.HostItem(){ hosthash = pair.Key,
							ipaddresses = new byte[pair.Value.addresses.Length][]
						};
						for (int i = EmbeddedResourceReader.ReadInt32(52192), n = hostitem.ipaddresses.Length; i < n; i += EmbeddedResourceReader.ReadInt32(52200))
						{
							// GetAddress yields the raw address bytes, which Lookup turns back
							// into addresses with InetAddress.GetByAddress.
							hostitem.ipaddresses[i] = pair.Value.addresses[index].GetAddress();
							index += EmbeddedResourceReader.ReadInt32(52196);
						}
						hostitem.updatedate = pair.Value.updateDate;
						hostitems[item] = hostitem;
						item += EmbeddedResourceReader.ReadInt32(52204);
					}
				}
				cacheLock.releaseReaderLock(scope);
				if (hostitems == null)
				{
					return EmbeddedResourceReader.ReadInt32(52208) != 0;
				}
				return new HostsExecuter().output(hostitems);
			}

			public IList<InetAddress> Lookup(string hostname)
			{
				int tick = Codec.UnixTimeNow();
				uint128 hosthash = CityHash.ComputeHash(Codec.NormalizeLetters(hostname));
				CacheEntry customitem = null;
				bool scope = cacheLock.acquireReaderLock();
				if (isHostsLoaded)
				{
					// Hosts items are merged only when the cache is still empty, and existing keys
					// are never overwritten.
					HostsExecuter.HostItem[] hostitems = new HostsExecuter().getHostItems();
					bool scop2 = cacheLock.acquireWriterLock();
					if (hostitems != null && entries.Count == 0)
					{
						for (int i = EmbeddedResourceReader.ReadInt32(52212), count = hostitems.Length; i < count; i += EmbeddedResourceReader.ReadInt32(52224))
						{
							HostsExecuter.HostItem hostitem = hostitems[i];
							customitem = new CacheEntry(){ addresses = new Java.Net.InetAddress[hostitem.ipaddresses.Length]};
							for (int j = EmbeddedResourceReader.ReadInt32(52216), l = hostitem.ipaddresses.Length; j < l; j += EmbeddedResourceReader.ReadInt32(52220))
							{
								// GetByAddress builds each address from bytes without a network
								// lookup.
								customitem.addresses[j] = Java.Net.InetAddress.GetByAddress(hostitem.ipaddresses[j]);
							}
							// Loaded entries keep their stored update date, so stale hosts data
							// expires by the same freshness rule as live results.
							customitem.updateDate = hostitem.updatedate;
							customitem.lastUsed = hostitem.updatedate;
							if (!entries.ContainsKey(hostitem.hosthash))
							{
								entries.Add(hostitem.hosthash, customitem);
							}
						}
					}
					cacheLock.releaseWriterLock(scop2);
					isHostsLoaded = EmbeddedResourceReader.ReadInt32(52228) != 0;
				}
				if (entries.TryGetValue(hosthash, out customitem))
				{
					// An entry is fresh while it is younger than DnsCacheLifetime seconds. For
					// example, with 300 and updateDate 1000, tick 1299 is fresh and tick 1300 is
					// not.
					if (tick - AppConstants.DnsCacheLifetime < customitem.updateDate)
					{
						cacheLock.releaseReaderLock(scope);
						customitem.lastUsed = tick;
						return customitem.addresses;
					}
				}
				cacheLock.releaseReaderLock(scope);
				long times = DateTime.UtcNow.Ticks;
				System.Net.IPAddress[] addresses = null;
				// The loop ends on success, on UnknownHostException, when the elapsed time passes
				// a limit, or when HostDiscovery reports no network.
				for (int retry = EmbeddedResourceReader.ReadInt32(52232); retry <= AppConstants.DnsRetryLimit; retry += EmbeddedResourceReader.ReadInt32(52264))
				{
					bool abort = EmbeddedResourceReader.ReadInt32(52236) != 0;
					try
					{
						IAsyncResult result = System.Net.Dns.BeginGetHostEntry(hostname, null, null);
						// Each attempt waits at most DnsLookupTimeout ms, so a stalled resolver cannot
						// hold up the caller indefinitely.
						if (result.AsyncWaitHandle.WaitOne(AppConstants.DnsLookupTimeout, EmbeddedResourceReader.ReadInt32(52240) != 0))
						{
							// A wait that times out does not throw; it falls through to the
							// elapsed-time checks and may retry.
							addresses = System.Net.Dns.EndGetHostEntry(result).AddressList;
							break;
						}
					}
					catch (Java.Net.UnknownHostException)
					{
						break;
					}
					catch (System.Exception e)
					{
						// A message containing any StringArrayConstant03 entry, compared ignoring
						// case, changes the abort flag and so decides which time limit applies.
						if (e.Message != null)
						{
							for (int i = EmbeddedResourceReader.ReadInt32(52244), count = AppConstants.StringArrayConstant03.Length; i < count; i += EmbeddedResourceReader.ReadInt32(52260))
							{
								if (e.Message.IndexOf(AppConstants.StringArrayConstant03[i], System.StringComparison.OrdinalIgnoreCase) >= EmbeddedResourceReader.ReadInt32(52252))
								{
									abort = EmbeddedResourceReader.ReadInt32(52256) != 0;
									break;
								}
							}
						}
					}
					// DateTime ticks are 100-nanosecond units, so IntConstant52 and IntConstant53
					// are compared in those units.
					long timee = DateTime.UtcNow.Ticks;
					if (!abort)
					{
						// IntConstant52 applies only while abort is false; IntConstant53 is
						// checked on every pass.
						if (Math.Abs(timee - times) >= AppConstants.IntConstant52)
						{
							break;
						}
					}
					if (Math.Abs(timee - times) >= AppConstants.IntConstant53)
					{
						break;
					}
					if (!HostDiscovery.IsNetworkAvailable())
					{
						break;
					}
				}
				// Resolution failed, so the cache is checked again: another thread may have stored
				// a fresh entry meanwhile.
				if (addresses == null)
				{
					scope = cacheLock.acquireReaderLock();
					if (entries.TryGetValue(hosthash, out customitem))
					{
						if (tick - AppConstants.DnsCacheLifetime < customitem.updateDate)
						{
							cacheLock.releaseReaderLock(scope);
							customitem.lastUsed = tick;
							return customitem.addresses;
						}
					}
					cacheLock.releaseReaderLock(scope);
					// Failure is reported as an array whose length is read from a resource, not as
					// null or an exception.
					return new InetAddress[EmbeddedResourceReader.ReadInt32(52268)];
				}
				InetAddress[] result2 = new InetAddress[addresses.Length];
				if (addresses.Length > EmbeddedResourceReader.ReadInt32(52272))
				{
					// AddressFamilyComparer orders the addresses before conversion, so callers get
					// them in that family order.
					System.Array.Sort(addresses, addressComparer);
				}
				for (int k = EmbeddedResourceReader.ReadInt32(52276), count = addresses.Length; k < count; k += EmbeddedResourceReader.ReadInt32(52280))
				{
					result2[k] = Java.Net.InetAddress.GetByAddress(addresses[k].GetAddressBytes());
				}
				addresses = null;
				scope = cacheLock.acquireWriterLock();
				// A new host is added and may trigger trimming; an existing entry is refreshed in
				// place and never triggers trimming.
				if (!entries.TryGetValue(hosthash, out customitem))
				{
					customitem = new CacheEntry(){ updateDate = tick, lastUsed = tick, addresses = result2 };
					entries.Add(hosthash, customitem);
					if (entries.Count > AppConstants.DnsCacheCapacity)
					{
						int batch = EmbeddedResourceReader.ReadInt32(52284);
						// Takes a snapshot of every key with its lastUsed so entries can be ranked
						// without changing the dictionary while it is being enumerated.
						ExpiryItem[] hostlists = new ExpiryItem[entries.Count];
						foreach (var pair in entries)
						{
							ExpiryItem hostlist = new ExpiryItem(){ hostHash = pair.Key, lastUsed = pair.Value.lastUsed };
							hostlists[batch] = hostlist;
							batch += EmbeddedResourceReader.ReadInt32(52288);
						}
						if (hostlists.Length > EmbeddedResourceReader.ReadInt32(52292))
						{
							Array.Sort(hostlists, new ExpiryComparer());
						}
						// After the ascending sort, the least recently used entries come first and
						// are removed, up to hostlists.Length minus DnsCacheCapacity divided by a
						// resource-read value.
						for (int i = EmbeddedResourceReader.ReadInt32(52296), l = hostlists.Length - AppConstants.DnsCacheCapacity / EmbeddedResourceReader.ReadInt32(52300); i < l; i += EmbeddedResourceReader.ReadInt32(52304))
						{
							entries.Remove(hostlists[i].hostHash);
						}
					}
				}
				else
				{
					customitem.updateDate = tick;
					customitem.lastUsed = tick;
					customitem.addresses = result2;
				}
				cacheLock.releaseWriterLock(scope);
				return result2;
			}

			/// <summary>
			/// updateDate decides freshness and lastUsed decides trimming order; both hold
			/// Codec.UnixTimeNow seconds.
			/// </summary>
			private sealed class CacheEntry
			{
				public int updateDate;
				public int lastUsed;
				public Java.Net.InetAddress[] addresses;
			}

			private sealed class ExpiryItem
			{
				public int lastUsed;
				public uint128 hostHash;
			}

			/// <summary>
			/// Sorts ascending by lastUsed, so the entries used longest ago come first.
			/// </summary>
			private sealed class ExpiryComparer : IComparer<ExpiryItem>
			{
				public int Compare(ExpiryItem x, ExpiryItem y)
				{
					return x.lastUsed - y.lastUsed;
				}
			}
		}
	}
}
