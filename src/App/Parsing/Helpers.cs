/*
 * Gathers small static utilities for the parsing code: typed casts that return null instead of
 * throwing, array-length readers that widen Length to nuint, array factories, a four-string
 * concatenation, and several callback and lifecycle interfaces. Most classes here are holders,
 * each exposing one static Value field that acts as a single process-wide slot for a value of one
 * type. Holders start out null and keep whatever was last assigned. Nothing here synchronizes
 * access, so callers on different threads must order their own reads and writes. The helper
 * methods keep no state and never read or write the holders.
 */
namespace App.Parsing
{
	internal sealed class LinearLayoutCaster
	{
		/// <summary>
		/// Uses the as operator, so it returns null both when value is null and when it is some
		/// other type; callers must null-check rather than expect an InvalidCastException.
		/// </summary>
		internal static Android.Widget.LinearLayout AsLinearLayout(object value)
		{
			return value as Android.Widget.LinearLayout;
		}
	}

	internal sealed class BookmarkPageArrayLength
	{
		/// <summary>
		/// Converts Length to nuint. An array length is never negative, so the value is kept
		/// unchanged, e.g. 5 stays 5. A null array throws NullReferenceException instead of
		/// yielding 0.
		/// </summary>
		internal static nuint GetLength(DorleZa.BookmarkPageView.BookmarkAdapter.HashPosition[] items)
		{
			return (nuint)items.Length;
		}
	}

	internal sealed class PageEntryArrayLength
	{
		/// <summary>
		/// Applies the same widening to a group table array. An empty array yields 0.
		/// </summary>
		internal static nuint GetLength(PatternMatcher.GroupTable[] items)
		{
			return (nuint)items.Length;
		}
	}

	internal sealed class StringConcatenator2
	{
		/// <summary>
		/// Joins the four strings left to right. C# concatenation treats a null argument as empty,
		/// so ("a", null, "b", "c") gives "abc", and all-null input gives an empty string rather
		/// than null.
		/// </summary>
		internal static string Concat(string first, string second, string third, string fourth)
		{
			return first + second + third + fourth;
		}
	}

	internal sealed class ItemArrayLength
	{
		/// <summary>
		/// The cast cannot overflow, because nuint is at least as wide as any non-negative int.
		/// </summary>
		internal static nuint GetLength(ArchiveEntryReader.FlagSet[] items)
		{
			return (nuint)items.Length;
		}
	}

	internal sealed class ResourceArrayLength
	{
		/// <summary>
		/// Reads the length of a subscriber array the same way. The array itself is not copied or
		/// inspected.
		/// </summary>
		internal static nuint GetLength(ThreadCallRegistry.Subscriber[] items)
		{
			return (nuint)items.Length;
		}
	}

	internal sealed class UIntArrayFactory
	{
		/// <summary>
		/// Allocates a zero-filled array. Length 0 gives an empty array rather than null, and a
		/// negative length throws OverflowException.
		/// </summary>
		internal static uint[] CreateUIntArray(int length)
		{
			return new uint[length];
		}
	}

	internal sealed class AdViewCaster
	{
		/// <summary>
		/// Returns null for a null or mismatched object, the same as the other as-based casts.
		/// </summary>
		internal static ContentReader.AdView AsAdView(object value)
		{
			return value as ContentReader.AdView;
		}
	}

	internal sealed class ItemRecordArrayLength
	{
		/// <summary>
		/// Reads the length of a query parameter array. A null argument throws rather than
		/// returning 0.
		/// </summary>
		internal static nuint GetLength(ArchiveEntryReader.QueryParameter[] items)
		{
			return (nuint)items.Length;
		}
	}

	internal sealed class BoolArrayLength
	{
		/// <summary>
		/// Reads the length of a bool array. It counts every slot, not only the ones set to true.
		/// </summary>
		internal static nuint GetLength(bool[] items)
		{
			return (nuint)items.Length;
		}
	}

