using System;
using System.Collections.Generic;
using System.Text;
using Square.OkHttp3;
using uint128 = ContentReader.CityHash.uint128;

namespace App.Parsing
{
	internal sealed partial class ResponseCallback : Java.Lang.Object, ICallback
	{
		// Request header names and the cookie expiry attribute. Their text is hidden like the
		// constants of the static constructor, and nothing shown assigns them.
		private static readonly string UserAgentHeader, RefererHeader, CookieRequestHeader, ExpiresAttribute;

		// Shared by every instance; built by InitializeClients.
		private static MonitorLock SharedStateLock;
		private static TimeZoneInfo ServerZone;
		private static List<CookieEntry> NativeCookies;
		private static Dictionary<uint128, int> cacheVersions;
		private static DnsCache dnsResolver;
		private static CacheControl cacheControl;
		private static OkHttpClient httpClient;
		private static bool UseNativeCookies;

		// State of the current request; Reset and ReadBody clear it between requests. Attempts
		// starts at the IntConstant15 sentinel that Reset keeps it at, so a new instance classifies
		// its first result like a reused one.
		private int Attempts = AppConstants.IntConstant15;
		private long Timestamp;
		private int Offset;
		private int Offset2;
		private int Flags;
		private int Revision;
		private long Hash;
		private long Checksum;
		private uint128 Checksum2;
		private uint128 pendingHash;
		private int LastTick;
		private bool HasHeader;
		private bool HasFooter;
		private string CachedHost;
		private string CachedPath;
		private string CachedProtocol;
		private string CachedQuery;
		private string CachedUserAgent;
		private string Alias;
		private byte[] requestBody;
		private RequestSession cacheEntryRef;

		// Working buffers, released by ResetState. keyBytes is one chunk of Buffer long, so each full
		// read is stored as a whole chunk.
		private byte[] keyBytes = new byte[BufferSizeBytes];
		private ChunkAccumulator Buffer = new ChunkAccumulator(BufferSizeBytes);
		private StringBuilder bodyText = new StringBuilder();
		private List<CookieEntry> Entries = new List<CookieEntry>();
		private List<CookieEntry> completedEntries = new List<CookieEntry>();
		private IComparer<CookieEntry> comparer = new CookiePathLengthComparer();
		private bool isCacheHit;

		/// <summary>
		/// Sends the request Retire set up (CachedHost with CachedQuery as referer, the cookies and
		/// user agent) on this instance's client, with this object as the callback, so the answer
		/// reaches OnResponse or OnFailure. The first attempt creates the session, its client and
		/// Timestamp; a retry or redirect reuses them. A request cancelled while it waited is cancelled
		/// as CancelRequest does and enqueued all the same, so OnFailure finishes it.
		/// </summary>
		public void Execute(bool cancelled)
		{
			RequestSession session = cacheEntryRef;
			if (session == null)
			{
				// The session gets its own client built from the shared one, since the teardown in
				// OnResponse and OnFailure disposes it.
				OkHttpClient.Builder clientBuilder = httpClient.NewBuilder();
				session = new RequestSession() { sequence = Hash, client = clientBuilder.Build() };
				clientBuilder.Dispose();
				cacheEntryRef = session;
			}
			if (Timestamp == 0L)
			{
				Timestamp = DateTime.UtcNow.Ticks;
			}
			// A retry after OnResponse cleared CachedUserAgent gets another agent from the list.
			string[] userAgents = AppConstants.UserAgents;
			if (CachedUserAgent == null && userAgents != null && userAgents.Length > 0)
			{
				CachedUserAgent = userAgents[Codec.RandomInRange(0, userAgents.Length)];
			}
			// The response handler decodes these two codings itself.
			Request.Builder builder = new Request.Builder().Url(CachedHost).Header(AcceptEncodingHeader, StringConcat3.Concatenate(GzipEncoding, AppConstants.CharConstant49.ToString(), DeflateEncoding));
			if (CachedUserAgent != null)
			{
				builder.Header(UserAgentHeader, CachedUserAgent);
			}
			if (CachedQuery != null)
			{
				builder.Header(RefererHeader, CachedQuery);
			}
			string matchedValue;
			string cookies = BuildCookieHeader(CachedHost.StartsWith(Uri.UriSchemeHttps + Uri.SchemeDelimiter, StringComparison.OrdinalIgnoreCase), (Flags & FlagPrivateCookies) == FlagPrivateCookies, out matchedValue);
			if (cookies != null)
			{
				builder.Header(CookieRequestHeader, cookies);
			}
			if ((Flags & FlagNoCache) == FlagNoCache)
			{
				builder.CacheControl(cacheControl);
			}
			if (requestBody != null)
			{
				session.requestBody = RequestBody.Create(null, requestBody);
				builder.Post(session.requestBody);
			}
			session.request = builder.Build();
			builder.Dispose();
			session.call = session.client.NewCall(session.request);
			// OkHttp reports a call cancelled before it runs to OnFailure.
			if (cancelled)
			{
				Checksum = Hash;
				session.call.Cancel();
			}
			session.call.Enqueue(this);
		}

