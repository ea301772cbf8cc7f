#pragma warning disable 1591

namespace App.Parsing
{
    /// <summary>
    /// Process-wide settings kept as statics with no instance. Nothing in this class locks, so
    /// callers on different threads must order their own reads and writes. Public members have no
    /// XML docs, which is why warning 1591 is turned off for this file.
    /// </summary>
    internal static class CategoryConfig
    {
        /// <summary>
        /// Readonly statics can be set only by a field initializer or the static constructor. Until
        /// then they read 0 or null, and no later code can change them.
        /// </summary>
        public static readonly int DefaultPageSize;
        public static readonly int MinPageSize;
        public static readonly int MaxPageSize;
        public static readonly int InitialCapacity;
        public static readonly int GrowthFactor;
        public static readonly int TimeoutSeconds;
        public static readonly int RetryLimit;
        public static readonly int BufferSize;
        public static readonly int ColumnWidth;
        /// <summary>
        /// This is separate from the settable DataDirectory property, which is stored in
        /// currentCategoryName. Setting one leaves the other as it was.
        /// </summary>
        public static readonly string DataDirectoryName;
        /// <summary>
        /// This is separate from the settable RelationQueueDirectory property, which is stored in
        /// currentLocaleCode. Setting one leaves the other unchanged.
        /// </summary>
        public static readonly string RelationQueueDirectoryName;
        public static readonly string HeaderText;

        private static readonly string[] lookupNames;

        private static int cachedPageIndex;

        private static int cachedRowCount;

        private static int cachedColumnCount;

        private static int selectedRowIndex;

        private static int selectedColumnIndex;

        private static int scrollOffset;

        private static int visibleRowCount;

        private static long lastUpdateTicks;

        private static int activeFilterMode;

        private static int sortOrderMode;

        private static int pendingItemCount;

        public static readonly int SaveCacheResultType;
        public static readonly int ContentLoadedResultType;
        public static readonly int HeadlinesLoadedResultType;
        public static readonly int ThumbnailLoadedResultType;
        public static readonly int BorderThickness;
        public static readonly int BookmarksLoadedResultType;
        public static readonly int BookmarkRemovedResultType;
        public static readonly int AnimationDuration;
        public static readonly int ImageSavedResultType;
        /// <summary>
        /// AdsInitProcess posts this value as the displayresulttype once ads are initialized.
        /// </summary>
        public static readonly int AdsInitializedResultType;
        public static readonly int PageSettingChangedResultType;
        public static readonly int HoverOpacity;
        public static readonly int SaveImagePermissionRequestCode;
        public static readonly int MinPageDrawHeight;
        /// <summary>
        /// Readonly fixes the array reference, not its elements. Any code can overwrite an entry,
        /// and every reader sees the change.
        /// </summary>
        public static readonly int[] ColorPalette;
        public static readonly int ApplicationVersion;
        public static readonly int AdRowMinSystemId;
        public static readonly int AdRowMaxSystemId;
        public static readonly string CacheFilePrefix;
        public static readonly string SecondaryLabel;
        public static readonly string TooltipText;
        public static readonly string RelationQueueFilePrefix;
        public static readonly string ErrorText;
        public static readonly string WarningText;
        public static readonly string InfoText;
        public static readonly string SuccessText;
        public static readonly string WebViewAppCacheDirectoryName;
        public static readonly string CacheMarkerSuffix;
        public static readonly string AbsoluteDateFormat;
        public static readonly string SavedImageNameFormat;
        public static readonly string SaveLabel;
        public static readonly string LoadLabel;
        public static readonly string ReloadCommand;
        public static readonly string OpenPageExternallyCommand;
        public static readonly string NextPageCommandPrefix;
        public static readonly string OpenUrlExternallyCommandPrefix;
        public static readonly string UnlockScrollCommandPrefix;
        public static readonly string LockScrollCommandPrefix;
        public static readonly string PageHeightCommandPrefix;
        public static readonly string SecondaryViewHeightCommandPrefix;
        public static readonly string SaveImageCommandPrefix;
        public static readonly string NotificationLabel;
        public static readonly string SearchLabel;
        public static readonly string StoreUrlPrefix;
        public static readonly string HtmlMimeType;
        public static readonly string ShareMimeType;
        public static readonly string HtmlEncoding;
        public static readonly string ShareTargetPackage;
        public static readonly string JavascriptUrlPrefix;
        public static readonly string PasteLabel;
        public static readonly string CutLabel;
        public static readonly string SelectAllLabel;
        public static readonly string DetailsLabel;
        public static readonly string AdScript;
        public static readonly string ExitFullScreenScript;
        public static readonly string EnterFullScreenScript;
        public static readonly string ClipboardLabel;
        public static readonly string DomainNamePlaceholder;
        /// <summary>
        /// AdsInitProcess.processChild passes both unit ids to MobileAds.Initialize, the small one
        /// first.
        /// </summary>
        public static readonly string SmallAdUnitId;
        public static readonly string FillAdUnitId;
        public static readonly string ResizedImageKeySuffix;
        /// <summary>
        /// The elements of both arrays stay writable, the same as with ColorPalette.
        /// </summary>
        public static readonly string[] SavedImageMimeTypes;
        public static readonly string[] SavedImageExtensions;
        
