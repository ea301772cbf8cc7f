/*
 * Provides static helpers for turning parallel arrays into dictionaries, searching string arrays
 * linearly or by binary search, converting between bytes and hex text, parsing decimal integers
 * from whole strings or index ranges, escaping text byte by byte, and producing random values and
 * time values. Most numeric constants, such as loop starts, steps, bounds, not-found results and
 * boolean returns, are fetched with EmbeddedResourceReader.ReadInt32, ReadInt64 or ReadDouble at
 * the point of use, so the exact behaviour depends on those stored values. The methods do not call
 * one another, except that EncodeEscaped uses ToAsciiDigit. UniqueRandomLong and RandomInRange
 * share random and syncLock, and only UniqueRandomLong reads and writes usedCount, lastTimestamp
 * and usedValues. Callers must pass index ranges that lie inside the arrays and strings being
 * indexed.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace App.Parsing
{
    /// <summary>
    /// Static holder for all the helpers. Its only state is the five static fields, which only the
    /// two random-number methods use.
    /// </summary>
    internal static class Codec
    {
        /// <summary>
        /// Number of filled slots at the front of usedValues for the current lastTimestamp.
        /// UniqueRandomLong resets it whenever the time part changes.
        /// </summary>
        private static int usedCount = EmbeddedResourceReader.ReadInt32(5508);
        /// <summary>
        /// Time part of the most recent UniqueRandomLong result. A later call whose time part
        /// matches this one checks its random part against usedValues.
        /// </summary>
        private static long lastTimestamp = EmbeddedResourceReader.ReadInt32(5512);
        /// <summary>
        /// Random parts already issued for lastTimestamp. Only indices below usedCount are
        /// meaningful. The array grows with Array.Resize and is replaced by a fresh array when a
        /// new time part starts after a large burst.
        /// </summary>
        private static int[] usedValues = IntArrayFactory.CreateIntArray(EmbeddedResourceReader.ReadInt32(5516));
        /// <summary>
        /// Shared by UniqueRandomLong and RandomInRange, which call TryEnter on it before touching
        /// random or the fields above.
        /// </summary>
        private static MonitorLock syncLock = new MonitorLock();
        /// <summary>
        /// One System.Random instance shared by both random methods. System.Random is not safe for
        /// concurrent calls on a single instance, so both methods call it only after
        /// syncLock.TryEnter.
        /// </summary>
        private static Random random = new Random();

        /// <summary>
        /// Pairs keys[i] with values[i] for each index the loop visits, walking from a stored start
        /// index up to the length of keys in stored steps. The result is a Dictionary&lt;string,
        /// sbyte&gt; returned as object, so callers must cast it back.
        /// </summary>
        public static object ToDictionary(string[] keys, sbyte[] values)
        {
            Dictionary<string, sbyte> result = new Dictionary<string, sbyte>();
            int i = EmbeddedResourceReader.ReadInt32(4076);
            // The bound comes from keys alone. values is indexed with the same i, so it needs an
            // entry at every visited key index, or IndexOutOfRangeException is thrown.
            for (int count = (int)StringArrayLength.GetLength(keys); i < count; i += EmbeddedResourceReader.ReadInt32(4080))
            {
                // Dictionary.Add throws ArgumentException on a repeated key and
                // ArgumentNullException on a null key. The keys array must therefore hold
                // distinct, non-null strings.
                result.Add(keys[i], values[i]);
            }
            return result;
        }

        /// <summary>
        /// Same pairing as the sbyte overload, with short values and its own stored start and step.
        /// It has the same rules on duplicate or null keys and on the length of values.
        /// </summary>
        public static object ToDictionary(string[] keys, short[] values)
        {
            Dictionary<string, short> result = new Dictionary<string, short>();
            int i = EmbeddedResourceReader.ReadInt32(4084);
            for (int count = (int)StringArrayLength.GetLength(keys); i < count; i += EmbeddedResourceReader.ReadInt32(4088))
            {
                result.Add(keys[i], values[i]);
            }
            return result;
        }

        /// <summary>
        /// Same pairing as the sbyte overload, with int values and its own stored start and step.
        /// The dictionary comes back typed as object.
        /// </summary>
        public static object ToDictionary(string[] keys, int[] values)
        {
            Dictionary<string, int> result = new Dictionary<string, int>();
            int i = EmbeddedResourceReader.ReadInt32(4092);
            for (int count = (int)StringArrayLength.GetLength(keys); i < count; i += EmbeddedResourceReader.ReadInt32(4096))
            {
                result.Add(keys[i], values[i]);
            }
            return result;
        }

        /// <summary>
        /// Same pairing as the sbyte overload, with char values and its own stored start and step.
        /// Duplicate keys make Add throw partway through, and the partly filled dictionary is
        /// discarded.
        /// </summary>
        public static object ToDictionary(string[] keys, char[] values)
        {
            Dictionary<string, char> result = new Dictionary<string, char>();
            int i = EmbeddedResourceReader.ReadInt32(4100);
            for (int count = (int)StringArrayLength.GetLength(keys); i < count; i += EmbeddedResourceReader.ReadInt32(4104))
            {
                result.Add(keys[i], values[i]);
            }
            return result;
        }

        /// <summary>
        /// Linear scan that returns the index of the first item equal to value, or the stored
        /// not-found value when nothing matches. The first match wins, so with duplicate items the
        /// lowest visited index is reported.
        /// </summary>
        public static int FindExact(string[] items, string value)
        {
            int i = EmbeddedResourceReader.ReadInt32(4108);
            for (int count = (int)StringArrayLength.GetLength(items); i < count; i += EmbeddedResourceReader.ReadInt32(4116))
            {
                // Equals is called on value, so a null value throws NullReferenceException. A null
                // item only fails to match. The StringComparison used is whatever the stored slot
                // holds.
                if (value.Equals(items[i], (StringComparison)EmbeddedResourceReader.ReadInt32(4112)))
                {
                    return i;
                }
            }
            return EmbeddedResourceReader.ReadInt32(4120);
        }

        /// <summary>
        /// Looks for an item equal to the slice of value that starts at start and runs length
        /// chars, scanning items in order.
        /// </summary>
        public static int FindExactRange(string[] items, string value, int start, int length)
        {
            int i = EmbeddedResourceReader.ReadInt32(4124);
            for (int count = (int)StringArrayLength.GetLength(items); i < count; i += EmbeddedResourceReader.ReadInt32(4136))
            {
                string item = items[i];
                // Items whose Length differs from length are skipped before any comparison. This
                // matters because string.Compare with a length compares at most that many chars,
                // so a longer item that shares the slice's chars as its beginning would otherwise
                // compare as 0 and be reported as a match.
                if (length == item.Length)
                {
                    // The offset into item and the StringComparison are both stored values. The
                    // call throws ArgumentOutOfRangeException when start plus length runs past the
                    // end of value.
                    if (string.Compare(value, start, item, EmbeddedResourceReader.ReadInt32(4128), length, (StringComparison)EmbeddedResourceReader.ReadInt32(4132)) == 0)
                    {
                        return i;
                    }
                }
            }
            return EmbeddedResourceReader.ReadInt32(4140);
        }

        /// <summary>
        /// Same scan as FindExact, but the StringComparison comes from a different stored slot.
        /// Whether case is ignored depends on that slot's value, not on the method name.
        /// </summary>
        public static int FindExactIgnoreCase(string[] items, string value)
        {
            int i = EmbeddedResourceReader.ReadInt32(4144);
            for (int count = (int)StringArrayLength.GetLength(items); i < count; i += EmbeddedResourceReader.ReadInt32(4152))
            {
                if (value.Equals(items[i], (StringComparison)EmbeddedResourceReader.ReadInt32(4148)))
                {
                    return i;
                }
            }
            return EmbeddedResourceReader.ReadInt32(4156);
        }

        /// <summary>
        /// Range form of FindExactIgnoreCase with the same length prefilter as FindExactRange. Only
        /// items exactly length chars long are compared, using this method's own stored
        /// StringComparison.
        /// </summary>
        public static int FindExactIgnoreCaseRange(string[] items, string value, int start, int length)
        {
            int i = EmbeddedResourceReader.ReadInt32(4160);
            for (int count = (int)StringArrayLength.GetLength(items); i < count; i += EmbeddedResourceReader.ReadInt32(4172))
            {
                string item = items[i];
                if (length == item.Length)
                {
                    if (string.Compare(value, start, item, EmbeddedResourceReader.ReadInt32(4164), length, (StringComparison)EmbeddedResourceReader.ReadInt32(4168)) == 0)
                    {
                        return i;
                    }
                }
            }
            return EmbeddedResourceReader.ReadInt32(4176);
        }

        /// <summary>
        /// Binary search over the whole of items. The array must already be sorted in the order
        /// that string.Compare gives under the stored StringComparison, or an element that is
        /// present can be missed. low and high enclose the part not yet excluded, and the loop ends
        /// with the stored not-found value once they cross.
        /// </summary>
        public static int BinarySearch(string[] items, string value)
        {
            int low = EmbeddedResourceReader.ReadInt32(4180);
            int high = (int)StringArrayLength.GetLength(items) - EmbeddedResourceReader.ReadInt32(4184);
            while (low <= high)
            {
                // The midpoint adds a share of the gap to low instead of summing low and high, so
                // the arithmetic cannot overflow int even for very large arrays.
                int mid = low + (high - low) / EmbeddedResourceReader.ReadInt32(4188);
                // A null value or item is accepted by string.Compare and sorts before any non-null
                // string, so nulls must sit where that order puts them.
                int cmp = string.Compare(value, items[mid], (StringComparison)EmbeddedResourceReader.ReadInt32(4192));
                if (cmp == 0)
                {
                    return mid;
                }
                // cmp is tested against a stored threshold to pick the half to drop. Each branch
                // moves a bound past mid, so the range shrinks on every pass and the loop
                // terminates.
                if (cmp < EmbeddedResourceReader.ReadInt32(4196))
                {
                    high = mid - EmbeddedResourceReader.ReadInt32(4200);
                }
                else
                {
                    low = mid + EmbeddedResourceReader.ReadInt32(4204);
                }
            }
            return EmbeddedResourceReader.ReadInt32(4208);
        }

        /// <summary>
        /// Binary search for the slice of value that starts at start and runs length chars.
        /// string.Compare with a length compares at most that many chars of each string, so the
        /// length tests below break ties when the compared chars agree.
        /// </summary>
        public static int BinarySearchRange(string[] items, string value, int start, int length)
        {
            int low = EmbeddedResourceReader.ReadInt32(4212);
            int high = (int)StringArrayLength.GetLength(items) - EmbeddedResourceReader.ReadInt32(4216);
            while (low <= high)
            {
                int mid = low + (high - low) / EmbeddedResourceReader.ReadInt32(4220);
                string item = items[mid];
                // Throws ArgumentOutOfRangeException if start plus length runs past the end of
                // value. Nothing here checks this beforehand.
                int cmp = string.Compare(value, start, item, EmbeddedResourceReader.ReadInt32(4224), length, (StringComparison)EmbeddedResourceReader.ReadInt32(4228));
                if (cmp == 0)
                {
                    // For example, a 2-char slice whose chars match the start of a 3-char item
                    // gives cmp 0. Because 2 is less than 3, high drops below mid and the search
                    // continues in the lower half. Only an item of exactly length chars is
                    // returned.
                    if (length == item.Length)
                    {
                        return mid;
                    }
                    if (length < item.Length)
                    {
                        high = mid - EmbeddedResourceReader.ReadInt32(4232);
                    }
                    else
                    {
                        low = mid + EmbeddedResourceReader.ReadInt32(4236);
                    }
                }
                else if (cmp < EmbeddedResourceReader.ReadInt32(4240))
                {
                    high = mid - EmbeddedResourceReader.ReadInt32(4244);
                }
                else
                {
                    low = mid + EmbeddedResourceReader.ReadInt32(4248);
                }
            }
            return EmbeddedResourceReader.ReadInt32(4252);
        }

        /// <summary>
        /// Same loop shape as BinarySearch over whole strings, with its own stored comparison and
        /// constants. A match needs Compare to report equality for the full value and item, and
        /// items must be sorted in that comparison's order.
        /// </summary>
        public static int BinarySearchPrefix(string[] items, string value)
        {
            int low = EmbeddedResourceReader.ReadInt32(4256);
            int high = (int)StringArrayLength.GetLength(items) - EmbeddedResourceReader.ReadInt32(4260);
            while (low <= high)
            {
                int mid = low + (high - low) / EmbeddedResourceReader.ReadInt32(4264);
                int cmp = string.Compare(value, items[mid], (StringComparison)EmbeddedResourceReader.ReadInt32(4268));
                if (cmp == 0)
                {
                    return mid;
                }
                if (cmp < EmbeddedResourceReader.ReadInt32(4272))
                {
                    high = mid - EmbeddedResourceReader.ReadInt32(4276);
                }
                else
                {
                    low = mid + EmbeddedResourceReader.ReadInt32(4280);
                }
            }
            return EmbeddedResourceReader.ReadInt32(4284);
        }

        /// <summary>
        /// Searches for the tail of value, running from start to its end, using the same length
        /// tie-break as BinarySearchRange. For example, a 10-char value with start 4 gives a 6-char
        /// tail, and only a 6-char item whose compared chars agree is returned.
        /// </summary>
        public static int BinarySearchPrefixFrom(string[] items, string value, int start)
        {
            // Cached once, since the tail length valueLength - start is used in the comparison and
            // in both length tests on every pass.
            int valueLength = value.Length;
            int low = EmbeddedResourceReader.ReadInt32(4288);
            int high = (int)StringArrayLength.GetLength(items) - EmbeddedResourceReader.ReadInt32(4292);
            while (low <= high)
            {
                int mid = low + (high - low) / EmbeddedResourceReader.ReadInt32(4296);
                string item = items[mid];
                // If start is greater than value.Length, the tail length is negative and
                // string.Compare throws ArgumentOutOfRangeException.
                int cmp = string.Compare(value, start, item, EmbeddedResourceReader.ReadInt32(4300), valueLength - start, (StringComparison)EmbeddedResourceReader.ReadInt32(4304));
                if (cmp == 0)
                {
                    if (valueLength - start == item.Length)
                    {
                        return mid;
                    }
                    if (valueLength - start < item.Length)
                    {
                        high = mid - EmbeddedResourceReader.ReadInt32(4308);
                    }
                    else
                    {
                        low = mid + EmbeddedResourceReader.ReadInt32(4312);
                    }
                }
                else if (cmp < EmbeddedResourceReader.ReadInt32(4316))
                {
                    high = mid - EmbeddedResourceReader.ReadInt32(4320);
                }
                else
                {
                    low = mid + EmbeddedResourceReader.ReadInt32(4324);
                }
            }
            return EmbeddedResourceReader.ReadInt32(4328);
        }

        /// <summary>
        /// Same search as BinarySearchRange, with its own stored comparison and step constants. The
        /// caller gives the slice length directly instead of having it run to the end of value.
        /// </summary>
        public static int BinarySearchPrefixRange(string[] items, string value, int start, int length)
        {
            int low = EmbeddedResourceReader.ReadInt32(4332);
            int high = (int)StringArrayLength.GetLength(items) - EmbeddedResourceReader.ReadInt32(4336);
            while (low <= high)
            {
                int mid = low + (high - low) / EmbeddedResourceReader.ReadInt32(4340);
                string item = items[mid];
                // As in the other range searches, a cmp of 0 only means the compared chars agree.
                // The length tests that follow decide whether the item is really equal or which
                // half to keep.
                int cmp = string.Compare(value, start, item, EmbeddedResourceReader.ReadInt32(4344), length, (StringComparison)EmbeddedResourceReader.ReadInt32(4348));
                if (cmp == 0)
                {
                    if (length == item.Length)
                    {
                        return mid;
                    }
                    if (length < item.Length)
                    {
                        high = mid - EmbeddedResourceReader.ReadInt32(4352);
                    }
                    else
                    {
                        low = mid + EmbeddedResourceReader.ReadInt32(4356);
                    }
                }
                else if (cmp < EmbeddedResourceReader.ReadInt32(4360))
                {
                    high = mid - EmbeddedResourceReader.ReadInt32(4364);
                }
                else
                {
                    low = mid + EmbeddedResourceReader.ReadInt32(4368);
                }
            }
            return EmbeddedResourceReader.ReadInt32(4372);
        }

        /// <summary>
        /// Decodes hex text into bytes, two chars per byte with the high nibble first. A null or
        /// empty input returns null rather than an empty array. Chars between DigitCharBase
        /// and UnsignedConstant02 are read as digits; every other char goes through the letter
        /// formula and is not checked.
        /// </summary>
        public static byte[] PackHexBytes(string hex)
        {
            if (hex == null || hex.Length == 0)
            {
                return null;
            }
            // current holds the byte being built. The first char of each pair assigns it outright,
            // so nothing carries over from the previous pair.
            byte current = (byte)EmbeddedResourceReader.ReadInt32(4376);
            int outIndex = EmbeddedResourceReader.ReadInt32(4380);
            // The output size is the input length divided by a stored factor. The loop reads
            // hex[i] and a second char at a stored offset, so that second char must exist for
            // every visited i, or IndexOutOfRangeException is thrown.
            byte[] result = ByteArrayFactory.CreateArray(hex.Length / EmbeddedResourceReader.ReadInt32(4384));
            int i = EmbeddedResourceReader.ReadInt32(4388);
            for (int end = hex.Length; i < end; i += EmbeddedResourceReader.ReadInt32(4416))
            {
                ushort ch = hex[i];
                if (ch >= AppConstants.DigitCharBase && ch <= AppConstants.UnsignedConstant02)
                {
                    // First char of the pair: its distance from DigitCharBase is shifted left by a
                    // stored count into the upper bits of the byte.
                    current = (byte)((ch - AppConstants.DigitCharBase) << EmbeddedResourceReader.ReadInt32(4392));
                }
                else
                {
                    current = (byte)((ch - AppConstants.UnsignedConstant04 + EmbeddedResourceReader.ReadInt32(4396)) << EmbeddedResourceReader.ReadInt32(4400));
                }
                // Second char of the pair, read at a stored offset from i. Its value is added to
                // the shifted first value, not combined with OR.
                ch = hex[i + EmbeddedResourceReader.ReadInt32(4404)];
                if (ch >= AppConstants.DigitCharBase && ch <= AppConstants.UnsignedConstant02)
                {
                    current += (byte)(ch - AppConstants.DigitCharBase);
                }
                else
                {
                    current += (byte)(ch - AppConstants.UnsignedConstant04 + EmbeddedResourceReader.ReadInt32(4408));
                }
                // outIndex advances on its own, because the input moves one pair per step while
                // the output moves one byte.
                result[outIndex] = current;
                outIndex += EmbeddedResourceReader.ReadInt32(4412);
            }
            return result;
        }

        /// <summary>
        /// Range form of PackHexBytes over hex from start up to end. It returns null when hex is
        /// null or the range is empty. It does not compare start or end with hex.Length, so both
        /// must lie within the string.
        /// </summary>
        public static byte[] PackHexBytesRange(string hex, int start, int end)
        {
            if (hex == null || end - start == 0)
            {
                return null;
            }
            byte current = (byte)EmbeddedResourceReader.ReadInt32(4420);
            int outIndex = EmbeddedResourceReader.ReadInt32(4424);
            // The buffer size comes from the range length, not from hex.Length. For example, start
            // 4 and end 12 size it as 8 divided by the stored factor.
            byte[] result = ByteArrayFactory.CreateArray((end - start) / EmbeddedResourceReader.ReadInt32(4428));
            // i begins at start while outIndex begins at its own stored value, so the byte decoded
            // from hex[start] is written near the front of result.
            for (int i = start; i < end; i += EmbeddedResourceReader.ReadInt32(4456))
            {
                ushort ch = hex[i];
                if (ch >= AppConstants.DigitCharBase && ch <= AppConstants.UnsignedConstant02)
                {
                    current = (byte)((ch - AppConstants.DigitCharBase) << EmbeddedResourceReader.ReadInt32(4432));
                }
                else
                {
                    current = (byte)((ch - AppConstants.UnsignedConstant04 + EmbeddedResourceReader.ReadInt32(4436)) << EmbeddedResourceReader.ReadInt32(4440));
                }
                ch = hex[i + EmbeddedResourceReader.ReadInt32(4444)];
                if (ch >= AppConstants.DigitCharBase && ch <= AppConstants.UnsignedConstant02)
                {
                    current += (byte)(ch - AppConstants.DigitCharBase);
                }
                else
                {
                    current += (byte)(ch - AppConstants.UnsignedConstant04 + EmbeddedResourceReader.ReadInt32(4448));
                }
                result[outIndex] = current;
                outIndex += EmbeddedResourceReader.ReadInt32(4452);
            }
            return result;
        }

        /// <summary>
        /// Encodes each byte as a pair of chars, high part first, into a char array sized as the
        /// data length times a stored factor. Null or empty data returns null, not an empty array.
        /// </summary>
        public static char[] ToHexChars(byte[] data)
        {
            if (data == null || ByteArrayLength.GetLength(data) == 0)
            {
                return null;
            }
            char[] chars = CharArrayFactory.CreateCharArray((int)ByteArrayLength.GetLength(data) * EmbeddedResourceReader.ReadInt32(4460));
            int i = EmbeddedResourceReader.ReadInt32(4464);
            for (int count = (int)ByteArrayLength.GetLength(data); i < count; i += EmbeddedResourceReader.ReadInt32(4524))
            {
                byte value = data[i];
                // The high part comes from a right shift by a stored count. The low part is taken
                // later with a stored mask.
                byte nibble = (byte)(value >> EmbeddedResourceReader.ReadInt32(4468));
                // A part inside the stored digit range becomes a char offset from DigitCharBase.
                // Any other part is placed relative to UnsignedConstant04 after subtracting a
                // stored base.
                if (nibble >= EmbeddedResourceReader.ReadInt32(4472) && nibble <= EmbeddedResourceReader.ReadInt32(4476))
                {
                    // The output position is i times the stored factor, since the input starts at
                    // data[0] and no separate output index is kept.
                    chars[i * EmbeddedResourceReader.ReadInt32(4480)] = (char)(nibble + AppConstants.DigitCharBase);
                }
                else
                {
                    chars[i * EmbeddedResourceReader.ReadInt32(4484)] = (char)(nibble - EmbeddedResourceReader.ReadInt32(4488) + AppConstants.UnsignedConstant04);
                }
                nibble = (byte)(value & EmbeddedResourceReader.ReadInt32(4492));
                if (nibble >= EmbeddedResourceReader.ReadInt32(4496) && nibble <= EmbeddedResourceReader.ReadInt32(4500))
                {
                    // The low part goes at the same base position plus a stored offset, next to
                    // the high part of the same byte.
                    chars[i * EmbeddedResourceReader.ReadInt32(4504) + EmbeddedResourceReader.ReadInt32(4508)] = (char)(nibble + AppConstants.DigitCharBase);
                }
                else
                {
                    chars[i * EmbeddedResourceReader.ReadInt32(4512) + EmbeddedResourceReader.ReadInt32(4516)] = (char)(nibble - EmbeddedResourceReader.ReadInt32(4520) + AppConstants.UnsignedConstant04);
                }
            }
            return chars;
        }

        /// <summary>
        /// Same steps as ToHexChars, each with its own stored constants, with the chars wrapped in
        /// a new string. Null or empty data gives null, not string.Empty, so callers must check for
        /// null.
        /// </summary>
        public static string ToHexString(byte[] data)
        {
            if (data == null || ByteArrayLength.GetLength(data) == 0)
            {
                return null;
            }
            char[] chars = CharArrayFactory.CreateCharArray((int)ByteArrayLength.GetLength(data) * EmbeddedResourceReader.ReadInt32(4528));
            int i = EmbeddedResourceReader.ReadInt32(4532);
            for (int count = (int)ByteArrayLength.GetLength(data); i < count; i += EmbeddedResourceReader.ReadInt32(4592))
            {
                byte value = data[i];
                byte nibble = (byte)(value >> EmbeddedResourceReader.ReadInt32(4536));
                if (nibble >= EmbeddedResourceReader.ReadInt32(4540) && nibble <= EmbeddedResourceReader.ReadInt32(4544))
                {
                    chars[i * EmbeddedResourceReader.ReadInt32(4548)] = (char)(nibble + AppConstants.DigitCharBase);
                }
                else
                {
                    chars[i * EmbeddedResourceReader.ReadInt32(4552)] = (char)(nibble - EmbeddedResourceReader.ReadInt32(4556) + AppConstants.UnsignedConstant04);
                }
                nibble = (byte)(value & EmbeddedResourceReader.ReadInt32(4560));
                if (nibble >= EmbeddedResourceReader.ReadInt32(4564) && nibble <= EmbeddedResourceReader.ReadInt32(4568))
                {
                    chars[i * EmbeddedResourceReader.ReadInt32(4572) + EmbeddedResourceReader.ReadInt32(4576)] = (char)(nibble + AppConstants.DigitCharBase);
                }
                else
                {
                    chars[i * EmbeddedResourceReader.ReadInt32(4580) + EmbeddedResourceReader.ReadInt32(4584)] = (char)(nibble - EmbeddedResourceReader.ReadInt32(4588) + AppConstants.UnsignedConstant04);
                }
            }
            return new string(chars);
        }

        /// <summary>
        /// Converts data from start up to end into hex text. i walks the input from start while
        /// outIndex counts bytes written, so chars fill the array from its front. For example,
        /// start 3 and end 5 convert data[3] and data[4]. An empty range returns null, and end is
        /// not checked against the array length.
        /// </summary>
        public static string ToHexStringRange(byte[] data, int start, int end)
        {
            if (data == null || end - start == 0)
            {
                return null;
            }
            int outIndex = EmbeddedResourceReader.ReadInt32(4596);
            char[] chars = CharArrayFactory.CreateCharArray((end - start) * EmbeddedResourceReader.ReadInt32(4600));
            for (int i = start; i < end; i += EmbeddedResourceReader.ReadInt32(4664))
            {
                byte value = data[i];
                byte nibble = (byte)(value >> EmbeddedResourceReader.ReadInt32(4604));
                if (nibble >= EmbeddedResourceReader.ReadInt32(4608) && nibble <= EmbeddedResourceReader.ReadInt32(4612))
                {
                    chars[outIndex * EmbeddedResourceReader.ReadInt32(4616)] = (char)(nibble + AppConstants.DigitCharBase);
                }
                else
                {
                    chars[outIndex * EmbeddedResourceReader.ReadInt32(4620)] = (char)(nibble - EmbeddedResourceReader.ReadInt32(4624) + AppConstants.UnsignedConstant04);
                }
                nibble = (byte)(value & EmbeddedResourceReader.ReadInt32(4628));
                if (nibble >= EmbeddedResourceReader.ReadInt32(4632) && nibble <= EmbeddedResourceReader.ReadInt32(4636))
                {
                    chars[outIndex * EmbeddedResourceReader.ReadInt32(4640) + EmbeddedResourceReader.ReadInt32(4644)] = (char)(nibble + AppConstants.DigitCharBase);
                }
                else
                {
                    chars[outIndex * EmbeddedResourceReader.ReadInt32(4648) + EmbeddedResourceReader.ReadInt32(4652)] = (char)(nibble - EmbeddedResourceReader.ReadInt32(4656) + AppConstants.UnsignedConstant04);
                }
                // outIndex moves by a stored step per input byte. The position of each pair is
                // outIndex times a stored factor, matching the buffer size computed from the range
                // length.
                outIndex += EmbeddedResourceReader.ReadInt32(4660);
            }
            return new string(chars);
        }

        /// <summary>
        /// Builds a long from a random part shifted left by a stored count, combined with OR with a
        /// time part derived from DateTime.UtcNow.Ticks. For the current time part it records each
        /// random part issued in usedValues and checks each new draw against that record. Every
        /// access to the shared fields happens between TryEnter and Exit on syncLock.
        /// </summary>
        public static long UniqueRandomLong()
        {
            int randomPart = EmbeddedResourceReader.ReadInt32(4668);
            long timePart = EmbeddedResourceReader.ReadInt32(4672);
            long result = EmbeddedResourceReader.ReadInt32(4676);
            bool lockTaken = syncLock.TryEnter();
            // The do-while can finish only when result is nonzero, so the method never returns
            // zero.
            do
            {
                // random.Next(n) returns a value from zero up to, but not including, the stored
                // bound.
                randomPart = random.Next(EmbeddedResourceReader.ReadInt32(4680));
                // Ticks minus a stored offset, shifted right by a stored count and reduced modulo
                // a stored long. A right shift by k divides by two to the k, so a shift of 4 turns
                // 160 ticks into 10. The modulo makes the time part repeat with a fixed period.
                timePart = ((DateTime.UtcNow.Ticks - EmbeddedResourceReader.ReadInt64(4684)) >> EmbeddedResourceReader.ReadInt32(4692)) % EmbeddedResourceReader.ReadInt64(4696);
                // Same time part as the previous result, so this draw is looked up among the
                // random parts already recorded.
                if (lastTimestamp == timePart)
                {
                    bool alreadyUsed = EmbeddedResourceReader.ReadInt32(4704) != 0;
                    // Only slots below usedCount are scanned, because entries at usedCount and
                    // above are left over from earlier time parts.
                    for (int i = EmbeddedResourceReader.ReadInt32(4708); i < usedCount; i += EmbeddedResourceReader.ReadInt32(4716))
                    {
                        if (usedValues[i] == randomPart)
                        {
                            alreadyUsed = EmbeddedResourceReader.ReadInt32(4712) != 0;
                            break;
                        }
                    }
                    if (alreadyUsed)
                    {
                        continue;
                    }
                    // Grows the array before the append below, so that usedValues[usedCount] stays
                    // in range. Array.Resize copies the existing entries into the larger array.
                    if (usedCount >= (int)IntArrayLength.GetLength(usedValues))
                    {
                        Array.Resize<int>(ref usedValues, usedCount + EmbeddedResourceReader.ReadInt32(4720));
                    }
                }
                else
                {
                    // A new time part starts a fresh record of used random parts.
                    lastTimestamp = timePart;
                    // After a burst the array may have grown large. Once usedCount passes a stored
                    // threshold, the array is replaced by a fresh one of stored size.
                    if (usedCount > EmbeddedResourceReader.ReadInt32(4724))
                    {
                        usedValues = IntArrayFactory.CreateIntArray(EmbeddedResourceReader.ReadInt32(4728));
                    }
                    usedCount = EmbeddedResourceReader.ReadInt32(4732);
                }
                // Both branches share this append. In the new-time branch it needs the kept or
                // fresh array to have a slot at the reset usedCount.
                usedValues[usedCount] = randomPart;
                usedCount += EmbeddedResourceReader.ReadInt32(4736);
                // The random part is cast to long before the shift, so its bits move into the
                // upper half of the 64-bit value instead of being lost in 32-bit arithmetic.
                result = ((long)randomPart << EmbeddedResourceReader.ReadInt32(4740)) | timePart;
            } while (result == 0L);
            syncLock.Exit(lockTaken);
            return result;
        }

        /// <summary>
        /// Returns random.Next(minValue, maxValue): a value at least minValue and below maxValue,
        /// or exactly minValue when the two are equal. Next throws ArgumentOutOfRangeException when
        /// minValue is greater than maxValue.
        /// </summary>
        public static int RandomInRange(int minValue, int maxValue)
        {
            int value = EmbeddedResourceReader.ReadInt32(4744);
            bool lockTaken = syncLock.TryEnter();
            // The finally block releases syncLock even when Next throws, so a bad range does not
            // leave the lock held.
            try
            {
                value = random.Next(minValue, maxValue);
            }
            finally
            {
                syncLock.Exit(lockTaken);
            }
            return value;
        }

        /// <summary>
        /// Whole units elapsed since a stored tick offset: UtcNow ticks minus the offset, divided
        /// by a stored double, floored, then cast to int. Math.Floor rounds toward negative
        /// infinity, so for a time before the offset a quotient of -2.5 becomes -3, where a plain
        /// cast would give -2.
        /// </summary>
        public static int UnixTimeNow()
        {
            return (int)Math.Floor((DateTime.UtcNow.Ticks - EmbeddedResourceReader.ReadInt64(4748)) / EmbeddedResourceReader.ReadDouble(4756));
        }

        /// <summary>
        /// Same formula for a given time. ToUniversalTime converts Local values and treats
        /// Unspecified values as local, so a UTC time must carry DateTimeKind.Utc to pass through
        /// unchanged.
        /// </summary>
        public static int UnixTimeFrom(DateTime time)
        {
            return (int)Math.Floor((time.ToUniversalTime().Ticks - EmbeddedResourceReader.ReadInt64(4764)) / EmbeddedResourceReader.ReadDouble(4772));
        }

        /// <summary>
        /// Raw tick difference from a stored offset, with no scaling. Ticks are 100-nanosecond
        /// units.
        /// </summary>
        public static long TicksSinceEpoch()
        {
            return DateTime.UtcNow.Ticks - EmbeddedResourceReader.ReadInt64(4780);
        }

        /// <summary>
        /// Goes the other way: seconds times a stored factor plus a stored tick offset, with the
        /// DateTimeKind read from a stored slot. Because the factor is cast to long, the
        /// multiplication runs in 64 bits. The DateTime constructor throws
        /// ArgumentOutOfRangeException when the ticks fall outside its range.
        /// </summary>
        public static DateTime FromUnixTime(int seconds)
        {
            return new DateTime(seconds * (long)EmbeddedResourceReader.ReadInt32(4788) + EmbeddedResourceReader.ReadInt64(4792), (DateTimeKind)EmbeddedResourceReader.ReadInt32(4800));
        }

        /// <summary>
        /// Parses text from its last char toward its first. Each step adds digit times a place
        /// multiplier, and the multiplier grows by a stored factor per step. A null text throws
        /// NullReferenceException on text.Length.
        /// </summary>
        public static int ParseInt(string text)
        {
            int result = EmbeddedResourceReader.ReadInt32(4804);
            int multiplier = EmbeddedResourceReader.ReadInt32(4808);
            for (int i = text.Length - EmbeddedResourceReader.ReadInt32(4812); i >= EmbeddedResourceReader.ReadInt32(4860); i -= EmbeddedResourceReader.ReadInt32(4856))
            {
                char ch = text[i];
                // A CharConstant46 char ends the parse and negates what was read to its right.
                // Chars further left are never examined.
                if (ch == AppConstants.CharConstant46)
                {
                    return -result;
                }
                // The accepted range runs from CharConstant07 to LastDigitChar, while the digit
                // value is found by subtracting DigitCharBase. Any char outside the range throws
                // FormatException.
                if (ch < AppConstants.CharConstant07 || ch > AppConstants.LastDigitChar)
                {
                    throw new FormatException();
                }
                int digit = ch - AppConstants.DigitCharBase;
                // Once the multiplier reaches the stored threshold, this char is the highest place
                // the result may use. The code either finishes here or throws.
                if (multiplier >= EmbeddedResourceReader.ReadInt32(4816))
                {
                    // Rejects a top digit above a stored limit, or one at a stored value when
                    // result already exceeds a stored limit.
                    if (digit > EmbeddedResourceReader.ReadInt32(4820) || digit >= EmbeddedResourceReader.ReadInt32(4824) && result > EmbeddedResourceReader.ReadInt32(4828))
                    {
                        throw new OverflowException();
                    }
                    // Every remaining char to the left must be either the sign char, which returns
                    // a negative result, or CharConstant07. Any other char would be a further
                    // significant digit and throws OverflowException.
                    for (int j = i - EmbeddedResourceReader.ReadInt32(4832); j >= EmbeddedResourceReader.ReadInt32(4840); j -= EmbeddedResourceReader.ReadInt32(4836))
                    {
                        ch = text[j];
                        if (ch == AppConstants.CharConstant46)
                        {
                            return -(result + digit * multiplier);
                        }
                        if (ch != AppConstants.CharConstant07)
                        {
                            throw new OverflowException();
                        }
                    }
                    // This check runs only when no sign char was found to the left, because the
                    // negative case returned inside the scan above.
                    if (digit >= EmbeddedResourceReader.ReadInt32(4844) && result >= EmbeddedResourceReader.ReadInt32(4848))
                    {
                        throw new OverflowException();
                    }
                    return result + digit * multiplier;
                }
                // Normal case: add this place and move the multiplier up one step.
                result += digit * multiplier;
                multiplier *= EmbeddedResourceReader.ReadInt32(4852);
            }
            // Reached when the loop passes its stored lower bound before the threshold place and
            // without meeting a sign char.
            return result;
        }

        /// <summary>
        /// Reads a number from text between start and end, right to left, with the multiplier
        /// growing by a stored factor per char. Chars in three ranges are mapped to digit values,
        /// and any other char throws FormatException. The int total is cast to byte on return.
        /// </summary>
        public static byte ParseByte(string text, int start, int end)
        {
            int result = EmbeddedResourceReader.ReadInt32(4864);
            int multiplier = EmbeddedResourceReader.ReadInt32(4868);
            for (int i = end - EmbeddedResourceReader.ReadInt32(4872); i >= start; i -= EmbeddedResourceReader.ReadInt32(4892))
            {
                char ch = text[i];
                int digit = EmbeddedResourceReader.ReadInt32(4876);
                if (ch >= AppConstants.CharConstant07 && ch <= AppConstants.LastDigitChar)
                {
                    digit = ch - AppConstants.DigitCharBase;
                }
                else if (ch >= AppConstants.CharConstant10 && ch <= AppConstants.CharConstant11)
                {
                    // The second range is mapped relative to UnsignedConstant03 plus a stored
                    // offset. The third range below is mapped relative to UnsignedConstant04 plus
                    // its own stored offset.
                    digit = ch - AppConstants.UnsignedConstant03 + EmbeddedResourceReader.ReadInt32(4880);
                }
                else if (ch >= AppConstants.CharConstant16 && ch <= AppConstants.CharConstant19)
                {
                    digit = ch - AppConstants.UnsignedConstant04 + EmbeddedResourceReader.ReadInt32(4884);
                }
                else
                {
                    throw new FormatException();
                }
                result += digit * multiplier;
                multiplier *= EmbeddedResourceReader.ReadInt32(4888);
            }
            return (byte)result;
        }

        /// <summary>
        /// Range form of ParseInt over text from start up to end. It uses the same sign, threshold
        /// and overflow rules, but start is the lower bound of both scans, so chars before start
        /// are never read.
        /// </summary>
        public static int ParseIntRange(string text, int start, int end)
        {
            int result = EmbeddedResourceReader.ReadInt32(4896);
            int multiplier = EmbeddedResourceReader.ReadInt32(4900);
            for (int i = end - EmbeddedResourceReader.ReadInt32(4904); i >= start; i -= EmbeddedResourceReader.ReadInt32(4944))
            {
                char ch = text[i];
                if (ch == AppConstants.CharConstant46)
                {
                    return -result;
                }
                if (ch < AppConstants.CharConstant07 || ch > AppConstants.LastDigitChar)
                {
                    throw new FormatException();
                }
                int digit = ch - AppConstants.DigitCharBase;
                if (multiplier >= EmbeddedResourceReader.ReadInt32(4908))
                {
                    if (digit > EmbeddedResourceReader.ReadInt32(4912) || digit >= EmbeddedResourceReader.ReadInt32(4916) && result > EmbeddedResourceReader.ReadInt32(4920))
                    {
                        throw new OverflowException();
                    }
                    // The leftward check for extra significant digits also stops at start. A sign
                    // char before start is therefore not seen.
                    for (int j = i - EmbeddedResourceReader.ReadInt32(4924); j >= start; j -= EmbeddedResourceReader.ReadInt32(4928))
                    {
                        ch = text[j];
                        if (ch == AppConstants.CharConstant46)
                        {
                            return -(result + digit * multiplier);
                        }
                        if (ch != AppConstants.CharConstant07)
                        {
                            throw new OverflowException();
                        }
                    }
                    if (digit >= EmbeddedResourceReader.ReadInt32(4932) && result >= EmbeddedResourceReader.ReadInt32(4936))
                    {
                        throw new OverflowException();
                    }
                    return result + digit * multiplier;
                }
                result += digit * multiplier;
                multiplier *= EmbeddedResourceReader.ReadInt32(4940);
            }
            return result;
        }

        /// <summary>
        /// Non-throwing form of ParseIntRange. Each place that would throw instead sets value to a
        /// stored failure value and returns the stored flag for that outcome. value is itself the
        /// accumulator, so on the success paths it holds the parsed number.
        /// </summary>
        public static bool TryParseIntRange(string text, int start, int end, out int value)
        {
            int multiplier = EmbeddedResourceReader.ReadInt32(4948);
            value = EmbeddedResourceReader.ReadInt32(4952);
            for (int i = end - EmbeddedResourceReader.ReadInt32(4956); i >= start; i -= EmbeddedResourceReader.ReadInt32(5040))
            {
                char ch = text[i];
                if (ch == AppConstants.CharConstant46)
                {
                    // Sign found: the value accumulated so far is negated and the stored flag for
                    // this path is returned.
                    value = -value;
                    return EmbeddedResourceReader.ReadInt32(4960) != 0;
                }
                if (ch < AppConstants.CharConstant07 || ch > AppConstants.LastDigitChar)
                {
                    // Non-digit: value is overwritten, so callers must test the returned flag
                    // before trusting value.
                    value = EmbeddedResourceReader.ReadInt32(4964);
                    return EmbeddedResourceReader.ReadInt32(4968) != 0;
                }
                int digit = ch - AppConstants.DigitCharBase;
                if (multiplier >= EmbeddedResourceReader.ReadInt32(4972))
                {
                    if (digit > EmbeddedResourceReader.ReadInt32(4976) || digit >= EmbeddedResourceReader.ReadInt32(4980) && value > EmbeddedResourceReader.ReadInt32(4984))
                    {
                        value = EmbeddedResourceReader.ReadInt32(4988);
                        return EmbeddedResourceReader.ReadInt32(4992) != 0;
                    }
                    for (int j = i - EmbeddedResourceReader.ReadInt32(4996); j >= start; j -= EmbeddedResourceReader.ReadInt32(5012))
                    {
                        ch = text[j];
                        if (ch == AppConstants.CharConstant46)
                        {
                            value = -(value + digit * multiplier);
                            return EmbeddedResourceReader.ReadInt32(5000) != 0;
                        }
                        if (ch != AppConstants.CharConstant07)
                        {
                            value = EmbeddedResourceReader.ReadInt32(5004);
                            return EmbeddedResourceReader.ReadInt32(5008) != 0;
                        }
                    }
                    if (digit >= EmbeddedResourceReader.ReadInt32(5016) && value >= EmbeddedResourceReader.ReadInt32(5020))
                    {
                        value = EmbeddedResourceReader.ReadInt32(5024);
                        return EmbeddedResourceReader.ReadInt32(5028) != 0;
                    }
                    // The top place is added after all leftward chars proved to be CharConstant07,
                    // and no sign was found.
                    value = value + digit * multiplier;
                    return EmbeddedResourceReader.ReadInt32(5032) != 0;
                }
                value = value + digit * multiplier;
                multiplier *= EmbeddedResourceReader.ReadInt32(5036);
            }
            return EmbeddedResourceReader.ReadInt32(5044) != 0;
        }

        /// <summary>
        /// Whole-string form of TryParseIntRange. It scans text from its last char down to a stored
        /// index, with its own stored constants. A null text throws NullReferenceException instead
        /// of returning false.
        /// </summary>
        public static bool TryParseInt(string text, out int value)
        {
            int multiplier = EmbeddedResourceReader.ReadInt32(5048);
            value = EmbeddedResourceReader.ReadInt32(5052);
            for (int i = text.Length - EmbeddedResourceReader.ReadInt32(5056); i >= EmbeddedResourceReader.ReadInt32(5148); i -= EmbeddedResourceReader.ReadInt32(5144))
            {
                char ch = text[i];
                if (ch == AppConstants.CharConstant46)
                {
                    value = -value;
                    return EmbeddedResourceReader.ReadInt32(5060) != 0;
                }
                if (ch < AppConstants.CharConstant07 || ch > AppConstants.LastDigitChar)
                {
                    value = EmbeddedResourceReader.ReadInt32(5064);
                    return EmbeddedResourceReader.ReadInt32(5068) != 0;
                }
                int digit = ch - AppConstants.DigitCharBase;
                if (multiplier >= EmbeddedResourceReader.ReadInt32(5072))
                {
                    if (digit > EmbeddedResourceReader.ReadInt32(5076) || digit >= EmbeddedResourceReader.ReadInt32(5080) && value > EmbeddedResourceReader.ReadInt32(5084))
                    {
                        value = EmbeddedResourceReader.ReadInt32(5088);
                        return EmbeddedResourceReader.ReadInt32(5092) != 0;
                    }
                    for (int j = i - EmbeddedResourceReader.ReadInt32(5096); j >= EmbeddedResourceReader.ReadInt32(5116); j -= EmbeddedResourceReader.ReadInt32(5112))
                    {
                        ch = text[j];
                        if (ch == AppConstants.CharConstant46)
                        {
                            value = -(value + digit * multiplier);
                            return EmbeddedResourceReader.ReadInt32(5100) != 0;
                        }
                        if (ch != AppConstants.CharConstant07)
                        {
                            value = EmbeddedResourceReader.ReadInt32(5104);
                            return EmbeddedResourceReader.ReadInt32(5108) != 0;
                        }
                    }
                    if (digit >= EmbeddedResourceReader.ReadInt32(5120) && value >= EmbeddedResourceReader.ReadInt32(5124))
                    {
                        value = EmbeddedResourceReader.ReadInt32(5128);
                        return EmbeddedResourceReader.ReadInt32(5132) != 0;
                    }
                    value = value + digit * multiplier;
                    return EmbeddedResourceReader.ReadInt32(5136) != 0;
                }
                value = value + digit * multiplier;
                multiplier *= EmbeddedResourceReader.ReadInt32(5140);
            }
            return EmbeddedResourceReader.ReadInt32(5152) != 0;
        }

        /// <summary>
        /// long version of ParseIntRange, with the threshold and limits read as longs. At the
        /// threshold place, result is tested only when digit reaches a stored value; no separate
        /// upper bound on the digit appears in the first check.
        /// </summary>
        public static long ParseLongRange(string text, int start, int end)
        {
            long result = EmbeddedResourceReader.ReadInt32(5156);
            long multiplier = EmbeddedResourceReader.ReadInt32(5160);
            for (int i = end - EmbeddedResourceReader.ReadInt32(5164); i >= start; i -= EmbeddedResourceReader.ReadInt32(5212))
            {
                char ch = text[i];
                if (ch == AppConstants.CharConstant46)
                {
                    return -result;
                }
                if (ch < AppConstants.CharConstant07 || ch > AppConstants.LastDigitChar)
                {
                    throw new FormatException();
                }
                // digit is a long, so digit * multiplier is computed in 64 bits, matching result
                // and multiplier.
                long digit = ch - AppConstants.DigitCharBase;
                if (multiplier >= EmbeddedResourceReader.ReadInt64(5168))
                {
                    if (digit >= EmbeddedResourceReader.ReadInt32(5176))
                    {
                        if (result > EmbeddedResourceReader.ReadInt64(5180))
                        {
                            throw new OverflowException();
                        }
                    }
                    for (int j = i - EmbeddedResourceReader.ReadInt32(5188); j >= start; j -= EmbeddedResourceReader.ReadInt32(5192))
                    {
                        ch = text[j];
                        if (ch == AppConstants.CharConstant46)
                        {
                            return -(result + digit * multiplier);
                        }
                        if (ch != AppConstants.CharConstant07)
                        {
                            throw new OverflowException();
                        }
                    }
                    if (digit >= EmbeddedResourceReader.ReadInt32(5196) && result >= EmbeddedResourceReader.ReadInt64(5200))
                    {
                        throw new OverflowException();
                    }
                    return result + digit * multiplier;
                }
                result += digit * multiplier;
                multiplier *= EmbeddedResourceReader.ReadInt32(5208);
            }
            return result;
        }

        /// <summary>
        /// Non-throwing form of ParseLongRange. It has the same structure as TryParseIntRange, with
        /// value as the long accumulator and a stored flag returned on each exit.
        /// </summary>
        public static bool TryParseLongRange(string text, int start, int end, out long value)
        {
            long multiplier = EmbeddedResourceReader.ReadInt32(5216);
            value = EmbeddedResourceReader.ReadInt32(5220);
            for (int i = end - EmbeddedResourceReader.ReadInt32(5224); i >= start; i -= EmbeddedResourceReader.ReadInt32(5316))
            {
                char ch = text[i];
                if (ch == AppConstants.CharConstant46)
                {
                    value = -value;
                    return EmbeddedResourceReader.ReadInt32(5228) != 0;
                }
                if (ch < AppConstants.CharConstant07 || ch > AppConstants.LastDigitChar)
                {
                    value = EmbeddedResourceReader.ReadInt32(5232);
                    return EmbeddedResourceReader.ReadInt32(5236) != 0;
                }
                long digit = ch - AppConstants.DigitCharBase;
                if (multiplier >= EmbeddedResourceReader.ReadInt64(5240))
                {
                    if (digit >= EmbeddedResourceReader.ReadInt32(5248))
                    {
                        if (value > EmbeddedResourceReader.ReadInt64(5252))
                        {
                            value = EmbeddedResourceReader.ReadInt32(5260);
                            return EmbeddedResourceReader.ReadInt32(5264) != 0;
                        }
                    }
                    for (int j = i - EmbeddedResourceReader.ReadInt32(5268); j >= start; j -= EmbeddedResourceReader.ReadInt32(5284))
                    {
                        ch = text[j];
                        if (ch == AppConstants.CharConstant46)
                        {
                            value = -(value + digit * multiplier);
                            return EmbeddedResourceReader.ReadInt32(5272) != 0;
                        }
                        if (ch != AppConstants.CharConstant07)
                        {
                            value = EmbeddedResourceReader.ReadInt32(5276);
                            return EmbeddedResourceReader.ReadInt32(5280) != 0;
                        }
                    }
                    if (digit >= EmbeddedResourceReader.ReadInt32(5288))
                    {
                        if (value >= EmbeddedResourceReader.ReadInt64(5292))
                        {
                            value = EmbeddedResourceReader.ReadInt32(5300);
                            return EmbeddedResourceReader.ReadInt32(5304) != 0;
                        }
                    }
                    value = value + digit * multiplier;
                    return EmbeddedResourceReader.ReadInt32(5308) != 0;
                }
                value = value + digit * multiplier;
                multiplier *= EmbeddedResourceReader.ReadInt32(5312);
            }
            return EmbeddedResourceReader.ReadInt32(5320) != 0;
        }

        /// <summary>
        /// Shifts every char between CharConstant10 and CharConstant15 by CaseFoldOffset; other
        /// chars stay as they are. When nothing changes, the same string instance comes back, so no
        /// new string is allocated.
        /// </summary>
        public static string NormalizeLetters(string text)
        {
            bool changed = EmbeddedResourceReader.ReadInt32(5324) != 0;
            // ToCharArray returns a new copy, so the loop can write into chars while text stays
            // intact for the unchanged return. A null text throws NullReferenceException here.
            char[] chars = text.ToCharArray();
            int i = EmbeddedResourceReader.ReadInt32(5328);
            for (int count = (int)CharArrayLength.GetLength(chars); i < count; i += EmbeddedResourceReader.ReadInt32(5336))
            {
                char ch = chars[i];
                if (ch >= AppConstants.CharConstant10 && ch <= AppConstants.CharConstant15)
                {
                    changed = EmbeddedResourceReader.ReadInt32(5332) != 0;
                    chars[i] += AppConstants.CaseFoldOffset;
                }
            }
            // changed starts from one stored value and is set from another whenever a char in the
            // range is seen. The shifted chars are used only when it ends up true.
            if (!changed)
            {
                return text;
            }
            return new string(chars);
        }

        /// <summary>
        /// Compares length bytes of left, from leftOffset, with right, from rightOffset, one pair
        /// at a time, and the first unequal pair decides. Bytes compare as unsigned values from 0
        /// to 255, so 200 sorts after 100. A zero length skips the loop and returns the stored
        /// equal result.
        /// </summary>
        public static int CompareBytes(byte[] left, int leftOffset, byte[] right, int rightOffset, int length)
        {
            // i walks left while rightOffset, a by-value parameter, is advanced in step with it.
            // Both ranges must fit their arrays.
            for (int i = leftOffset, end = leftOffset + length; i < end; i += EmbeddedResourceReader.ReadInt32(5352))
            {
                byte leftByte = left[i];
                byte rightByte = right[rightOffset];
                if (leftByte < rightByte)
                {
                    return EmbeddedResourceReader.ReadInt32(5340);
                }
                if (leftByte > rightByte)
                {
                    return EmbeddedResourceReader.ReadInt32(5344);
                }
                rightOffset += EmbeddedResourceReader.ReadInt32(5348);
            }
            return EmbeddedResourceReader.ReadInt32(5356);
        }

        /// <summary>
        /// Makes two passes over the bytes of text in TextCodePage: the first counts spaces and
        /// bytes that need escaping, the second writes the output. Spaces become a single
        /// CharConstant45 byte. An escaped byte becomes CharConstant66 followed by two bytes from
        /// ToAsciiDigit. The result is decoded with UrlEscapedCodePage. Null gives null and empty
        /// gives string.Empty.
        /// </summary>
        public static string EncodeEscaped(string text)
        {
            if (text == null)
            {
                return null;
            }
            if (text.Length == 0)
            {
                return string.Empty;
            }
            // Encoding.GetEncoding throws when the code page is unknown or not available on the
            // platform.
            byte[] source = Encoding.GetEncoding(AppConstants.TextCodePage).GetBytes(text);
            int length = (int)ByteArrayLength.GetLength(source);
            int replacedCount = EmbeddedResourceReader.ReadInt32(5360);
            int escapedCount = EmbeddedResourceReader.ReadInt32(5364);
            byte[] encoded;
            int outIndex;
            for (int i = EmbeddedResourceReader.ReadInt32(5368); i < length; i += EmbeddedResourceReader.ReadInt32(5392))
            {
                // Casting a byte to char gives a value from 0 to 255, so the range tests see raw
                // byte values, not the original chars.
                char ch = (char)source[i];
                if (ch == AppConstants.SpaceChar)
                {
                    // Spaces are counted but do not change the output size, since each space is
                    // replaced by exactly one byte.
                    replacedCount += EmbeddedResourceReader.ReadInt32(5372);
                }
                else if (ch <= EmbeddedResourceReader.ReadInt32(5376) && ch != EmbeddedResourceReader.ReadInt32(5380) || ch >= EmbeddedResourceReader.ReadInt32(5384))
                {
                    // Each escaped byte needs extra output bytes, and the buffer below adds
                    // escapedCount times a stored factor for them.
                    escapedCount += EmbeddedResourceReader.ReadInt32(5388);
                }
            }
            // Nothing to change, so the source bytes are decoded directly, skipping the second
            // pass and the allocation.
            if (replacedCount == 0 && escapedCount == 0)
            {
                return Encoding.GetEncoding(AppConstants.UrlEscapedCodePage).GetString(source);
            }
            // This size must match what the second loop writes. Its space and escape tests must
            // stay identical to the first loop's, or the writes overrun the buffer or leave slots
            // unfilled.
            encoded = ByteArrayFactory.CreateArray(length + escapedCount * EmbeddedResourceReader.ReadInt32(5396));
            outIndex = EmbeddedResourceReader.ReadInt32(5400);
            for (int i = EmbeddedResourceReader.ReadInt32(5404); i < length; i += EmbeddedResourceReader.ReadInt32(5452))
            {
                byte value = source[i];
                char ch = (char)value;
                if (ch == AppConstants.SpaceChar)
                {
                    // The space is replaced one for one, so outIndex moves by a single stored
                    // step.
                    encoded[outIndex] = (byte)AppConstants.CharConstant45;
                    outIndex += EmbeddedResourceReader.ReadInt32(5408);
                }
                else if (ch <= EmbeddedResourceReader.ReadInt32(5412) && ch != EmbeddedResourceReader.ReadInt32(5416) || ch >= EmbeddedResourceReader.ReadInt32(5420))
                {
                    encoded[outIndex] = (byte)AppConstants.CharConstant66;
                    outIndex += EmbeddedResourceReader.ReadInt32(5424);
                    // The high part comes from a shift and mask, and the low part below from a
                    // mask. Each is turned into one byte by ToAsciiDigit.
                    encoded[outIndex] = ToAsciiDigit(value >> EmbeddedResourceReader.ReadInt32(5432) & EmbeddedResourceReader.ReadInt32(5436));
                    outIndex += EmbeddedResourceReader.ReadInt32(5428);
                    encoded[outIndex] = ToAsciiDigit(value & EmbeddedResourceReader.ReadInt32(5444));
                    outIndex += EmbeddedResourceReader.ReadInt32(5440);
                }
                else
                {
                    // Bytes that are neither spaces nor in the escape ranges are copied unchanged.
                    encoded[outIndex] = value;
                    outIndex += EmbeddedResourceReader.ReadInt32(5448);
                }
            }
            return Encoding.GetEncoding(AppConstants.UrlEscapedCodePage).GetString(encoded);
        }

        /// <summary>
        /// Maps a small value to one char byte. Values up to a stored limit are added to
        /// DigitCharBase. Larger values have a stored base subtracted and UnsignedConstant04 added.
        /// The value is not range-checked, so callers pass values that are already masked.
        /// </summary>
        public static byte ToAsciiDigit(int value)
        {
            if (value <= EmbeddedResourceReader.ReadInt32(5456))
            {
                return (byte)(value + AppConstants.DigitCharBase);
            }
            return (byte)(value - EmbeddedResourceReader.ReadInt32(5460) + AppConstants.UnsignedConstant04);
        }
    }
}
