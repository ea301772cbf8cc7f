// Stands in for Mono.Android namespaces that the code imports without using any type from them:
// each holds one type so that the import binds.
namespace Android.Database.Sqlite { public sealed class SQLiteDatabase : Java.Lang.Object { } }
namespace Android.Locations { public class LocationManager : Java.Lang.Object { } }
namespace Android.Preferences { public class PreferenceManager : Java.Lang.Object { } }
namespace Android.Provider { public sealed class Settings : Java.Lang.Object { } }
namespace Android.Support.V4.Content.Res { public sealed class ResourcesCompat : Java.Lang.Object { } }
namespace Android.Systems { public sealed class Os : Java.Lang.Object { } }
namespace Android.Telephony { public class TelephonyManager : Java.Lang.Object { } }
