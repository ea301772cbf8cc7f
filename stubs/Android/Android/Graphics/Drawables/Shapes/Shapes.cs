// Stands in for Android.Graphics.Drawables.Shapes of Mono.Android, which the code imports without using a type from it.
namespace Android.Graphics.Drawables.Shapes
{
    public abstract class Shape : Java.Lang.Object { }
}
