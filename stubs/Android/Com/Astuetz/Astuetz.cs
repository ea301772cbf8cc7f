// Stands in for the Com.Astuetz namespace (the astuetz PagerSlidingTabStrip binding), which the code imports without
// using a type from it.
namespace Com.Astuetz
{
    public sealed class PagerSlidingTabStripAnchor : Java.Lang.Object { }
}
