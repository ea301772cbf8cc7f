/*
 * Resets an archive entry reader's settings and strips ignored named segments from a query-like
 * string. Most integer constants here, including offsets, flags, loop steps and the string
 * comparison mode, are read through EmbeddedResourceReader.ReadInt32 by key, so their effective
 * values come from that resource rather than from the code. LoadSettings runs the base reset first
 * and then overwrites this class's own state.
 */
namespace App.Parsing {
    internal sealed partial class ArchiveEntryReader : PatternMatcher {
        /// <summary>
        /// Strips each segment whose name exactly matches an ignored name, working on the part
        /// after the first UrlQueryMarker separator; returns null for null text and the text
        /// unchanged when that separator is absent.
        /// </summary>
        private static string RemoveIgnoredSegments(string text, string[] ignoredNames) {
            if (text == null) {
                return null;
            }

            int start = text.IndexOf(AppConstants.UrlQueryMarker);
            if (start < EmbeddedResourceReader.ReadInt32(22148)) {
                return text;
            }
            // With an empty ignored list no segment is scanned, and the result is a substring
            // whose length equals the separator's position.
            if (StringArrayLength.GetLength(ignoredNames) == 0) {
                return text.Substring(EmbeddedResourceReader.ReadInt32(22152), start);
            }

            int length = text.Length;
            start += EmbeddedResourceReader.ReadInt32(22156);
            // Each pass handles one segment. Its name runs from start up to the next
            // KeyValueSeparator, and a segment without that separator ends the scan.
            do {
                int end = text.IndexOf(AppConstants.KeyValueSeparator, start);
                if (end < EmbeddedResourceReader.ReadInt32(22160)) {
                    break;
                }
                bool matched = EmbeddedResourceReader.ReadInt32(22164) != 0;
                int nameLength = EmbeddedResourceReader.ReadInt32(22168);
                for (int index = EmbeddedResourceReader.ReadInt32(22172), count = (int)StringArrayLength.GetLength(ignoredNames); index < count; index += EmbeddedResourceReader.ReadInt32(22192)) {
                    string name = ignoredNames[index];
                    nameLength = name.Length;
                    // A name matches only when its length equals end - start and the text compares
                    // equal under the mode read from the resource. After a break, nameLength holds
                    // the matched name's length.
                    matched = end - start != nameLength
                        ? EmbeddedResourceReader.ReadInt32(22188) != 0
                        : string.Compare(text, start, name, EmbeddedResourceReader.ReadInt32(22176), nameLength, (System.StringComparison)EmbeddedResourceReader.ReadInt32(22180)) == EmbeddedResourceReader.ReadInt32(22184);
                    if (matched) {
                        break;
                    }
                }

                start = end + EmbeddedResourceReader.ReadInt32(22196);
                // The segment's value ends at the next CharConstant64, or at the end of the text
                // when none follows.
                end = text.IndexOf(AppConstants.CharConstant64, start);
                if (end < EmbeddedResourceReader.ReadInt32(22200)) {
                    end = length;
                }
                if (matched) {
                    // A matched final segment truncates the text before that segment's name, so
                    // nothing after it is kept.
                    if (end >= length) {
                        return text.Substring(EmbeddedResourceReader.ReadInt32(22204), start - EmbeddedResourceReader.ReadInt32(22208) - nameLength - EmbeddedResourceReader.ReadInt32(22212));
                    }

                    // Otherwise the matched segment is cut out. end and length shrink by the
                    // removed amount, so the next search continues in the shortened text.
                    int removeLength = end + EmbeddedResourceReader.ReadInt32(22216) - (start - EmbeddedResourceReader.ReadInt32(22220) - nameLength);
                    text = text.Remove(start - EmbeddedResourceReader.ReadInt32(22224) - nameLength, removeLength);
                    end -= removeLength;
                    length -= removeLength;
                }
                start = end + EmbeddedResourceReader.ReadInt32(22228);
            }
            while (start < length);
            return text;
        }
        /// <summary>
        /// The base reset runs first, so any member that both levels set ends up with the value
        /// assigned here.
        /// </summary>
        protected internal override void LoadSettings() {
            base.LoadSettings();
            IsCompressed = EmbeddedResourceReader.ReadInt32(22232) != 0;
            HasHeader = EmbeddedResourceReader.ReadInt32(22236) != 0;
            IsEncrypted = EmbeddedResourceReader.ReadInt32(22240) != 0;
            IsSealed = EmbeddedResourceReader.ReadInt32(22244) != 0;
            IsLocked = EmbeddedResourceReader.ReadInt32(22248) != 0;
            BlockSize = EmbeddedResourceReader.ReadInt32(22252);
            Version = EmbeddedResourceReader.ReadInt32(22256);
            RecordCount = EmbeddedResourceReader.ReadInt32(22260);
            Revision = EmbeddedResourceReader.ReadInt32(22264);
            Offset = EmbeddedResourceReader.ReadInt32(22268);
            ContentHash = default(ContentReader.CityHash.uint128);
            LastLoaded = System.DateTime.MinValue;
            Title = StringHolder.Value;
            Author = StringHolder.Value;
            FilePath = StringHolder.Value;
            Locale = StringHolder.Value;
            Signature = StringHolder.Value;
            Checksum = StringHolder.Value;
            Comment = StringHolder.Value;
            Tag = StringHolder.Value;
            Digest = ByteArrayHolder.Value;
            Description = StringHolder.Value;
            Headers = ItemArrayHolder2.Value;
            Chunks = EmptyChunks.Value;
            Blocks3 = EmptyBlocks.Value;
            // Slots are cleared up to the current SlotCount before SlotCount itself is reset.
            // Reversing these steps would leave stale references in the array.
            for (int slot = EmbeddedResourceReader.ReadInt32(22272); slot < SlotCount; slot += EmbeddedResourceReader.ReadInt32(22276)) {
                Slots[slot] = null;
            }
            SlotCount = EmbeddedResourceReader.ReadInt32(22280);
            PendingZones.Clear();
            LookupTable.Clear();
        }
    }
}
