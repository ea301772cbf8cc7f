/*
 * Parses a delimited text span into parser structures by scanning forward with indexofParam and
 * classifying each key through a binary search over sorted key tables. ReadParamBlock walks
 * key/value sections up to endIndex and fills one GroupTable, sending each section to
 * ParseParameters, or to ParseNodes and ParseLabels, according to its kind. ReadTokens builds one
 * BlockRecord per entry, resolving hash, flags and kind from lookup tables and maps, and keeping
 * unknown names by their string hash. Records collect in the shared BlockRecords list, which is
 * copied and then cleared, so each call leaves it empty for the next.
 */
using System;

namespace App.Parsing
{
	internal partial class PatternMatcher
	{
		protected internal partial class ParamTableReader : ContentReader.ParamReader
		{
			private PatternMatcher.GroupTable ReadParamBlock(string xml, int beginIndex, int endIndex)
			{
				int beginTagIndex = 0;
				PatternMatcher.GroupTable result = new PatternMatcher.GroupTable();
				do
				{
					beginTagIndex = indexofParam(xml, AppConstants.KeyValueSeparator, beginIndex);
					// The key is the text between beginIndex and the separator; search results
					// under the threshold read from the embedded resource take a fallback kind
					// instead of indexing KeyKinds.
					int size = Codec.BinarySearchRange(Keys, xml, beginIndex, beginTagIndex - beginIndex);
					int tag = size >= EmbeddedResourceReader.ReadInt32(46876) ? KeyKinds[size] : EmbeddedResourceReader.ReadInt32(46880);
					beginIndex = beginTagIndex + EmbeddedResourceReader.ReadInt32(46884);
					beginTagIndex = indexofParam(xml, AppConstants.CharConstant51, beginIndex, endIndex);
					// Sections of any other kind are not parsed; the loop only moves past them.
					if (tag == KindEmbedded)
					{
						result.Counts = ParseParameters(xml, beginIndex, beginTagIndex);
					}
					else if (tag == KindSubstitution)
					{
						// A substitution section has two parts split at CharConstant61: nodes
						// before the split and labels from just after it to the section end.
						int nameEnumValueIndex = indexofParam(xml, AppConstants.CharConstant61, beginIndex);
						result.Records = ParseNodes(xml, beginIndex, nameEnumValueIndex);
						beginIndex = nameEnumValueIndex + EmbeddedResourceReader.ReadInt32(46888);
						result.SizedRecords = ParseLabels(xml, beginIndex, beginTagIndex);
					}
					beginIndex = beginTagIndex + EmbeddedResourceReader.ReadInt32(46892);
				}
				while (endIndex >= beginIndex);
				return result;
			}
			protected internal PatternMatcher.BlockRecord[] ReadTokens(string xml, int beginIndex, int endIndex, int mode)
			{
				int beginTagIndex = 0;
				PatternMatcher.BlockRecord item;
				PatternMatcher.BlockRecord[] result;
				do
				{
					item = new PatternMatcher.BlockRecord();
					beginTagIndex = indexofParam(xml, AppConstants.CharConstant49, beginIndex);
					// The character just before the delimiter is tested; when it falls in the
					// digit range it becomes the Capacity and is left out of the searched key, so
					// the key length shrinks accordingly.
					char chr = xml[beginTagIndex - EmbeddedResourceReader.ReadInt32(46900)];
					if (chr >= AppConstants.CharConstant07 && chr <= AppConstants.LastDigitChar)
					{
						int tag = Codec.BinarySearchRange(StringKeys, xml, beginIndex, beginTagIndex - beginIndex - EmbeddedResourceReader.ReadInt32(46904));
						item.Capacity = chr - AppConstants.DigitCharBase;
						item.Hash = (uint)(tag >= EmbeddedResourceReader.ReadInt32(46908) ? (int)Hashes[tag] : EmbeddedResourceReader.ReadInt32(46912));
					}
					else
					{
						int tag = Codec.BinarySearchRange(StringKeys, xml, beginIndex, beginTagIndex - beginIndex);
						item.Hash = (uint)(tag >= EmbeddedResourceReader.ReadInt32(46916) ? (int)Hashes[tag] : EmbeddedResourceReader.ReadInt32(46920));
					}
					// Only hashes equal to UIntTable02, alone or combined with the listed flags,
					// get an extra bit chosen by mode; every other hash stays unchanged.
					if (item.Hash == UIntTable02 || item.Hash == (UIntTable02 | UIntTable13) || item.Hash == (UIntTable02 | UIntTable12) || item.Hash == (UIntTable02 | UIntTable15) || item.Hash == (UIntTable02 | UIntTable14) || item.Hash == (UIntTable02 | UIntTable16) || item.Hash == (UIntTable02 | UIntTable16 | UIntTable13) || item.Hash == (UIntTable02 | UIntTable16 | UIntTable12) || item.Hash == (UIntTable02 | UIntTable16 | UIntTable15) || item.Hash == (UIntTable02 | UIntTable16 | UIntTable14) || item.Hash == (UIntTable02 | UIntTable17) || item.Hash == (UIntTable02 | UIntTable17 | UIntTable13) || item.Hash == (UIntTable02 | UIntTable17 | UIntTable12))
					{
						if (mode == IntTable54 || mode == IntTable55)
						{
							item.Hash |= UIntTable35;
						}
						else if (mode == IntTable58 || mode == IntTable59)
						{
							item.Hash |= UIntTable31;
						}
						else if (mode == IntTable52)
						{
							item.Hash |= UIntTable30;
						}
						else if (mode == IntTable65)
						{
							item.Hash |= UIntTable36;
						}
						else if (mode == IntTable66)
						{
							item.Hash |= UIntTable36;
						}
						else if (mode == IntTable70)
						{
							item.Hash |= UIntTable29;
						}
						else if (mode == IntTable79)
						{
							item.Hash |= UIntTable32;
						}
						else if (mode == IntTable81 || mode == IntTable82)
						{
							item.Hash |= UIntTable37;
						}
						else
						{
							item.Hash |= UIntTable38;
						}
					}
					beginIndex = beginTagIndex + EmbeddedResourceReader.ReadInt32(46924);
					beginTagIndex = indexofParam(xml, AppConstants.CharConstant49, beginIndex);
					string paramKey = xml.Substring(beginIndex, beginTagIndex - beginIndex);
					// Names missing from the map get ShortTable04 flags and keep their string hash
					// in Id.
					if (!ShortByNameMap.TryGetValue(paramKey, out item.Flags))
					{
						item.Flags = ShortTable04;
						item.Id = paramKey.GetHashCode();
					}
					beginIndex = beginTagIndex + EmbeddedResourceReader.ReadInt32(46928);
					beginTagIndex = indexofParam(xml, Quotes, beginIndex, endIndex);
					paramKey = xml.Substring(beginIndex, beginTagIndex - beginIndex);
					// Unknown kinds become KindSeparator; the name hash goes into Size and is
					// registered through AddCellKey.
					if (!SByteByNameMap.TryGetValue(paramKey, out item.Kind))
					{
						item.Kind = KindSeparator;
						item.Size = paramKey.GetHashCode();
						AddCellKey(item.Size);
					}
					beginIndex = beginTagIndex + EmbeddedResourceReader.ReadInt32(46932);
					// A CharConstant49 at the stop position means a payload follows up to
					// CharConstant54; group kinds parse it as attributes, all others as
					// parameters.
					if (xml[beginTagIndex] == AppConstants.CharConstant49)
					{
						beginTagIndex = indexofParam(xml, AppConstants.CharConstant54, beginIndex, endIndex);
						if (item.Kind == KindGroup)
						{
							item.Payload = ParseAttributes(xml, beginIndex, beginTagIndex);
						}
						else
						{
							item.Payload = ParseParameters(xml, beginIndex, beginTagIndex);
						}
						beginIndex = beginTagIndex + EmbeddedResourceReader.ReadInt32(46936);
					}
					BlockRecords.Add(item);
				}
				while (endIndex >= beginIndex);
				// Copying before clearing lets the returned array outlive the reuse of
				// BlockRecords.
				result = BlockRecords.ToArray();
				BlockRecords.Clear();
				return result;
			}
		}
	}
}