	internal sealed class StringIntDictionaryCaster
	{
		/// <summary>
		/// Succeeds only when the runtime type is Dictionary&lt;string, int&gt; or derives from it.
		/// A dictionary with other key or value types yields null.
		/// </summary>
		internal static System.Collections.Generic.Dictionary<string, int> AsStringIntDictionary(object value)
		{
			return value as System.Collections.Generic.Dictionary<string, int>;
		}
	}

	internal sealed class ListItemArrayLength
	{
		/// <summary>
		/// Reads the length of a worker array, widened to nuint.
		/// </summary>
		internal static nuint GetLength(TimerQueue.Worker[] items)
		{
			return (nuint)items.Length;
		}
	}

	internal sealed class ListPageViewCaster
	{
		/// <summary>
		/// Returns null instead of throwing when the object is not a ListPageView.
		/// </summary>
		internal static DorleZa.ListPageView AsListPageView(object value)
		{
			return value as DorleZa.ListPageView;
		}
	}

	internal sealed class ItemJaggedFactory
	{
		/// <summary>
		/// Creates only the outer array. Each of the length rows is null until assigned, so a
		/// length of 3 gives three null entries that must be filled before they are indexed.
		/// </summary>
		internal static PatternMatcher.BlockRecord[][] CreateJagged(int length)
		{
			return new PatternMatcher.BlockRecord[length][];
		}
	}

	internal sealed class ItemArrayCaster
	{
		/// <summary>
		/// Returns null when the object is null or is not a ParamGroup array.
		/// </summary>
		internal static PatternMatcher.ParamGroup[] AsItemArray(object value)
		{
			return value as PatternMatcher.ParamGroup[];
		}
	}

	internal sealed class TitleContentItemArrayLength
	{
		/// <summary>
		/// Reads the length of a title content item array, widened to nuint.
		/// </summary>
		internal static nuint GetLength(ContentReader.DataFile.TitleContentParamReader.TitleContentItem[] items)
		{
			return (nuint)items.Length;
		}
	}

	internal sealed class ChildHostCaster
	{
		/// <summary>
		/// Tests against the IChildHost interface, so any implementing class passes, whatever its
		/// concrete type.
		/// </summary>
		internal static IChildHost AsChildHost(object value)
		{
			return value as IChildHost;
		}
	}

	internal sealed class ChunkArrayLength
	{
		/// <summary>
		/// Reads the length of a flag text entry array, widened to nuint.
		/// </summary>
		internal static nuint GetLength(ArchiveEntryReader.FlagTextEntry[] items)
		{
			return (nuint)items.Length;
		}
	}

	internal sealed class WebViewCaster
	{
		/// <summary>
		/// Returns null instead of throwing when the object is not a WebView.
		/// </summary>
		internal static ContentReader.WebView AsWebView(object value)
		{
			return value as ContentReader.WebView;
		}
	}

	internal sealed class LongArrayLength
	{
		/// <summary>
		/// Reads the length of a long array. The nuint result matches the other length readers.
		/// </summary>
		internal static nuint GetLength(long[] items)
		{
			return (nuint)items.Length;
		}
	}

	internal sealed class ViewPagerHolder
	{
		/// <summary>
		/// Holds a shared slot for a ViewPager. Assigning a new value replaces the old one for
		/// every reader.
		/// </summary>
		internal static Android.Support.V4.View.ViewPager Value;
	}

	/// <summary>
	/// Describes a control with an integer Progress and adjustable bounds. The interface does not
	/// itself require Progress to stay within the range passed to SetBounds.
	/// </summary>
	internal interface IRangeControl
	{
		int Progress
		{
			get;
			set;
		}

		void SetBounds(int minimum, int maximum);
	}

	internal sealed class ItemListHolder
	{
		internal static System.Collections.Generic.List<ResponseCallback.CookieEntry> Value;
	}

	internal sealed class SocketTimeoutHolder
	{
		internal static Java.Net.SocketTimeoutException Value;
	}

	internal sealed class IntentHolder
	{
		internal static Android.Content.Intent Value;
	}

