using System.Collections.Generic;

namespace App.Parsing
{
    internal sealed partial class ArchiveEntryReader : PatternMatcher
    {
        /// <summary>
        /// Empty defaults that LoadSettings puts back into Chunks and Blocks3. Like the holders in
        /// Helpers.cs, their Value is never assigned, so both fields go back to null.
        /// </summary>
        private sealed class EmptyChunks
        {
            internal static ChunkInfo[] Value;
        }

        private sealed class EmptyBlocks
        {
            internal static BlockInfo[] Value;
        }

        /// <summary>
        /// Drops the entries read for one domain, so the next page of that domain reads its stored
        /// parameters again. DataFile calls this while it holds the domain lock for writing.
        /// </summary>
        public static void RemoveEntry(ContentReader.CityHash.uint128 hash)
        {
            if (ZoneRecordsById != null)
            {
                ZoneRecordsById.Remove(hash);
            }
        }

        /// <summary>
        /// Drops the entries of every domain, for example after the default parameters changed,
        /// because every bucket was built with the old ones.
        /// </summary>
        public static void ClearEntries()
        {
            if (ZoneRecordsById != null)
            {
                ZoneRecordsById.Clear();
            }
        }

        /// <summary>
        /// Returns the parameter entries of a domain, with the cell keys of the attribute names its
        /// rules use that TryParse does not know. They are read once with InlineParser from the
        /// text DataFile stores for the domain hash and then kept in ZoneRecordsById, shared by every
        /// reader, until RemoveEntry or ClearEntries drops them. The domain lock is held for
        /// writing throughout, so the lookup, the read and the insert see one state of the domain
        /// data.
        /// </summary>
        private static Bucket LoadDomainEntries(ContentReader.CityHash.uint128 domainHash)
        {
            bool locked = ContentReader.DataFile.DomainLock.acquireWriterLock();
            Bucket bucket;
            if (ZoneRecordsById == null)
            {
                ZoneRecordsById = new Dictionary<ContentReader.CityHash.uint128, Bucket>();
            }
            if (!ZoneRecordsById.TryGetValue(domainHash, out bucket))
            {
                InlineParser parser = new InlineParser();
                // A domain with no stored text gets only the default rules, and is not read again.
                parser.ReadParams(new ContentReader.DataFile.DomainParamReader().getDomainParam(domainHash));
                bucket = new Bucket();
                bucket.items = parser.TakeItems();
                bucket.count = bucket.items.Length;
                bucket.keys = parser.TakeCellKeys();
                ZoneRecordsById.Add(domainHash, bucket);
            }
            ContentReader.DataFile.DomainLock.releaseWriterLock(locked);
            return bucket;
        }

        /// <summary>
        /// Runs one step of a page download for ContentDownloadProcess. CheckCache fetches the page
        /// into its cache file, keyed by urlHash, and advances stage; ResultMissing means the
        /// request is still waiting, and then nothing is returned so the job runs again later.
        /// Once the copy is there, the page is loaded with the entries stored for its domain and
        /// rendered by RenderDocument. Every other outcome returns the error report page, built
        /// with the same domain entries.
        /// </summary>
        public string[] downloadAndExtract(long uniqueId, ref int stage, string url, string referer, ref string cookie, int localId, int pageNo,
            ContentReader.CityHash.uint128 firstHash, ContentReader.CityHash.uint128 domainHash, ContentReader.CityHash.uint128 urlHash, Java.Lang.Long previousId,
            int downloadType, int priority, out int result, out bool fitExists, out bool video, out string title, out string domainName, out string domainNameShort,
            out string thumbnailUrl, out string adCookie, out ContentReader.ContentDownloadProcess.ContentRelationItem[] relations)
        {
            video = false;
            title = StringHolder.Value;
            domainName = StringHolder.Value;
            domainNameShort = StringHolder.Value;
            thumbnailUrl = StringHolder.Value;
            adCookie = StringHolder.Value;
            relations = null;
            fitExists = false;

            int flags = ResponseCallback.FlagForceNetwork | ResponseCallback.FlagSaveToFile | ResponseCallback.ProtocolVersion;
            // A reload asks for the page again before the cached copy is looked at; CheckCache
            // then collects that request instead of rendering the old copy.
            if (stage == 0 && (downloadType & ContentReader.ContentDownloadProcess.DOWNLOADTYPE_REFRESH) != 0)
            {
                GetEntry(uniqueId, referer, urlHash, url, null, AppConstants.IntConstant55, flags, null, priority);
            }
            result = CheckCache(uniqueId, ref stage, referer, url, urlHash, priority, flags);
            if (result == ResultMissing)
            {
                return null;
            }

            // The reader is reused for every page, so its state is reset before the domain entries
            // and their cell keys are put in Headers and Keys.
            LoadSettings();
            Bucket bucket = LoadDomainEntries(domainHash);
            Headers = bucket.items;
            Keys = bucket.keys;
            fitExists = Headers.Length != 0;
            // The page number is the Version that ResolveEntity counts from, and firstHash links
            // the files this page queues to the content.
            if (result == ResultComplete && !Initialize(uniqueId, url, StringConcat3.Concatenate(CategoryConfig.DataDirectory, CategoryConfig.CacheFilePrefix, urlHash.ToString()), firstHash, localId, pageNo))
            {
                result = ResultDeferred;
            }
            if (result != ResultComplete)
            {
                return new string[] { BuildReport() };
            }

            string[] pages = RenderDocument();
            title = Title;
            return pages;
        }
    }
}