        private static bool isCategoryEnabled;
        
        private static bool isFilterEnabled;
        
        private static bool isSortEnabled;
        
        private static int maxItemsPerPage;
        
        private static int warmupFrames;
        
        private static int idleTimeout;
        
        private static int maxCacheEntries;
        
        private static int cacheHitCount;
        
        private static int cacheMissCount;
        
        private static int evictionCount;
        
        private static int lastAccessIndex;
        
        private static int priorityLevel;
        
        private static int queueDepth;
        
        private static int batchSize;
        
        private static int workerCount;
        
        private static int throttleRate;
        
        private static int pageOffset;
        
        private static int columnSpan;
        
        private static int rowSpan;
        
        private static int marginLeft;
        
        private static int marginTop;
        
        private static int marginRight;
        
        private static int marginBottom;
        
        private static int paddingLeft;
        
        private static int paddingTop;
        
        private static int paddingRight;
        
        private static int paddingBottom;
        
        private static int focusedIndex;
        
        private static int hoverIndex;
        
        private static int dragIndex;
        
        private static int dropIndex;
        
        private static int anchorX;
        
        private static int anchorY;
        
        private static int selectionAnchor;
        
        private static int selectionCount;

        /// <summary>
        /// Each property below is a plain get and set of one private static field, with no range
        /// check and no default of its own. Ints read 0, bools false and strings null until first
        /// set. This one is stored in cachedPageIndex, so any direct use of that field reads and
        /// writes this same value.
        /// </summary>
        public static int WorkerThreadCount
        {
            get
            {
                return cachedPageIndex;
            }
            set
            {
                cachedPageIndex = value;
            }
        }

        public static int CachedRowCount
        {
            get
            {
                return cachedRowCount;
            }
            set
            {
                cachedRowCount = value;
            }
        }

        /// <summary>
        /// Stored in cachedColumnCount; 0 until first set.
        /// </summary>
        public static int MaxConcurrentRequests
        {
            get
            {
                return cachedColumnCount;
            }
            set
            {
                cachedColumnCount = value;
            }
        }

        public static int SelectedRowIndex
        {
            get
            {
                return selectedRowIndex;
            }
            set
            {
                selectedRowIndex = value;
            }
        }

        public static int SelectedColumnIndex
        {
            get
            {
                return selectedColumnIndex;
            }
            set
            {
                selectedColumnIndex = value;
            }
        }

        /// <summary>
        /// Stored in currentCategoryName, not in DataDirectoryName. It is null until first set, so
        /// a reader before then gets null.
        /// </summary>
        public static string DataDirectory
        {
            get
            {
                return currentCategoryName;
            }
            set
            {
                currentCategoryName = value;
            }
        }

        /// <summary>
        /// Stored in currentLocaleCode, not in RelationQueueDirectoryName; null until first set.
        /// </summary>
        public static string RelationQueueDirectory
        {
            get
            {
                return currentLocaleCode;
            }
            set
            {
                currentLocaleCode = value;
            }
        }

        /// <summary>
        /// Stored in currentThemeName; null until first set.
        /// </summary>
        public static string CacheDirectory
        {
            get
            {
                return currentThemeName;
            }
            set
            {
                currentThemeName = value;
            }
        }

        /// <summary>
        /// Stored in currentLayoutName; null until first set.
        /// </summary>
        public static string DownloadsDirectory
        {
            get
            {
                return currentLayoutName;
            }
            set
            {
                currentLayoutName = value;
            }
        }

        /// <summary>
        /// Stored in currentSkinName; null until first set.
        /// </summary>
        public static string DefaultDomainParams
        {
            get
            {
                return currentSkinName;
            }
            set
            {
                currentSkinName = value;
            }
        }

        /// <summary>
        /// Stored in scrollOffset; 0 until first set.
        /// </summary>
        public static int DefaultDomainVersion
        {
            get
            {
                return scrollOffset;
            }
            set
            {
                scrollOffset = value;
            }
        }

        public static long LastUpdateTicks
        {
            get
            {
                return lastUpdateTicks;
            }
            set
            {
                lastUpdateTicks = value;
            }
        }

