/*
 * Provides text helpers for the parsing layer: a classifier that maps sbyte kinds to class codes,
 * an encoder that escapes bytes IsSafeChar rejects, and a decoder that resolves references
 * introduced by CharConstant64. EncodeString makes two passes over the encoded bytes. The first
 * counts spaces and unsafe bytes to size the output, and the second writes it. DecodeString builds
 * its result in the instance buffers ScratchBuffer and ErrorBuffer and resets their Length when
 * done, so calls on one instance must not overlap. The ResolveEntity overloads are virtual hooks
 * that return null here.
 */
using System;
using System.Text;

namespace App.Parsing
{
internal partial class PatternMatcher
{
  /// <summary>
  /// Compares kind against fixed SByteTable fields group by group. The groups are tested in order,
  /// so a kind that equals fields in several groups gets the code of the first one, and any
  /// unmatched kind gets DefaultClassCode.
  /// </summary>
  protected internal static int GetTokenClass(sbyte kind)
  {
    if (kind == SByteTable15 || kind == SByteTable17 || (kind == SByteTable22 || kind == SByteTable29 || kind == SByteTable34 || kind == SByteTable35 || kind == SByteTable36 || kind == SByteTable37 || kind == SByteTable41 || kind == SByteTable44 || kind == SByteTable48 || kind == SByteTable49 || kind == SByteTable50 || kind == SByteTable51 || kind == SByteTable55 || kind == SByteTable59))
      return AlphaClassCode;
    if (kind == SByteTable19 || kind == SByteTable30 || kind == SByteTable46 || kind == SByteTable04)
      return IntTable11;
    if (kind == SByteTable24 || kind == SByteTable28 || kind == SByteTable32 || kind == SByteTable42 || kind == SByteTable47)
      return DigitClassCode;
    if (kind == SByteTable23 || kind == SByteTable61)
      return IntTable16;
    if (kind == SByteTable11)
      return IntTable07;
    return DefaultClassCode;
  }

  protected internal static string EncodeString(string value)
  {
    // Null and empty input return before any encoding is looked up.
    if (value == null)
      return null;
    if (value.Length == 0)
      return string.Empty;
    // Each byte is later cast straight to char, so IsSafeChar judges single bytes, not whole
    // characters, when the code page uses more than one byte per character.
    byte[] bytes = Encoding.GetEncoding(AppConstants.TextCodePage).GetBytes(value);
    int length = (int) ByteArrayLength.GetLength(bytes);
    // num1 counts SpaceChar bytes and num2 counts bytes IsSafeChar rejects. Both start from values
    // read from EmbeddedResourceReader.
    int num1 = EmbeddedResourceReader.ReadInt32(10992);
    int num2 = EmbeddedResourceReader.ReadInt32(10996);
    for (int index = EmbeddedResourceReader.ReadInt32(11000); index < length; index += EmbeddedResourceReader.ReadInt32(11012))
    {
      char ch = (char) bytes[index];
      if (ch == AppConstants.SpaceChar)
        num1 += EmbeddedResourceReader.ReadInt32(11004);
      else if (!IsSafeChar(ch))
        num2 += EmbeddedResourceReader.ReadInt32(11008);
    }
    // When neither counter moved from zero, no byte needs replacing and the original bytes are
    // decoded as they are.
    if (num1 == 0 && num2 == 0)
      return Encoding.GetEncoding(AppConstants.UrlEscapedCodePage).GetString(bytes);
    // Spaces keep their width, but each unsafe byte grows into a marker plus two digit characters,
    // so the extra room is num2 times a per-byte increment.
    byte[] numArray = ByteArrayFactory.CreateArray(length + num2 * EmbeddedResourceReader.ReadInt32(11016));
    // index1 is the write position in numArray, and it advances separately from the read index
    // index2.
    int index1 = EmbeddedResourceReader.ReadInt32(11020);
    for (int index2 = EmbeddedResourceReader.ReadInt32(11024); index2 < length; index2 += EmbeddedResourceReader.ReadInt32(11060))
    {
      byte num3 = bytes[index2];
      char ch = (char) num3;
      // The safe test comes before the special-character test. If IsSafeChar ever accepts
      // SpaceChar, that character is copied unchanged instead of replaced.
      if (IsSafeChar(ch))
      {
        byte[] numArray1 = numArray;
        int index3 = index1;
        index1 = index3 + EmbeddedResourceReader.ReadInt32(11028);
        int num4 = num3;
        numArray1[index3] = (byte) num4;
      }
      else if (ch == AppConstants.SpaceChar)
      {
        byte[] numArray1 = numArray;
        int index3 = index1;
        index1 = index3 + EmbeddedResourceReader.ReadInt32(11032);
        // num1 is reused here only to hold the replacement character, since the space count is no
        // longer needed.
        num1 = AppConstants.CharConstant45;
        int num4 = (sbyte)num1;
        numArray1[index3] = (byte) num4;
      }
      else
      {
        byte[] numArray2 = numArray;
        int index3 = index1;
        index1 = index3 + EmbeddedResourceReader.ReadInt32(11036);
        // The escape marker is written first, then the high part and low part of the byte, each
        // turned into a character by Codec.ToAsciiDigit.
        num1 = AppConstants.CharConstant66;
        int num4 = (sbyte)num1;
        numArray2[index3] = (byte) num4;
        byte[] numArray3 = numArray;
        int index4 = index1;
        index1 = index4 + EmbeddedResourceReader.ReadInt32(11040);
        // The high part comes from a shift followed by a mask.
        int uppercaseAsciiChar = Codec.ToAsciiDigit(num3 >> EmbeddedResourceReader.ReadInt32(11044) & EmbeddedResourceReader.ReadInt32(11048));
        numArray3[index4] = (byte) uppercaseAsciiChar;
        byte[] numArray4 = numArray;
        int index5 = index1;
        index1 = index5 + EmbeddedResourceReader.ReadInt32(11052);
        // The low part masks the byte without shifting.
        int uppercaseAsciiChar1 = Codec.ToAsciiDigit(num3 & EmbeddedResourceReader.ReadInt32(11056));
        numArray4[index5] = (byte) uppercaseAsciiChar1;
      }
    }
    // The output bytes are decoded with UrlEscapedCodePage, not with TextCodePage used for the
    // input.
    return Encoding.GetEncoding(AppConstants.UrlEscapedCodePage).GetString(numArray);
  }

