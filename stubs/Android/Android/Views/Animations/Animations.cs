// Stands in for Android.Views.Animations of Mono.Android: the interpolator interface and LinearInterpolator.
using Android.Animation;

namespace Android.Views.Animations
{
    public interface IInterpolator : ITimeInterpolator { }

    public class LinearInterpolator : Java.Lang.Object, IInterpolator
    {
        public float GetInterpolation(float input) => input;
    }
}