        public static int ActiveFilterMode
        {
            get
            {
                return activeFilterMode;
            }
            set
            {
                activeFilterMode = value;
            }
        }

        public static int SortOrderMode
        {
            get
            {
                return sortOrderMode;
            }
            set
            {
                sortOrderMode = value;
            }
        }

        /// <summary>
        /// Stored in lastErrorMessage; null until first set.
        /// </summary>
        public static string UserAgentsText
        {
            get
            {
                return lastErrorMessage;
            }
            set
            {
                lastErrorMessage = value;
            }
        }

        /// <summary>
        /// Stored in visibleRowCount; 0 until first set.
        /// </summary>
        public static int UserAgentsVersion
        {
            get
            {
                return visibleRowCount;
            }
            set
            {
                visibleRowCount = value;
            }
        }

        /// <summary>
        /// Stored in pendingItemCount; 0 until first set.
        /// </summary>
        public static int MaxBookmarkCount
        {
            get
            {
                return pendingItemCount;
            }
            set
            {
                pendingItemCount = value;
            }
        }

        /// <summary>
        /// There is no setter, and labelLookup is not readonly, so only code inside this class can
        /// replace the dictionary. Callers get the dictionary itself, so an Add or Remove through
        /// it is seen by every other caller. It is null until assigned.
        /// </summary>
        public static global::System.Collections.Generic.Dictionary<string, char> NamedCharacterLookup
        {
            get
            {
                return labelLookup;
            }
        }

        public static bool IsCategoryEnabled
        {
            get
            {
                return isCategoryEnabled;
            }
            set
            {
                isCategoryEnabled = value;
            }
        }

        /// <summary>
        /// Stored in isFilterEnabled; false until first set.
        /// </summary>
        public static bool IsDarkTheme
        {
            get
            {
                return isFilterEnabled;
            }
            set
            {
                isFilterEnabled = value;
            }
        }

        /// <summary>
        /// Stored in isSortEnabled; false until first set.
        /// </summary>
        public static bool IsPagerSwipeEnabled
        {
            get
            {
                return isSortEnabled;
            }
            set
            {
                isSortEnabled = value;
            }
        }

        /// <summary>
        /// Stored in maxItemsPerPage; 0 until first set.
        /// </summary>
        public static int ThumbnailWidth
        {
            get
            {
                return maxItemsPerPage;
            }
            set
            {
                maxItemsPerPage = value;
            }
        }

        /// <summary>
        /// Stored in warmupFrames; 0 until first set.
        /// </summary>
        public static int ThumbnailHeight
        {
            get
            {
                return warmupFrames;
            }
            set
            {
                warmupFrames = value;
            }
        }

        /// <summary>
        /// Stored in idleTimeout; 0 until first set.
        /// </summary>
        public static int ThumbnailCacheKeepCount
        {
            get
            {
                return idleTimeout;
            }
            set
            {
                idleTimeout = value;
            }
        }

        public static int MaxCacheEntries
        {
            get
            {
                return maxCacheEntries;
            }
            set
            {
                maxCacheEntries = value;
            }
        }

        /// <summary>
        /// Stored in cacheHitCount, an int field; 0 until first set.
        /// </summary>
        public static int ServerListRefreshDate
        {
            get
            {
                return cacheHitCount;
            }
            set
            {
                cacheHitCount = value;
            }
        }

        public static int CacheMissCount
        {
            get
            {
                return cacheMissCount;
            }
            set
            {
                cacheMissCount = value;
            }
        }

        public static int EvictionCount
        {
            get
            {
                return evictionCount;
            }
            set
            {
                evictionCount = value;
            }
        }

        /// <summary>
        /// Stored in lastAccessIndex; 0 until first set.
        /// </summary>
        public static int TitleCacheMaxAge
        {
            get
            {
                return lastAccessIndex;
            }
            set
            {
                lastAccessIndex = value;
            }
        }

        public static int PriorityLevel
        {
            get
            {
                return priorityLevel;
            }
            set
            {
                priorityLevel = value;
            }
        }

        /// <summary>
        /// Stored in queueDepth; 0 until first set.
        /// </summary>
        public static int RefreshTitleCacheMaxAge
        {
            get
            {
                return queueDepth;
            }
            set
            {
                queueDepth = value;
            }
        }

        public static int BatchSize
        {
            get
            {
                return batchSize;
            }
            set
            {
                batchSize = value;
            }
        }

        public static int WorkerCount
        {
            get
            {
                return workerCount;
            }
            set
            {
                workerCount = value;
            }
        }

        public static int ThrottleRate
        {
            get
            {
                return throttleRate;
            }
            set
            {
                throttleRate = value;
            }
        }

