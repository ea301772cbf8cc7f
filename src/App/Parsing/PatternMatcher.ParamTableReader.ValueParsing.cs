using System.Collections.Generic;

namespace App.Parsing
{
	internal partial class PatternMatcher
	{
		protected internal partial class ParamTableReader : ContentReader.ParamReader
		{
			/// <summary>
			/// Reads an extraction rule: a Descriptions name that gives Base, CharConstant49, the
			/// token kind name and, when one more CharConstant49 follows, a parameter block. The
			/// block is a nested key list of its own, so it is unescaped one level and read with
			/// ReadParamBlock, which makes the rule a GroupTable. An unknown kind name becomes
			/// KindSeparator with the name's hash as Size and a cell key, as in ReadTokens.
			/// </summary>
			protected internal PatternMatcher.Options2 ParseParam(string text, int start, int end)
			{
				int pos = indexofParam(text, AppConstants.CharConstant49, start, end);
				int baseIndex = Codec.FindExactRange(Descriptions, text, start, pos - start);
				start = pos + 1;
				pos = indexofParam(text, AppConstants.CharConstant49, start, end);
				string kindName = substringParam(text, start, pos) ?? string.Empty;
				PatternMatcher.Options2 result;
				if (pos < end)
				{
					string block = substringParam(text, pos + 1, end);
					result = block != null ? ReadParamBlock(block, 0, block.Length) : new PatternMatcher.Options2();
				}
				else
				{
					result = new PatternMatcher.Options2();
				}
				if (baseIndex >= 0)
				{
					result.Base = DescriptionOffsets[baseIndex];
				}
				if (!SByteByNameMap.TryGetValue(kindName, out result.Kind))
				{
					result.Kind = KindSeparator;
					result.Size = kindName.GetHashCode();
					AddCellKey(result.Size);
				}
				return result;
			}

			/// <summary>
			/// Registers the cell key of an unknown attribute name once, so that TryParse keeps such
			/// attributes as KindSeparator tokens with the name's hash as Size.
			/// </summary>
			private void AddCellKey(int hash)
			{
				PatternMatcher.CellKey holder = default(PatternMatcher.CellKey);
				holder.Level = SByteTable11;
				holder.Index = hash;
				holder.Layer = KindSeparator;
				holder.Offset = hash;
				if (!CellKeys.Contains(holder))
				{
					CellKeys.Add(holder);
				}
			}

			/// <summary>
			/// The attribute names read so far whose kind is unknown, for PatternMatcher.Keys.
			/// </summary>
			protected internal PatternMatcher.CellKey[] TakeCellKeys()
			{
				PatternMatcher.CellKey[] keys = CellKeys.ToArray();
				CellKeys.Clear();
				return keys;
			}

			/// <summary>
			/// Reads the text patterns of Match: each is a Names mode name, KeyValueSeparator and its
			/// value, and patterns are split by CharConstant61. The mode bits come from NameOffsets
			/// (IntTable18 for an unknown name). A stepped pattern (IntTable23) holds its steps as a
			/// nested list, read by ParseSteps after unescaping it one level. A value starting with
			/// CharConstant56 names an alias: the pattern gets the IntTable31 bit and the alias id
			/// as Payload, resolved by ResolveEntity when matched. Any other value is the text.
			/// </summary>
			protected internal PatternMatcher.CountedValue[] ParseParameters(string text, int start, int end)
			{
				int pos = 0;
				do
				{
					pos = indexofParam(text, AppConstants.KeyValueSeparator, start, end);
					int nameIndex = Codec.BinarySearchRange(Names, text, start, pos - start);
					PatternMatcher.CountedValue pattern = new PatternMatcher.CountedValue() { Count = nameIndex >= 0 ? NameOffsets[nameIndex] : IntTable18 };
					start = pos + 1;
					if ((pattern.Count & IntTable23) == IntTable23)
					{
						string steps = substringParam(text, AppConstants.CharConstant61, start, end, out pos);
						pattern.Payload = steps != null ? ParseSteps(steps) : new PatternMatcher.ParamGroup[0];
					}
					else if (start < end && text[start] == AppConstants.CharConstant56)
					{
						pos = indexofParam(text, AppConstants.CharConstant61, start, end);
						int aliasIndex = Codec.FindExactRange(Aliases, text, start + 1, pos - start - 1);
						if (aliasIndex >= 0)
						{
							pattern.Count |= IntTable31;
							pattern.Payload = AliasOffsets[aliasIndex];
						}
						else
						{
							pattern.Payload = substringParam(text, start + 1, pos);
						}
					}
					else
					{
						pattern.Payload = substringParam(text, AppConstants.CharConstant61, start, end, out pos);
					}
					CountedValues.Add(pattern);
					start = pos + 1;
				}
				while (end >= start);
				PatternMatcher.CountedValue[] result = CountedValues.ToArray();
				CountedValues.Clear();
				return result;
			}

