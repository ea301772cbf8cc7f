using System;
namespace App.Parsing {
internal sealed partial class ArchiveEntryReader : PatternMatcher {
internal sealed partial class InlineParser : PatternMatcher.ParamTableReader {
/// <summary>
/// Reads a run of key-value pairs from text between start and end into a RangeState. Each pair's
/// key is located by binary search in Keys and mapped through KeyKinds to a kind code, which picks
/// the field that receives the value. Keys not found in Keys fall back to a default kind read from
/// the embedded resource.
/// </summary>
private ArchiveEntryReader.RangeState ParseRangeState(string text, int start, int end) {
int pos = EmbeddedResourceReader.ReadInt32(50828);
ArchiveEntryReader.RangeState result = new ArchiveEntryReader.RangeState();
do {
pos = indexofParam(text, AppConstants.KeyValueSeparator, start);
int keyIndex = Codec.BinarySearchRange(Keys, text, start, pos - start);
int kind = keyIndex >= EmbeddedResourceReader.ReadInt32(50832) ? KeyKinds[keyIndex] : EmbeddedResourceReader.ReadInt32(50836);
start = pos + EmbeddedResourceReader.ReadInt32(50840);
// The value runs from just after the separator up to the next CharConstant51 within end, and pos
// marks where it stops.
pos = indexofParam(text, AppConstants.CharConstant51, start, end);
if (kind == PatternMatcher.ParamTableReader.KindText) {
// The first text-kind value becomes StartRange and any later ones overwrite EndRange, so the order
// of keys in the input decides which range is which.
if (result.StartRange == null) {
result.StartRange = ParseParam(text, start, pos);
} else {
result.EndRange = ParseParam(text, start, pos);
}
} else if (kind == PatternMatcher.ParamTableReader.TagCode12) {
// The label text is turned into a code through the same sorted-name lookup used for keys, with a
// fallback value when the label is absent from LabelNames.
int labelIndex = Codec.BinarySearchRange(LabelNames, text, start, pos - start);
result.Count = labelIndex >= EmbeddedResourceReader.ReadInt32(50844) ? LabelCodes[labelIndex] : EmbeddedResourceReader.ReadInt32(50848);
} else if (kind == PatternMatcher.ParamTableReader.TagCode16) {
result.Entries = ParseValueParts(text, start, pos);
} else if (kind == PatternMatcher.ParamTableReader.TagCode30) {
// Only the first character of the value is checked, so any value that begins with FlagTrueChar
// counts as open.
result.IsOpen = text[start] == AppConstants.FlagTrueChar;
}
// Moves past the value's terminator, and the loop keeps going while the new start still lies
// within end.
start = pos + EmbeddedResourceReader.ReadInt32(50852);
} while (end >= start);
return result;
}
/// <summary>
/// Follows the same key-value loop as ParseRangeState, but StartRange and EndRange come from two
/// distinct kinds, so their order in the input does not matter, and there is no open flag.
/// </summary>
private ArchiveEntryReader.RangeSearchState ParseRangeSearch(string text, int start, int end) {
int pos = EmbeddedResourceReader.ReadInt32(50856);
ArchiveEntryReader.RangeSearchState result = new ArchiveEntryReader.RangeSearchState();
do {
pos = indexofParam(text, AppConstants.KeyValueSeparator, start);
int keyIndex = Codec.BinarySearchRange(Keys, text, start, pos - start);
int kind = keyIndex >= EmbeddedResourceReader.ReadInt32(50860) ? KeyKinds[keyIndex] : EmbeddedResourceReader.ReadInt32(50864);
start = pos + EmbeddedResourceReader.ReadInt32(50868);
pos = indexofParam(text, AppConstants.CharConstant51, start, end);
if (kind == PatternMatcher.ParamTableReader.KindText) {
result.StartRange = ParseParam(text, start, pos);
} else if (kind == PatternMatcher.ParamTableReader.TagCode04) {
result.EndRange = ParseParam(text, start, pos);
} else if (kind == PatternMatcher.ParamTableReader.TagCode12) {
int labelIndex = Codec.BinarySearchRange(LabelNames, text, start, pos - start);
result.Count = labelIndex >= EmbeddedResourceReader.ReadInt32(50872) ? LabelCodes[labelIndex] : EmbeddedResourceReader.ReadInt32(50876);
} else if (kind == PatternMatcher.ParamTableReader.TagCode16) {
result.Entries = ParseValueParts(text, start, pos);
}
start = pos + EmbeddedResourceReader.ReadInt32(50880);
} while (end >= start);
return result;
}
/// <summary>
/// Uses the same key-value loop, but only a TagCode15 key is acted on, and its value is handed to
/// ParseQuery. The values of all other keys are skipped.
/// </summary>
private ArchiveEntryReader.RecordListState ParseRecordList(string text, int start, int end) {
int pos = EmbeddedResourceReader.ReadInt32(50884);
ArchiveEntryReader.RecordListState result = new ArchiveEntryReader.RecordListState();
do {
pos = indexofParam(text, AppConstants.KeyValueSeparator, start);
int keyIndex = Codec.BinarySearchRange(Keys, text, start, pos - start);
int kind = keyIndex >= EmbeddedResourceReader.ReadInt32(50888) ? KeyKinds[keyIndex] : EmbeddedResourceReader.ReadInt32(50892);
start = pos + EmbeddedResourceReader.ReadInt32(50896);
pos = indexofParam(text, AppConstants.CharConstant51, start, end);
if (kind == PatternMatcher.ParamTableReader.TagCode15) {
result.Records = ParseQuery(text, start, pos);
}
start = pos + EmbeddedResourceReader.ReadInt32(50900);
} while (end >= start);
return result;
}
/// <summary>
/// Builds IndexedText items from key-value pairs, adding them to the shared Entries list. That list
/// is turned into the returned array and then emptied, so it must not hold items from another call
/// when this method starts.
/// </summary>
private ArchiveEntryReader.IndexedText[] ParseItems(string text, int start, int end) {
int pos = EmbeddedResourceReader.ReadInt32(50904);
ArchiveEntryReader.IndexedText[] items;
do {
int itemIndex = EmbeddedResourceReader.ReadInt32(50908);
char lastChar = AppConstants.NoCharSentinel;
pos = indexofParam(text, AppConstants.KeyValueSeparator, start);
lastChar = text[pos - EmbeddedResourceReader.ReadInt32(50912)];
// A key whose last character falls between CharConstant07 and LastDigitChar skips the ItemNames
// lookup and takes a fixed index instead. Keys ending any other way are searched in ItemNames.
itemIndex = lastChar >= AppConstants.CharConstant07 && lastChar <= AppConstants.LastDigitChar ? EmbeddedResourceReader.ReadInt32(50916) : Codec.BinarySearchRange(ItemNames, text, start, pos - start);
// A key matched to a known item stores its ItemCodes code as the Index, with the value text read
// up to the next CharConstant51.
if (itemIndex >= EmbeddedResourceReader.ReadInt32(50920)) {
ArchiveEntryReader.IndexedText item = new ArchiveEntryReader.IndexedText() { Index = ItemCodes[itemIndex] };
start = pos + EmbeddedResourceReader.ReadInt32(50924);
item.Text = substringParam(text, AppConstants.CharConstant51, start, end, out pos);
Entries.Add(item);
} else {
int count = EmbeddedResourceReader.ReadInt32(50928);
int countKey = EmbeddedResourceReader.ReadInt32(50932);
if (start + AppName.Length < end
&& string.Compare(text, start, AppName, EmbeddedResourceReader.ReadInt32(50936), AppName.Length, (StringComparison)EmbeddedResourceReader.ReadInt32(50940)) == 0
&& Codec.TryParseIntRange(text, start + AppName.Length, pos, out count)) {
countKey = ArchiveEntryReader.countFewKey;
} else if (start + SecondaryText.Length < end
&& string.Compare(text, start, SecondaryText, EmbeddedResourceReader.ReadInt32(50944), SecondaryText.Length, (StringComparison)EmbeddedResourceReader.ReadInt32(50948)) == 0
&& Codec.TryParseIntRange(text, start + SecondaryText.Length, pos, out count)) {
countKey = ArchiveEntryReader.countTwoKey;
} else if (start + CopyrightText.Length < end
&& string.Compare(text, start, CopyrightText, EmbeddedResourceReader.ReadInt32(50952), CopyrightText.Length, (StringComparison)EmbeddedResourceReader.ReadInt32(50956)) == 0
&& Codec.TryParseIntRange(text, start + CopyrightText.Length, pos, out count)) {
countKey = ArchiveEntryReader.countOneKey;
}
// An item is added only when one of the prefixes matched and set countKey. Otherwise the value is
// passed over without being stored.
if (countKey != 0) {
ArchiveEntryReader.IndexedTextWithCount countedItem = new ArchiveEntryReader.IndexedTextWithCount() { Index = countKey, Count = count };
start = pos + EmbeddedResourceReader.ReadInt32(50960);
countedItem.Text = substringParam(text, AppConstants.CharConstant51, start, end, out pos);
Entries.Add(countedItem);
} else {
// The unmatched value is skipped by moving pos to its terminator, so that the shared advance below
// lands on the next pair.
start = pos + EmbeddedResourceReader.ReadInt32(50964);
pos = indexofParam(text, AppConstants.CharConstant51, start, end);
}
}
start = pos + EmbeddedResourceReader.ReadInt32(50968);
} while (end >= start);
// The array copy must be taken before Clear, or the returned items would be lost.
items = Entries.ToArray();
Entries.Clear();
return items;
}
}
}
}
