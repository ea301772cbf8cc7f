/*
 * Three static text helpers used by the reader. ReplaceTokens swaps numbered markers in a string
 * for entries of a values array. AddValue merges a string into the string-array token of kind
 * SByteTable04 in a block's child list, creating the token or the list when absent.
 * FindInvalidCharacter reads a leading run of characters in a fixed range, requires any trimmed
 * remainder to equal ExpectedPrefix, and parses the run as an integer.
 */
namespace App.Parsing {
  sealed partial class ArchiveEntryReader : PatternMatcher {
    static string ReplaceTokens (string text, params string[] values) {
      // The index moves downward, so higher-numbered markers are replaced before lower ones and a
      // shorter marker cannot match the front of a longer one sharing its leading characters.
      for (int index = (int)StringArrayLength.GetLength (values) - EmbeddedResourceReader.ReadInt32 (20864); index >= EmbeddedResourceReader.ReadInt32 (20876); index -= EmbeddedResourceReader.ReadInt32 (20872)) {
        string current = text ;
        string marker = AppConstants.CharConstant66.ToString () ;
        {
          // The marker number is the array index shifted by a value read from
          // EmbeddedResourceReader, and Replace substitutes every occurrence of that marker.
          int number = index + EmbeddedResourceReader.ReadInt32 (20868) ;
          text = current.Replace (StringConcatenator.Concat (marker, number.ToString (System.Globalization.CultureInfo.InvariantCulture)), values [index]) ;
        }
      }
      return text ;
    }
    static void AddValue (PatternMatcher.Block block, string value) {
      if (block.Children != null) {
        // The new token is created below only if found is still false after the search.
        bool found = (byte)EmbeddedResourceReader.ReadInt32 (20880) != 0 ;
        for (int i = EmbeddedResourceReader.ReadInt32 (20884), count = (int)FooterRecordLength.GetLength (block.Children) ; i < count ; i += EmbeddedResourceReader.ReadInt32 (20904)) {
          PatternMatcher.ParsedToken token = block.Children [i] ;
          if (token.Kind == PatternMatcher.SByteTable04) {
            string[] items = StringArrayCast.AsStringArray (token.Payload) ;
            found = (byte)EmbeddedResourceReader.ReadInt32 (20888) != 0 ;
            // If FindExact reports the value at or above the bound, the loop stops without growing
            // the array, so the value is not added again.
            if (Codec.FindExact (items, value) >= EmbeddedResourceReader.ReadInt32 (20892))
              break ;
            // Array.Resize allocates a new array, which is why Payload is reassigned after the
            // value is stored in the last slot.
            System.Array.Resize<string> (ref items, (int)StringArrayLength.GetLength (items) + EmbeddedResourceReader.ReadInt32 (20896)) ;
            items [(int)StringArrayLength.GetLength (items) - EmbeddedResourceReader.ReadInt32 (20900)] = value ;
            token.Payload = items ;
            break ;
          }
        }
        if (!found) {
          PatternMatcher.ParsedToken added = new PatternMatcher.ParsedToken {
            Kind = PatternMatcher.SByteTable04,
            Mode = PatternMatcher.KindLeft,
          } ;
          string[] payload = StringArrayFactory.CreateArray (EmbeddedResourceReader.ReadInt32 (20908)) ;
          payload [EmbeddedResourceReader.ReadInt32 (20912)] = value ;
          added.Payload = payload ;
          // The child list grows by the bound read here, and the new token goes into its last
          // slot.
          System.Array.Resize<PatternMatcher.ParsedToken> (ref block.Children, (int)FooterRecordLength.GetLength (block.Children) + EmbeddedResourceReader.ReadInt32 (20916)) ;
          block.Children [(int)FooterRecordLength.GetLength (block.Children) - EmbeddedResourceReader.ReadInt32 (20920)] = added ;
        }
      } else {
        // With no child list yet, the block gets a new array holding only this token.
        PatternMatcher.ParsedToken first = new PatternMatcher.ParsedToken {
          Kind = PatternMatcher.SByteTable04,
          Mode = PatternMatcher.KindLeft,
        } ;
        string[] payload = StringArrayFactory.CreateArray (EmbeddedResourceReader.ReadInt32 (20924)) ;
        payload [EmbeddedResourceReader.ReadInt32 (20928)] = value ;
        first.Payload = payload ;
        PatternMatcher.ParsedToken[] children = new PatternMatcher.ParsedToken [EmbeddedResourceReader.ReadInt32 (20932)] ;
        children [EmbeddedResourceReader.ReadInt32 (20936)] = first ;
        block.Children = children ;
      }
    }
    static int FindInvalidCharacter (string text) {
      if (text.Length == 0)
        return EmbeddedResourceReader.ReadInt32 (20940) ;
      int length = text.Length ;
      int digitEnd = length ;
      char ch = AppConstants.NoCharSentinel ;
      // digitEnd keeps the full length when every character falls inside the range.
      for (int i = EmbeddedResourceReader.ReadInt32 (20944), end = length ; i < end ; i += EmbeddedResourceReader.ReadInt32 (20948)) {
        ch = text [i] ;
        if (ch < AppConstants.CharConstant07 || ch > AppConstants.LastDigitChar) {
          digitEnd = i ;
          break ;
        }
      }
      if (digitEnd < EmbeddedResourceReader.ReadInt32 (20952))
        return EmbeddedResourceReader.ReadInt32 (20956) ;
      // The remainder is checked only when the leading run passes the bound and some text follows
      // it.
      if (digitEnd > EmbeddedResourceReader.ReadInt32 (20960) && digitEnd < length) {
        int start = length ;
        int stop = digitEnd ;
        // This scan and the next find the first and last characters above SpaceChar in the
        // remainder. If none exist, start stays at length and stop at digitEnd.
        for (int i = digitEnd, end = length ; i < end ; i += EmbeddedResourceReader.ReadInt32 (20964)) {
          ch = text [i] ;
          if (ch > AppConstants.SpaceChar) {
            start = i ;
            break ;
          }
        }
        for (int i = length - EmbeddedResourceReader.ReadInt32 (20968) ; i >= digitEnd ; i -= EmbeddedResourceReader.ReadInt32 (20972)) {
          ch = text [i] ;
          if (ch > AppConstants.SpaceChar) {
            stop = i ;
            break ;
          }
        }
        // The trimmed remainder must match ExpectedPrefix in both length and text, using the
        // comparison mode read at run time.
        if (ExpectedPrefix.Length != stop - start + EmbeddedResourceReader.ReadInt32 (20976) || string.Compare (ExpectedPrefix, EmbeddedResourceReader.ReadInt32 (20980), text, start, ExpectedPrefix.Length, (System.StringComparison)EmbeddedResourceReader.ReadInt32 (20984)) != 0)
          return EmbeddedResourceReader.ReadInt32 (20988) ;
      }
      int result ;
      // Only the leading run up to digitEnd is parsed, and a failed parse yields a fallback value.
      if (!Codec.TryParseIntRange (text, EmbeddedResourceReader.ReadInt32 (20992), digitEnd, out result))
        return EmbeddedResourceReader.ReadInt32 (20996) ;
      return result ;
    }
  }
}