	/// <summary>
	/// Declares the callbacks for web view events: drawing and loading milestones, script
	/// execution, stopping, showing and hiding a full-screen view, and creating, closing and
	/// finishing windows. It also declares read-only queries for CreateWindowed and LoadingView.
	/// </summary>
	internal interface IWebViewListener
	{
		void OnPageDrawFinish();
		void OnPageFinish();
		void OnExecuteScript();
		void OnStopLoading();
		/// <summary>
		/// Receives both the web view and the view to show, while the hide callback receives only
		/// the view.
		/// </summary>
		void OnShowFullScreenView(ContentReader.WebView webview, Android.Views.View view);
		void OnHideFullScreenView(Android.Views.View view);
		void OnCreateWindow(ContentReader.WebView view);
		void OnCloseWindow();
		void OnFinishWindow();

		bool CreateWindowed
		{
			get;
		}

		Android.Views.View LoadingView
		{
			get;
		}

		bool redirectUrl(string url);
	}

	internal sealed class JaggedRecordArrayHolder
	{
		/// <summary>
		/// Holds the outer jagged array. Individual rows may still be null even when the outer
		/// array is set.
		/// </summary>
		internal static PatternMatcher.BlockGroup[][] Value;
	}

	internal sealed class CryptoStreamHolder
	{
		/// <summary>
		/// Stores only a reference. Nothing here disposes the stream, so releasing it stays with
		/// whoever assigned it.
		/// </summary>
		internal static System.Security.Cryptography.CryptoStream Value;
	}

	internal sealed class WebViewHolder
	{
		internal static ContentReader.WebView Value;
	}

	/// <summary>
	/// Declares a single parameterless initialize method. Compare IListInitializable, whose
	/// initialize takes a ListView.
	/// </summary>
	internal interface IInitializable
	{
		void initialize();
	}

	internal sealed class TitleContentItemJaggedHolder
	{
		internal static ContentReader.DataFile.TitleContentParamReader.TitleContentItem[][] Value;
	}

	internal sealed class RecordArrayHolder
	{
		internal static PatternMatcher.CellKey[] Value;
	}

	internal sealed class DomainItemListHolder
	{
		internal static System.Collections.Generic.List<ContentReader.DataFile.TitleContentExecuter.DomainItem> Value;
	}

	internal sealed class RequestHolder
	{
		internal static Square.OkHttp3.Request Value;
	}

	internal sealed class ByteJaggedHolder
	{
		/// <summary>
		/// Holds a jagged byte array. The outer array and each inner array can be null
		/// independently.
		/// </summary>
		internal static byte[][] Value;
	}

	internal sealed class MatrixHolder
	{
		internal static Android.Graphics.Matrix Value;
	}

	internal sealed class CryptoTransformHolder
	{
		internal static System.Security.Cryptography.ICryptoTransform Value;
	}

	internal sealed class UInt128IntDictionaryHolder
	{
		/// <summary>
		/// Keys the dictionary by the CityHash uint128 type, so lookups depend on that type's
		/// equality and hash code.
		/// </summary>
		internal static System.Collections.Generic.Dictionary<ContentReader.CityHash.uint128, int> Value;
	}

	internal sealed class WeakActivityHolder
	{
		/// <summary>
		/// Holds the activity through a WeakReference, so this slot does not by itself keep it
		/// alive. TryGetTarget can return false once the activity is collected.
		/// </summary>
		internal static System.WeakReference<ContentReader.Activity> Value;
	}

	internal sealed class RowViewHolder
	{
		internal static ContentReader.RowView Value;
	}

	internal sealed class AdViewHolder
	{
		internal static Android.Gms.Ads.AdView Value;
	}

	internal sealed class AdRequestHolder
	{
		internal static Android.Gms.Ads.AdRequest Value;
	}

	internal sealed class TextViewHolder
	{
		internal static ContentReader.TextView Value;
	}

	internal sealed class StreamHolder
	{
		internal static System.IO.Stream Value;
	}

