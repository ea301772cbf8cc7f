// Stands in for Android.Gms.Security (Play Services): the security provider is .NET's own, so nothing needs installing.
namespace Android.Gms.Security
{
    public class ProviderInstaller : Java.Lang.Object
    {
        public static void InstallIfNeeded(Android.Content.Context context) { }
    }
}
