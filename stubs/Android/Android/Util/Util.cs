// Stands in for Android.Util of Mono.Android: display metrics, dimension conversion and the attribute-set marker.
namespace Android.Util
{
    public interface IAttributeSet : Android.Runtime.IJavaObject { }

    public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2, Pt = 3, In = 4, Mm = 5 }

    // A medium-density (160 dpi) screen unless the launcher or a test sets others.
    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density = 1f;
        public float ScaledDensity = 1f;
        public float Xdpi = 160f;
    }

    public class TypedValue : Java.Lang.Object
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics) => unit switch
        {
            ComplexUnitType.Px => value,
            ComplexUnitType.Dip => value * metrics.Density,
            ComplexUnitType.Sp => value * metrics.ScaledDensity,
            ComplexUnitType.Pt => value * metrics.Xdpi / 72f,
            ComplexUnitType.In => value * metrics.Xdpi,
            ComplexUnitType.Mm => value * metrics.Xdpi / 25.4f,
            _ => 0f,
        };
    }
}