	internal sealed class DomainHeaderDictionaryHolder
	{
		/// <summary>
		/// Keys this dictionary by uint128 as well, mapping each key to a domain header item.
		/// </summary>
		internal static System.Collections.Generic.Dictionary<ContentReader.CityHash.uint128, ContentReader.DataFile.DomainInitializeParam.DomainHeaderItem> Value;
	}

	internal sealed class ValueCallbackHolder
	{
		internal static Android.Webkit.IValueCallback Value;
	}

	internal sealed class ObjectHolder
	{
		/// <summary>
		/// Holds an untyped value. Reading it back needs a cast, such as the as-based helpers
		/// above, which yield null on a type mismatch.
		/// </summary>
		internal static object Value;
	}

	internal sealed class ValueAnimatorHolder
	{
		internal static Android.Animation.ValueAnimator Value;
	}

	internal sealed class ChildArrayHolder
	{
		internal static PatternMatcher.ParsedToken[] Value;
	}

	internal sealed class BitmapHolder
	{
		internal static ContentReader.Bitmap Value;
	}

	internal sealed class ImageRowViewHolder
	{
		internal static ContentReader.ImageRowView Value;
	}

	internal sealed class StringBuilderHolder
	{
		internal static System.Text.StringBuilder Value;
	}

	internal sealed class PagerPageViewListHolder
	{
		internal static System.Collections.Generic.List<ContentReader.PagerPageView> Value;
	}

	internal sealed class CategorySettingArrayHolder
	{
		internal static ContentReader.DataFile.CategoryReader.CategorySettingItem[] Value;
	}

	/// <summary>
	/// Declares a single refreshStyle method with no arguments and no result.
	/// </summary>
	internal interface IStyleRefreshable
	{
		void refreshStyle();
	}

	internal sealed class JavaObjectHolder
	{
		internal static Java.Lang.Object Value;
	}

	internal sealed class ActivityHolder
	{
		internal static ContentReader.Activity Value;
	}

	internal sealed class FileHolder
	{
		internal static Java.IO.File Value;
	}

	internal sealed class ActionHolder
	{
		internal static System.Action Value;
	}

	internal sealed class BoolArrayHolder
	{
		internal static bool[] Value;
	}

	internal sealed class CheckRowViewHolder
	{
		internal static ContentReader.CheckRowView Value;
	}

	internal sealed class SecureRandomHolder
	{
		internal static Java.Security.SecureRandom Value;
	}

	/// <summary>
	/// Declares a teardown that takes a bool. This is separate from IChildHost.Destroy, which takes
	/// a ListView instead.
	/// </summary>
	internal interface IDestroyable
	{
		void Destroy(bool recycled);
	}

	internal sealed class CallHolder
	{
		internal static Square.OkHttp3.ICall Value;
	}

	internal sealed class ExtraHolder
	{
		/// <summary>
		/// Holds a MonitorLock instance in one shared slot.
		/// </summary>
		internal static MonitorLock Value;
	}

	internal sealed class JaggedArrayHolder
	{
		internal static PatternMatcher.BlockGroup[] Value;
	}

	internal sealed class BitmapDrawableHolder
	{
		internal static Android.Graphics.Drawables.BitmapDrawable Value;
	}

	internal sealed class ItemHolder
	{
		internal static ResponseCallback Value;
	}

	internal sealed class AttributeSetHolder
	{
		internal static Android.Util.IAttributeSet Value;
	}

	internal sealed class BookmarkItemArrayHolder
	{
		internal static ContentReader.DataFile.BookmarkExecuter.BookmarkItem[] Value;
	}

	internal sealed class StreamReaderHolder
	{
		internal static System.IO.StreamReader Value;
	}

	internal sealed class IntArrayHolder
	{
		internal static int[] Value;
	}

	internal sealed class ContentRelationArrayHolder
	{
		internal static ContentReader.ContentDownloadProcess.ContentRelationItem[] Value;
	}

	internal sealed class GestureDetectorHolder
	{
		internal static Android.Views.GestureDetector Value;
	}

	internal sealed class EncodingHolder
	{
		internal static System.Text.Encoding Value;
	}

