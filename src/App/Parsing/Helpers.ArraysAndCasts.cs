namespace App.Parsing
{
	internal sealed class StringConcatenator
	{
		/// <summary>
		/// A null argument adds nothing, so two nulls give an empty string, not null.
		/// </summary>
		internal static string Concat(string first, string second)
		{
			return first + second;
		}
	}

	internal sealed class StringConcat3
	{
		internal static string Concatenate(string first, string second, string third)
		{
			// Null arguments add nothing, so three nulls give an empty string, not null.
			return first + second + third;
		}
	}

	internal sealed class StringArrayConcat
	{
		/// <summary>
		/// Joins the elements with no separator; null elements add nothing, and a null array throws
		/// ArgumentNullException.
		/// </summary>
		internal static string JoinStrings(string[] values)
		{
			return string.Concat(values);
		}
	}

	/// <summary>
	/// All elements start null; a negative length throws OverflowException.
	/// </summary>
	internal sealed class StringArrayFactory
	{
		internal static string[] CreateArray(int length)
		{
			return new string[length];
		}
	}

	internal sealed class IntArrayFactory
	{
		/// <summary>
		/// Elements start at 0. As with every factory here, a negative length throws
		/// OverflowException.
		/// </summary>
		internal static int[] CreateIntArray(int length)
		{
			return new int[length];
		}
	}

	internal sealed class CharArrayFactory
	{
		/// <summary>
		/// Elements start as the '\0' character, not as spaces.
		/// </summary>
		internal static char[] CreateCharArray(int length)
		{
			return new char[length];
		}
	}

	internal sealed class ByteArrayFactory
	{
		internal static byte[] CreateArray(int length)
		{
			return new byte[length];
		}
	}

	internal sealed class BoolArrayFactory
	{
		/// <summary>
		/// Elements start false.
		/// </summary>
		internal static bool[] CreateArray(int length)
		{
			return new bool[length];
		}
	}

	internal sealed class ObjectArrayFactory
	{
		internal static object[] CreateArray(int length)
		{
			return new object[length];
		}
	}

	internal sealed class TimeZoneInfoArrayFactory
	{
		internal static System.TimeZoneInfo[] CreateArray(int length)
		{
			return new System.TimeZoneInfo[length];
		}
	}

	internal sealed class TrustManagerArrayFactory
	{
		internal static Javax.Net.Ssl.ITrustManager[] CreateArray(int length)
		{
			return new Javax.Net.Ssl.ITrustManager[length];
		}
	}

	internal sealed class X509CertificateArrayFactory
	{
		internal static Java.Security.Cert.X509Certificate[] CreateArray(int length)
		{
			return new Java.Security.Cert.X509Certificate[length];
		}
	}

	/// <summary>
	/// Only the outer array is allocated, and each inner slot stays null until assigned.
	/// </summary>
	internal sealed class SectionRecordJaggedFactory
	{
		internal static PatternMatcher.BlockGroup[][] CreateJaggedArray(int length)
		{
			return new PatternMatcher.BlockGroup[length][];
		}
	}

	internal sealed class TileRecordJaggedFactory
	{
		/// <summary>
		/// Inner arrays stay null until assigned, as in SectionRecordJaggedFactory.
		/// </summary>
		internal static PatternMatcher.CountedValue[][] CreateJaggedArray(int length)
		{
			return new PatternMatcher.CountedValue[length][];
		}
	}

	internal sealed class StringArrayLength
	{
		/// <summary>
		/// Length is an int that is never negative, so the cast to nuint keeps the value: 3
		/// elements give 3. A null array throws NullReferenceException. The same holds for every
		/// GetLength below.
		/// </summary>
		internal static nuint GetLength(string[] items)
		{
			return (nuint)items.Length;
		}
	}

	internal sealed class ByteArrayLength
	{
		internal static nuint GetLength(byte[] items)
		{
			return (nuint)items.Length;
		}
	}

	internal sealed class IntArrayLength
	{
		internal static nuint GetLength(int[] items)
		{
			return (nuint)items.Length;
		}
	}

	internal sealed class CharArrayLength
	{
		internal static nuint GetLength(char[] items)
		{
			return (nuint)items.Length;
		}
	}

	/// <summary>
	/// Counts only the outer array, not the strings of the inner ones.
	/// </summary>
	internal sealed class StringJaggedArrayLength
	{
		internal static nuint GetLength(string[][] items)
		{
			return (nuint)items.Length;
		}
	}

	internal sealed class FooterRecordLength
	{
		internal static nuint GetLength(PatternMatcher.ParsedToken[] items)
		{
			return (nuint)items.Length;
		}
	}

	internal sealed class ArticleRecordLength
	{
		internal static nuint GetLength(PatternMatcher.ParamPart[] items)
		{
			return (nuint)items.Length;
		}
	}

	internal sealed class BannerRecordLength
	{
		internal static nuint GetLength(PatternMatcher.ParsedLabel[] items)
		{
			return (nuint)items.Length;
		}
	}

	internal sealed class GridRecordLength
	{
		internal static nuint GetLength(PatternMatcher.ParamGroup[] items)
		{
			return (nuint)items.Length;
		}
	}

	internal sealed class HeaderRecordLength
	{
		internal static nuint GetLength(PatternMatcher.OptionSegment[] items)
		{
			return (nuint)items.Length;
		}
	}

	internal sealed class MenuRecordLength
	{
		internal static nuint GetLength(PatternMatcher.ValueEntry[] items)
		{
			return (nuint)items.Length;
		}
	}

	internal sealed class PanelRecordLength
	{
		internal static nuint GetLength(PatternMatcher.DescriptorSummary[] items)
		{
			return (nuint)items.Length;
		}
	}

	internal sealed class ListRecordLength
	{
		internal static nuint GetLength(PatternMatcher.BaseRecord[] items)
		{
			return (nuint)items.Length;
		}
	}

	internal sealed class TileRecordLength
	{
		internal static nuint GetLength(PatternMatcher.CountedValue[] items)
		{
			return (nuint)items.Length;
		}
	}

	internal sealed class ReaderLineArrayLength
	{
		internal static nuint GetLength(PatternMatcher.BreakResult[] items)
		{
			return (nuint)items.Length;
		}
	}

	internal sealed class SessionRecordLength
	{
		internal static nuint GetLength(ArchiveEntryReader.BlockInfo[] items)
		{
			return (nuint)items.Length;
		}
	}

	internal sealed class ReportRecordLength
	{
		internal static nuint GetLength(ArchiveEntryReader.ChunkInfo[] items)
		{
			return (nuint)items.Length;
		}
	}

	internal sealed class BookmarkItemLength
	{
		internal static nuint GetLength(ContentReader.DataFile.BookmarkExecuter.BookmarkItem[] items)
		{
			return (nuint)items.Length;
		}
	}

	internal sealed class CategorySettingItemLength
	{
		internal static nuint GetLength(ContentReader.DataFile.CategoryReader.CategorySettingItem[] items)
		{
			return (nuint)items.Length;
		}
	}

	internal sealed class ContentParamItemLength
	{
		internal static nuint GetLength(ContentReader.DataFile.TitleContentParamReader.ContentParamItem[] items)
		{
			return (nuint)items.Length;
		}
	}

	internal sealed class CookieItemLength
	{
		internal static nuint GetLength(ContentReader.DataFile.CookieExecuter.CookieItem[] items)
		{
			return (nuint)items.Length;
		}
	}

	/// <summary>
	/// Gives null for a payload that is not a string, such as the string[] of a list.
	/// </summary>
	internal sealed class StringCast
	{
		internal static string AsString(object value)
		{
			return value as string;
		}
	}

	internal sealed class StringArrayCast
	{
		/// <summary>
		/// Only arrays created as string[] match. An object[] that happens to hold strings gives
		/// null.
		/// </summary>
		internal static string[] AsStringArray(object value)
		{
			return value as string[];
		}
	}

	internal sealed class ObjectArrayCast
	{
		/// <summary>
		/// Array covariance lets any reference-type array match, so a string[] comes back here as
		/// an object[]. An int[] or other value-type array gives null.
		/// </summary>
		internal static object[] AsObjectArray(object value)
		{
			return value as object[];
		}
	}

	internal sealed class FileStreamCast
	{
		internal static System.IO.FileStream AsFileStream(object value)
		{
			// Gives null for any other Stream type, such as a MemoryStream.
			return value as System.IO.FileStream;
		}
	}

	internal sealed class ReaderNodeArrayCaster
	{
		internal static PatternMatcher.CountedValue[] AsNodeItemArray(object value)
		{
			return value as PatternMatcher.CountedValue[];
		}
	}

	internal sealed class ReaderTokenArrayCaster
	{
		internal static PatternMatcher.GroupTable[] AsTokenArray(object value)
		{
			return value as PatternMatcher.GroupTable[];
		}
	}

	internal sealed class ReaderRecordArrayCaster
	{
		internal static PatternMatcher.OptionSegment[] AsRecordArray(object value)
		{
			return value as PatternMatcher.OptionSegment[];
		}
	}

	internal sealed class ReaderSectionArrayCaster
	{
		internal static PatternMatcher.DescriptorSummary[] AsSectionArray(object value)
		{
			return value as PatternMatcher.DescriptorSummary[];
		}
	}

	internal sealed class SectionRecordArrayCast
	{
		internal static PatternMatcher.BlockGroup[] AsSectionRecordArray(object value)
		{
			return value as PatternMatcher.BlockGroup[];
		}
	}

	internal sealed class SummaryRecordArrayCast
	{
		internal static PatternMatcher.BlockRecord[] AsSummaryRecordArray(object value)
		{
			return value as PatternMatcher.BlockRecord[];
		}
	}

	internal sealed class SlideRecordArrayCast
	{
		internal static PatternMatcher.IndexedValue[] AsSlideRecordArray(object value)
		{
			return value as PatternMatcher.IndexedValue[];
		}
	}

	internal sealed class NoticeRecordArrayCast
	{
		internal static PatternMatcher.ElementEntry[] AsNoticeRecordArray(object value)
		{
			return value as PatternMatcher.ElementEntry[];
		}
	}

	/// <summary>
	/// Array covariance lets an array of IndexedTextWithCount match here too.
	/// </summary>
	internal sealed class ListRowArrayCaster
	{
		internal static ArchiveEntryReader.IndexedText[] AsRowArray(object value)
		{
			return value as ArchiveEntryReader.IndexedText[];
		}
	}

	/// <summary>
	/// Gives null for a context that is not this app's Activity.
	/// </summary>
	internal sealed class ActivityCast
	{
		internal static ContentReader.Activity AsActivity(object value)
		{
			return value as ContentReader.Activity;
		}
	}

	internal sealed class PageViewCast
	{
		internal static ContentReader.PageView AsPageView(object value)
		{
			return value as ContentReader.PageView;
		}
	}

	internal sealed class ViewGroupCast
	{
		internal static Android.Views.ViewGroup AsViewGroup(object value)
		{
			return value as Android.Views.ViewGroup;
		}
	}

	internal sealed class ViewCaster
	{
		/// <summary>
		/// ViewGroup derives from View, so a ViewGroup also matches here.
		/// </summary>
		internal static Android.Views.View AsView(object value)
		{
			return value as Android.Views.View;
		}
	}

	internal sealed class RowViewCast
	{
		internal static ContentReader.RowView AsRowView(object value)
		{
			return value as ContentReader.RowView;
		}
	}

	internal sealed class LayoutInflaterCaster
	{
		internal static Android.Views.LayoutInflater AsLayoutInflater(object value)
		{
			return value as Android.Views.LayoutInflater;
		}
	}

	internal sealed class ClipboardManagerCaster
	{
		internal static Android.Content.ClipboardManager AsClipboardManager(object value)
		{
			return value as Android.Content.ClipboardManager;
		}
	}

	internal sealed class WidgetStateCast
	{
		/// <summary>
		/// This is an interface cast: any type that implements IStyleRefreshable matches, whatever
		/// its base class.
		/// </summary>
		internal static IStyleRefreshable AsWidgetState(object value)
		{
			return value as IStyleRefreshable;
		}
	}

	internal sealed class AdSlotCast
	{
		/// <summary>
		/// Any type that implements IRunnableDisposable matches, whatever its base class.
		/// </summary>
		internal static IRunnableDisposable AsAdSlot(object value)
		{
			return value as IRunnableDisposable;
		}
	}

	internal sealed class SocketTimeoutCaster
	{
		/// <summary>
		/// SocketTimeoutException derives from InterruptedIOException, not SocketException, so a
		/// timeout matches here and never in SocketExceptionCast.
		/// </summary>
		internal static Java.Net.SocketTimeoutException AsSocketTimeoutException(object value)
		{
			return value as Java.Net.SocketTimeoutException;
		}
	}

	internal sealed class ConnectExceptionCast
	{
		internal static Java.Net.ConnectException AsConnectException(object value)
		{
			return value as Java.Net.ConnectException;
		}
	}

	internal sealed class UnknownHostExceptionCast
	{
		/// <summary>
		/// UnknownHostException derives from IOException outside the SocketException line, so only
		/// this cast matches it.
		/// </summary>
		internal static Java.Net.UnknownHostException AsUnknownHostException(object value)
		{
			return value as Java.Net.UnknownHostException;
		}
	}

	/// <summary>
	/// ConnectException derives from SocketException, so it matches here too.
	/// </summary>
	internal sealed class SocketExceptionCast
	{
		internal static Java.Net.SocketException AsSocketException(object value)
		{
			return value as Java.Net.SocketException;
		}
	}

	internal sealed class SslSocketCaster
	{
		internal static Javax.Net.Ssl.SSLSocket AsSslSocket(object value)
		{
			// Gives null for a plain Socket that is not an SSLSocket.
			return value as Javax.Net.Ssl.SSLSocket;
		}
	}

	internal sealed class X509TrustManagerCaster
	{
		internal static Javax.Net.Ssl.IX509TrustManager ToX509TrustManager(object value)
		{
			// Gives null for a trust manager that does not implement IX509TrustManager.
			return value as Javax.Net.Ssl.IX509TrustManager;
		}
	}

	internal sealed class DateTimeEquality
	{
		/// <summary>
		/// Compares ticks only; the Kind of the two values is not looked at.
		/// </summary>
		internal static bool Equal(System.DateTime first, System.DateTime second)
		{
			return first == second;
		}
	}

	internal sealed class DateTimeInequality
	{
		/// <summary>
		/// Kind is ignored here too. Two values of 100 ticks, one Utc and one Local, give false.
		/// </summary>
		internal static bool NotEqual(System.DateTime first, System.DateTime second)
		{
			return first != second;
		}
	}

	internal sealed class PageEntryArrayHolder
	{
		/// <summary>
		/// A single shared static slot with no lock. It is null until assigned, and every reader
		/// sees the same array.
		/// </summary>
		internal static DorleZa.WebPageView.PageEntry[] Value;
	}

	internal sealed class ParameterPartArrayHolder
	{
		/// <summary>
		/// Null until assigned, like PageEntryArrayHolder.Value.
		/// </summary>
		internal static ArchiveEntryReader.ParameterPart[] Value;
	}

	internal sealed class QueryParameterArrayHolder
	{
		/// <summary>
		/// Null until assigned, like PageEntryArrayHolder.Value.
		/// </summary>
		internal static ArchiveEntryReader.QueryParameter[] Value;
	}

	internal sealed class WorkerArrays
	{
		/// <summary>
		/// Null until assigned, like PageEntryArrayHolder.Value.
		/// </summary>
		internal static TimerQueue.Worker[] Value;
	}

	internal sealed class EmptyArrays
	{
		/// <summary>
		/// Starts null, not as an empty array, so readers must handle null until it is assigned.
		/// </summary>
		internal static ThreadCallRegistry.Subscriber[] Entries;
	}
}
