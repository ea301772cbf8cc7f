using System.Linq;
using System.Text;
using Android.App;
using Android.Webkit;
using Android.Content;
using Android.OS;
using Android.Graphics;
using Android.Views;
using Android.Views.InputMethods;
using Android.Preferences;
using Android.Widget;
using Android.Locations;
using System.Security.Cryptography;
using ContentReader;

namespace ContentReader
{
	/// <summary>
	/// Accumulates parameter text; the read, output and delete defaults do nothing.
	/// </summary>
	public class AppParamReader : ParamReader
	{
		/// <summary>
		/// Text array has eight entries against seven type indexes; entries are not positionally
		/// paired by this class. Not readonly, because the ApplicationExecuter constructor replaces
		/// both tables with its own.
		/// </summary>
		protected internal string[] PARAMITEMTYPES_TEXT = new string[] { "", "&&", ")>", "@", "@", "@@", "@@", ".." };
		protected internal int[] PARAMITEMTYPES_INDEX = new int[] { PARAMITEMTYPE_BREAK, PARAMITEMTYPE_COUNT, PARAMITEMTYPE_LAYOUT, PARAMITEMTYPE_PARAM, PARAMITEMTYPE_POSITION, PARAMITEMTYPE_UPDATEDATE, PARAMITEMTYPE_VERSION };
		protected System.Text.StringBuilder _text;
		public AppParamReader()
		{
			_text = new System.Text.StringBuilder();
		}
		protected internal static readonly int PARAMITEMTYPE_BREAK = 0;
		protected internal static readonly int PARAMITEMTYPE_COUNT = 1;
		protected internal static readonly int PARAMITEMTYPE_LAYOUT = 2;
		protected internal static readonly int PARAMITEMTYPE_PARAM = 3;
		protected internal static readonly int PARAMITEMTYPE_POSITION = 4;
		protected internal static readonly int PARAMITEMTYPE_UPDATEDATE = 5;
		protected internal static readonly int PARAMITEMTYPE_VERSION = 6;

		/// <summary>
		/// Names of the system values the ad page asks ReadSystemValue for. Hidden like the other
		/// keys; no value is known.
		/// </summary>
		public sealed class SystemValueKeys
		{
			public readonly string TIME_SWITCH_BACKGROUND;
			public readonly string TIME_SWITCH_BACKGROUND_DARK;
			public readonly string SUPPORT_AUTO_THEME;
			public readonly string SUPPORT_DISCOVER_FEED;
			public readonly string SUPPORT_SET_ORIENTATION;
			public readonly string SHOW_SETTING_MORE_APPS;
		}

		public static readonly SystemValueKeys INSTANCE = new SystemValueKeys();

		/// <summary>
		/// Returns the value the system environment holds under key, or "true"/"false" for
		/// defaultValue when it holds none or the key is unknown. Callers compare the result with "true".
		/// </summary>
		public static string ReadSystemValue(string key, bool defaultValue = true)
		{
			// The keys are hidden, so an unknown (null) key holds no value.
			string value = key == null ? null : System.Environment.GetEnvironmentVariable(key);
			if (value == null)
			{
				return defaultValue ? "true" : "false";
			}
			return value;
		}

		public string getParam(int position)
		{
			// Returns null when position is at or past the end. Example: length 5, position 5
			// gives 5 - 5 < 1, so null; position 3 gives the last two characters.
			if (_text.Length - position < 1)
				return null;
			return _text.ToString(position, _text.Length - position);
		}

		public int Length
		{
			get
			{
				return _text.Length;
			}
			set
			{
				// Setting Length truncates the text, or pads it with '\0' characters when longer.
				_text.Length = value;
			}
		}

		public void append(int data)
		{
			// Invariant culture keeps numbers free of locale group separators or other digit
			// forms.
			_text.Append(data.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}
		public void append(long data)
		{
			_text.Append(data.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		public void append(char data)
		{
			_text.Append(data);
		}
		public void append(char[] data)
		{
			_text.Append(data);
		}

		public void append(string data)
		{
			_text.Append(data);
		}

		public virtual string read()
		{
			return null;
		}
		public virtual bool output()
		{
			return true;
		}
		public virtual bool delete()
		{
			return false;
		}
	}
}
