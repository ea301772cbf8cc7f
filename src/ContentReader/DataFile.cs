/*
 * Holds static data-file state: index constants, a table of data-file names, a shared domain lock,
 * the data directory and a map of domain header items keyed by a 128-bit CityHash. The static
 * constructor fills every field from embedded resource reads and holder objects. load() then runs
 * a fixed startup sequence: it points dataDirectory at the configured directory, loads settings,
 * reads user agents, applies any refresh-server item, resizes the cache, and finally reads the
 * default domain to replace the header-item map.
 */
using System.Collections.Generic;
using App.Parsing;

namespace ContentReader
{
    public static partial class DataFile
    {
        /// <summary>
        /// Each index constant is assigned once in the static constructor from an embedded resource
        /// read and cannot change afterwards.
        /// </summary>
        public readonly static int DATAFILEINDEX_REFRESHSERVER;
        public readonly static int DATAFILEINDEX_TITLECONTENT;
        public readonly static int DATAFILEINDEX_DOMAIN;
        public readonly static int DATAFILEINDEX_DEFAULTDOMAIN;
        public readonly static int DATAFILEINDEX_SETTING;
        public readonly static int DATAFILEINDEX_APPLICATIONTEMP;
        public readonly static int DATAFILEINDEX_CATEGORY;
        public readonly static int DATAFILEINDEX_BOOKMARK;
        public readonly static int DATAFILEINDEX_CACHE;
        public readonly static int DATAFILEINDEX_USERAGENTS;
        public readonly static int DATAFILEINDEX_HOSTS;
        public readonly static int DATAFILEINDEX_COOKIE;
        public readonly static string[] DATAFILES_TEXT;

        private static LockReadWriter domainLock;
        /// <summary>
        /// Every caller gets the single LockReadWriter instance created in the static constructor.
        /// </summary>
        public static LockReadWriter DomainLock
        {
            get
            {
                return domainLock;
            }
        }

        private static string dataDirectory;
        /// <summary>
        /// Starts as DomainHeaderDictionaryHolder.Value and is replaced by the map that load()
        /// builds.
        /// </summary>
        private static Dictionary<CityHash.uint128, DomainInitializeParam.DomainHeaderItem> domainHeaderItems;

