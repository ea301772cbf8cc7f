/*
 * Serializes and parses cookie state for a response callback, and builds the shared OkHttp client.
 * The CookieHeader getter writes each entry of Entries into the shared bodyText builder as
 * attribute pairs and then truncates the builder, while the setter passes the text to
 * ApplyCookieHeader. InitializeClients must run before the static members are used: it creates the
 * shared lock, the native cookie list, the cache version map, the DNS cache and the client, adding
 * an explicit TLS setup below an SDK level read from resources. ExtractCookieValue and
 * SplitDomainAndPath cut parts of an address around the scheme separator. PurgeExpiredCookies
 * drops expired native cookies under the shared lock, writes the rest out, and otherwise falls
 * through to the DNS cache's WriteHostsFile.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using Android.Gms.Security;
using static ContentReader.CityHash;
using Javax.Net.Ssl;
using Square.OkHttp3;

namespace App.Parsing
{
    internal sealed partial class ResponseCallback : Java.Lang.Object, ICallback
    {
        public string CookieHeader
        {
            get
            {
                // With no entries the getter returns null rather than an empty string, so callers
                // must handle null.
                if (Entries.Count == 0)
                {
                    return null;
                }
                string result;
                // Count is captured once, so entries added during the loop are not visited; start,
                // step and the threshold below are read from resources.
                for (int index = EmbeddedResourceReader.ReadInt32(33916), count = Entries.Count; index < count; index += EmbeddedResourceReader.ReadInt32(33924))
                {
                    CookieEntry entry = Entries[index];
                    // The separator is written before each entry past the threshold, so entries
                    // are joined by it rather than terminated.
                    if (index > EmbeddedResourceReader.ReadInt32(33920))
                    {
                        bodyText.Append(AppConstants.CharConstant49);
                    }
                    // Each entry becomes domain, path, key=value, an optional secure marker and
                    // the update date, with CharConstant50 between the pairs.
                    bodyText.Append(DomainAttribute);
                    bodyText.Append(AppConstants.KeyValueSeparator);
                    bodyText.Append(entry.domain);
                    bodyText.Append(AppConstants.CharConstant50);
                    bodyText.Append(PathAttribute);
                    bodyText.Append(AppConstants.KeyValueSeparator);
                    bodyText.Append(entry.path);
                    bodyText.Append(AppConstants.CharConstant50);
                    bodyText.Append(entry.key);
                    bodyText.Append(AppConstants.KeyValueSeparator);
                    bodyText.Append(entry.value);
                    bodyText.Append(AppConstants.CharConstant50);
                    // The extra attribute is written only for entries flagged secureflg.
                    if (entry.secureflg)
                    {
                        bodyText.Append(SecureAttribute);
                        bodyText.Append(AppConstants.CharConstant50);
                    }
                    bodyText.Append(UpdateDateAttribute);
                    bodyText.Append(AppConstants.KeyValueSeparator);
                    // InvariantCulture keeps the number format the same under every device locale,
                    // so the text reads back the same.
                    bodyText.Append(entry.updatedate.ToString(CultureInfo.InvariantCulture));
                }
                result = bodyText.ToString();
                // The text has already been taken by ToString, so the shared builder can be
                // truncated for its next use.
                bodyText.Length = EmbeddedResourceReader.ReadInt32(33928);
                return result;
            }
            set
            {
                // The flag and StringHolder.Value are passed through unchanged; their effect is
                // decided in ApplyCookieHeader.
                ApplyCookieHeader(value, EmbeddedResourceReader.ReadInt32(33932) != 0, StringHolder.Value);
            }
        }

        public string DomainName
        {
            get
            {
                return CachedQuery;
            }
            set
            {
                CachedQuery = value;
            }
        }

        public string ResolvedHost
        {
            get
            {
                return Alias;
            }
        }

        public byte[] Payload
        {
            set
            {
                // The array reference is stored as given, so later changes the caller makes to the
                // array are seen through requestBody.
                requestBody = value;
            }
        }

        public uint128 TakePendingHash()
        {
            // The hash is cleared after it is read, so each pending hash is handed out once and a
            // second call returns the default value.
            uint128 hash = pendingHash;
            pendingHash = default(uint128);
            return hash;
        }

        /// <summary>
        /// Calling this again replaces every static it sets, dropping the cookies and host entries
        /// gathered so far.
        /// </summary>
        public static void InitializeClients()
        {
            CacheControl.Builder cacheBuilder = new CacheControl.Builder();
            OkHttpClient.Builder clientBuilder = new OkHttpClient().NewBuilder();
            SharedStateLock = new MonitorLock();
            // FindSystemTimeZoneById throws when the id is not known to the device, which stops
            // the rest of the setup.
            ServerZone = TimeZoneInfo.FindSystemTimeZoneById(ServerTimeZoneId);
            NativeCookies = new List<CookieEntry>();
            cacheVersions = new Dictionary<uint128, int>();
            dnsResolver = new DnsCache();
            // NoCache makes OkHttp check with the server instead of serving a stored response;
            // only the built value is kept, so the builder is disposed.
            cacheControl = cacheBuilder.NoCache().Build();
            cacheBuilder.Dispose();
            if ((int)Android.OS.Build.VERSION.SdkInt < EmbeddedResourceReader.ReadInt32(33936))
            {
                try
                {
                    // ProviderInstaller updates the security provider through Google Play
                    // services; any failure is swallowed so setup goes on with the existing
                    // provider.
                    ProviderInstaller.InstallIfNeeded(ContentReader.App.Context);
                }
                catch
                {
                }
                // Both branches set redirects, retry, proxy, a connection pool with its keep-alive
                // in seconds, and the DNS cache, each from its own resource offsets.
                OkHttpClient.Builder configured = clientBuilder.FollowRedirects(EmbeddedResourceReader.ReadInt32(33940) != 0).FollowSslRedirects(EmbeddedResourceReader.ReadInt32(33944) != 0).RetryOnConnectionFailure(EmbeddedResourceReader.ReadInt32(33948) != 0).Proxy(ProxyHolder.Value).ConnectionPool(new ConnectionPool(EmbeddedResourceReader.ReadInt32(33952), EmbeddedResourceReader.ReadInt32(33956), Java.Util.Concurrent.TimeUnit.Seconds)).Dns(dnsResolver);
                TlsContextFactory socketFactory = TlsContextFactory.TryCreate();
                ITrustManager[] trustManagers = TrustManagerArrayFactory.CreateArray(EmbeddedResourceReader.ReadInt32(33960));
                trustManagers[EmbeddedResourceReader.ReadInt32(33964)] = CreateDefaultTrustManager();
                // SslSocketFactory needs the X509 trust manager paired with the socket factory, so
                // the array element is cast before building.
                httpClient = configured.SslSocketFactory(socketFactory, X509TrustManagerCaster.ToX509TrustManager(trustManagers[EmbeddedResourceReader.ReadInt32(33968)])).Build();
            }
            else
            {
                httpClient = clientBuilder.FollowRedirects(EmbeddedResourceReader.ReadInt32(33972) != 0).FollowSslRedirects(EmbeddedResourceReader.ReadInt32(33976) != 0).RetryOnConnectionFailure(EmbeddedResourceReader.ReadInt32(33980) != 0).Proxy(ProxyHolder.Value).ConnectionPool(new ConnectionPool(EmbeddedResourceReader.ReadInt32(33984), EmbeddedResourceReader.ReadInt32(33988), Java.Util.Concurrent.TimeUnit.Seconds)).Dns(dnsResolver).Build();
            }
            clientBuilder.Dispose();
        }

        private static ITrustManager CreateDefaultTrustManager()
        {
            TrustManagerFactory factory = TrustManagerFactory.GetInstance(TrustManagerFactory.DefaultAlgorithm);
            // Init with a null key store loads the platform's default certificate store, so the
            // first manager checks against the system's trusted roots.
            factory.Init(null);
            return factory.GetTrustManagers()[0];
        }

        public static string ExtractCookieValue(string header, bool keepWhole = false)
        {
            // Without the scheme separator the result is null, or an empty string when keepWhole
            // is set.
            int start = header.IndexOf(AppConstants.UrlSchemeSeparator, (StringComparison)EmbeddedResourceReader.ReadInt32(33992));
            if (start < EmbeddedResourceReader.ReadInt32(33996))
            {
                if (!keepWhole)
                {
                    return null;
                }
                return string.Empty;
            }
            start += AppConstants.UrlSchemeSeparator.Length;
            int end = header.IndexOf(AppConstants.UrlQueryMarker, start);
            int separator = header.IndexOf(AppConstants.CharConstant54, start);
            if (end < EmbeddedResourceReader.ReadInt32(34000))
            {
                end = header.Length;
            }
            // CharConstant54 only shortens the result when it comes before the query marker; one
            // inside the query is ignored.
            if (separator >= EmbeddedResourceReader.ReadInt32(34004) && separator < end)
            {
                end = separator;
            }
            if (!keepWhole)
            {
                int delimiter = header.IndexOf(AppConstants.CharConstant51, start);
                // Unless keepWhole is set the value also stops at CharConstant51, but only when it
                // lies inside the range found above.
                if (delimiter < EmbeddedResourceReader.ReadInt32(34008) || delimiter >= end)
                {
                    return header.Substring(start, end - start);
                }
                return header.Substring(start, delimiter - start);
            }
            return header.Substring(start, end - start);
        }

        /// <summary>
        /// Returns the path of the address with the constant suffix (only the suffix when it has no
        /// path), and gives its domain in domain; both are null when the address has no marker.
        /// </summary>
        public static string SplitDomainAndPath(string url, out string domain)
        {
            int start = url.IndexOf(AppConstants.UrlSchemeSeparator, (StringComparison)EmbeddedResourceReader.ReadInt32(34012));
            domain = null;
            if (start < EmbeddedResourceReader.ReadInt32(34016))
            {
                return null;
            }
            start += AppConstants.UrlSchemeSeparator.Length;
            int end = url.IndexOf(AppConstants.UrlQueryMarker, start);
            int separator = url.IndexOf(AppConstants.CharConstant54, start);
            int delimiter = url.IndexOf(AppConstants.CharConstant51, start);
            if (end < EmbeddedResourceReader.ReadInt32(34020))
            {
                end = url.Length;
            }
            // A missing CharConstant54, or one past the query marker, is treated as lying at end.
            if (separator < EmbeddedResourceReader.ReadInt32(34024) || end < separator)
            {
                separator = end;
            }
            // The delimiter is clamped so the domain substring never goes past the value's
            // separator.
            if (delimiter < EmbeddedResourceReader.ReadInt32(34028) || separator < delimiter)
            {
                delimiter = separator;
            }
            // When the last CharConstant54 before end lies after start, end moves to it, so the
            // final segment is left out of the path; with separators at 10 and 20 the path is
            // url[10..20) plus StringConstant07.
            int lastSeparator = url.LastIndexOf(AppConstants.CharConstant54, end - EmbeddedResourceReader.ReadInt32(34032));
            if (lastSeparator > start)
            {
                end = lastSeparator;
            }
            // The start >= url.Length test keeps the index in range when the scheme separator ends
            // the string; the prefix is added only when the domain does not already begin with
            // CharConstant52.
            domain = (start >= url.Length || url[start] != AppConstants.CharConstant52) ? StringConcatenator.Concat(AppConstants.CookieDomainPrefix, url.Substring(start, delimiter - start)) : url.Substring(start, delimiter - start);
            if (end <= separator)
            {
                return AppConstants.StringConstant07;
            }
            return StringConcatenator.Concat(url.Substring(separator, end - separator), AppConstants.StringConstant07);
        }

        public static void AddResolvedHost(string hostName, IPAddress address)
        {
            dnsResolver.AddOrUpdate(hostName, address);
        }

        public static bool PurgeExpiredCookies()
        {
            // A list at or below the threshold skips the purge and goes straight to writing the
            // hosts file.
            if (NativeCookies.Count > EmbeddedResourceReader.ReadInt32(34036))
            {
                int now = Codec.UnixTimeNow();
                List<ContentReader.DataFile.CookieExecuter.CookieItem> items = new List<ContentReader.DataFile.CookieExecuter.CookieItem>();
                // TryEnter waits for the lock and answers false only when this thread already
                // holds it; Exit gets lockTaken so it releases only a lock that this call took.
                bool lockTaken = SharedStateLock.TryEnter();
                // Walking from the end lets RemoveAt shift only entries already visited.
                for (int index = NativeCookies.Count - EmbeddedResourceReader.ReadInt32(34040); index >= EmbeddedResourceReader.ReadInt32(34048); index -= EmbeddedResourceReader.ReadInt32(34044))
                {
                    CookieEntry entry = NativeCookies[index];
                    // validdate is compared with Unix time in seconds, so it holds an absolute expiry
                    // time, not a duration.
                    if (entry.validdate < now)
                    {
                        NativeCookies.RemoveAt(index);
                    }
                    else
                    {
                        // Live entries are copied into CookieItem under the lock, so the write
                        // below works on a snapshot after the lock is released.
                        ContentReader.DataFile.CookieExecuter.CookieItem item = new ContentReader.DataFile.CookieExecuter.CookieItem() { domain = entry.domain, path = entry.path, key = entry.key, value = entry.value, secureflg = entry.secureflg, updatedate = entry.updatedate, validdate = entry.validdate };
                        items.Add(item);
                    }
                }
                // The lock is released before the file write, so other users of SharedStateLock do
                // not wait on output.
                SharedStateLock.Exit(lockTaken);
                if (items.Count > EmbeddedResourceReader.ReadInt32(34052))
                {
                    ContentReader.DataFile.CookieExecuter.CookieItem[] snapshot = items.ToArray();
                    items.Clear();
                    // A successful write returns early and skips WriteHostsFile; a failed write
                    // falls through to it.
                    if (new ContentReader.DataFile.CookieExecuter().output(snapshot))
                    {
                        return EmbeddedResourceReader.ReadInt32(34056) != 0;
                    }
                }
            }
            return dnsResolver.WriteHostsFile();
        }
    }
}
