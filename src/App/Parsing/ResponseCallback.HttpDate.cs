using System;
using static ContentReader.DataFile;
using CookieItem = ContentReader.DataFile.CookieExecuter.CookieItem;
namespace App.Parsing {
internal sealed partial class ResponseCallback : Java.Lang.Object, Square.OkHttp3.ICallback, Android.Runtime.IJavaObject , System.IDisposable {
/// <summary>
/// Gives the seconds from baseTime to the date in value, capped at LongestCookieLifetime, which is
/// also the answer for a date that can't be read.
/// </summary>
private static int ParseHttpDate(string value, int baseTime) {
int start = EmbeddedResourceReader.ReadInt32(34060);
int end = EmbeddedResourceReader.ReadInt32(34064);
int first = EmbeddedResourceReader.ReadInt32(34068);
int last = EmbeddedResourceReader.ReadInt32(34072);
int length = value.Length;
int year = EmbeddedResourceReader.ReadInt32(34076);
int month = EmbeddedResourceReader.ReadInt32(34080);
int day = EmbeddedResourceReader.ReadInt32(34084);
int hour = EmbeddedResourceReader.ReadInt32(34088);
int minute = EmbeddedResourceReader.ReadInt32(34092);
int second = EmbeddedResourceReader.ReadInt32(34096);
int dayOfWeek = EmbeddedResourceReader.ReadInt32(34100);
int result;
for (int field = EmbeddedResourceReader.ReadInt32(34104); field < EmbeddedResourceReader.ReadInt32(34284); field += EmbeddedResourceReader.ReadInt32(34280)) {
if (field == 0) {
// Each field is cut at its own separator character; when the separator is not found, end falls
// back to the string length so the last field still parses.
end = value.IndexOf(AppConstants.CharConstant49, start);
} else if (field >= EmbeddedResourceReader.ReadInt32(34108) && field <= EmbeddedResourceReader.ReadInt32(34112)) {
end = value.IndexOf(AppConstants.CharConstant46, start);
} else if (field == EmbeddedResourceReader.ReadInt32(34116) || field >= EmbeddedResourceReader.ReadInt32(34120) && field <= EmbeddedResourceReader.ReadInt32(34124)) {
end = value.IndexOf(AppConstants.SpaceChar, start);
} else if (field >= EmbeddedResourceReader.ReadInt32(34128) && field <= EmbeddedResourceReader.ReadInt32(34132)) {
end = value.IndexOf(AppConstants.CharConstant51, start);
}
if (end < EmbeddedResourceReader.ReadInt32(34136)) {
end = length;
}
// first and last are moved inward past characters at or below SpaceChar, so padding around a
// field never reaches the name lookups or integer parsing.
first = start;
for (int pos = first; pos < end; pos += EmbeddedResourceReader.ReadInt32(34140)) {
if (value[pos] > AppConstants.SpaceChar) {
first = pos;
break;
}
}
last = end - EmbeddedResourceReader.ReadInt32(34144);
for (int pos = last; pos >= first; pos -= EmbeddedResourceReader.ReadInt32(34148)) {
if (value[pos] > AppConstants.SpaceChar) {
last = pos;
break;
}
}
if (field == 0) {
// The weekday token must match an entry in WeekdayNames; this index is compared later against
// DateTime.DayOfWeek when the year is checked.
dayOfWeek = Codec.FindExactIgnoreCaseRange(WeekdayNames, value, first, last - first + EmbeddedResourceReader.ReadInt32(34152));
if (dayOfWeek < EmbeddedResourceReader.ReadInt32(34156)) {
return LongestCookieLifetime;
}
}else if (field == EmbeddedResourceReader.ReadInt32(34160)) {
if (!Codec.TryParseIntRange(value, first, last + EmbeddedResourceReader.ReadInt32(34164), out day) || day < EmbeddedResourceReader.ReadInt32(34168) || day > EmbeddedResourceReader.ReadInt32(34172)) {
return LongestCookieLifetime;
}
}else if (field == EmbeddedResourceReader.ReadInt32(34176)) {
month = Codec.FindExactIgnoreCaseRange(MonthNames, value, first, last - first + EmbeddedResourceReader.ReadInt32(34180));
if (month < EmbeddedResourceReader.ReadInt32(34184)) {
return LongestCookieLifetime;
}
// The index found in MonthNames is shifted here so that month can go straight into DateTime, which
// expects 1 to 12.
month += EmbeddedResourceReader.ReadInt32(34188);
}else if (field == EmbeddedResourceReader.ReadInt32(34192)) {
// The year check runs after day and month are known, so it can reject a day past the end of the
// month and a weekday name that does not match the calendar date.
if (!Codec.TryParseIntRange(value, first, last + EmbeddedResourceReader.ReadInt32(34196), out year) || year < EarliestDateYear || year > EmbeddedResourceReader.ReadInt32(34200) || (System.DateTime.DaysInMonth(year, month) < day || (int)new System.DateTime(year, month, day).DayOfWeek != dayOfWeek)) {
return LongestCookieLifetime;
}
}else if (field == EmbeddedResourceReader.ReadInt32(34204)) {
if (!Codec.TryParseIntRange(value, first, last + EmbeddedResourceReader.ReadInt32(34208), out hour) || hour < EmbeddedResourceReader.ReadInt32(34212) || hour > EmbeddedResourceReader.ReadInt32(34216)) {
return LongestCookieLifetime;
}
}else if (field == EmbeddedResourceReader.ReadInt32(34220)) {
if (!Codec.TryParseIntRange(value, first, last + EmbeddedResourceReader.ReadInt32(34224), out minute) || minute < EmbeddedResourceReader.ReadInt32(34228) || minute > EmbeddedResourceReader.ReadInt32(34232)) {
return LongestCookieLifetime;
}
}else if (field == EmbeddedResourceReader.ReadInt32(34236)) {
if (!Codec.TryParseIntRange(value, first, last + EmbeddedResourceReader.ReadInt32(34240), out second) || second < EmbeddedResourceReader.ReadInt32(34244) || second > EmbeddedResourceReader.ReadInt32(34248)) {
return LongestCookieLifetime;
}
if (second > EmbeddedResourceReader.ReadInt32(34252)) {
second = EmbeddedResourceReader.ReadInt32(34256);
}
}else if (field == EmbeddedResourceReader.ReadInt32(34260)) {
// The trailing zone token is compared only when its length equals HttpDateZoneName; a token of any
// other length is not checked at all.
if (last - first + EmbeddedResourceReader.ReadInt32(34264) == HttpDateZoneName.Length) {
if (string.Compare(value, first, HttpDateZoneName, EmbeddedResourceReader.ReadInt32(34268), HttpDateZoneName.Length, (StringComparison)EmbeddedResourceReader.ReadInt32(34272)) != 0) {
return LongestCookieLifetime;
}
}
}
// The next field starts one step past the separator that closed this one.
start = end + EmbeddedResourceReader.ReadInt32(34276);
}
// The parsed fields are read as wall-clock time in ServerZone and converted to UTC before taking
// the Unix time, so the result is seconds relative to baseTime, not to the device's local zone.
result = Codec.UnixTimeFrom(TimeZoneInfo.ConvertTime(new DateTime(year, month, day, hour, minute, second, (System.DateTimeKind)EmbeddedResourceReader.ReadInt32(34288)), ServerZone, TimeZoneInfo.Utc)) - baseTime;
if (result <= LongestCookieLifetime) {
return result;
}
return LongestCookieLifetime;
}
/// <summary>
/// Builds the Cookie header either from Entries or from NativeCookies; matchedValue is set to the
/// value of the cookie whose name equals WithheldCookieName, and that cookie is kept out of the header.
/// </summary>
private string BuildCookieHeader(bool includeSecure, bool fromEntries, out string matchedValue) {
matchedValue = null;
if (fromEntries) {
if (Entries.Count == 0) {
return null;
}
}
bool lockTaken = EmbeddedResourceReader.ReadInt32(34292) != 0;
int now = Codec.UnixTimeNow();
string requestPath;
string requestDomain;
string header;
// When UseNativeCookies is set, NativeCookies is loaded only while it is still empty, and only
// with items whose validdate has not passed; the flag is then cleared so this load runs once.
if (UseNativeCookies && !fromEntries) {
CookieExecuter.CookieItem[] items = new CookieExecuter().getCookieItems();
lockTaken = SharedStateLock.TryEnter();
if (items != null) {
if (NativeCookies.Count == 0) {
int index = EmbeddedResourceReader.ReadInt32(34296);
for (int count = (int)CookieItemLength.GetLength(items); index < count; index += EmbeddedResourceReader.ReadInt32(34300)) {
CookieItem item = items[index];
if (item.validdate >= now) {
CookieEntry entry = new CookieEntry(){domain = item.domain, path = item.path, key = item.key, value = item.value, secureflg = item.secureflg, updatedate = item.updatedate, validdate = item.validdate};
NativeCookies.Add(entry);
}
}
}
}
SharedStateLock.Exit(lockTaken);
UseNativeCookies = EmbeddedResourceReader.ReadInt32(34304) != 0;
if (NativeCookies.Count == 0) {
return null;
}
}
// SplitDomainAndPath splits CachedHost into the request path and domain used for the suffix and prefix
// matching below.
requestPath = SplitDomainAndPath(CachedHost, out requestDomain);
if (!fromEntries) {
lockTaken = SharedStateLock.TryEnter();
}
// The loop runs backwards so that RemoveAt can drop expired native cookies without skipping the
// next element.
for (int index = (fromEntries ? Entries.Count : NativeCookies.Count) - EmbeddedResourceReader.ReadInt32(34308); index >= EmbeddedResourceReader.ReadInt32(34328); index -= EmbeddedResourceReader.ReadInt32(34324)) {
CookieEntry entry = fromEntries ? Entries[index] : NativeCookies[index];
if (!fromEntries && entry.validdate < now) {
NativeCookies.RemoveAt(index);
}else if (requestDomain.EndsWith(entry.domain, (StringComparison)EmbeddedResourceReader.ReadInt32(34312))) {
if (requestPath.StartsWith(entry.path, (StringComparison)EmbeddedResourceReader.ReadInt32(34316))) {
if (!fromEntries) {
if (entry.key.Equals(WithheldCookieName, (StringComparison)EmbeddedResourceReader.ReadInt32(34320))) {
matchedValue = entry.value;
continue;
}
}
completedEntries.Add(entry);
}
}
}
if (!fromEntries) {
SharedStateLock.Exit(lockTaken);
}
if (completedEntries.Count == 0) {
return null;
}
if (completedEntries.Count > EmbeddedResourceReader.ReadInt32(34332)) {
completedEntries.Sort(comparer);
}
for (int index = EmbeddedResourceReader.ReadInt32(34336), count = completedEntries.Count; index < count; index += EmbeddedResourceReader.ReadInt32(34344)) {
CookieEntry entry = completedEntries[index];
// Entries marked secureflg go into the header only when includeSecure is true.
if (includeSecure || !entry.secureflg) {
// A separator is written before every entry except the first, giving name=value pairs joined by
// separators.
if (bodyText.Length > EmbeddedResourceReader.ReadInt32(34340)) {
bodyText.Append(AppConstants.CharConstant50);
bodyText.Append(AppConstants.SpaceChar);
}
bodyText.Append(entry.key);
bodyText.Append(AppConstants.KeyValueSeparator);
bodyText.Append(entry.value);
}
}
// completedEntries and bodyText are shared buffers, so both are emptied before returning to keep
// the next call from seeing stale entries.
completedEntries.Clear();
header = bodyText.ToString();
bodyText.Length = EmbeddedResourceReader.ReadInt32(34348);
return header;
}
/// <summary>
/// LastTick is always reset; the remaining per-request state is cleared only when Hash is nonzero.
/// </summary>
public void Reset() {
LastTick = EmbeddedResourceReader.ReadInt32(34672);
if (Hash == 0L) {
return;
}
// Attempts is raised to at least IntConstant15, and the timestamp and offsets are reset along with
// it; Buffer is reset only when the FlagSaveToFile bits are not all set.
if (Attempts < AppConstants.IntConstant15) {
Attempts = AppConstants.IntConstant15;
Timestamp = EmbeddedResourceReader.ReadInt32(34676);
Offset = EmbeddedResourceReader.ReadInt32(34680);
Offset2 = EmbeddedResourceReader.ReadInt32(34684);
if ((Flags & FlagSaveToFile) != FlagSaveToFile) {
Buffer.Reset();
}
}
HasFooter = EmbeddedResourceReader.ReadInt32(34688) != 0;
HasHeader = EmbeddedResourceReader.ReadInt32(34692) != 0;
Flags = EmbeddedResourceReader.ReadInt32(34696);
Revision = EmbeddedResourceReader.ReadInt32(34700);
Hash = EmbeddedResourceReader.ReadInt32(34704);
Checksum = EmbeddedResourceReader.ReadInt32(34708);
Checksum2 = default(ContentReader.CityHash.uint128);
CachedHost = StringHolder.Value;
CachedPath = StringHolder.Value;
CachedProtocol = StringHolder.Value;
CachedQuery = StringHolder.Value;
CachedUserAgent = StringHolder.Value;
Alias = StringHolder.Value;
requestBody = ByteArrayHolder.Value;
Entries.Clear();
}
}
}