        //---------------------------------------------------
        // init
        //---------------------------------------------------
        static DataFile()
        {
            DATAFILEINDEX_REFRESHSERVER = EmbeddedResourceReader.ReadInt32(8632);
            DATAFILEINDEX_TITLECONTENT = EmbeddedResourceReader.ReadInt32(8636);
            DATAFILEINDEX_DOMAIN = EmbeddedResourceReader.ReadInt32(8640);
            DATAFILEINDEX_DEFAULTDOMAIN = EmbeddedResourceReader.ReadInt32(8644);
            DATAFILEINDEX_SETTING = EmbeddedResourceReader.ReadInt32(8648);
            DATAFILEINDEX_APPLICATIONTEMP = EmbeddedResourceReader.ReadInt32(8652);
            DATAFILEINDEX_CATEGORY = EmbeddedResourceReader.ReadInt32(8656);
            DATAFILEINDEX_BOOKMARK = EmbeddedResourceReader.ReadInt32(8660);
            DATAFILEINDEX_CACHE = EmbeddedResourceReader.ReadInt32(8664);
            DATAFILEINDEX_USERAGENTS = EmbeddedResourceReader.ReadInt32(8668);
            DATAFILEINDEX_HOSTS = EmbeddedResourceReader.ReadInt32(8672);
            DATAFILEINDEX_COOKIE = EmbeddedResourceReader.ReadInt32(8676);
            // The array length and each slot index are read from resources. An index at or past
            // the length throws during type initialization, which surfaces as a
            // TypeInitializationException on first use of DataFile.
            DATAFILES_TEXT = StringArrayFactory.CreateArray(EmbeddedResourceReader.ReadInt32(8680));
            DATAFILES_TEXT[EmbeddedResourceReader.ReadInt32(8684)] = ResourceStrings.ReadString(5807);
            DATAFILES_TEXT[EmbeddedResourceReader.ReadInt32(8688)] = ResourceStrings.ReadString(5842);
            DATAFILES_TEXT[EmbeddedResourceReader.ReadInt32(8692)] = ResourceStrings.ReadString(5867);
            DATAFILES_TEXT[EmbeddedResourceReader.ReadInt32(8696)] = ResourceStrings.ReadString(5888);
            DATAFILES_TEXT[EmbeddedResourceReader.ReadInt32(8700)] = ResourceStrings.ReadString(5923);
            DATAFILES_TEXT[EmbeddedResourceReader.ReadInt32(8704)] = ResourceStrings.ReadString(5946);
            DATAFILES_TEXT[EmbeddedResourceReader.ReadInt32(8708)] = ResourceStrings.ReadString(5985);
            DATAFILES_TEXT[EmbeddedResourceReader.ReadInt32(8712)] = ResourceStrings.ReadString(6010);
            DATAFILES_TEXT[EmbeddedResourceReader.ReadInt32(8716)] = ResourceStrings.ReadString(6035);
            DATAFILES_TEXT[EmbeddedResourceReader.ReadInt32(8720)] = ResourceStrings.ReadString(6054);
            DATAFILES_TEXT[EmbeddedResourceReader.ReadInt32(8724)] = ResourceStrings.ReadString(6083);
            DATAFILES_TEXT[EmbeddedResourceReader.ReadInt32(8728)] = ResourceStrings.ReadString(6102);
            // This is only an initial value; load() overwrites it with
            // CategoryConfig.DataDirectory.
            dataDirectory = StringHolder.Value;
            domainLock = new LockReadWriter();
            domainHeaderItems = DomainHeaderDictionaryHolder.Value;
        }
        /// <summary>
        /// Runs the startup steps in order: settings, user agents, refresh server, cache resize,
        /// then default domain. Its return value comes from a resource-read integer tested against
        /// zero, not from any of those steps.
        /// </summary>
        public static bool load()
        {
            RefreshServerExecuter.RefreshServerItem refreshServerItem = null;

            dataDirectory = CategoryConfig.DataDirectory;
            new DataFile.SettingExecuter().load();
            UserAgentsParam userAgentsParam = new UserAgentsParam();
            bool boolResult = userAgentsParam.readUserAgents();

            // CategoryConfig.UserAgentsText is only split when it is non-null; otherwise
            // UserAgents keeps its earlier value.
            if (CategoryConfig.UserAgentsText != null)
            {
                ParamReader paramReader = new ParamReader();
                // The whole text is split, from its start to its full length, using a second
                // argument read from resources.
                AppConstants.UserAgents = paramReader.splitParam(CategoryConfig.UserAgentsText, EmbeddedResourceReader.ReadInt32(8624), CategoryConfig.UserAgentsText.Length);
            }

            // Only a non-null item updates the refresh-server state below.
            refreshServerItem = new RefreshServerExecuter().getRefreshServerItem();
            // With no refresh-server item, RefreshServerDomains and ServerListRefreshDate are left
            // unchanged, so values from a previous load can remain.
            if (refreshServerItem != null)
            {
                AppConstants.RefreshServerDomains = refreshServerItem.domains;
                CategoryConfig.ServerListRefreshDate = refreshServerItem.refreshdate;
            }
            // The cache is resized after the refresh-server values are applied and before the
            // domains are read.
            new CacheResizeExecuter().resize();

            DomainInitializeParam domainInitializeParam = new DomainInitializeParam();
            boolResult = domainInitializeParam.readDefaultDomain();
            // The reference is replaced as a whole, so code that read the old map keeps that
            // instance.
            domainHeaderItems = domainInitializeParam.getDomainHeaderItems();
            return EmbeddedResourceReader.ReadInt32(8628) != 0;
        }
    }
}
