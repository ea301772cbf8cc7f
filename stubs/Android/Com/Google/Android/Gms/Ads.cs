// Stands in for the namespace Com.Google.Android.Gms.Ads of the Play Services Ads binding, which
// ContentReader/AdRowView.cs imports without using a type from it; the ad types are in Android.Gms.Ads.
namespace Com.Google.Android.Gms.Ads
{
	public static class GmsAdsNamespace
	{
	}
}
