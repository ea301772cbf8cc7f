/*
 * Loads the configuration of an OkHttp callback type once, in its static constructor, and exposes
 * a few instance properties that read or write fields of the same partial class. Integers come
 * from EmbeddedResourceReader.ReadInt32, strings from ResourceStrings.ReadString, and shared
 * objects from holder classes. Each array gets its size from one read and the position of each
 * element from further reads. The runtime runs the static constructor once, before the first use
 * of the type, so nothing else has to call anything in a set order. If any read or array store
 * throws there, the type fails to initialize and every later access to it throws
 * TypeInitializationException.
 */
namespace App.Parsing {
  internal sealed partial class ResponseCallback : global::Java.Lang.Object, global::Square.OkHttp3.ICallback {
    // Request flags (the ones other classes combine into the flags of a request are internal) and
    // the remaining hidden values; all of them are assigned in the static constructor below.
    internal static readonly int FlagNoCache, FlagForceNetwork, FlagSaveToFile, FlagFreshnessOverride, ProtocolVersion;
    /// <summary>
    /// Private numeric settings; being static readonly, they can only be assigned in the static
    /// constructor, so changing one means changing the resource value it is read from.
    /// </summary>
    private static readonly int StatusCodeServerError, TimeoutMillis, MaxRetries, FlagNoAgentRetry, BufferSizeBytes, CacheMaxAge,
      FlagPrivateCookies, FlagConditional, RedirectLimit, RetryAttemptLimit, RetryWindowTicks, HeaderLimit, CookieLimit,
      LongConnectTimeout, IdleTimeoutSeconds, KeepAliveSeconds, QueueCapacity, EarliestDateYear, LongestCookieLifetime;
    /// <summary>
    /// Header names, header values, methods and cookie attributes used as text; each is a single
    /// ReadString result and is not checked for null or empty here.
    /// </summary>
    private static readonly string AcceptLanguageHeader, IfModifiedSinceHeader, SetCookieHeader, CacheControlText,
      AuthorizationPrefix, ETagHeaderText, ConnectionHeader, HostSuffix, LocationHeader, KeepAliveHeader, ContentEncodingHeader,
      GzipEncoding, DeflateEncoding, MethodGet, MethodPost, WithheldCookieName, AcceptEncodingHeader, CachePrefix,
      NoCacheValue, MaxAgeZeroValue, ProxyUserText, KeepAliveValue, CloseValue, OriginText, DomainAttribute, PathAttribute,
      SecureAttribute, UpdateDateAttribute, ConnectionHeaderText, HostHeaderText, ChunkedValue, PragmaNoCacheValue,
      ServerTimeZoneId, HttpDateZoneName;
    /// <summary>
    /// Lookup tables built element by element in the static constructor; a slot that no read index
    /// names keeps the default null.
    /// </summary>
    private static readonly string[] AcceptLanguages, RetryStatusCodes, WeekdayNames, MonthNames, PathSegments,
      QueryKeys, HeaderKeys, CookieNames;
    /// <summary>
    /// Character sets, presumably for splitting; both are filled from AppConstants rather than from
    /// string resources.
    /// </summary>
    private static readonly char[] UrlSeparators, QuerySeparators;
    /// <summary>
    /// Runs the assignments strictly in textual order; a field read before its own line would still
    /// hold its default (0, false or null), so keep any dependent assignment below the one it
    /// needs.
    /// </summary>
    static ResponseCallback () {
      // Request flag values come straight from the resource reader; code elsewhere that combines
      // them into request flags relies on them not overlapping, which nothing here enforces.
      FlagNoCache = EmbeddedResourceReader.ReadInt32(35416);
      FlagForceNetwork = EmbeddedResourceReader.ReadInt32(35420);
      FlagSaveToFile = EmbeddedResourceReader.ReadInt32(35424);
      FlagFreshnessOverride = EmbeddedResourceReader.ReadInt32(35428);
      StatusCodeServerError = EmbeddedResourceReader.ReadInt32(35432);
      TimeoutMillis = EmbeddedResourceReader.ReadInt32(35436);
      MaxRetries = EmbeddedResourceReader.ReadInt32(35440);
      FlagNoAgentRetry = EmbeddedResourceReader.ReadInt32(35444);
      BufferSizeBytes = EmbeddedResourceReader.ReadInt32(35448);
      CacheMaxAge = EmbeddedResourceReader.ReadInt32(35452);
      ProtocolVersion = EmbeddedResourceReader.ReadInt32(35456);
      FlagPrivateCookies = EmbeddedResourceReader.ReadInt32(35460);
      FlagConditional = EmbeddedResourceReader.ReadInt32(35464);
      RedirectLimit = EmbeddedResourceReader.ReadInt32(35468);
      RetryAttemptLimit = EmbeddedResourceReader.ReadInt32(35472);
      RetryWindowTicks = EmbeddedResourceReader.ReadInt32(35476);
      HeaderLimit = EmbeddedResourceReader.ReadInt32(35480);
      CookieLimit = EmbeddedResourceReader.ReadInt32(35484);
      LongConnectTimeout = EmbeddedResourceReader.ReadInt32(35488);
      IdleTimeoutSeconds = EmbeddedResourceReader.ReadInt32(35492);
      KeepAliveSeconds = EmbeddedResourceReader.ReadInt32(35496);
      QueueCapacity = EmbeddedResourceReader.ReadInt32(35500);
      // String reads are mixed in between integer reads; the relative order matters only if a
      // reader keeps state between calls, so keep the sequence as it is unless both readers are
      // known to be stateless.
      AcceptLanguageHeader = ResourceStrings.ReadString(24229);
      EarliestDateYear = EmbeddedResourceReader.ReadInt32(35504);
      LongestCookieLifetime = EmbeddedResourceReader.ReadInt32(35508);
      IfModifiedSinceHeader = ResourceStrings.ReadString(24250);
      SetCookieHeader = ResourceStrings.ReadString(24263);
      CacheControlText = ResourceStrings.ReadString(24284);
      AuthorizationPrefix = ResourceStrings.ReadString(24309);
      ETagHeaderText = ResourceStrings.ReadString(24322);
      ConnectionHeader = ResourceStrings.ReadString(24353);
      HostSuffix = ResourceStrings.ReadString(24384);
      LocationHeader = ResourceStrings.ReadString(24399);
      KeepAliveHeader = ResourceStrings.ReadString(24416);
      ContentEncodingHeader = ResourceStrings.ReadString(24467);
      GzipEncoding = ResourceStrings.ReadString(24500);
      DeflateEncoding = ResourceStrings.ReadString(24509);
      MethodGet = ResourceStrings.ReadString(24524);
      MethodPost = ResourceStrings.ReadString(24537);
      WithheldCookieName = ResourceStrings.ReadString(24558);
      AcceptEncodingHeader = ResourceStrings.ReadString(24589);
      CachePrefix = ResourceStrings.ReadString(24596);
      // The array length is itself a resource value. With ten stores below, a length of 12 would
      // leave two null slots at the end, and a length of 9 would make a store throw
      // IndexOutOfRangeException during type initialization.
      string[] languages = StringArrayFactory.CreateArray(EmbeddedResourceReader.ReadInt32(35512));
      // Each slot index is read separately, so the element order in the array comes from the
      // resource values, not from the order of these lines.
      languages [EmbeddedResourceReader.ReadInt32(35516)] = ResourceStrings.ReadString(24742);
      languages [EmbeddedResourceReader.ReadInt32(35520)] = ResourceStrings.ReadString(25056);
      languages [EmbeddedResourceReader.ReadInt32(35524)] = ResourceStrings.ReadString(25366);
      languages [EmbeddedResourceReader.ReadInt32(35528)] = ResourceStrings.ReadString(25676);
      languages [EmbeddedResourceReader.ReadInt32(35532)] = ResourceStrings.ReadString(25966);
      languages [EmbeddedResourceReader.ReadInt32(35536)] = ResourceStrings.ReadString(26236);
      languages [EmbeddedResourceReader.ReadInt32(35540)] = ResourceStrings.ReadString(26508);
      languages [EmbeddedResourceReader.ReadInt32(35544)] = ResourceStrings.ReadString(26804);
      languages [EmbeddedResourceReader.ReadInt32(35548)] = ResourceStrings.ReadString(27100);
      languages [EmbeddedResourceReader.ReadInt32(35552)] = ResourceStrings.ReadString(27406);
      // The array is published to the static field only after every slot is filled, so other code
      // never sees it part-built.
      AcceptLanguages = languages;
      NoCacheValue = ResourceStrings.ReadString(27716);
      MaxAgeZeroValue = ResourceStrings.ReadString(27843);
      ProxyUserText = ResourceStrings.ReadString(27910);
      KeepAliveValue = ResourceStrings.ReadString(27937);
      CloseValue = ResourceStrings.ReadString(27942);
      OriginText = ResourceStrings.ReadString(27953);
      DomainAttribute = ResourceStrings.ReadString(28020);
      PathAttribute = ResourceStrings.ReadString(28033);
      SecureAttribute = ResourceStrings.ReadString(28042);
      UpdateDateAttribute = ResourceStrings.ReadString(28055);
      ConnectionHeaderText = ResourceStrings.ReadString(28076);
      HostHeaderText = ResourceStrings.ReadString(28091);
      ChunkedValue = ResourceStrings.ReadString(28106);
      PragmaNoCacheValue = ResourceStrings.ReadString(28117);
      // Two slots are written; any extra length read from the resource leaves trailing nulls that
      // callers would meet when searching this table.
      string[] retryCodes = StringArrayFactory.CreateArray(EmbeddedResourceReader.ReadInt32(35556));
      retryCodes [EmbeddedResourceReader.ReadInt32(35560)] = ResourceStrings.ReadString(28076);
      retryCodes [EmbeddedResourceReader.ReadInt32(35564)] = ResourceStrings.ReadString(28091);
      RetryStatusCodes = retryCodes;
      // Both zone names are plain strings here; nothing in this constructor turns them into time
      // zone objects.
      ServerTimeZoneId = ResourceStrings.ReadString(18817);
      HttpDateZoneName = ResourceStrings.ReadString(18410);
      // Seven slots are written and the array is stored in WeekdayNames; code that indexes it by
      // day number depends on the resource indices putting each name at the matching position.
      string[] cachedHeaders = StringArrayFactory.CreateArray(EmbeddedResourceReader.ReadInt32(35568));
      cachedHeaders [EmbeddedResourceReader.ReadInt32(35572)] = ResourceStrings.ReadString(18056);
      cachedHeaders [EmbeddedResourceReader.ReadInt32(35576)] = ResourceStrings.ReadString(18100);
      cachedHeaders [EmbeddedResourceReader.ReadInt32(35580)] = ResourceStrings.ReadString(18148);
      cachedHeaders [EmbeddedResourceReader.ReadInt32(35584)] = ResourceStrings.ReadString(18204);
      cachedHeaders [EmbeddedResourceReader.ReadInt32(35588)] = ResourceStrings.ReadString(18256);
      cachedHeaders [EmbeddedResourceReader.ReadInt32(35592)] = ResourceStrings.ReadString(18300);
      cachedHeaders [EmbeddedResourceReader.ReadInt32(35596)] = ResourceStrings.ReadString(18352);
      WeekdayNames = cachedHeaders;
      // Twelve slots are written; as with the weekday table, any lookup by month number depends on
      // the index read for each element.
      string[] months = StringArrayFactory.CreateArray(EmbeddedResourceReader.ReadInt32(35600));
      months [EmbeddedResourceReader.ReadInt32(35604)] = ResourceStrings.ReadString(17540);
      months [EmbeddedResourceReader.ReadInt32(35608)] = ResourceStrings.ReadString(17592);
      months [EmbeddedResourceReader.ReadInt32(35612)] = ResourceStrings.ReadString(17632);
      months [EmbeddedResourceReader.ReadInt32(35616)] = ResourceStrings.ReadString(17672);
      months [EmbeddedResourceReader.ReadInt32(35620)] = ResourceStrings.ReadString(17688);
      months [EmbeddedResourceReader.ReadInt32(35624)] = ResourceStrings.ReadString(17724);
      months [EmbeddedResourceReader.ReadInt32(35628)] = ResourceStrings.ReadString(17760);
      months [EmbeddedResourceReader.ReadInt32(35632)] = ResourceStrings.ReadString(17804);
      months [EmbeddedResourceReader.ReadInt32(35636)] = ResourceStrings.ReadString(17860);
      months [EmbeddedResourceReader.ReadInt32(35640)] = ResourceStrings.ReadString(17908);
      months [EmbeddedResourceReader.ReadInt32(35644)] = ResourceStrings.ReadString(17960);
      months [EmbeddedResourceReader.ReadInt32(35648)] = ResourceStrings.ReadString(18012);
      MonthNames = months;
      // Three separators are placed, the first being AppConstants.KeyValueSeparator;
      // QuerySeparators below reuses the other two constants.
      char[] urlSeparators = CharArrayFactory.CreateCharArray(EmbeddedResourceReader.ReadInt32(35652));
      urlSeparators [EmbeddedResourceReader.ReadInt32(35656)] = AppConstants.KeyValueSeparator;
      urlSeparators [EmbeddedResourceReader.ReadInt32(35660)] = AppConstants.CharConstant49;
      urlSeparators [EmbeddedResourceReader.ReadInt32(35664)] = AppConstants.CharConstant50;
      UrlSeparators = urlSeparators;
      // Two slots, filled with the same two constants as the last two URL separators.
      char[] querySeparators = CharArrayFactory.CreateCharArray(EmbeddedResourceReader.ReadInt32(35668));
      querySeparators [EmbeddedResourceReader.ReadInt32(35672)] = AppConstants.CharConstant49;
      querySeparators [EmbeddedResourceReader.ReadInt32(35676)] = AppConstants.CharConstant50;
      QuerySeparators = querySeparators;
      // Single-element tables still get their size and index from the resource, so the same range
      // rules apply as for the larger arrays.
      string[] pathSegments = StringArrayFactory.CreateArray(EmbeddedResourceReader.ReadInt32(35680));
      pathSegments [EmbeddedResourceReader.ReadInt32(35684)] = ResourceStrings.ReadString(28134);
      PathSegments = pathSegments;
      string[] queryKeys = StringArrayFactory.CreateArray(EmbeddedResourceReader.ReadInt32(35688));
      queryKeys [EmbeddedResourceReader.ReadInt32(35692)] = ResourceStrings.ReadString(28177);
      QueryKeys = queryKeys;
      string[] headerKeys = StringArrayFactory.CreateArray(EmbeddedResourceReader.ReadInt32(35696));
      headerKeys [EmbeddedResourceReader.ReadInt32(35700)] = ResourceStrings.ReadString(28248);
      headerKeys [EmbeddedResourceReader.ReadInt32(35704)] = ResourceStrings.ReadString(28289);
      headerKeys [EmbeddedResourceReader.ReadInt32(35708)] = ResourceStrings.ReadString(28330);
      HeaderKeys = headerKeys;
      // Three cookie names; a larger length read from the resource would leave null entries.
      string[] cookieNames = StringArrayFactory.CreateArray(EmbeddedResourceReader.ReadInt32(35712));
      cookieNames [EmbeddedResourceReader.ReadInt32(35716)] = ResourceStrings.ReadString(28345);
      cookieNames [EmbeddedResourceReader.ReadInt32(35720)] = ResourceStrings.ReadString(28394);
      cookieNames [EmbeddedResourceReader.ReadInt32(35724)] = ResourceStrings.ReadString(28421);
      CookieNames = cookieNames;
      // Any non-zero value turns this on; only zero turns it off.
      UseNativeCookies = EmbeddedResourceReader.ReadInt32(35728) != 0;
      // The shared lock object and the other shared instances come from holder classes, so every
      // ResponseCallback uses the same objects rather than one per instance.
      SharedStateLock = ExtraHolder.Value;
      ServerZone = TimeZoneHolder.Value;
      NativeCookies = ItemListHolder.Value;
      // Dictionary taken from a holder keyed by 128-bit values, the same type as the FirstHash and
      // SecondHash properties below.
      cacheVersions = UInt128IntDictionaryHolder.Value;
      // Set explicitly to null; code that reads dnsResolver has to allow for null unless it is
      // assigned later.
      dnsResolver = null;
      cacheControl = CacheControlHolder.Value;
      // The client instance comes from a holder and is assigned last, after all the settings above
      // have been read.
      httpClient = OkHttpClientHolder.Value;
    }
    /// <summary>
    /// Read-only; returns HasHeader, so it reports whatever that field currently holds, with no
    /// check of its own.
    /// </summary>
    public bool IsLoaded {
      get { return HasHeader; }
    }
    
