/*
 * Decides whether one block satisfies one pattern record, branching on the record's kind. Wildcard
 * kinds test the block's own label. Literal kinds join the labels of this block and of later
 * blocks into the shared OutputBuffer and test that text. Other kinds search the block's child
 * tokens for the first one of a fitting kind. Each result is an integer read from embedded
 * resources and compared with zero.
 */
namespace App.Parsing {
	partial class PatternMatcher {
		private bool MatchSegment(Block block, int position, BlockRecord record)
		{
			if (record.Kind == KindAnyChar || record.Kind == KindStar) {
				// A null or empty label skips Match and takes the first resource-read result.
				if (block.Label == null || block.Label.Length == 0 || !Match(block.Label, ReaderNodeArrayCaster.AsNodeItemArray(record.Payload)))
					return EmbeddedResourceReader.ReadInt32(12528) != 0;
				return EmbeddedResourceReader.ReadInt32(12532) != 0;
			}
			if (record.Kind == KindLiteral) {
				if (block.Label != null)
					OutputBuffer.Append(block.Label);
				// Walks Blocks from an offset after position up to and including block.Depth, so
				// Depth acts as the last index into Blocks here.
				for (int index = position + EmbeddedResourceReader.ReadInt32(12536), last = block.Depth; index <= last; index += EmbeddedResourceReader.ReadInt32(12540)) {
					Block child = Blocks[index];
					if (child.Label != null) {
						OutputBuffer.Append(child.Label);
					}
				}
				string text = OutputBuffer.ToString();
				// The buffer is shared across calls, so its length is set again once the joined
				// text has been copied out.
				OutputBuffer.Length = EmbeddedResourceReader.ReadInt32(12544);
				if (!Match(text, ReaderNodeArrayCaster.AsNodeItemArray(record.Payload)))
					return EmbeddedResourceReader.ReadInt32(12548) != 0;
				return EmbeddedResourceReader.ReadInt32(12552) != 0;
			}
			if (block.Children != null) {
				if (record.Kind == KindGroup)
				{
					// Only the first KindRange child is tried; if its pattern fails, the loop
					// breaks to the shared result below instead of trying later ranges.
					for (int index = EmbeddedResourceReader.ReadInt32(12556), count = (int)FooterRecordLength.GetLength(block.Children); index < count; index += EmbeddedResourceReader.ReadInt32(12564)) {
						ParsedToken token = block.Children[index];
						if (token.Kind == KindRange) {
							if (!MatchPattern(StringCast.AsString(token.Payload), SlideRecordArrayCast.AsSlideRecordArray(record.Payload)))
								break;
							return EmbeddedResourceReader.ReadInt32(12560) != 0;
						}
					}
				} else if (GetTokenClass(record.Kind) == IntTable11)
				{
					for (int index = EmbeddedResourceReader.ReadInt32(12568), count = (int)FooterRecordLength.GetLength(block.Children); index < count; index += EmbeddedResourceReader.ReadInt32(12576)) {
						ParsedToken token = block.Children[index];
						// Separators must also agree on Size; every other kind is compared by Kind
						// alone.
						if (token.Kind == record.Kind && (record.Kind != KindSeparator || token.Size == record.Size)) {
							if (!MatchSegments(StringArrayCast.AsStringArray(token.Payload), ReaderNodeArrayCaster.AsNodeItemArray(record.Payload)))
								break;
							return EmbeddedResourceReader.ReadInt32(12572) != 0;
						}
					}
				} else
				{
					for (int index = EmbeddedResourceReader.ReadInt32(12580), count = (int)FooterRecordLength.GetLength(block.Children); index < count; index += EmbeddedResourceReader.ReadInt32(12588)) {
						ParsedToken token = block.Children[index];
						if (token.Kind == record.Kind && (record.Kind != KindSeparator || token.Size == record.Size)) {
							if (!Match(StringCast.AsString(token.Payload), ReaderNodeArrayCaster.AsNodeItemArray(record.Payload)))
								break;
							return EmbeddedResourceReader.ReadInt32(12584) != 0;
						}
					}
				}
				// Reached when no child fits the record or the first fitting child fails to match.
				return EmbeddedResourceReader.ReadInt32(12592) != 0;
			}
			// A block with no children cannot be matched by group or token records.
			return EmbeddedResourceReader.ReadInt32(12596) != 0;
		}
	}
}
