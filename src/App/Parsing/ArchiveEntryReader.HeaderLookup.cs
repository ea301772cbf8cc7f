/*
 * Looks up entries in the Headers array by their Offset key and turns each payload into a typed
 * array, a text, or an integer, and also resolves a few entity ids against Version. Every lookup
 * is a linear scan over Headers, with the loop start and step read from
 * EmbeddedResourceReader.ReadInt32. The text lookups go one level deeper, into row arrays held by
 * headers whose Offset is PatternMatcher.IntTable74. SelectPluralText builds its result in the
 * shared ScratchBuffer and resets that buffer's length before returning.
 */
namespace App.Parsing {
	internal sealed partial class ArchiveEntryReader :
		PatternMatcher {

		/// <summary>
		/// Builds one slot per key and fills the slot at a key's position with the cast payload of
		/// a header whose Offset equals that key. Slots with no matching header keep whatever the
		/// factory put there.
		/// </summary>
		private PatternMatcher.BlockGroup [] [] MapEntryArrays (int [] keys)
		{
			var result = SectionRecordJaggedFactory.CreateJaggedArray ((int) IntArrayLength.GetLength (keys));
			for (int i = EmbeddedResourceReader.ReadInt32 (22756); i < this.Headers.Length; i += EmbeddedResourceReader.ReadInt32 (22764)) {
				PatternMatcher.IndexedValue entry = this.Headers [i];
				// IndexOf gives -1 for an Offset that is not in keys. For a key that appears
				// twice, it gives only the first position, so the later duplicate's slot is never
				// filled.
				int index = global::System.Array.IndexOf (keys, entry.Offset);
				if (index < EmbeddedResourceReader.ReadInt32 (22760))
					continue;
				// When several headers share an Offset, each writes the same slot, so the last one
				// visited stays.
				result [index] = SectionRecordArrayCast.AsSectionRecordArray (entry.Payload);
			}
			return result;
		}

		/// <summary>
		/// Works like MapEntryArrays, but casts each payload to a summary-record array.
		/// </summary>
		private PatternMatcher.BlockRecord [] [] MapAltEntryArrays (int [] keys)
		{
			var result = ItemJaggedFactory.CreateJagged ((int) IntArrayLength.GetLength (keys));
			for (int i = EmbeddedResourceReader.ReadInt32 (22768); i < this.Headers.Length; i += EmbeddedResourceReader.ReadInt32 (22776)) {
				PatternMatcher.IndexedValue entry = this.Headers [i];
				int index = global::System.Array.IndexOf (keys, entry.Offset);
				if (index < EmbeddedResourceReader.ReadInt32 (22772))
					continue;
				result [index] = SummaryRecordArrayCast.AsSummaryRecordArray (entry.Payload);
			}
			return result;
		}

		/// <summary>
		/// Returns the payload of the first header whose Offset matches, cast to a node-item array,
		/// or null if no header matches.
		/// </summary>
		private PatternMatcher.CountedValue [] FindArrayByKey (int offset)
		{
			for (int i = EmbeddedResourceReader.ReadInt32 (22780); i < this.Headers.Length; i += EmbeddedResourceReader.ReadInt32 (22784)) {
				PatternMatcher.IndexedValue entry = this.Headers [i];
				if (entry.Offset != offset)
					continue;
				return ReaderNodeArrayCaster.AsNodeItemArray (entry.Payload);
			}
			return null;
		}

		/// <summary>
		/// Works like MapEntryArrays, but casts payloads through the same node-item cast used by
		/// FindArrayByKey.
		/// </summary>
		private PatternMatcher.CountedValue [] [] MapArrayByKeys (int [] keys)
		{
			var result = TileRecordJaggedFactory.CreateJaggedArray ((int) IntArrayLength.GetLength (keys));
			for (int i = EmbeddedResourceReader.ReadInt32 (22788); i < this.Headers.Length; i += EmbeddedResourceReader.ReadInt32 (22796)) {
				PatternMatcher.IndexedValue entry = this.Headers [i];
				int index = global::System.Array.IndexOf (keys, entry.Offset);
				if (index < EmbeddedResourceReader.ReadInt32 (22792))
					continue;
				result [index] = ReaderNodeArrayCaster.AsNodeItemArray (entry.Payload);
			}
			return result;
		}

		/// <summary>
		/// Returns the first matching header's payload cast to a token array, or null if none
		/// matches.
		/// </summary>
		private PatternMatcher.GroupTable [] FindAltArrayByKey (int offset)
		{
			for (int i = EmbeddedResourceReader.ReadInt32 (22800); i < this.Headers.Length; i += EmbeddedResourceReader.ReadInt32 (22804)) {
				PatternMatcher.IndexedValue entry = this.Headers [i];
				if (entry.Offset != offset)
					continue;
				return ReaderTokenArrayCaster.AsTokenArray (entry.Payload);
			}
			return null;
		}

		/// <summary>
		/// Returns the raw payload with no cast. A null result can mean either no match or a stored
		/// null payload.
		/// </summary>
		private object FindValueByKey (int offset)
		{
			for (int i = EmbeddedResourceReader.ReadInt32 (22808); i < this.Headers.Length; i += EmbeddedResourceReader.ReadInt32 (22812)) {
				PatternMatcher.IndexedValue entry = this.Headers [i];
				if (entry.Offset != offset)
					continue;
				return entry.Payload;
			}
			return null;
		}

		/// <summary>
		/// Searches the rows of every IntTable74 header in order and returns the text of the first
		/// row whose Index equals index, or null if none does.
		/// </summary>
		private string FindNestedText (int index)
		{
			for (int i = EmbeddedResourceReader.ReadInt32 (22816); i < this.Headers.Length; i += EmbeddedResourceReader.ReadInt32 (22828)) {
				PatternMatcher.IndexedValue entry = this.Headers [i];
				if (entry.Offset != PatternMatcher.IntTable74)
					continue;
				var rows = ListRowArrayCaster.AsRowArray (entry.Payload);
				for (int n = EmbeddedResourceReader.ReadInt32 (22820); n < rows.Length; n += EmbeddedResourceReader.ReadInt32 (22824)) {
					ArchiveEntryReader.IndexedText row = rows [n];
					if (row.Index == index)
						return row.Text;
				}
			}
			return null;
		}

		/// <summary>
		/// Gathers text for a count. Rows whose Index is the rule id mapped from index are taken
		/// whatever their count. Rows whose Index equals index are taken only when their Count
		/// equals count. All taken texts are joined in scan order.
		/// </summary>
		private string SelectPluralText (int index, int count)
		{
			// Start from a default rule id. If index matches none of the three count keys, this
			// default is used.
			int condition = EmbeddedResourceReader.ReadInt32 (22832);
			if (index == countFewKey)
				condition = fewRuleId;
			else if (index == countTwoKey)
				condition = twoRuleId;
			else if (index == countOneKey)
				condition = oneRuleId;
			for (int i = EmbeddedResourceReader.ReadInt32 (22836); i < this.Headers.Length; i += EmbeddedResourceReader.ReadInt32 (22848)) {
				PatternMatcher.IndexedValue entry = this.Headers [i];
				if (entry.Offset != PatternMatcher.IntTable74)
					continue;
				var rows = ListRowArrayCaster.AsRowArray (entry.Payload);
				for (int n = EmbeddedResourceReader.ReadInt32 (22840); n < rows.Length; n += EmbeddedResourceReader.ReadInt32 (22844)) {
					ArchiveEntryReader.IndexedText row = rows [n];
					// Example: with count 3, a row (index, Count 3, "a") is appended and a row
					// (index, Count 1, "b") is skipped. Every row with Index equal to condition is
					// appended as well.
					if (row.Index != condition && (row.Index != index || (row as ArchiveEntryReader.IndexedTextWithCount).Count != count))
						continue;
					ScratchBuffer.Append (row.Text);
				}
			}
			// This check relies on ScratchBuffer being empty on entry. Otherwise leftover text
			// would be returned as a match.
			if (ScratchBuffer.Length == 0)
				return null;
			string result = ScratchBuffer.ToString ();
			// Resets the shared buffer after its contents are copied out, so the next call starts
			// fresh.
			ScratchBuffer.Length = EmbeddedResourceReader.ReadInt32 (22852);
			return result;
		}

		/// <summary>
		/// Works like FindNestedText, but splits the first matching row's text on the separators
		/// field.
		/// </summary>
		private string [] FindSplitValues (int index)
		{
			for (int i = EmbeddedResourceReader.ReadInt32 (22856); i < this.Headers.Length; i += EmbeddedResourceReader.ReadInt32 (22868)) {
				PatternMatcher.IndexedValue entry = this.Headers [i];
				if (entry.Offset != PatternMatcher.IntTable74)
					continue;
				var rows = ListRowArrayCaster.AsRowArray (entry.Payload);
				for (int n = EmbeddedResourceReader.ReadInt32 (22860); n < rows.Length; n += EmbeddedResourceReader.ReadInt32 (22864)) {
					ArchiveEntryReader.IndexedText row = rows [n];
					if (row.Index == index)
						return row.Text.Split (separators);
				}
			}
			return null;
		}

		/// <summary>
		/// Returns End of the first IntTable75 element whose Start equals start.
		/// </summary>
		private int FindIntValue (int start)
		{
			for (int i = EmbeddedResourceReader.ReadInt32 (22872); i < this.Headers.Length; i += EmbeddedResourceReader.ReadInt32 (22884)) {
				PatternMatcher.IndexedValue entry = this.Headers [i];
				if (entry.Offset != PatternMatcher.IntTable75)
					continue;
				var rows = NoticeRecordArrayCast.AsNoticeRecordArray (entry.Payload);
				for (int n = EmbeddedResourceReader.ReadInt32 (22876); n < rows.Length; n += EmbeddedResourceReader.ReadInt32 (22880)) {
					PatternMatcher.ElementEntry element = rows [n];
					if (element.Start == start)
						return element.End;
				}
			}
			// If no element matches, a fallback value read from the resource is returned.
			return EmbeddedResourceReader.ReadInt32 (22888);
		}

		/// <summary>
		/// For IntTable97 and IntTable98, formats Version shifted up or down by a read offset,
		/// using the invariant culture. All other ids go to the base class.
		/// </summary>
		protected override string ResolveEntity (int id)
		{
			if (id == PatternMatcher.IntTable97)
				return (Version + EmbeddedResourceReader.ReadInt32 (22892)).ToString (System.Globalization.CultureInfo.InvariantCulture);
			if (id == PatternMatcher.IntTable98)
				return (Version - EmbeddedResourceReader.ReadInt32 (22896)).ToString (System.Globalization.CultureInfo.InvariantCulture);
			return base.ResolveEntity (id);
		}

		/// <summary>
		/// Same Version handling as the one-argument overload, but the result is appended to value.
		/// </summary>
		protected override string ResolveEntity (int id, string value)
		{
			if (id == PatternMatcher.IntTable97)
				return StringConcatenator.Concat (value, (Version + EmbeddedResourceReader.ReadInt32 (22900)).ToString (System.Globalization.CultureInfo.InvariantCulture));
			if (id == PatternMatcher.IntTable98)
				return StringConcatenator.Concat (value, (Version - EmbeddedResourceReader.ReadInt32 (22904)).ToString (System.Globalization.CultureInfo.InvariantCulture));
			if (id == PatternMatcher.IntTable99) {
				int index = value.IndexOf (AppConstants.UrlQueryMarker);
				// If UrlQueryMarker is found at or past the read threshold, value is cut to a
				// substring whose length is that position plus a read amount. Otherwise
				// StringConstant09 is appended.
				return (index >= EmbeddedResourceReader.ReadInt32 (22908)) ? value.Substring (EmbeddedResourceReader.ReadInt32 (22912), index + EmbeddedResourceReader.ReadInt32 (22916)) : StringConcatenator.Concat (value, AppConstants.StringConstant09);
			}
			return base.ResolveEntity (id, value);
		}
	}
}