		/// <summary>
		/// Stores cookie text in Entries (intoEntries) or in the shared NativeCookies. The text holds
		/// one cookie per CharConstant49-separated part (the joined Set-Cookie values of a reply, or
		/// what CookieHeader wrote), each a CharConstant50-separated list of attributes; the first
		/// pair that is no known attribute is the name and value. url, the address the cookies came
		/// from, gives the domain and path a cookie leaves out. A cookie replaces the stored one with
		/// the same domain, path and name; one whose expiry has passed only removes it.
		/// </summary>
		private void ApplyCookieHeader(string header, bool intoEntries, string url)
		{
			if (string.IsNullOrEmpty(header))
			{
				return;
			}
			int now = Codec.UnixTimeNow();
			string defaultDomain = null;
			string defaultPath = url != null ? SplitDomainAndPath(url, out defaultDomain) : null;
			List<CookieEntry> cookies = intoEntries ? Entries : NativeCookies;
			bool lockTaken = false;
			if (!intoEntries)
			{
				lockTaken = SharedStateLock.TryEnter();
			}
			string[] parts = header.Split(AppConstants.CharConstant49);
			for (int partIndex = 0; partIndex < parts.Length; partIndex += 1)
			{
				string cookie = parts[partIndex];
				// An expiry date holds the separator after its weekday. A part whose first attribute
				// has no value is the rest of such a date, so it is joined back to the part before.
				while (partIndex + 1 < parts.Length)
				{
					string next = parts[partIndex + 1];
					int valueStart = next.IndexOf(AppConstants.KeyValueSeparator);
					int attributeEnd = next.IndexOf(AppConstants.CharConstant50);
					if (valueStart >= 0 && (attributeEnd < 0 || valueStart < attributeEnd))
					{
						break;
					}
					cookie = StringConcat3.Concatenate(cookie, AppConstants.CharConstant49.ToString(), next);
					partIndex += 1;
				}
				// Without an expiry a cookie gets the longest lifetime ParseHttpDate gives.
				CookieEntry entry = new CookieEntry() { domain = defaultDomain, path = defaultPath, updatedate = now, validdate = now + LongestCookieLifetime };
				foreach (string part in cookie.Split(AppConstants.CharConstant50))
				{
					int separator = part.IndexOf(AppConstants.KeyValueSeparator);
					string key = (separator < 0 ? part : part.Substring(0, separator)).Trim();
					string value = separator < 0 ? string.Empty : part.Substring(separator + 1).Trim();
					int time;
					if (key.Equals(DomainAttribute, StringComparison.OrdinalIgnoreCase) && value.Length > 0)
					{
						// The domain gets the leading marker SplitDomainAndPath gives a request domain.
						entry.domain = value[0] != AppConstants.CharConstant52 ? StringConcatenator.Concat(AppConstants.CookieDomainPrefix, value) : value;
					}
					else if (key.Equals(PathAttribute, StringComparison.OrdinalIgnoreCase) && value.Length > 0)
					{
						entry.path = value;
					}
					else if (key.Equals(SecureAttribute, StringComparison.OrdinalIgnoreCase))
					{
						entry.secureflg = true;
					}
					else if (key.Equals(UpdateDateAttribute, StringComparison.OrdinalIgnoreCase))
					{
						if (Codec.TryParseInt(value, out time))
						{
							entry.updatedate = time;
						}
					}
					else if (key.Equals(ExpiresAttribute, StringComparison.OrdinalIgnoreCase))
					{
						entry.validdate = now + ParseHttpDate(value, now);
					}
					else if (entry.key == null && separator >= 0 && key.Length > 0)
					{
						entry.key = key;
						entry.value = value;
					}
				}
				if (entry.key == null || entry.domain == null || entry.path == null)
				{
					continue;
				}
				for (int index = cookies.Count - 1; index >= 0; index -= 1)
				{
					CookieEntry stored = cookies[index];
					if (stored.key.Equals(entry.key, StringComparison.Ordinal) && stored.path.Equals(entry.path, StringComparison.Ordinal) && stored.domain.Equals(entry.domain, StringComparison.OrdinalIgnoreCase))
					{
						cookies.RemoveAt(index);
					}
				}
				if (entry.validdate >= now)
				{
					cookies.Add(entry);
				}
			}
			if (!intoEntries)
			{
				SharedStateLock.Exit(lockTaken);
			}
		}
	}
}