			/// <summary>
			/// Reads the steps of a stepped pattern, each ended by CharConstant54: the left parts
			/// ended by CharConstant53, the right parts ended by CharConstant53 and the label, as an
			/// ArrayNode of ParseNodes is laid out.
			/// </summary>
			private PatternMatcher.ParamGroup[] ParseSteps(string text)
			{
				int start = 0, end = text.Length, pos = 0;
				do
				{
					PatternMatcher.ParamGroup group = new PatternMatcher.ParamGroup();
					pos = indexofParam(text, AppConstants.CharConstant53, start, end);
					group.Left = ParseParts(text, start, pos);
					start = pos + 1;
					pos = indexofParam(text, AppConstants.CharConstant53, start, end);
					group.Right = ParseParts(text, start, pos);
					start = pos + 1;
					group.Label = substringParam(text, AppConstants.CharConstant54, start, end, out pos);
					PairSets.Add(group);
					start = pos + 1;
				}
				while (end > start);
				PatternMatcher.ParamGroup[] result = PairSets.ToArray();
				PairSets.Clear();
				return result;
			}

			/// <summary>
			/// Reads the parts of one side of a step, split by CharConstant49. A part is a number
			/// (a count for the repeat and skip steps) or a Names class name (IntTable18 when
			/// unknown); a leading CharConstant56 marks a part whose characters are consumed.
			/// </summary>
			private PatternMatcher.ParamPart[] ParseParts(string text, int start, int end)
			{
				int pos = 0;
				do
				{
					PatternMatcher.ParamPart part = default(PatternMatcher.ParamPart);
					pos = indexofParam(text, AppConstants.CharConstant49, start, end);
					// HasValue takes the hidden flags ParseNodes gives a marked and an unmarked part.
					part.HasValue = EmbeddedResourceReader.ReadInt32(47336) != 0;
					if (start < pos && text[start] == AppConstants.CharConstant56)
					{
						part.HasValue = EmbeddedResourceReader.ReadInt32(47328) != 0;
						start++;
					}
					if (!Codec.TryParseIntRange(text, start, pos, out part.Value))
					{
						int nameIndex = Codec.BinarySearchRange(Names, text, start, pos - start);
						part.Value = nameIndex >= 0 ? NameOffsets[nameIndex] : IntTable18;
					}
					PairEntries.Add(part);
					start = pos + 1;
				}
				while (end >= start);
				PatternMatcher.ParamPart[] result = PairEntries.ToArray();
				PairEntries.Clear();
				return result;
			}

			/// <summary>
			/// Reads an IntTable75 record for FindIntValue: pairs of a Comments name, KeyValueSeparator
			/// and a number, split by CharConstant51. Start is the code of the name, End the number;
			/// a pair with an unknown name is skipped.
			/// </summary>
			protected internal PatternMatcher.ElementEntry[] ParseElements(string text, int start, int end)
			{
				int pos = 0;
				do
				{
					pos = indexofParam(text, AppConstants.KeyValueSeparator, start, end);
					int nameIndex = Codec.FindExactRange(Comments, text, start, pos - start);
					start = pos + 1;
					pos = indexofParam(text, AppConstants.CharConstant51, start, end);
					if (nameIndex >= 0)
					{
						ItemEntries.Add(new PatternMatcher.ElementEntry() { Start = CommentOffsets[nameIndex], End = Codec.ParseIntRange(text, start, pos) });
					}
					start = pos + 1;
				}
				while (end >= start);
				PatternMatcher.ElementEntry[] result = ItemEntries.ToArray();
				ItemEntries.Clear();
				return result;
			}

