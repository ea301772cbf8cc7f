/*
 * Builds a string for one block in two phases chosen by the fields of options. In the first phase,
 * which runs only for four Base values, it picks source text. The text can be the block's label,
 * the labels of a run of later entries in Blocks, a value found by scanning a child token's
 * payload for a named entry, a ranked field from the tokens of later blocks, DefaultName, or the
 * payload of the first matching child token. In the second phase, which runs only for two of those
 * Base values, it walks the GroupTable records of options over that text and records capture spans
 * in the shared Tokens array. It then assembles the result from the table's labels. ScratchBuffer
 * and OutputBuffer are shared scratch space, and each is given a new length after use; Tokens is
 * cleared before returning.
 */
using System;

namespace App.Parsing
{
	internal partial class PatternMatcher
	{
		/// <summary>
		/// Returns the chosen text, or null when a needed child token, payload or label is missing.
		/// position indexes Blocks and bounds the block scans. hash is only passed on to FindBreak.
		/// options selects both the source of the text and whether the matcher runs.
		/// </summary>
		protected internal string Expand(PatternMatcher.Block block, int position, uint hash, PatternMatcher.Options2 options)
		{
			// This is the result when Base is none of the four values tested below. The second
			// phase only runs for a subset of those values, so in that case this value is returned
			// unchanged.
			string text = StringHolder.Value;
			// The same four Base values gate all source selection. IntTable95 and IntTable96 also
			// enable the matcher further down.
			if (options.Base == IntTable93 || options.Base == IntTable94 || options.Base == IntTable95 || options.Base == IntTable96)
			{
				if (options.Kind == KindAnyChar || options.Kind == KindStar)
				{
					// The label is used as it stands. A null label makes the null check after the
					// branches return null.
					text = block.Label;
				}
				else if (options.Kind == KindLiteral)
				{
					// breakStart..breakEnd and overflowStart..overflowEnd are inclusive index
					// ranges into Blocks, as reported by FindBreak. They start from values read
					// from the resource and are replaced as the walk below finds new ranges.
					int breakStart = EmbeddedResourceReader.ReadInt32(14328);
					int breakEnd = EmbeddedResourceReader.ReadInt32(14332);
					int overflowStart = EmbeddedResourceReader.ReadInt32(14336);
					int overflowEnd = EmbeddedResourceReader.ReadInt32(14340);
					// Copies the starting block's label into ScratchBuffer, dropping
					// CharConstant05 and LineBreakChar. A character at or below SpaceChar is kept
					// only once the buffer already holds something, so leading blank characters
					// are trimmed. That trimming depends on ScratchBuffer having length zero on
					// entry.
					if (block.Label != null)
					{
						for (int i = EmbeddedResourceReader.ReadInt32(14344); i < block.Label.Length; i += EmbeddedResourceReader.ReadInt32(14348))
						{
							char ch = block.Label[i];
							if (ch != AppConstants.CharConstant05 && ch != AppConstants.LineBreakChar)
							{
								if (ch > AppConstants.SpaceChar || ScratchBuffer.Length != 0)
								{
									ScratchBuffer.Append(ch);
								}
							}
						}
					}
					// last is captured from the starting block before block is reassigned inside
					// the loop. The walk therefore ends at that block's Depth, not at a Depth of a
					// later entry.
					for (int index = position + EmbeddedResourceReader.ReadInt32(14352), last = block.Depth; index <= last; index += EmbeddedResourceReader.ReadInt32(14388))
					{
						block = Blocks[index];
						// Entries whose Height equals position bypass the range logic entirely and
						// are always appended.
						if (block.Height != position)
						{
							// When index lies outside the current break range, FindBreak is asked
							// about Blocks2 for a new range. The result replaces the range only if
							// found.Start clears the threshold read from the resource, so a
							// rejected result keeps the old range.
							if ((breakStart > index || breakEnd < index) && Blocks2 != null)
							{
								BreakResult found = FindBreak(block, index, position, last, hash, (uint)EmbeddedResourceReader.ReadInt32(14356), EmbeddedResourceReader.ReadInt32(14360) != 0, Blocks2);
								if (found.Start >= EmbeddedResourceReader.ReadInt32(14364))
								{
									breakStart = found.Start;
									breakEnd = found.End;
								}
							}
							else if (breakStart <= index && breakEnd >= index && (overflowStart > index || overflowEnd < index) && OverflowBlocks != null)
							{
								// Inside a break range but outside the current overflow range,
								// FindBreak looks in OverflowBlocks instead. An accepted result
								// opens an overflow range.
								BreakResult found = FindBreak(block, index, position, last, hash, (uint)EmbeddedResourceReader.ReadInt32(14368), EmbeddedResourceReader.ReadInt32(14372) != 0, OverflowBlocks);
								if (found.Start >= EmbeddedResourceReader.ReadInt32(14376))
								{
									overflowStart = found.Start;
									overflowEnd = found.End;
								}
							}
							// An entry inside a break range is skipped unless it is also inside an
							// overflow range. Overflow ranges therefore re-admit entries that a
							// break range would drop.
							if (breakStart <= index && breakEnd >= index && (overflowStart > index || overflowEnd < index))
							{
								continue;
							}
						}
						// Same filtering as the first label: CharConstant05 and LineBreakChar are
						// dropped, and blank characters are dropped until the buffer holds
						// something. Trimming applies only at the very start, not at each new
						// label.
						if (block.Label != null)
						{
							for (int k = EmbeddedResourceReader.ReadInt32(14380); k < block.Label.Length; k += EmbeddedResourceReader.ReadInt32(14384))
							{
								char ch = block.Label[k];
								if (ch != AppConstants.CharConstant05 && ch != AppConstants.LineBreakChar)
								{
									if (ch > AppConstants.SpaceChar || ScratchBuffer.Length != 0)
									{
										ScratchBuffer.Append(ch);
									}
								}
							}
						}
					}
					text = ScratchBuffer.ToString();
					// ScratchBuffer is shared, so its length is reset here. Without this, the next
					// call's leading-blank trimming and contents would be affected.
					ScratchBuffer.Length = EmbeddedResourceReader.ReadInt32(14392);
				}
				else if (options.Kind == SByteTable06)
				{
					if (block.Children == null)
					{
						// With no child tokens there is nothing to search for a named entry.
						return null;
					}
					string source = StringHolder.Value;
					// The first child whose Kind is KindRange or SByteTable01 supplies the text to
					// scan. Later matches are ignored.
					for (int tokenIndex = EmbeddedResourceReader.ReadInt32(14396), tokenCount = (int)FooterRecordLength.GetLength(block.Children); tokenIndex < tokenCount; tokenIndex += EmbeddedResourceReader.ReadInt32(14400))
					{
						ParsedToken token = block.Children[tokenIndex];
						if (token.Kind == KindRange || token.Kind == SByteTable01)
						{
							source = StringCast.AsString(token.Payload);
							break;
						}
					}
					// source is null here when no token matched and StringHolder.Value is null, or
					// when the matched payload converts to null.
					if (source == null)
					{
						return null;
					}
					bool done = EmbeddedResourceReader.ReadInt32(14404) != 0;
					int pos = EmbeddedResourceReader.ReadInt32(14408);
					int found = EmbeddedResourceReader.ReadInt32(14412);
					int start = EmbeddedResourceReader.ReadInt32(14416);
					int end = EmbeddedResourceReader.ReadInt32(14420);
					int length = source.Length;
					// Indexing source throws IndexOutOfRangeException if the offset read is
					// outside source, for example when source is empty.
					char ch = source[EmbeddedResourceReader.ReadInt32(14424)];
					// Each pass handles one entry: it skips separators, finds the name up to a
					// CharArray04 delimiter, then walks the values after it up to CharConstant50.
					// The loop ends when done is set, or when any search runs off the end of
					// source and breaks out.
					do
					{
						bool matched = EmbeddedResourceReader.ReadInt32(14428) != 0;
						// Skips blank characters and CharConstant50 before the next name. If
						// nothing else remains, found keeps its initial value and the scan stops.
						if (ch <= AppConstants.SpaceChar || ch == AppConstants.CharConstant50)
						{
							found = EmbeddedResourceReader.ReadInt32(14432);
							for (int k = pos + EmbeddedResourceReader.ReadInt32(14436); k < length; k += EmbeddedResourceReader.ReadInt32(14440))
							{
								ch = source[k];
								if (ch > AppConstants.SpaceChar && ch != AppConstants.CharConstant50)
								{
									found = k;
									break;
								}
							}
							if (found < EmbeddedResourceReader.ReadInt32(14444))
							{
								break;
							}
							pos = found;
						}
						found = source.IndexOfAny(CharArray04, pos + EmbeddedResourceReader.ReadInt32(14448));
						if (found < EmbeddedResourceReader.ReadInt32(14452))
						{
							break;
						}
						// Reaching CharConstant50 first means the entry has no delimiter, so the
						// scan simply moves on to it.
						if (source[found] == AppConstants.CharConstant50)
						{
							pos = found;
						}
						else
						{
							// start..end brackets the name. end is derived from the delimiter
							// position and is trimmed of trailing blanks below.
							start = pos;
							end = found - EmbeddedResourceReader.ReadInt32(14456);
							pos = found;
							found = EmbeddedResourceReader.ReadInt32(14460);
							for (int k = pos + EmbeddedResourceReader.ReadInt32(14464); k < length; k += EmbeddedResourceReader.ReadInt32(14468))
							{
								ch = source[k];
								if (ch > AppConstants.SpaceChar)
								{
									found = k;
									break;
								}
							}
							if (found < EmbeddedResourceReader.ReadInt32(14472))
							{
								break;
							}
							pos = found;
							// If the first non-blank character after the delimiter is
							// CharConstant50, the entry has no values and the outer loop goes on
							// to the next entry.
							if (ch != AppConstants.CharConstant50)
							{
								// Walks end backwards, no lower than floor, to the last non-blank
								// character of the name.
								for (int k = end, floor = start + EmbeddedResourceReader.ReadInt32(14476); k >= floor; k -= EmbeddedResourceReader.ReadInt32(14480))
								{
									if (source[k] > AppConstants.SpaceChar)
									{
										end = k;
										break;
									}
								}
								// The name is compared with StringTable12 and StringTable13. Each
								// comparison checks the length first, so string.Compare only runs
								// on spans of equal length, using a comparison type read from the
								// resource. Only a matching name sets matched, and only then are
								// values copied into OutputBuffer.
								if ((StringTable12.Length == end - start + EmbeddedResourceReader.ReadInt32(14484) && string.Compare(source, start, StringTable12, EmbeddedResourceReader.ReadInt32(14488), end - start + EmbeddedResourceReader.ReadInt32(14492), (StringComparison)EmbeddedResourceReader.ReadInt32(14496)) == 0) || (StringTable13.Length == end - start + EmbeddedResourceReader.ReadInt32(14500) && string.Compare(source, start, StringTable13, EmbeddedResourceReader.ReadInt32(14504), end - start + EmbeddedResourceReader.ReadInt32(14508), (StringComparison)EmbeddedResourceReader.ReadInt32(14512)) == 0))
								{
									matched = EmbeddedResourceReader.ReadInt32(14516) != 0;
								}
								// Walks the values of the current entry. The do/while ends when ch
								// becomes CharConstant50, and each break sets done when a search
								// fails.
								do
								{
									int bracket = KindNone;
									// A StringTable14 prefix marks a value. It is consumed, and if
									// it ends source there is nothing left, so done is set.
									if (pos + StringTable14.Length <= length && string.Compare(source, pos, StringTable14, EmbeddedResourceReader.ReadInt32(14520), StringTable14.Length, (StringComparison)EmbeddedResourceReader.ReadInt32(14524)) == 0)
									{
										pos += StringTable14.Length;
										if (pos == length)
										{
											done = EmbeddedResourceReader.ReadInt32(14528) != 0;
											break;
										}
										ch = source[pos];
										if (ch <= AppConstants.SpaceChar)
										{
											found = EmbeddedResourceReader.ReadInt32(14532);
											for (int k = pos + EmbeddedResourceReader.ReadInt32(14536); k < length; k += EmbeddedResourceReader.ReadInt32(14540))
											{
												ch = source[k];
												if (ch > AppConstants.SpaceChar)
												{
													found = k;
													break;
												}
											}
											if (found < EmbeddedResourceReader.ReadInt32(14544))
											{
												done = EmbeddedResourceReader.ReadInt32(14548) != 0;
												break;
											}
											pos = found;
										}
										// The opening character decides quoting. PrimaryQuoteChar
										// and AlternateQuoteChar set bracket, and the code treats
										// any bracket above KindNone as a quoted value closed by
										// the same character ch.
										if (ch == AppConstants.PrimaryQuoteChar)
										{
											bracket = KindLeft;
										}
										else if (ch == AppConstants.AlternateQuoteChar)
										{
											bracket = KindRight;
										}
										else
										{
											bracket = KindNone;
										}
										if (matched)
										{
											int escapes = EmbeddedResourceReader.ReadInt32(14552);
											// Quoted value of a matching name. Blanks after the
											// quote are skipped, then characters are copied to
											// OutputBuffer until the closing quote. An EscapeChar
											// copies the character after it, moves k further and
											// is counted in escapes.
											if (bracket > KindNone)
											{
												found = EmbeddedResourceReader.ReadInt32(14556);
												for (int k = pos + EmbeddedResourceReader.ReadInt32(14560); k < length; k += EmbeddedResourceReader.ReadInt32(14564))
												{
													if (source[k] > AppConstants.SpaceChar)
													{
														found = k;
														break;
													}
												}
												if (found < EmbeddedResourceReader.ReadInt32(14568))
												{
													done = EmbeddedResourceReader.ReadInt32(14572) != 0;
													break;
												}
												start = found;
												end = found;
												pos = found;
												for (int k = pos; k < length; k += EmbeddedResourceReader.ReadInt32(14596))
												{
													char next = source[k];
													if (next == AppConstants.EscapeChar)
													{
														if (k + EmbeddedResourceReader.ReadInt32(14576) < length)
														{
															OutputBuffer.Append(source[k + EmbeddedResourceReader.ReadInt32(14580)]);
														}
														end = k + EmbeddedResourceReader.ReadInt32(14584);
														escapes += EmbeddedResourceReader.ReadInt32(14588);
														k += EmbeddedResourceReader.ReadInt32(14592);
													}
													else
													{
														if (next == ch)
														{
															found = k;
															break;
														}
														end = k;
														OutputBuffer.Append(next);
													}
												}
												// With no closing quote found, the partial copy is
												// discarded by resetting OutputBuffer's length and
												// the whole scan stops.
												if (found < EmbeddedResourceReader.ReadInt32(14600))
												{
													OutputBuffer.Length = EmbeddedResourceReader.ReadInt32(14604);
													done = EmbeddedResourceReader.ReadInt32(14608) != 0;
													break;
												}
												pos = found;
												// After the closing quote, searches for the
												// CharConstant59 that ends the value, stepping over
												// escaped characters. Without one, the copy is
												// discarded and scanning stops.
												found = EmbeddedResourceReader.ReadInt32(14612);
												for (int k = pos + EmbeddedResourceReader.ReadInt32(14616); k < length; k += EmbeddedResourceReader.ReadInt32(14624))
												{
													ch = source[k];
													if (ch == AppConstants.EscapeChar)
													{
														k += EmbeddedResourceReader.ReadInt32(14620);
													}
													else if (ch == AppConstants.CharConstant59)
													{
														found = k;
														break;
													}
												}
												if (found < EmbeddedResourceReader.ReadInt32(14628))
												{
													OutputBuffer.Length = EmbeddedResourceReader.ReadInt32(14632);
													done = EmbeddedResourceReader.ReadInt32(14636) != 0;
													break;
												}
											}
											else
											{
												// Unquoted value of a matching name. Characters are
												// copied until CharConstant59, with the same escape
												// handling; end tracks the last source index
												// consumed.
												found = EmbeddedResourceReader.ReadInt32(14640);
												end = EmbeddedResourceReader.ReadInt32(14644);
												for (int k = pos; k < length; k += EmbeddedResourceReader.ReadInt32(14668))
												{
													ch = source[k];
													if (ch == AppConstants.EscapeChar)
													{
														if (k + EmbeddedResourceReader.ReadInt32(14648) < length)
														{
															OutputBuffer.Append(source[k + EmbeddedResourceReader.ReadInt32(14652)]);
														}
														end = k + EmbeddedResourceReader.ReadInt32(14656);
														escapes += EmbeddedResourceReader.ReadInt32(14660);
														k += EmbeddedResourceReader.ReadInt32(14664);
													}
													else
													{
														if (ch == AppConstants.CharConstant59)
														{
															found = k;
															break;
														}
														end = k;
														OutputBuffer.Append(ch);
													}
												}
												if (found < EmbeddedResourceReader.ReadInt32(14672))
												{
													OutputBuffer.Length = EmbeddedResourceReader.ReadInt32(14676);
													done = EmbeddedResourceReader.ReadInt32(14680) != 0;
													break;
												}
												start = pos;
											}
											// When something was copied, its length is taken as
											// end - start, corrected by escapes and a resource
											// offset. Breaking here leaves the value loop with
											// text set, and the matched check below then ends the
											// outer loop.
											if (OutputBuffer.Length > EmbeddedResourceReader.ReadInt32(14684))
											{
												text = OutputBuffer.ToString(EmbeddedResourceReader.ReadInt32(14688), end - start - escapes + EmbeddedResourceReader.ReadInt32(14692));
												OutputBuffer.Length = EmbeddedResourceReader.ReadInt32(14696);
												break;
											}
										}
										else
										{
											// For a name that did not match, the value is only
											// skipped: past its closing quote if quoted, then to
											// the next CharConstant59, ignoring escaped
											// characters.
											if (bracket > KindNone)
											{
												found = EmbeddedResourceReader.ReadInt32(14700);
												for (int k = pos + EmbeddedResourceReader.ReadInt32(14704); k < length; k += EmbeddedResourceReader.ReadInt32(14712))
												{
													char next = source[k];
													if (next == AppConstants.EscapeChar)
													{
														k += EmbeddedResourceReader.ReadInt32(14708);
													}
													else if (next == ch)
													{
														found = k;
														break;
													}
												}
												if (found < EmbeddedResourceReader.ReadInt32(14716))
												{
													done = EmbeddedResourceReader.ReadInt32(14720) != 0;
													break;
												}
												pos = found;
											}
											found = EmbeddedResourceReader.ReadInt32(14724);
											for (int k = pos + EmbeddedResourceReader.ReadInt32(14728); k < length; k += EmbeddedResourceReader.ReadInt32(14736))
											{
												ch = source[k];
												if (ch == AppConstants.EscapeChar)
												{
													k += EmbeddedResourceReader.ReadInt32(14732);
												}
												else if (ch == AppConstants.CharConstant59)
												{
													found = k;
													break;
												}
											}
											if (found < EmbeddedResourceReader.ReadInt32(14740))
											{
												done = EmbeddedResourceReader.ReadInt32(14744) != 0;
												break;
											}
										}
										pos = found;
									}
									else
									{
										// With no StringTable14 prefix, a quoted run is skipped
										// whole. Otherwise the scan jumps to the next CharArray05
										// character, and reaching CharConstant50 ends this entry's
										// values.
										if (ch == AppConstants.PrimaryQuoteChar)
										{
											bracket = KindLeft;
										}
										else if (ch == AppConstants.AlternateQuoteChar)
										{
											bracket = KindRight;
										}
										else
										{
											bracket = KindNone;
										}
										if (bracket > KindNone)
										{
											found = EmbeddedResourceReader.ReadInt32(14748);
											for (int k = pos + EmbeddedResourceReader.ReadInt32(14752); k < length; k += EmbeddedResourceReader.ReadInt32(14760))
											{
												char next = source[k];
												if (next == AppConstants.EscapeChar)
												{
													k += EmbeddedResourceReader.ReadInt32(14756);
												}
												else if (next == ch)
												{
													found = k;
													break;
												}
											}
											if (found < EmbeddedResourceReader.ReadInt32(14764))
											{
												done = EmbeddedResourceReader.ReadInt32(14768) != 0;
												break;
											}
											pos = found;
										}
										else
										{
											found = source.IndexOfAny(CharArray05, pos + EmbeddedResourceReader.ReadInt32(14772));
											if (found < EmbeddedResourceReader.ReadInt32(14776))
											{
												done = EmbeddedResourceReader.ReadInt32(14780) != 0;
												break;
											}
											ch = source[found];
											pos = found;
											if (ch == AppConstants.CharConstant50)
											{
												break;
											}
										}
									}
									// Moves to the next non-blank character that is neither
									// CharConstant54 nor CharConstant49. That character becomes
									// ch, which the do/while condition tests.
									found = EmbeddedResourceReader.ReadInt32(14784);
									for (int k = pos + EmbeddedResourceReader.ReadInt32(14788); k < length; k += EmbeddedResourceReader.ReadInt32(14792))
									{
										ch = source[k];
										if (ch > AppConstants.SpaceChar && ch != AppConstants.CharConstant54 && ch != AppConstants.CharConstant49)
										{
											found = k;
											break;
										}
									}
									if (found < EmbeddedResourceReader.ReadInt32(14796))
									{
										done = EmbeddedResourceReader.ReadInt32(14800) != 0;
										break;
									}
									pos = found;
								}
								while (ch != AppConstants.CharConstant50);
								// Once the matching name has been handled, the outer scan stops
								// whether or not a value was copied. In the not-copied case text
								// keeps StringHolder.Value.
								if (matched)
								{
									done = EmbeddedResourceReader.ReadInt32(14804) != 0;
								}
							}
						}
					}
					while (!done);
				}
				else if (options.Kind == SByteTable54 || options.Base == IntTable94 || options.Base == IntTable96)
				{
					// Base IntTable94 and IntTable96 are also tested here, so for those two Base
					// values every Kind not handled above lands in this branch. The final else
					// only sees Base IntTable93 or IntTable95. bestRank tracks the best field
					// found so far across all scanned blocks.
					int bestRank = EmbeddedResourceReader.ReadInt32(14808);
					// Scans Blocks from position to the starting block's Depth. Only candidates
					// whose Height is below the threshold and that have child tokens are searched.
					for (int index = position, last = block.Depth; index <= last; index += EmbeddedResourceReader.ReadInt32(14960))
					{
						string line = StringHolder.Value;
						Block candidate = Blocks[index];
						if (candidate.Height < EmbeddedResourceReader.ReadInt32(14812) && candidate.Children != null)
						{
							for (int tokenIndex = EmbeddedResourceReader.ReadInt32(14816), tokenCount = (int)FooterRecordLength.GetLength(candidate.Children); tokenIndex < tokenCount; tokenIndex += EmbeddedResourceReader.ReadInt32(14820))
							{
								ParsedToken token = candidate.Children[tokenIndex];
								// The first child whose Kind equals options.Kind supplies the
								// line. For KindSeparator, its Size must also equal options.Size.
								if (token.Kind == options.Kind && (options.Kind != KindSeparator || token.Size == options.Size))
								{
									line = StringCast.AsString(token.Payload);
									break;
								}
							}
							if (line != null)
							{
								int pos = EmbeddedResourceReader.ReadInt32(14824);
								int found = EmbeddedResourceReader.ReadInt32(14828);
								int fieldStart = EmbeddedResourceReader.ReadInt32(14832);
								int fieldEnd = EmbeddedResourceReader.ReadInt32(14836);
								int length = line.Length;
								char ch = line[EmbeddedResourceReader.ReadInt32(14840)];
								while (true)
								{
									bool assigned = EmbeddedResourceReader.ReadInt32(14844) != 0;
									// Skips blank characters and CharConstant49 before a field. If
									// the rest of the line is blank, the parse of this line ends.
									if (ch <= AppConstants.SpaceChar || ch == AppConstants.CharConstant49)
									{
										found = EmbeddedResourceReader.ReadInt32(14848);
										for (int k = pos + EmbeddedResourceReader.ReadInt32(14852); k < length; k += EmbeddedResourceReader.ReadInt32(14856))
										{
											ch = line[k];
											if (ch > AppConstants.SpaceChar && ch != AppConstants.CharConstant49)
											{
												found = k;
												break;
											}
										}
										if (found < EmbeddedResourceReader.ReadInt32(14860))
										{
											break;
										}
										pos = found;
									}
									// A field runs to the next CharArray06 character or to the end
									// of the line. In the latter case ch is left unchanged.
									found = line.IndexOfAny(CharArray06, pos + EmbeddedResourceReader.ReadInt32(14864));
									if (found < EmbeddedResourceReader.ReadInt32(14868))
									{
										found = length;
									}
									else
									{
										ch = line[found];
									}
									fieldStart = pos;
									fieldEnd = found;
									// The first field seen while bestRank is below the threshold
									// becomes text, and bestRank is raised so later fields do not
									// take this path. assigned records that this field's text was
									// already taken.
									if (bestRank < EmbeddedResourceReader.ReadInt32(14872))
									{
										assigned = EmbeddedResourceReader.ReadInt32(14876) != 0;
										bestRank = EmbeddedResourceReader.ReadInt32(14880);
										text = line.Substring(fieldStart, fieldEnd - fieldStart);
									}
									pos = found;
									if (pos == length)
									{
										break;
									}
									// A field not ended by CharConstant49 may be followed, after
									// blanks, by a qualifier that can rank it.
									if (ch != AppConstants.CharConstant49)
									{
										found = EmbeddedResourceReader.ReadInt32(14884);
										for (int k = pos + EmbeddedResourceReader.ReadInt32(14888); k < length; k += EmbeddedResourceReader.ReadInt32(14892))
										{
											ch = line[k];
											if (ch > AppConstants.SpaceChar)
											{
												found = k;
												break;
											}
										}
										if (found < EmbeddedResourceReader.ReadInt32(14896))
										{
											break;
										}
										pos = found;
										if (ch != AppConstants.CharConstant49)
										{
											// Scans the qualifier up to a blank or CharConstant49.
											// digitStart is the first character in the
											// CharConstant07..LastDigitChar range, and suffixStart
											// with suffix is the first character outside it.
											int digitStart = EmbeddedResourceReader.ReadInt32(14900);
											int suffixStart = EmbeddedResourceReader.ReadInt32(14904);
											char suffix = AppConstants.NoCharSentinel;
											found = length;
											for (int k = pos + EmbeddedResourceReader.ReadInt32(14908); k < length; k += EmbeddedResourceReader.ReadInt32(14920))
											{
												ch = line[k];
												if (ch <= AppConstants.SpaceChar || ch == AppConstants.CharConstant49)
												{
													found = k;
													break;
												}
												if (digitStart < EmbeddedResourceReader.ReadInt32(14912) && ch >= AppConstants.CharConstant07 && ch <= AppConstants.LastDigitChar)
												{
													digitStart = k;
												}
												if (suffixStart < EmbeddedResourceReader.ReadInt32(14916) && (ch < AppConstants.CharConstant07 || ch > AppConstants.LastDigitChar))
												{
													suffixStart = k;
													suffix = ch;
												}
											}
											// The qualifier is used only when a non-digit suffix
											// sits at the offset read from the end, digits appear
											// before it, and the digit run's length lies between
											// two bounds read from the resource.
											if (digitStart > EmbeddedResourceReader.ReadInt32(14924) && suffixStart > EmbeddedResourceReader.ReadInt32(14928) && found - suffixStart == EmbeddedResourceReader.ReadInt32(14932) && suffixStart - digitStart >= EmbeddedResourceReader.ReadInt32(14936) && suffixStart - digitStart <= EmbeddedResourceReader.ReadInt32(14940))
											{
												if (suffix == AppConstants.CharConstant13 || suffix == AppConstants.CharConstant28)
												{
													// With suffix CharConstant13 or CharConstant28, the
													// number wins when it is at most
													// CategoryConfig.CachedRowCount and above bestRank.
													// For example, with CachedRowCount 12 and bestRank
													// 3, a number of 7 becomes the new bestRank and the
													// field becomes text. assigned avoids a second
													// Substring for the same field.
													int number = Codec.ParseIntRange(line, digitStart, suffixStart);
													if (CategoryConfig.CachedRowCount >= number && bestRank < number)
													{
														bestRank = number;
														if (!assigned)
														{
															text = line.Substring(fieldStart, fieldEnd - fieldStart);
														}
													}
												}
												else if (suffix == AppConstants.CharConstant14 || suffix == AppConstants.CharConstant29)
												{
													// With the other suffix pair, a specific number sets
													// bestRank to CachedRowCount. After that, no
													// first-pair qualifier can win, since it would need
													// to be above CachedRowCount and at most
													// CachedRowCount at once.
													int number = Codec.ParseIntRange(line, digitStart, suffixStart);
													if (number == EmbeddedResourceReader.ReadInt32(14944) && bestRank <= EmbeddedResourceReader.ReadInt32(14948))
													{
														bestRank = CategoryConfig.CachedRowCount;
														if (!assigned)
														{
															text = line.Substring(fieldStart, fieldEnd - fieldStart);
														}
													}
												}
											}
											pos = found;
											if (pos == length)
											{
												break;
											}
											// Unless the qualifier ended at CharConstant49, skips
											// ahead to the next one. If there is none, parsing of
											// this line stops.
											if (ch != AppConstants.CharConstant49)
											{
												found = line.IndexOf(AppConstants.CharConstant49, pos + EmbeddedResourceReader.ReadInt32(14952));
												if (found < EmbeddedResourceReader.ReadInt32(14956))
												{
													break;
												}
												pos = found;
											}
										}
									}
								}
							}
						}
					}
				}
				else if (options.Kind == SByteTable05)
				{
					text = DefaultName;
				}
				else
				{
					// Default case: text is the payload of the first child token of the requested
					// kind, using the same Size rule for KindSeparator.
					if (block.Children == null)
					{
						return null;
					}
					for (int tokenIndex = EmbeddedResourceReader.ReadInt32(14964), tokenCount = (int)FooterRecordLength.GetLength(block.Children); tokenIndex < tokenCount; tokenIndex += EmbeddedResourceReader.ReadInt32(14968))
					{
						ParsedToken token = block.Children[tokenIndex];
						if (token.Kind == options.Kind && (options.Kind != KindSeparator || token.Size == options.Size))
						{
							text = StringCast.AsString(token.Payload);
							break;
						}
					}
				}
				// Every source path above can yield null, and a null source ends the call before
				// the matcher runs.
				if (text == null)
				{
					return null;
				}
			}
			if (options.Base == IntTable95 || options.Base == IntTable96)
			{
				// Matcher state. cursor moves forward through text and searchEnd limits backward
				// searches. group and failedGroup are record Stride values. captureIndex,
				// captureStart and captureEnd describe the capture being built. lastCapture names
				// the last capture written to Tokens, and lastRepeat is the last record of a run
				// of IntTable88 alternatives.
				bool matching = EmbeddedResourceReader.ReadInt32(14972) != 0;
				bool inGroup = EmbeddedResourceReader.ReadInt32(14976) != 0;
				int captureStart = EmbeddedResourceReader.ReadInt32(14980);
				int captureEnd = EmbeddedResourceReader.ReadInt32(14984);
				int cursor = EmbeddedResourceReader.ReadInt32(14988);
				int searchEnd = text.Length;
				int textLength = searchEnd;
				int group = EmbeddedResourceReader.ReadInt32(14992);
				int failedGroup = EmbeddedResourceReader.ReadInt32(14996);
				int captureIndex = EmbeddedResourceReader.ReadInt32(15000);
				int lastCapture = EmbeddedResourceReader.ReadInt32(15004);
				int lastRepeat = EmbeddedResourceReader.ReadInt32(15008);
				// options is expected to be a GroupTable when Base has one of these two values. Any
				// other type would make the cast yield null and the next line throw.
				GroupTable document = options as GroupTable;
				// Records are grouped by Stride. A record failing marks its group as failed, and
				// the remaining records of that group are skipped. A later group restarts from
				// fresh state. labels describe how the result is assembled.
				BaseRecord[] records = document.Records;
				ParsedLabel[] labels = document.SizedRecords;
				int recordIndex = EmbeddedResourceReader.ReadInt32(15012);
				int recordCount = (int)ListRecordLength.GetLength(records);
				// recordIndex advances at the end of every pass, including passes that leave
				// through continue. Each pass first tries to close the pending capture.
				for (; ; recordIndex += EmbeddedResourceReader.ReadInt32(15380))
				{
					bool stop = EmbeddedResourceReader.ReadInt32(15016) != 0;
					// A pending capture is written when matching and captureIndex is set. If
					// records remain, groupEnded is derived from group and the current record's
					// Stride and also sets stop. close holds when groupEnded does or captureEnd
					// has been set.
					if (matching && captureIndex >= EmbeddedResourceReader.ReadInt32(15020))
					{
						bool close = true;
						if (recordIndex < recordCount)
						{
							int groupEnded = group < EmbeddedResourceReader.ReadInt32(15024) ? EmbeddedResourceReader.ReadInt32(15032) : ((records[recordIndex].Stride == group ? 1 : 0) == EmbeddedResourceReader.ReadInt32(15028) ? 1 : 0);
							stop = groupEnded != 0;
							close = groupEnded != 0 || captureEnd >= EmbeddedResourceReader.ReadInt32(15036);
						}
						if (close)
						{
							// A capture whose end does not lie after its start fails the current
							// group. With no group set yet, the whole matcher stops.
							if (captureEnd >= EmbeddedResourceReader.ReadInt32(15040) && captureEnd <= captureStart)
							{
								matching = EmbeddedResourceReader.ReadInt32(15044) != 0;
								if (group < EmbeddedResourceReader.ReadInt32(15048))
								{
									break;
								}
								failedGroup = group;
								continue;
							}
							// The span is stored at the capture's index in Tokens. lastCapture
							// keeps that index so a following IntTable90 record can shift its End.
							BreakResult capture = default(BreakResult);
							capture.Start = captureStart;
							capture.End = captureEnd;
							Tokens[captureIndex] = capture;
							lastCapture = captureIndex;
							captureIndex = EmbeddedResourceReader.ReadInt32(15052);
							captureStart = EmbeddedResourceReader.ReadInt32(15056);
							captureEnd = EmbeddedResourceReader.ReadInt32(15060);
						}
					}
					// Stops when all records are used or the group boundary set stop.
					if ((recordIndex < recordCount ? 1 : 0) == EmbeddedResourceReader.ReadInt32(15064) || stop)
					{
						break;
					}
					BaseRecord record = records[recordIndex];
					// Once inside a group, meeting a record of another Stride ends the walk.
					if (inGroup && record.Stride != group)
					{
						break;
					}
					// Records of failedGroup are skipped. The first record of a different group
					// resets cursor, searchEnd and the capture state, so a new alternative starts
					// over on the whole text.
					if (failedGroup < EmbeddedResourceReader.ReadInt32(15068) || record.Stride != failedGroup)
					{
						inGroup = EmbeddedResourceReader.ReadInt32(15072) != 0;
						group = record.Stride;
						if (failedGroup >= EmbeddedResourceReader.ReadInt32(15076))
						{
							matching = EmbeddedResourceReader.ReadInt32(15080) != 0;
							captureStart = EmbeddedResourceReader.ReadInt32(15084);
							captureEnd = EmbeddedResourceReader.ReadInt32(15088);
							cursor = EmbeddedResourceReader.ReadInt32(15092);
							searchEnd = textLength;
							failedGroup = EmbeddedResourceReader.ReadInt32(15096);
							captureIndex = EmbeddedResourceReader.ReadInt32(15100);
							lastCapture = EmbeddedResourceReader.ReadInt32(15104);
							lastRepeat = EmbeddedResourceReader.ReadInt32(15108);
						}
						if (record.Key == IntTable86)
						{
							// IntTable86 opens a capture at cursor. Its Tokens index is the
							// BlockNode's Value.
							captureStart = cursor;
							captureIndex = (record as BlockNode).Value;
						}
						else if (record.Key == IntTable87 || record.Key == IntTable88)
						{
							// IntTable87 and IntTable88 search for node.Label from cursor; a null
							// label matches at cursor itself. Consecutive IntTable88 records in
							// one group act as alternatives: lastRepeat finds the end of the run,
							// and a failing alternative before it just continues with the next
							// record.
							int matchIndex = EmbeddedResourceReader.ReadInt32(15112);
							int matchStart = EmbeddedResourceReader.ReadInt32(15116);
							int savedCursor = cursor;
							ArrayNode node = record as ArrayNode;
							ParamPart part = node.Left[EmbeddedResourceReader.ReadInt32(15120)];
							if (lastRepeat < recordIndex && record.Key == IntTable88)
							{
								lastRepeat = recordIndex;
								for (int next = recordIndex + EmbeddedResourceReader.ReadInt32(15124); next < recordCount; next += EmbeddedResourceReader.ReadInt32(15128))
								{
									BaseRecord nextRecord = records[next];
									if (nextRecord.Stride != group || nextRecord.Key != IntTable88)
									{
										break;
									}
									lastRepeat = next;
								}
							}
							if (node.Label == null)
							{
								matchIndex = cursor;
							}
							else
							{
								matchIndex = text.IndexOf(node.Label, cursor, (StringComparison)EmbeddedResourceReader.ReadInt32(15132));
							}
							if (matchIndex < EmbeddedResourceReader.ReadInt32(15136))
							{
								if (lastRepeat > recordIndex)
								{
									continue;
								}
								matching = EmbeddedResourceReader.ReadInt32(15140) != 0;
								if (group < EmbeddedResourceReader.ReadInt32(15144))
								{
									break;
								}
								failedGroup = group;
								continue;
							}
							matchStart = matchIndex;
							if (part.Value != IntTable19)
							{
								bool anyMatched = EmbeddedResourceReader.ReadInt32(15148) != 0;
								int partIndex = EmbeddedResourceReader.ReadInt32(15152);
								int charClass = IntTable17;
								// Checks the left context, scanning backwards from before the
								// match towards cursor. Each character gets a class: IntTable32
								// for digits and the CharConstant33..34 range, IntTable17 for
								// blanks and two listed characters, IntTable34 for the listed
								// ranges and CharConstant65, and IntTable33 for everything else.
								int scan = matchIndex - EmbeddedResourceReader.ReadInt32(15156);
								while (true)
								{
									if (scan < cursor)
									{
										// Reaching cursor is acceptable if some character matched,
										// or if the current part is IntTable17 or IntTable34,
										// which may be empty.
										if (anyMatched || part.Value == IntTable17 || part.Value == IntTable34)
										{
											break;
										}
										matching = EmbeddedResourceReader.ReadInt32(15160) != 0;
										break;
									}
									char current = text[scan];
									if ((current >= AppConstants.CharConstant07 && current <= AppConstants.LastDigitChar) || (current >= AppConstants.CharConstant33 && current <= AppConstants.CharConstant34))
									{
										charClass = IntTable32;
									}
									else if (current <= AppConstants.SpaceChar || current == AppConstants.CharConstant41 || current == AppConstants.CharConstant42)
									{
										charClass = IntTable17;
									}
									else if ((current >= AppConstants.CharConstant67 && current <= AppConstants.CharConstant68) || (current >= AppConstants.CharConstant69 && current <= AppConstants.CharConstant70) || (current >= AppConstants.CharConstant71 && current <= AppConstants.CharConstant72) || (current >= AppConstants.CharConstant73 && current <= AppConstants.CharConstant74) || (current >= AppConstants.CharConstant75 && current <= AppConstants.CharConstant76) || (current >= AppConstants.CharConstant77 && current <= AppConstants.CharConstant78) || (current >= AppConstants.CharConstant79 && current <= AppConstants.CharConstant80) || (current >= AppConstants.CharConstant81 && current <= AppConstants.CharConstant82) || (current >= AppConstants.CharConstant83 && current <= AppConstants.CharConstant84) || (current >= AppConstants.CharConstant85 && current <= AppConstants.CharConstant86) || (current >= AppConstants.CharConstant87 && current <= AppConstants.CharConstant88) || (current >= AppConstants.CharConstant89 && current <= AppConstants.CharConstant90) || (current >= AppConstants.CharConstant91 && current <= AppConstants.CharConstant92) || current == AppConstants.CharConstant65)
									{
										charClass = IntTable34;
									}
									else
									{
										charClass = IntTable33;
									}
									// A character fits when its class equals part.Value. An
									// IntTable34 part also accepts blanks. A part with HasValue
									// moves matchIndex so the capture can end before that context.
									if (part.Value == charClass || (part.Value == IntTable34 && charClass == IntTable17))
									{
										anyMatched = EmbeddedResourceReader.ReadInt32(15164) != 0;
										if (part.HasValue)
										{
											matchIndex = scan - EmbeddedResourceReader.ReadInt32(15168);
										}
									}
									else
									{
										// On a misfit, the scan advances to the next part of
										// node.Left. Running out of parts gives
										// default(ParamPart), and an IntTable19 part means the
										// check has succeeded.
										if (!anyMatched || part.Value == IntTable17)
										{
											matching = EmbeddedResourceReader.ReadInt32(15172) != 0;
											break;
										}
										if (partIndex + EmbeddedResourceReader.ReadInt32(15176) < (int)ArticleRecordLength.GetLength(node.Left))
										{
											partIndex = partIndex + EmbeddedResourceReader.ReadInt32(15180);
											part = node.Left[partIndex];
										}
										else
										{
											part = default(ParamPart);
										}
										if (part.Value == IntTable19)
										{
											break;
										}
										if (part.Value != charClass && (part.Value != IntTable34 || charClass != IntTable17))
										{
											matching = EmbeddedResourceReader.ReadInt32(15184) != 0;
											break;
										}
										if (part.HasValue)
										{
											matchIndex = scan - EmbeddedResourceReader.ReadInt32(15188);
										}
									}
									scan -= EmbeddedResourceReader.ReadInt32(15192);
								}
								// A failed context check moves on to the next IntTable88
								// alternative when one remains. Otherwise the group fails.
								if (!matching)
								{
									if (lastRepeat > recordIndex)
									{
										matching = EmbeddedResourceReader.ReadInt32(15196) != 0;
										continue;
									}
									if (group < EmbeddedResourceReader.ReadInt32(15200))
									{
										break;
									}
									failedGroup = group;
									continue;
								}
							}
							// Right context: the same classification, scanning forward from just
							// after the label. A part with HasValue moves cursor instead of
							// matchIndex.
							part = node.Right[EmbeddedResourceReader.ReadInt32(15204)];
							if (node.Label == null)
							{
								cursor = matchStart;
							}
							else
							{
								cursor = matchStart + node.Label.Length;
							}
							if (part.Value != IntTable19)
							{
								bool anyMatched = EmbeddedResourceReader.ReadInt32(15208) != 0;
								int partIndex = EmbeddedResourceReader.ReadInt32(15212);
								int charClass = IntTable17;
								int scan = cursor;
								while (true)
								{
									if (scan >= textLength)
									{
										if (anyMatched || part.Value == IntTable17 || part.Value == IntTable34)
										{
											break;
										}
										matching = EmbeddedResourceReader.ReadInt32(15216) != 0;
										break;
									}
									char current = text[scan];
									if ((current >= AppConstants.CharConstant07 && current <= AppConstants.LastDigitChar) || (current >= AppConstants.CharConstant33 && current <= AppConstants.CharConstant34))
									{
										charClass = IntTable32;
									}
									else if (current <= AppConstants.SpaceChar || current == AppConstants.CharConstant41 || current == AppConstants.CharConstant42)
									{
										charClass = IntTable17;
									}
									else if ((current >= AppConstants.CharConstant67 && current <= AppConstants.CharConstant68) || (current >= AppConstants.CharConstant69 && current <= AppConstants.CharConstant70) || (current >= AppConstants.CharConstant71 && current <= AppConstants.CharConstant72) || (current >= AppConstants.CharConstant73 && current <= AppConstants.CharConstant74) || (current >= AppConstants.CharConstant75 && current <= AppConstants.CharConstant76) || (current >= AppConstants.CharConstant77 && current <= AppConstants.CharConstant78) || (current >= AppConstants.CharConstant79 && current <= AppConstants.CharConstant80) || (current >= AppConstants.CharConstant81 && current <= AppConstants.CharConstant82) || (current >= AppConstants.CharConstant83 && current <= AppConstants.CharConstant84) || (current >= AppConstants.CharConstant85 && current <= AppConstants.CharConstant86) || (current >= AppConstants.CharConstant87 && current <= AppConstants.CharConstant88) || (current >= AppConstants.CharConstant89 && current <= AppConstants.CharConstant90) || (current >= AppConstants.CharConstant91 && current <= AppConstants.CharConstant92) || current == AppConstants.CharConstant65)
									{
										charClass = IntTable34;
									}
									else
									{
										charClass = IntTable33;
									}
									if (part.Value == charClass || (part.Value == IntTable34 && charClass == IntTable17))
									{
										anyMatched = EmbeddedResourceReader.ReadInt32(15220) != 0;
										if (part.HasValue)
										{
											cursor = scan + EmbeddedResourceReader.ReadInt32(15224);
										}
									}
									else
									{
										if (!anyMatched || part.Value == IntTable17)
										{
											matching = EmbeddedResourceReader.ReadInt32(15228) != 0;
											break;
										}
										if (partIndex + EmbeddedResourceReader.ReadInt32(15232) < (int)ArticleRecordLength.GetLength(node.Right))
										{
											partIndex = partIndex + EmbeddedResourceReader.ReadInt32(15236);
											part = node.Right[partIndex];
										}
										else
										{
											part = default(ParamPart);
										}
										if (part.Value == IntTable19)
										{
											break;
										}
										if (part.Value != charClass && (part.Value != IntTable34 || charClass != IntTable17))
										{
											matching = EmbeddedResourceReader.ReadInt32(15240) != 0;
											break;
										}
										if (part.HasValue)
										{
											cursor = scan + EmbeddedResourceReader.ReadInt32(15244);
										}
									}
									scan += EmbeddedResourceReader.ReadInt32(15248);
								}
								if (!matching)
								{
									if (lastRepeat > recordIndex)
									{
										matching = EmbeddedResourceReader.ReadInt32(15252) != 0;
										// cursor is restored so the next alternative searches from
										// where this one started.
										cursor = savedCursor;
										continue;
									}
									if (group < EmbeddedResourceReader.ReadInt32(15256))
									{
										break;
									}
									failedGroup = group;
									continue;
								}
							}
							if (captureIndex >= EmbeddedResourceReader.ReadInt32(15260))
							{
								// The capture ends at matchIndex, which is the start of the label
								// or the position adjusted by the left context.
								captureEnd = matchIndex;
							}
							if (lastRepeat > recordIndex)
							{
								// After a success, the remaining alternatives of the run are
								// skipped by jumping to its last record.
								recordIndex = lastRepeat;
							}
						}
						else if (record.Key == IntTable89)
						{
							// IntTable89: a positive Code finds Symbol that many times forward
							// from cursor. A negative Code finds it -Code times backward from
							// searchEnd, must stay after cursor, and then places cursor relative
							// to the last hit.
							CharRecord charRecord = record as CharRecord;
							if (charRecord.Code > EmbeddedResourceReader.ReadInt32(15264))
							{
								for (int repeat = EmbeddedResourceReader.ReadInt32(15268), repeats = charRecord.Code; repeat < repeats; repeat += EmbeddedResourceReader.ReadInt32(15284))
								{
									cursor = text.IndexOf(charRecord.Symbol, cursor + EmbeddedResourceReader.ReadInt32(15272));
									if (cursor < EmbeddedResourceReader.ReadInt32(15276))
									{
										matching = EmbeddedResourceReader.ReadInt32(15280) != 0;
										break;
									}
								}
								if (!matching)
								{
									if (group < EmbeddedResourceReader.ReadInt32(15288))
									{
										break;
									}
									failedGroup = group;
									continue;
								}
							}
							else
							{
								for (int repeat = EmbeddedResourceReader.ReadInt32(15292), repeats = -charRecord.Code; repeat < repeats; repeat += EmbeddedResourceReader.ReadInt32(15312))
								{
									searchEnd = text.LastIndexOf(charRecord.Symbol, searchEnd - EmbeddedResourceReader.ReadInt32(15296));
									if (searchEnd < EmbeddedResourceReader.ReadInt32(15300) || searchEnd + EmbeddedResourceReader.ReadInt32(15304) <= cursor)
									{
										matching = EmbeddedResourceReader.ReadInt32(15308) != 0;
										break;
									}
								}
								if (!matching)
								{
									if (group < EmbeddedResourceReader.ReadInt32(15316))
									{
										break;
									}
									failedGroup = group;
									continue;
								}
								cursor = searchEnd + EmbeddedResourceReader.ReadInt32(15320);
							}
							if (captureIndex >= EmbeddedResourceReader.ReadInt32(15324))
							{
								captureEnd = cursor;
							}
						}
						else if (record.Key == IntTable90)
						{
							// IntTable90 shifts by Code. If a capture was just written and the
							// previous record was a search (IntTable87, 88 or 89), that capture's
							// End moves instead of cursor. A result outside text fails the group.
							bool adjusted = EmbeddedResourceReader.ReadInt32(15328) != 0;
							if (lastCapture >= EmbeddedResourceReader.ReadInt32(15332) && recordIndex > EmbeddedResourceReader.ReadInt32(15336))
							{
								int previousKey = records[recordIndex - EmbeddedResourceReader.ReadInt32(15340)].Key;
								if (previousKey == IntTable87 || previousKey == IntTable88 || previousKey == IntTable89)
								{
									BreakResult previous = Tokens[lastCapture];
									adjusted = EmbeddedResourceReader.ReadInt32(15344) != 0;
									previous.End += (record as SimpleRecord).Code;
									if (previous.End < EmbeddedResourceReader.ReadInt32(15348) || previous.End >= textLength)
									{
										matching = EmbeddedResourceReader.ReadInt32(15352) != 0;
										if (group < EmbeddedResourceReader.ReadInt32(15356))
										{
											break;
										}
										failedGroup = group;
										continue;
									}
									Tokens[lastCapture] = previous;
								}
							}
							if (!adjusted)
							{
								cursor += (record as SimpleRecord).Code;
								if (cursor < EmbeddedResourceReader.ReadInt32(15360) || cursor >= textLength)
								{
									matching = EmbeddedResourceReader.ReadInt32(15364) != 0;
									if (group < EmbeddedResourceReader.ReadInt32(15368))
									{
										break;
									}
									failedGroup = group;
									continue;
								}
								if (captureIndex >= EmbeddedResourceReader.ReadInt32(15372))
								{
									captureEnd = cursor;
								}
							}
						}
						// Marks that the walk is now inside group, which drives the check at the
						// top of the next pass.
						inGroup = EmbeddedResourceReader.ReadInt32(15376) != 0;
					}
				}
				if (matching)
				{
					// When labels has the length read from the resource, the result is a substring
					// for a single capture. An End below the threshold means the capture runs to
					// the end of text.
					if ((int)BannerRecordLength.GetLength(labels) == EmbeddedResourceReader.ReadInt32(15384))
					{
						BreakResult single = Tokens[labels[EmbeddedResourceReader.ReadInt32(15388)].Value];
						text = text.Substring(single.Start, ((single.End >= EmbeddedResourceReader.ReadInt32(15392)) ? single.End : text.Length) - single.Start);
					}
					else
					{
						// Otherwise the result is built in OutputBuffer from the labels of the
						// matched group. Inside this loop, matching is reused as a flag, set after
						// each appended label, that decides whether a label of another group is
						// skipped or ends the loop.
						for (int labelIndex = EmbeddedResourceReader.ReadInt32(15396), labelCount = (int)BannerRecordLength.GetLength(labels); labelIndex < labelCount; labelIndex += EmbeddedResourceReader.ReadInt32(15416))
						{
							ParsedLabel label = labels[labelIndex];
							if (label.Stride != group)
							{
								if (matching)
								{
									continue;
								}
								break;
							}
							matching = EmbeddedResourceReader.ReadInt32(15400) != 0;
							if (label.Value == -IntTable92)
							{
								// A -IntTable92 label passes everything built so far to
								// ResolveEntity as a prefix and replaces the buffer with its
								// result.
								string prefix = OutputBuffer.ToString();
								OutputBuffer.Length = EmbeddedResourceReader.ReadInt32(15404);
								OutputBuffer.Append(ResolveEntity((label as LabelRef).Value2, prefix));
							}
							else if (label.Value < EmbeddedResourceReader.ReadInt32(15408))
							{
								// Labels below the threshold are Chunk literals. Others copy their
								// capture span, with the same to-end rule for an unset End.
								OutputBuffer.Append((label as Chunk).Label);
							}
							else
							{
								BreakResult span = Tokens[label.Value];
								OutputBuffer.Append(text, span.Start, ((span.End >= EmbeddedResourceReader.ReadInt32(15412)) ? span.End : text.Length) - span.Start);
							}
						}
						text = OutputBuffer.ToString();
						OutputBuffer.Length = EmbeddedResourceReader.ReadInt32(15420);
					}
				}
				// Tokens is shared, so every span is cleared whether or not the match succeeded.
				// Stale captures would otherwise leak into the next call.
				for (int tokenIndex = EmbeddedResourceReader.ReadInt32(15424), tokenCount = (int)ReaderLineArrayLength.GetLength(Tokens); tokenIndex < tokenCount; tokenIndex += EmbeddedResourceReader.ReadInt32(15428))
				{
					Tokens[tokenIndex] = default(BreakResult);
				}
			}
			// Returns the matcher's result, or the selected text unchanged when the matcher did
			// not match or did not run.
			return text;
		}
	}
}