        public static int PageOffset
        {
            get
            {
                return pageOffset;
            }
            set
            {
                pageOffset = value;
            }
        }

        /// <summary>
        /// Stored in columnSpan; 0 until first set.
        /// </summary>
        public static int BookmarkOpenDelay
        {
            get
            {
                return columnSpan;
            }
            set
            {
                columnSpan = value;
            }
        }

        public static int RowSpan
        {
            get
            {
                return rowSpan;
            }
            set
            {
                rowSpan = value;
            }
        }

        /// <summary>
        /// Stored in marginLeft; 0 until first set.
        /// </summary>
        public static int ScreenOrientationType
        {
            get
            {
                return marginLeft;
            }
            set
            {
                marginLeft = value;
            }
        }

        public static int MarginTop
        {
            get
            {
                return marginTop;
            }
            set
            {
                marginTop = value;
            }
        }

        /// <summary>
        /// Stored in marginRight, an int field; 0 until first set.
        /// </summary>
        public static int LastCacheResizeTime
        {
            get
            {
                return marginRight;
            }
            set
            {
                marginRight = value;
            }
        }

        public static int MarginBottom
        {
            get
            {
                return marginBottom;
            }
            set
            {
                marginBottom = value;
            }
        }

        public static int PaddingLeft
        {
            get
            {
                return paddingLeft;
            }
            set
            {
                paddingLeft = value;
            }
        }

        public static int PaddingTop
        {
            get
            {
                return paddingTop;
            }
            set
            {
                paddingTop = value;
            }
        }

        /// <summary>
        /// Stored in paddingRight; 0 until first set.
        /// </summary>
        public static int CacheMaxAge
        {
            get
            {
                return paddingRight;
            }
            set
            {
                paddingRight = value;
            }
        }

        public static int PaddingBottom
        {
            get
            {
                return paddingBottom;
            }
            set
            {
                paddingBottom = value;
            }
        }

        public static int FocusedIndex
        {
            get
            {
                return focusedIndex;
            }
            set
            {
                focusedIndex = value;
            }
        }

        /// <summary>
        /// Stored in hoverIndex; 0 until first set.
        /// </summary>
        public static int MaxCacheRemovalsPerPass
        {
            get
            {
                return hoverIndex;
            }
            set
            {
                hoverIndex = value;
            }
        }

        public static int DragIndex
        {
            get
            {
                return dragIndex;
            }
            set
            {
                dragIndex = value;
            }
        }

        /// <summary>
        /// Stored in dropIndex; 0 until first set.
        /// </summary>
        public static int MaxCategoryCount
        {
            get
            {
                return dropIndex;
            }
            set
            {
                dropIndex = value;
            }
        }

        /// <summary>
        /// Stored in anchorX; 0 until first set.
        /// </summary>
        public static int ColumnMinBodyLength
        {
            get
            {
                return anchorX;
            }
            set
            {
                anchorX = value;
            }
        }

        /// <summary>
        /// Stored in anchorY; 0 until first set.
        /// </summary>
        public static int HeadlineRefreshInterval
        {
            get
            {
                return anchorY;
            }
            set
            {
                anchorY = value;
            }
        }

        /// <summary>
        /// Stored in selectionAnchor; 0 until first set.
        /// </summary>
        public static int AdRowPosition
        {
            get
            {
                return selectionAnchor;
            }
            set
            {
                selectionAnchor = value;
            }
        }

        public static int SelectionCount
        {
            get
            {
                return selectionCount;
            }
            set
            {
                selectionCount = value;
            }
        }

        /// <summary>
        /// Not readonly, so replacing it leaves any caller that already holds the old dictionary
        /// still using the old one.
        /// </summary>
        private static global::System.Collections.Generic.Dictionary<string, char> labelLookup;

        private static readonly char[] lookupCodes;
        
        private static string currentCategoryName;

        private static string currentLocaleCode;

        private static string currentThemeName;

        private static string currentLayoutName;

        private static string currentSkinName;

        private static string lastErrorMessage;

        private static string pendingStatusText;

        private static ContentReader.DataFile.CategoryReader.CategorySettingItem[] categorySettingItems;

        /// <summary>
        /// Stored in pendingStatusText; null until first set.
        /// </summary>
        public static string PendingStatusText
        {
            get
            {
                return pendingStatusText;
            }
            set
            {
                pendingStatusText = value;
            }
        }

        /// <summary>
        /// The array reference itself is stored and returned with no copy, so changing an element
        /// changes it for every reader.
        /// </summary>
        public static ContentReader.DataFile.CategoryReader.CategorySettingItem[] CategorySettingItems
        {
            get
            {
                return categorySettingItems;
            }
            set
            {
                categorySettingItems = value;
            }
        }
    }
}
#pragma warning restore 1591