    /// <summary>
    /// Write-only; the value goes into Flags unchanged, so a caller cannot read back what it set
    /// through this property.
    /// </summary>
    public int PageSize {
      set { Flags = value; }
    }
    
    /// <summary>
    /// Write-only; stores the value in Revision with no range check, so negative values are kept as
    /// given.
    /// </summary>
    public int RetryCount {
      set { Revision = value; }
    }
    
    /// <summary>
    /// The only read-write numeric property; get and set both go to LastTick.
    /// </summary>
    public int Priority {
      get { return LastTick; }
      set { LastTick = value; }
    }
    
    /// <summary>
    /// Write-only; the long is stored in Hash unchanged.
    /// </summary>
    public long MaxBytes {
      set { Hash = value; }
    }
    
    /// <summary>
    /// The setter writes the same value to both CachedHost and CachedPath, but the getter returns
    /// only CachedHost. If either field is later changed on its own, the getter can return
    /// something other than the last value set here.
    /// </summary>
    public string SourceUrl {
      get { return CachedHost; }
      set { CachedHost = value; CachedPath = value; }
    }
    
    /// <summary>
    /// Read-only; returns CachedProtocol, and nothing in this class sets it through this property.
    /// </summary>
    public string ErrorMessage {
      get { return CachedProtocol; }
    }
    
    /// <summary>
    /// Write-only; stores the 128-bit value in pendingHash.
    /// </summary>
    public global::ContentReader.CityHash.uint128 FirstHash {
      set { pendingHash = value; }
    }
    
    /// <summary>
    /// Write-only; stores the 128-bit value in Checksum2, separately from FirstHash.
    /// </summary>
    public global::ContentReader.CityHash.uint128 SecondHash {
      set { Checksum2 = value; }
    }
  }
}