	internal sealed class DrawableHolder
	{
		internal static Android.Graphics.Drawables.Drawable Value;
	}

	/// <summary>
	/// Declares a single bool query, canBack.
	/// </summary>
	internal interface IBackHandler
	{
		bool canBack();
	}

	internal sealed class Rfc2898Holder
	{
		internal static System.Security.Cryptography.Rfc2898DeriveBytes Value;
	}

	internal sealed class CharArrayHolder
	{
		internal static char[] Value;
	}

	internal sealed class ViewGroupHolder
	{
		internal static Android.Views.ViewGroup Value;
	}

	internal sealed class StringListHolder
	{
		internal static System.Collections.Generic.List<string> Value;
	}

	internal sealed class CacheControlHolder
	{
		internal static Square.OkHttp3.CacheControl Value;
	}

	/// <summary>
	/// Waited has both a getter and a setter, so implementers must allow callers to change it as
	/// well as read it. equalsThreadProcessId compares against an int id, while process takes a
	/// long id.
	/// </summary>
	internal interface IWaitable
	{
		bool Waited
		{
			get;
			set;
		}

		bool equalsThreadProcessId(int threadprocessid);
		void process(long uniqueid);
	}

	internal sealed class LinearLayoutHolder
	{
		internal static Android.Widget.LinearLayout Value;
	}

	/// <summary>
	/// Holds a ChunkAccumulator.
	/// </summary>
	internal sealed class ViewHolderSlot
	{
		internal static ChunkAccumulator Value;
	}

	internal sealed class HostItemArrayHolder
	{
		internal static ContentReader.DataFile.HostsExecuter.HostItem[] Value;
	}

	internal sealed class StringHolder
	{
		internal static string Value;
	}

	/// <summary>
	/// Keys cached Bitmap instances by uint128. Removing an entry does not recycle its bitmap.
	/// </summary>
	internal sealed class UInt128BitmapDictionaryHolder
	{
		internal static System.Collections.Generic.Dictionary<ContentReader.CityHash.uint128, ContentReader.Bitmap> Value;
	}

	internal sealed class FileStreamHolder
	{
		internal static System.IO.FileStream Value;
	}

	internal sealed class AndroidBitmapHolder
	{
		internal static Android.Graphics.Bitmap Value;
	}

	internal sealed class TimeInterpolatorHolder
	{
		internal static Android.Animation.ITimeInterpolator Value;
	}

	internal sealed class IPAddressArrayHolder
	{
		/// <summary>
		/// Holds an IPAddress array. An empty array and a null value are distinct states.
		/// </summary>
		internal static System.Net.IPAddress[] Value;
	}

	internal sealed class DestroyForceHolder
	{
		internal static ContentReader.IDestroyForce Value;
	}

	internal sealed class PagerPageViewHolder
	{
		internal static ContentReader.PagerPageView Value;
	}

	internal sealed class ItemJaggedArrayHolder
	{
		internal static PatternMatcher.BlockRecord[][] Value;
	}

	internal sealed class AppParamReaderHolder
	{
		internal static ContentReader.AppParamReader Value;
	}

	internal sealed class ItemArrayHolder
	{
		internal static PatternMatcher.BlockRecord[] Value;
	}

	internal sealed class StringArrayHolder
	{
		internal static string[] Value;
	}

	internal sealed class IntSByteDictionaryHolder
	{
		internal static System.Collections.Generic.Dictionary<int, sbyte> Value;
	}

	internal sealed class ItemRecordListHolder
	{
		internal static System.Collections.Generic.List<PatternMatcher.BreakResult> Value;
	}

	/// <summary>
	/// Is typed by the IWaitable interface above, so any implementing class can be stored.
	/// </summary>
	internal sealed class WaitableHolder
	{
		internal static IWaitable Value;
	}

	internal sealed class ViewHolder
	{
		internal static Android.Views.View Value;
	}

	internal sealed class ItemArrayHolder2
	{
		internal static PatternMatcher.IndexedValue[] Value;
	}

	internal sealed class WebChromeClientHolder
	{
		internal static Android.Webkit.WebChromeClient Value;
	}