  /// <summary>
  /// Decodes numeric and named character references and drops leading characters at or below
  /// SpaceChar. Text that cannot be decoded is copied back unchanged. The result is built in
  /// ErrorBuffer, and ScratchBuffer holds the digits or name while they are read.
  /// </summary>
  protected internal string DecodeString(string text)
  {
    if (text == null)
      return null;
    // The shortcut path runs when IndexOf for CharConstant64 falls below a threshold read from
    // EmbeddedResourceReader. It only trims leading characters at or below SpaceChar, and it
    // returns the same instance when nothing is trimmed.
    if (text.IndexOf(AppConstants.CharConstant64) < EmbeddedResourceReader.ReadInt32(11064))
    {
      for (int index = EmbeddedResourceReader.ReadInt32(11068); index < text.Length; index += EmbeddedResourceReader.ReadInt32(11072))
      {
        if (text[index] > AppConstants.SpaceChar)
        {
          if (index == 0)
            return text;
          return text.Substring(index);
        }
      }
      // Text made entirely of characters at or below SpaceChar comes back unchanged here.
      return text;
    }
    // flag turns true at the first character above SpaceChar. Until then, input characters
    // are skipped.
    bool flag = (byte) EmbeddedResourceReader.ReadInt32(11076) != 0;
    int length = text.Length;
    for (int index1 = EmbeddedResourceReader.ReadInt32(11080); index1 < length; index1 += EmbeddedResourceReader.ReadInt32(11212))
    {
      char ch1 = text[index1];
      if (!flag)
      {
        if (ch1 <= AppConstants.SpaceChar)
          continue;
        flag = (byte) EmbeddedResourceReader.ReadInt32(11084) != 0;
      }
      // The marker starts a reference only when another character follows it. A marker at the very
      // end is copied as plain text by the final else.
      if (ch1 == AppConstants.CharConstant64 && index1 + EmbeddedResourceReader.ReadInt32(11088) < length)
      {
        char ch2 = text[index1 + EmbeddedResourceReader.ReadInt32(11092)];
        index1 += EmbeddedResourceReader.ReadInt32(11096);
        // CharConstant63 after the marker selects a numeric reference. Any other character falls
        // to the name branch, where it becomes the first character of the name.
        if (ch2 == AppConstants.CharConstant63 && index1 + EmbeddedResourceReader.ReadInt32(11100) < length)
        {
          char ch3 = text[index1 + EmbeddedResourceReader.ReadInt32(11104)];
          index1 += EmbeddedResourceReader.ReadInt32(11108);
          // CharConstant14 or CharConstant29 selects the form whose digits come from three
          // character ranges. A plain digit instead selects the branch further down, which accepts
          // only digits.
          if (ch3 == AppConstants.CharConstant14 || ch3 == AppConstants.CharConstant29)
          {
            int num1 = EmbeddedResourceReader.ReadInt32(11112);
            char ch4 = AppConstants.NoCharSentinel;
            int index2 = index1 + EmbeddedResourceReader.ReadInt32(11116);
            while (true)
            {
              if (index2 >= length)
              {
                ch4 = AppConstants.NoCharSentinel;
                break;
              }
              ch4 = text[index2];
              index1 += EmbeddedResourceReader.ReadInt32(11120);
              // The scan stops at the first character outside the accepted ranges or once num1
              // passes a limit, so oversized values stop growing early. ch4 keeps the stopping
              // character, or NoCharSentinel at the end of the text.
              if (EmbeddedResourceReader.ReadInt32(11124) < num1 || (ch4 < AppConstants.CharConstant07 || ch4 > AppConstants.LastDigitChar) && ((ch4 < AppConstants.CharConstant10 || ch4 > AppConstants.CharConstant11) && (ch4 < AppConstants.CharConstant16 || ch4 > AppConstants.CharConstant19)))
                break;
              this.ScratchBuffer.Append(ch4);
              if (ch4 >= AppConstants.CharConstant07 && ch4 <= AppConstants.LastDigitChar)
                num1 = num1 * EmbeddedResourceReader.ReadInt32(11128) + (ch4 - AppConstants.DigitCharBase);
              else if (ch4 >= AppConstants.CharConstant10 && ch4 <= AppConstants.CharConstant11)
                num1 = num1 * EmbeddedResourceReader.ReadInt32(11132) + (ch4 - AppConstants.UnsignedConstant03) + EmbeddedResourceReader.ReadInt32(11136);
              else
                num1 = num1 * EmbeddedResourceReader.ReadInt32(11140) + (ch4 - AppConstants.UnsignedConstant04) + EmbeddedResourceReader.ReadInt32(11144);
              index2 += EmbeddedResourceReader.ReadInt32(11148);
            }
            bool decoded = false;
            // A reference is decoded only when its terminator is CharConstant50 or a character at
            // or below SpaceChar, and its value is within the limit. Otherwise the marker,
            // prefix, digits and terminator are all echoed back.
            if (ch4 <= AppConstants.SpaceChar || ch4 == AppConstants.CharConstant50)
            {
              if (EmbeddedResourceReader.ReadInt32(11152) >= num1)
              {
                // The accumulated value is emitted as a single char.
                this.ErrorBuffer.Append((char) num1);
                decoded = true;
              }
            }
            if (!decoded)
            {
              this.ErrorBuffer.Append(ch1);
              this.ErrorBuffer.Append(ch2);
              this.ErrorBuffer.Append(ch3);
              this.ErrorBuffer.Append(this.ScratchBuffer.ToString());
              // NoCharSentinel is never echoed, so a reference cut off by the end of the text adds
              // nothing after its digits.
              if (ch4 != AppConstants.NoCharSentinel)
                this.ErrorBuffer.Append(ch4);
            }
            // ScratchBuffer is reset so the next reference starts collecting from a fresh length.
            this.ScratchBuffer.Length = EmbeddedResourceReader.ReadInt32(11156);
          }
          else if (ch3 >= AppConstants.CharConstant07 && ch3 <= AppConstants.LastDigitChar)
          {
            int num1 = EmbeddedResourceReader.ReadInt32(11160);
            char ch4 = AppConstants.NoCharSentinel;
            this.ScratchBuffer.Append(ch3);
            // The leading digit ch3 is counted before the loop, so the loop continues with the
            // character after it.
            int num2 = num1 * EmbeddedResourceReader.ReadInt32(11164) + (ch3 - AppConstants.DigitCharBase);
            int index2 = index1 + EmbeddedResourceReader.ReadInt32(11168);
            while (true)
            {
              if (index2 >= length)
              {
                ch4 = AppConstants.NoCharSentinel;
                break;
              }
              ch4 = text[index2];
              index1 += EmbeddedResourceReader.ReadInt32(11172);
              // Only digits from CharConstant07 to LastDigitChar extend this form.
              if (EmbeddedResourceReader.ReadInt32(11176) < num2 || ch4 < AppConstants.CharConstant07 || ch4 > AppConstants.LastDigitChar)
                break;
              this.ScratchBuffer.Append(ch4);
              num2 = num2 * EmbeddedResourceReader.ReadInt32(11180) + (ch4 - AppConstants.DigitCharBase);
              index2 += EmbeddedResourceReader.ReadInt32(11184);
            }
            bool decoded = false;
            if (ch4 <= AppConstants.SpaceChar || ch4 == AppConstants.CharConstant50)
            {
              if (EmbeddedResourceReader.ReadInt32(11188) >= num2)
              {
                this.ErrorBuffer.Append((char) num2);
                decoded = true;
              }
            }
            if (!decoded)
            {
              this.ErrorBuffer.Append(ch1);
              this.ErrorBuffer.Append(ch2);
              this.ErrorBuffer.Append(this.ScratchBuffer.ToString());
              if (ch4 != AppConstants.NoCharSentinel)
                this.ErrorBuffer.Append(ch4);
            }
            this.ScratchBuffer.Length = EmbeddedResourceReader.ReadInt32(11192);
          }
          else
          {
            // A marker and prefix followed by neither a form selector nor a digit are copied back
            // as they are.
            this.ErrorBuffer.Append(ch1);
            this.ErrorBuffer.Append(ch2);
            this.ErrorBuffer.Append(ch3);
          }
        }
        else
        {
          char ch5 = AppConstants.NoCharSentinel;
          char ch6 = AppConstants.NoCharSentinel;
          string str = StringHolder.Value;
          // ch2 is the first character of the name. That is why the echo below writes ch1 and then
          // the whole name, with no separate ch2.
          this.ScratchBuffer.Append(ch2);
          int index3 = index1 + EmbeddedResourceReader.ReadInt32(11196);
          while (true)
          {
            if (index3 >= length)
            {
              ch5 = AppConstants.NoCharSentinel;
              break;
            }
            ch5 = text[index3];
            index1 += EmbeddedResourceReader.ReadInt32(11200);
            // Name characters are digits plus two letter ranges that reach up to CharConstant15
            // and CharConstant30, which are wider than the ranges accepted in the numeric form.
            if ((ch5 < AppConstants.CharConstant07 || ch5 > AppConstants.LastDigitChar) && ((ch5 < AppConstants.CharConstant10 || ch5 > AppConstants.CharConstant15) && (ch5 < AppConstants.CharConstant16 || ch5 > AppConstants.CharConstant30)))
              break;
            this.ScratchBuffer.Append(ch5);
            index3 += EmbeddedResourceReader.ReadInt32(11204);
          }
          // The name collected in ScratchBuffer replaces the StringHolder.Value placeholder before
          // the lookup.
          str = ScratchBuffer.ToString();
          this.ScratchBuffer.Length = EmbeddedResourceReader.ReadInt32(11208);
          if (ch5 <= AppConstants.SpaceChar || ch5 == AppConstants.CharConstant50)
          {
            // A name counts only when it is followed by a valid terminator and found in
            // NamedCharacterLookup.
            if (CategoryConfig.NamedCharacterLookup.TryGetValue(str, out ch6))
            {
              this.ErrorBuffer.Append(ch6);
              // A matched name skips the echo that follows.
              continue;
            }
          }
          // An unknown or badly terminated name is echoed as the marker, the name and its
          // terminator.
          this.ErrorBuffer.Append(ch1);
          this.ErrorBuffer.Append(str);
          if (ch5 != AppConstants.NoCharSentinel)
            this.ErrorBuffer.Append(ch5);
        }
      }
      else
        this.ErrorBuffer.Append(ch1);
    }
    // The result is taken before ErrorBuffer is reset for the next call.
    string str1 = this.ErrorBuffer.ToString();
    this.ErrorBuffer.Length = EmbeddedResourceReader.ReadInt32(11216);
    return str1;
  }

  private static bool IsSafeChar(char c)
  {
    // A character is safe if it falls in one of three ranges or if Array.BinarySearch finds it in
    // CharArray07, so that array must stay sorted for the search to be reliable.
    return (c >= AppConstants.CharConstant16 && c <= AppConstants.CharConstant30 || (c >= AppConstants.CharConstant10 && c <= AppConstants.CharConstant15 || (c >= AppConstants.CharConstant07 && c <= AppConstants.LastDigitChar || Array.BinarySearch<char>(CharArray07, c) >= EmbeddedResourceReader.ReadInt32(11220))) ? EmbeddedResourceReader.ReadInt32(11224) : EmbeddedResourceReader.ReadInt32(11228)) != 0;
  }

  /// <summary>
  /// Returns null for every code. Derived classes can override it.
  /// </summary>
  protected virtual string ResolveEntity(int code)
  {
    return null;
  }

  /// <summary>
  /// Returns null for every code and value. Derived classes can override it.
  /// </summary>
  protected virtual string ResolveEntity(int code, string value)
  {
    return null;
  }
}
}
