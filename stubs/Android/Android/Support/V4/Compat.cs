// Stands in for Android.Support.V4.Content.ContextCompat and Android.Support.V4.App.ActivityCompat (support library v4):
// permission checks and requests go to the host's runtime permissions (Android.App.HostPermissions).
using Android.App;
using Android.Content;
using Android.Content.PM;

namespace Android.Support.V4.Content
{
    public class ContextCompat : Java.Lang.Object
    {
        public static Permission CheckSelfPermission(Context context, string permission)
            => permission == null ? throw new System.ArgumentNullException(nameof(permission)) : HostPermissions.Check(permission);
    }
}

namespace Android.Support.V4.App
{
    public class ActivityCompat : Android.Support.V4.Content.ContextCompat
    {
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode) => activity.RequestPermissions(permissions, requestCode);
        // Like Android: true once the user has turned the permission down.
        public static bool ShouldShowRequestPermissionRationale(Activity activity, string permission) => HostPermissions.WasDenied(permission);
    }
}