	internal sealed class ButtonHolder
	{
		internal static Android.Widget.Button Value;
	}

	internal sealed class FloatArrayHolder
	{
		internal static float[] Value;
	}

	/// <summary>
	/// Declares saveCache, which receives the same AppParamReader type that IPausable.pause
	/// receives, plus a bool pause flag.
	/// </summary>
	internal interface ICacheSaver
	{
		void saveCache(ContentReader.AppParamReader paramreader, bool pauseflg);
	}

	internal sealed class SocketExceptionHolder
	{
		internal static Java.Net.SocketException Value;
	}

	internal sealed class ByteArrayHolder
	{
		internal static byte[] Value;
	}

	internal sealed class RequestBodyHolder
	{
		internal static Square.OkHttp3.RequestBody Value;
	}

	internal sealed class ItemArrayHolder3
	{
		internal static PatternMatcher.CountedValue[] Value;
	}

	/// <summary>
	/// Pairs a read-only Childed flag with a Destroy that takes the ListView. IListInitializable
	/// and IListLifecycle declare the same Childed property, so one class can satisfy all three
	/// with a single implementation.
	/// </summary>
	internal interface IChildHost
	{
		bool Childed
		{
			get;
		}

		void Destroy(ContentReader.ListView lstView);
	}

	internal sealed class IntHashSetHolder
	{
		internal static System.Collections.Generic.HashSet<int> Value;
	}

	internal sealed class ResponseHolder
	{
		internal static Square.OkHttp3.Response Value;
	}

	/// <summary>
	/// Declares its own Dispose instead of extending IDisposable, so a variable of this interface
	/// type cannot be used in a using statement.
	/// </summary>
	internal interface IRunnableDisposable
	{
		void Run();
		void Dispose();
	}

	internal sealed class WebViewClientHolder
	{
		internal static Android.Webkit.WebViewClient Value;
	}

	internal sealed class ImageUrlRowViewHolder
	{
		internal static ContentReader.ImageUrlRowView Value;
	}

	internal sealed class ListViewHolder
	{
		internal static ContentReader.ListView Value;
	}

	internal sealed class ShortArrayHolder
	{
		internal static short[] Value;
	}

	internal sealed class LongListHolder
	{
		internal static System.Collections.Generic.List<long> Value;
	}

	internal sealed class AdListenerHolder
	{
		internal static Android.Gms.Ads.AdListener Value;
	}

	internal sealed class IntListHolder
	{
		internal static System.Collections.Generic.List<int> Value;
	}

	internal sealed class ContentAdViewHolder
	{
		internal static ContentReader.AdView Value;
	}

	internal sealed class MenuItemHolder
	{
		internal static Android.Views.IMenuItem Value;
	}

	/// <summary>
	/// Declares resume with no argument and pause with an AppParamReader.
	/// </summary>
	internal interface IPausable
	{
		void resume();
		void pause(ContentReader.AppParamReader paramreader);
	}

	internal sealed class OkHttpClientHolder
	{
		internal static Square.OkHttp3.OkHttpClient Value;
	}

	internal sealed class UnknownHostHolder
	{
		internal static Java.Net.UnknownHostException Value;
	}

	internal sealed class ProxyHolder
	{
		internal static Java.Net.Proxy Value;
	}

	internal sealed class TimeZoneHolder
	{
		internal static System.TimeZoneInfo Value;
	}

	internal sealed class LongArrayHolder
	{
		internal static long[] Value;
	}

	internal sealed class FileInfoHolder
	{
		internal static System.IO.FileInfo Value;
	}

	internal sealed class BorderViewHolder
	{
		internal static ContentReader.BorderView Value;
	}

	internal sealed class RectHolder
	{
		internal static Android.Graphics.Rect Value;
	}

	internal sealed class PagerAdapterHolder
	{
		internal static Android.Support.V4.View.PagerAdapter Value;
	}

	internal sealed class ConnectExceptionHolder
	{
		internal static Java.Net.ConnectException Value;
	}
}