			/// <summary>
			/// Reads an IntTable78 record, the files a page head refers to, split by CharConstant51:
			/// a Hints name whose code becomes Length (link or script), KeyValueSeparator, the address
			/// and, after CharConstant49, the age in which a cached copy stays fresh (Position). A
			/// leading CharConstant56 on the address clears IsValid, so the file is asked for
			/// without the page as referer.
			/// </summary>
			protected internal PatternMatcher.DescriptorSummary[] ParseDescriptors(string text, int start, int end)
			{
				List<PatternMatcher.DescriptorSummary> descriptors = new List<PatternMatcher.DescriptorSummary>();
				int pos = 0;
				do
				{
					PatternMatcher.DescriptorSummary descriptor = new PatternMatcher.DescriptorSummary() { IsValid = true };
					pos = indexofParam(text, AppConstants.KeyValueSeparator, start, end);
					int hintIndex = Codec.FindExactRange(Hints, text, start, pos - start);
					if (hintIndex >= 0)
					{
						descriptor.Length = HintOffsets[hintIndex];
					}
					start = pos + 1;
					int entryEnd = indexofParam(text, AppConstants.CharConstant51, start, end);
					if (start < entryEnd && text[start] == AppConstants.CharConstant56)
					{
						descriptor.IsValid = false;
						start++;
					}
					descriptor.Name = substringParam(text, AppConstants.CharConstant49, start, entryEnd, out pos);
					if (pos < entryEnd)
					{
						descriptor.Position = Codec.ParseIntRange(text, pos + 1, entryEnd);
					}
					if (descriptor.Name != null)
					{
						descriptors.Add(descriptor);
					}
					start = entryEnd + 1;
				}
				while (end >= start);
				return descriptors.ToArray();
			}

			/// <summary>
			/// Reads an IntTable45 record, the text fragments the renderer cuts out of labels,
			/// segments split by CharConstant51. A segment lists its entries, split by
			/// CharConstant49, then KeyValueSeparator and its alternatives, split by CharConstant53.
			/// An entry is a NameKeys name (its code in Offset tells inside or outside a list),
			/// CharConstant61 and a tag name: no tag stands for any tag (ShortTable05), an unknown
			/// one is ShortTable04 with the name's hash. An alternative is the list of parts that
			/// must appear in order, split as splitParam does.
			/// </summary>
			protected internal PatternMatcher.OptionSegment[] ParseOptionSegments(string text, int start, int end)
			{
				List<PatternMatcher.OptionSegment> segments = new List<PatternMatcher.OptionSegment>();
				List<PatternMatcher.ValueEntry> entries = new List<PatternMatcher.ValueEntry>();
				do
				{
					int segmentEnd = indexofParam(text, AppConstants.CharConstant51, start, end);
					int namesStart = indexofParam(text, AppConstants.KeyValueSeparator, start, segmentEnd);
					do
					{
						int entryEnd = indexofParam(text, AppConstants.CharConstant49, start, namesStart);
						int keyEnd = indexofParam(text, AppConstants.CharConstant61, start, entryEnd);
						int keyIndex = Codec.FindExactRange(NameKeys, text, start, keyEnd - start);
						PatternMatcher.ValueEntry entry = new PatternMatcher.ValueEntry() { Offset = keyIndex >= 0 ? NameIds[keyIndex] : 0, Code = ShortTable05 };
						string tag = keyEnd < entryEnd ? substringParam(text, keyEnd + 1, entryEnd) : null;
						if (tag != null && !ShortByNameMap.TryGetValue(tag, out entry.Code))
						{
							entry.Code = ShortTable04;
							entry.Hash = tag.GetHashCode();
						}
						entries.Add(entry);
						start = entryEnd + 1;
					}
					while (namesStart > start);
					for (start = namesStart + 1; start < segmentEnd; )
					{
						int alternativeEnd = indexofParam(text, AppConstants.CharConstant53, start, segmentEnd);
						Rows.Add(splitParam(text, start, alternativeEnd));
						start = alternativeEnd + 1;
					}
					segments.Add(new PatternMatcher.OptionSegment() { Entries = entries.ToArray(), Names = Rows.ToArray() });
					entries.Clear();
					Rows.Clear();
					start = segmentEnd + 1;
				}
				while (end >= start);
				return segments.ToArray();
			}

			/// <summary>
			/// Reads the attribute rules of a KindGroup record for MatchPattern: the attribute
			/// name, CharConstant49 and its patterns (ParseParameters), each rule ended by
			/// CharConstant53. Offset holds the hash of the name, compared with the folded names
			/// of the page.
			/// </summary>
			protected internal PatternMatcher.IndexedValue[] ParseAttributes(string text, int start, int end)
			{
				List<PatternMatcher.IndexedValue> rules = new List<PatternMatcher.IndexedValue>();
				int pos = 0;
				do
				{
					pos = indexofParam(text, AppConstants.CharConstant49, start, end);
					string name = substringParam(text, start, pos) ?? string.Empty;
					start = pos + 1;
					pos = indexofParam(text, AppConstants.CharConstant53, start, end);
					rules.Add(new PatternMatcher.IndexedValue() { Offset = name.GetHashCode(), Payload = ParseParameters(text, start, pos) });
					start = pos + 1;
				}
				while (end >= start);
				return rules.ToArray();
			}
		}
	}
}
