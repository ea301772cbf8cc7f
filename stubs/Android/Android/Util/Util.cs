// Stands in for Android.Util of Mono.Android: display metrics, dimension conversion and the attribute-set marker.
namespace Android.Util
{
    public interface IAttributeSet : Android.Runtime.IJavaObject { }

    public enum ComplexUnitType { Dip = 1 }

    // A medium-density (160 dpi) screen.
    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density = 1f;
        public float ScaledDensity = 1f;
    }

    public class TypedValue : Java.Lang.Object
    {
        // Only density-independent pixels are converted here.
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics) => value * metrics.Density;
    }
}
