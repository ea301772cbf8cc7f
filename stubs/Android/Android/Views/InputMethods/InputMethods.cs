// Stands in for Android.Views.InputMethods of Mono.Android, which the code imports without using a type from it.
namespace Android.Views.InputMethods
{
    public sealed class InputMethodManager : Java.Lang.Object { }
}
