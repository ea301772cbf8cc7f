/*
 * Turns a markup string into a flat list of Block records in one pass over its characters. Tag and
 * attribute names are read with case folding, attribute values become ParsedToken entries, and
 * text between tags collects in OutputBuffer until the next tag decides which block receives it.
 * The Width, Height and Depth fields of each Block hold indexes into the same list, linking a
 * block to its parent, to the block it continues and to later copies. The open list holds unclosed
 * elements, markers holds Flag06 elements, and reopen holds implicitly closed elements that are
 * recreated later.
 */
using static App.Parsing.AppConstants;
using static App.Parsing.EmbeddedResourceReader;

namespace App.Parsing
{
	internal partial class PatternMatcher
	{
		/// <summary>
		/// Appends to blocks in document order, and every exit returns a flag built from ReadInt32.
		/// Parsing stops early when a tag name, attribute or quoted value runs out of input, when
		/// blocks reaches NodeLimit after a tag, or when a raw section finds no further
		/// TagOpenChar. Blocks built so far stay in the list. keepPreformatted lets a ShortTable110
		/// block take its raw source as Label. ignoreLinks turns off the ShortTable84 scan, which
		/// can clear blocks and return early.
		/// </summary>
		protected internal bool TryParse(string input, System.Collections.Generic.List<Block> blocks, bool keepPreformatted, bool ignoreLinks)
		{
			if (input.Length == 0)
			{
				// An empty input returns at once, with blocks, OutputBuffer and the instance flags
				// left untouched.
				return ReadInt32(15816) != 0;
			}

			// inTag, openingTag and badTag describe only the tag now being read. After each tag is
			// handled they are reset together with openTag, closeTag, tagHash and tagFlags.
			bool inTag = (byte)ReadInt32(15820) != 0;
			bool openingTag = (byte)ReadInt32(15824) != 0;
			bool badTag = (byte)ReadInt32(15828) != 0;
			// ShortTable05 serves as the no-tag value for these three codes. rawTag is different
			// from the other two: it keeps a raw-section code across iterations until that
			// section's close name is found.
			short openTag = ShortTable05;
			short closeTag = ShortTable05;
			short rawTag = ShortTable05;
			// preStart and preEnd mark the span of input inside a ShortTable110 section. That span
			// is used as a Label only when keepPreformatted is set.
			int preStart = ReadInt32(15832);
			int preEnd = ReadInt32(15836);
			// tagHash identifies a tag whose name is not in ShortByNameMap. All such tags share
			// the code ShortTable04, so blocks and close tags tell them apart by this hash.
			// nodeFlags keeps the flags of the pending node.
			int tagHash = ReadInt32(15840);
			int tagFlags = ReadInt32(15844);
			int nodeFlags = ReadInt32(15848);
			char ch = NoCharSentinel;
			char nextCh = NoCharSentinel;
			// node is the Block created for the latest opening tag but not yet appended. It is
			// finalized and appended at the next tag or at the end of input, once its tokens and
			// any following text are known.
			Block node = null;
			Block block;
			// name is reused for tag names, attribute names and unquoted or word-split values.
			// Each use sets its Length back after reading it.
			System.Text.StringBuilder name = new System.Text.StringBuilder();
			System.Collections.Generic.List<string> values = new System.Collections.Generic.List<string>();
			// open acts as a stack of unclosed elements, and Position is the block index of each
			// element. reopen holds elements closed only because an enclosing element closed; they
			// are rebuilt as fresh copies afterwards.
			System.Collections.Generic.List<FullEntry> open = new System.Collections.Generic.List<FullEntry>();
			System.Collections.Generic.List<FlaggedEntry> reopen = new System.Collections.Generic.List<FlaggedEntry>();
			System.Collections.Generic.List<MarkerEntry> markers = new System.Collections.Generic.List<MarkerEntry>();
			System.Collections.Generic.List<ParsedToken> tokens = new System.Collections.Generic.List<ParsedToken>();
			// Inner scans leave pos on the character that stopped them, and the loop step then
			// moves beyond that character.
			for (int pos = ReadInt32(15852), end = input.Length; pos < end; pos += ReadInt32(17092))
			{
				ch = input[pos];
				if (inTag)
				{
					// No name has been read yet for this tag while openTag and closeTag both still
					// equal ShortTable05. A badTag skips the name read entirely, so its attributes
					// are skipped with CharArray01 and it never matches an open entry.
					if (openTag == ShortTable05 && closeTag == ShortTable05 && !badTag)
					{
						int found = ReadInt32(15856);
						bool unformatted = ch == CharConstant56;
						// Characters in the CharConstant10 to CharConstant15 range are shifted by
						// CaseFoldOffset as they are appended, so tag names are folded before the
						// map lookup.
						name.Append(ch < CharConstant10 || ch > CharConstant15 ? ch : (char)(ch + CaseFoldOffset));
						for (int scan = pos + ReadInt32(15860); scan < end; scan += ReadInt32(15864))
						{
							ch = input[scan];
							if (ch <= SpaceChar || ch == CharConstant54 || ch == TagCloseChar)
							{
								found = scan;
								break;
							}

							name.Append(ch < CharConstant10 || ch > CharConstant15 ? ch : (char)(ch + CaseFoldOffset));
						}
						// found changes only when a terminator is met within input. The test below
						// uses it to abandon the main loop, clearing name first, and the
						// after-loop handling still runs.
						if (found < ReadInt32(15868))
						{
							name.Length = ReadInt32(15872);
							break;
						}
						// pos moves onto the terminator, so the attribute code below starts with
						// that character in ch.
						pos = found;
						string tagName = name.ToString();
						name.Length = ReadInt32(15876);
						// Names missing from ShortByNameMap, or mapped to a code at or below
						// ShortTable05, all become ShortTable04. Their string hash goes into
						// tagHash, which becomes the block Id and the Hash used to match close
						// tags. For known tags, tagHash keeps its reset value.
						if (!ShortByNameMap.TryGetValue(tagName, out openTag) || openTag <= ShortTable05)
						{
							openTag = ShortTable04;
							tagHash = tagName.GetHashCode();
						}
						tagName = StringHolder.Value;

						// A name that begins with CharConstant56 gets Flag01 alone instead of the
						// flags GetKindFlags gives for its code. Like any Flag01 node, its open
						// entry is removed again when the node is finalized.
						if (unformatted)
						{
							tagFlags = Flag01;
						}
						else
						{
							tagFlags = GetKindFlags(openTag);
						}

						if (openingTag)
						{
							FullEntry entry = default(FullEntry);
							// A node still pending from the previous tag is finalized here before
							// the new tag is processed. The same sequence runs after a close tag
							// and after the loop, with small differences noted there.
							if (node != null)
							{
								// The marker and open entry pushed when a Flag01 node was created
								// are the last items in their lists. They are removed again, so
								// such a node never stays open for later tags.
								if ((nodeFlags & Flag01) == Flag01)
								{
									if ((nodeFlags & Flag06) == Flag06)
									{
										markers.RemoveAt(markers.Count - ReadInt32(15880));
									}

									open.RemoveAt(open.Count - ReadInt32(15884));
								}

								// Depth first holds the node's own index, which is blocks.Count
								// just before the Add below. It is moved later if continuation or
								// end copies of the element are appended.
								node.Depth = (short)blocks.Count;

								// Tokens gathered from this tag's attributes move into Children,
								// and the list is cleared for the next tag. When there are no
								// tokens, Children is left unset.
								if (tokens.Count > ReadInt32(15888))
								{
									node.Children = tokens.ToArray();
									tokens.Clear();
								}

								// Text after a non-Flag01 node becomes its Label, except when
								// reopen has pending elements. In that case the text goes to the
								// copy built for reopen[0], which the reverse loop below appends
								// last.
								if ((nodeFlags & Flag01) != Flag01)
								{
									if (OutputBuffer.Length > ReadInt32(15892))
									{
										if (reopen.Count == 0)
										{
											node.Label = OutputBuffer.ToString();
										}
									}
								}

								blocks.Add(node);
								// Implicitly closed elements are rebuilt after the node, in
								// reverse reopen order. Each copy takes the Position of the
								// current top open entry as its Width and the Children of the
								// original block. It is pushed back onto open, and onto markers
								// when it carries Flag06, so it encloses what follows.
								if (reopen.Count > ReadInt32(15896))
								{
									for (int ri = reopen.Count - ReadInt32(15900); ri >= ReadInt32(15928); ri -= ReadInt32(15924))
									{
										FlaggedEntry pending = reopen[ri];
										block = new Block();
										block.Flags = pending.Code;
										block.Width = (short)(open.Count > ReadInt32(15904) ? open[open.Count - ReadInt32(15912)].Position : ReadInt32(15908));
										block.Height = (short)ReadInt32(15916);
										block.Depth = (short)blocks.Count;
										block.Children = blocks[pending.Position].Children;
										node = block;
										if (ri == 0)
										{
											if (OutputBuffer.Length > ReadInt32(15920))
											{
												node.Label = OutputBuffer.ToString();
											}
										}

										if ((pending.Length & Flag06) == Flag06)
										{
											MarkerEntry reopenMarker = default(MarkerEntry);
											reopenMarker.Code = pending.Code;
											reopenMarker.Position = blocks.Count;
											markers.Add(reopenMarker);
										}

										entry = default(FullEntry);
										entry.IsSet = pending.IsSet;
										entry.Position = blocks.Count;
										entry.Code = pending.Code;
										entry.Length = pending.Length;
										open.Add(entry);
										blocks.Add(node);
									}
									reopen.Clear();
								}
								else if ((nodeFlags & Flag01) == Flag01 &&
									node.Width >= ReadInt32(15932))
								{
									// Text that follows a Flag01 node with a parent goes into a
									// continuation block of that parent, since the node itself
									// cannot hold it. The block copies the parent's Flags, Id and
									// Width, and its Height is the parent's index.
									if (OutputBuffer.Length > ReadInt32(15936))
									{
										Block textNode = new Block();
										found = node.Width;
										node = blocks[found];
										textNode.Flags = node.Flags;
										textNode.Id = node.Id;
										textNode.Width = node.Width;
										textNode.Height = (short)found;

										// The parent's Depth exceeds its own index once an earlier
										// continuation or end copy exists. That earlier copy's
										// Depth is overwritten before the parent's Depth is reset
										// from the new blocks.Count.
										if (node.Depth > found)
										{
											blocks[node.Depth].Depth = (short)ReadInt32(15940);
										}

										textNode.Depth = (short)blocks.Count;

										textNode.Label = OutputBuffer.ToString();
										blocks.Add(textNode);
										node.Depth = (short)(blocks.Count - ReadInt32(15944));
									}
								}

								// From here on there is no pending node, and OutputBuffer is
								// emptied, so its text is never attached twice.
								node = null;
								nodeFlags = ReadInt32(15948);
								OutputBuffer.Length = ReadInt32(15952);
							}

							// A tag with Flag06 or Flag05 may implicitly close an earlier marked
							// element. Markers are scanned from the newest one back.
							if ((tagFlags & Flag06) == Flag06 ||
								(tagFlags & Flag05) == Flag05)
							{
								for (int mi = markers.Count - ReadInt32(15956); mi >= ReadInt32(16012); mi -= ReadInt32(16008))
								{
									bool blocked = (byte)ReadInt32(15960) != 0;
									MarkerEntry marker = markers[mi];
									// A ShortTable97 marker cannot be closed by a Flag05 tag when
									// an open entry with Flag04 lies above the marker's element.
									// The inner loop stops at the marker's element or at that
									// entry, whichever comes first.
									if (marker.Code == ShortTable97 && (tagFlags & Flag05) == Flag05)
									{
										for (int qi = open.Count - ReadInt32(15964); qi >= ReadInt32(15976); qi -= ReadInt32(15972))
										{
											entry = open[qi];
											if (entry.Position == marker.Position)
											{
												break;
											}
											if ((entry.Length & Flag04) == Flag04)
											{
												blocked = (byte)ReadInt32(15968) != 0;
												break;
											}
										}
									}

									// A marker matches when both codes are ShortTable06, both are
									// ShortTable24, both are ShortTable95, or both fall in the
									// ShortTable54 to ShortTable59 range. An unblocked
									// ShortTable97 marker also matches a Flag05 tag. The first
									// match from the end wins.
									if (marker.Code == ShortTable06 && openTag == ShortTable06 ||
										marker.Code == ShortTable24 && openTag == ShortTable24 ||
										marker.Code >= ShortTable54 && marker.Code <= ShortTable59 &&
										openTag >= ShortTable54 && openTag <= ShortTable59 ||
										marker.Code == ShortTable95 && openTag == ShortTable95 ||
										!blocked && marker.Code == ShortTable97 && (tagFlags & Flag05) == Flag05)
									{
										// The matched marker and every newer marker are dropped.
										// Open elements are then closed from the top down to the
										// marker's element, each getting an end copy whose Height
										// names the original block.
										markers.RemoveRange(mi, markers.Count - mi);
										for (int qk = open.Count - ReadInt32(15980); qk >= ReadInt32(16004); qk -= ReadInt32(16000))
										{
											Block closeCopy = new Block();
											entry = open[qk];
											node = blocks[entry.Position];
											closeCopy.Flags = node.Flags;
											closeCopy.Id = node.Id;
											closeCopy.Width = node.Width;
											closeCopy.Height = (short)entry.Position;
											if (node.Depth > entry.Position)
											{
												blocks[node.Depth].Depth = (short)ReadInt32(15984);
											}
											closeCopy.Depth = (short)ReadInt32(15988);
											blocks.Add(closeCopy);
											node.Depth = (short)(blocks.Count - ReadInt32(15992));
											open.RemoveAt(qk);
											// The marker's own element is closed and not carried.
											// Elements above it go into reopen, and they are
											// rebuilt when the new node is finalized, so they end
											// up inside it.
											if (entry.Position == marker.Position)
											{
												break;
											}
											FlaggedEntry carried;
											carried = default(FlaggedEntry);
											carried.IsSet = ReadInt32(15996) != 0;
											carried.Position = entry.Position;
											carried.Code = entry.Code;
											carried.Length = entry.Length;
											reopen.Add(carried);
										}
										// node pointed at existing blocks during the loop above.
										// It is cleared so that the Block created below becomes
										// the pending node.
										node = null;
										break;
									}
								}
							}

							// A Flag07 tag closes open elements up to an anchor element found on
							// open. The anchors, inner and outer code arrays depend on openTag.
							// Codes not listed keep the ShortArrayHolder values.
							if ((tagFlags & Flag07) == Flag07 && open.Count > ReadInt32(16016))
							{
								int anchorPos = ReadInt32(16020);
								int innerIndex = ReadInt32(16024);
								int anchorCode = ShortTable05;

								short[] anchors = ShortArrayHolder.Value, inner = ShortArrayHolder.Value, outer = ShortArrayHolder.Value;

								if ((openTag == ShortTable124) || (openTag == ShortTable127))
								{
									anchors = ShortArray02;
									inner = ShortArray03;
								}
								else if (openTag == ShortTable131)
								{
									anchors = ShortArray04;
									inner = ShortArray05;
									outer = ShortArray06;
								}
								else if (openTag == ShortTable26 ||
								 openTag == ShortTable31 ||
								 openTag == ShortTable128 ||
								 openTag == ShortTable123 ||
								 openTag == ShortTable126)
								{
									anchors = ShortArray07;
									inner = ShortArray08;
									outer = ShortArray09;
								}
								else if (openTag == ShortTable35)
								{
									anchors = ShortArray10;
									inner = ShortArray11;
								}
								else if (openTag == ShortTable43)
								{
									anchors = ShortArray12;
									inner = ShortArray13;
									outer = ShortArray14;
								}
								else if (openTag == ShortTable47)
								{
									anchors = ShortArray15;
									inner = ShortArray16;
								}
								else if (openTag == ShortTable75)
								{
									anchors = ShortArray17;
									inner = ShortArray18;
								}
								else if (openTag == ShortTable94)
								{
									anchors = ShortArray19;
									inner = ShortArray20;
								}
								else if (openTag == ShortTable104 ||
									 openTag == ShortTable105 ||
									 openTag == ShortTable106)
								{
									anchors = ShortArray21;
									inner = ShortArray22;
								}
								else if (openTag == ShortTable120)
								{
									anchors = ShortArray23;
									inner = ShortArray24;
								}

								// The first open entry from the top whose code is in anchors
								// becomes the anchor. innerIndex records the topmost entry whose
								// code is in inner, searched from the top of open.
								found = ReadInt32(16028);
								for (int oi = open.Count - ReadInt32(16032); oi >= ReadInt32(16060); oi -= ReadInt32(16056))
								{
									entry = open[oi];
									if (System.Array.IndexOf(anchors, entry.Code) >= ReadInt32(16036))
									{
										for (int ii = open.Count - ReadInt32(16040); ii >= ReadInt32(16052); ii -= ReadInt32(16048))
										{
											if (System.Array.IndexOf(inner, open[ii].Code) >= ReadInt32(16044))
											{
												innerIndex = ii;
												break;
											}
										}
										found = oi;
										anchorPos = entry.Position;
										anchorCode = entry.Code;
										break;
									}
								}

								// When there is no anchor, or an inner entry lies above the
								// anchor, entries whose code is in outer are tried instead, again
								// from the top.
								if (found < ReadInt32(16064) || innerIndex > found)
								{
									if (outer != null)
									{
										for (int xi = open.Count - ReadInt32(16068); xi >= ReadInt32(16104); xi -= ReadInt32(16100))
										{
											entry = open[xi];
											// When an anchor was found, this search stops as it
											// passes below innerIndex. Only entries at or above
											// the inner entry are considered.
											if (found >= ReadInt32(16072) && innerIndex > xi)
											{
												break;
											}

											if (System.Array.IndexOf(outer, entry.Code) >= ReadInt32(16076))
											{
												if (found < ReadInt32(16080))
												{
													for (int yi = open.Count - ReadInt32(16084); yi >= ReadInt32(16096); yi -= ReadInt32(16092))
													{
														if (System.Array.IndexOf(inner, open[yi].Code) >= ReadInt32(16088))
														{
															innerIndex = yi;
															break;
														}
													}
												}
												found = xi;
												anchorPos = entry.Position;
												anchorCode = entry.Code;
												break;
											}
										}
									}
								}

								// Closing goes ahead only when the chosen anchor lies above every
								// inner entry. Markers from the anchor's position onward are
								// dropped first.
								if (found >= ReadInt32(16108) && innerIndex < found)
								{
									int markerStart = ReadInt32(16112);
									for (int mk = markers.Count - ReadInt32(16116); mk >= ReadInt32(16124); mk -= ReadInt32(16120))
									{
										MarkerEntry last = markers[mk];
										if (last.Position < anchorPos)
										{
											break;
										}
										markerStart = mk;
									}
									if (markerStart >= ReadInt32(16128))
									{
										markers.RemoveRange(markerStart, markers.Count - markerStart);
									}
									for (int zi = open.Count - ReadInt32(16132); zi >= found; zi -= ReadInt32(16152))
									{
										entry = open[zi];
										// An end copy is appended only when entry.Position plus a
										// ReadInt32 offset is below blocks.Count. The entry is
										// popped either way.
										if (entry.Position + ReadInt32(16136) < blocks.Count)
										{
											Block splitCopy = new Block();
											node = blocks[entry.Position];
											splitCopy.Flags = node.Flags;
											splitCopy.Id = node.Id;
											splitCopy.Width = node.Width;
											splitCopy.Height = (short)entry.Position;
											if (node.Depth > entry.Position)
											{
												blocks[node.Depth].Depth = (short)ReadInt32(16140);
											}

											splitCopy.Depth = (short)ReadInt32(16144);
											blocks.Add(splitCopy);
											node.Depth = (short)(blocks.Count - ReadInt32(16148));
										}

										// IsSet entries are carried into reopen, and so are Flag03
										// entries whose code differs from the anchor's. They are
										// rebuilt after the new node; the rest stay closed.
										if (entry.IsSet || anchorCode != entry.Code && (entry.Length & Flag03) == Flag03)
										{
											FlaggedEntry carry;
											carry = default(FlaggedEntry);
											carry.Position = entry.Position;
											carry.Code = entry.Code;
											carry.Length = entry.Length;
											reopen.Add(carry);
										}
										open.RemoveAt(zi);
									}
									node = null;
								}
							}

							// The new pending block takes the top open entry's Position as its
							// parent index in Width. A fallback value is used when open is empty.
							block = new Block();
							block.Flags = openTag;
							block.Id = tagHash;
							block.Width = (short)(open.Count > ReadInt32(16156) ? open[open.Count - ReadInt32(16164)].Position : ReadInt32(16160));
							block.Height = (short)ReadInt32(16168);
							node = block;
							if ((tagFlags & Flag06) == Flag06)
							{
								MarkerEntry newMarker;
								newMarker = default(MarkerEntry);
								newMarker.Code = openTag;
								newMarker.Position = blocks.Count;
								markers.Add(newMarker);
							}

							// Position records blocks.Count, the index this node receives when it
							// is appended. The new tag becomes the top of open even for Flag01
							// tags, which finalization pops again.
							entry = default(FullEntry);
							entry.Position = blocks.Count;
							entry.Code = openTag;
							entry.Hash = tagHash;
							entry.Length = tagFlags;
							open.Add(entry);

							nodeFlags = tagFlags;

							// These codes switch character handling after TagCloseChar into raw
							// modes. Those modes copy, filter or skip text until the matching
							// close name appears.
							if (openTag == ShortTable110 ||
								openTag == ShortTable118 ||
								openTag == ShortTable100 ||
								openTag == ShortTable125 ||
								openTag == ShortTable130 ||
								openTag == ShortTable139)
							{
								rawTag = openTag;
							}

							// IsFlagFour is set when a ShortTable64 or ShortTable22 element opens,
							// and IsFlagFive when one closes. Both live outside this method and
							// outlive the call.
							if (openTag == ShortTable64 || openTag == ShortTable22)
							{
								IsFlagFour = ReadInt32(16172) != 0;
							}
						}
						else
						{
							// closeTag takes the looked-up code, including ShortTable04 for
							// unknown names. Those are matched against open entries by tagHash
							// instead.
							closeTag = openTag;
						}
					}

					// Attributes are read until TagCloseChar. failed is set when any scan runs out
					// of input, and it ends the whole parse loop.
					if (ch != TagCloseChar)
					{
						bool failed = (byte)ReadInt32(16176) != 0;
						int stop = ReadInt32(16180);
						while (true)
						{
							// Whitespace and CharConstant54 between attributes are skipped.
							// Reaching TagCloseChar this way ends the attribute loop.
							if (ch <= SpaceChar || ch == CharConstant54)
							{
								stop = ReadInt32(16184);
								for (int si = pos + ReadInt32(16188); si < end; si += ReadInt32(16192))
								{
									ch = input[si];
									if (ch > SpaceChar && ch != CharConstant54)
									{
										stop = si;
										break;
									}
								}
								if (stop < ReadInt32(16196))
								{
									failed = (byte)ReadInt32(16200) != 0;
									break;
								}
								pos = stop;
								if (ch == TagCloseChar)
								{
									break;
								}
							}

							stop = ReadInt32(16204);
							// Attribute names are read only for tags with a name code. For a
							// badTag, IndexOfAny jumps to the next CharArray01 character instead,
							// and no tokens are produced.
							if (openTag != ShortTable05)
							{
								name.Append(ch < CharConstant10 || ch > CharConstant15 ? ch : (char)(ch + CaseFoldOffset));
								for (int ni = pos + ReadInt32(16208); ni < end; ni += ReadInt32(16212))
								{
									ch = input[ni];
									if (ch <= SpaceChar || ch == CharConstant54 || ch == KeyValueSeparator || ch == TagCloseChar)
									{
										stop = ni;
										break;
									}

									name.Append(ch < CharConstant10 || ch > CharConstant15 ? ch : (char)(ch + CaseFoldOffset));
								}
								if (stop < ReadInt32(16216))
								{
									name.Length = ReadInt32(16220);
									failed = (byte)ReadInt32(16224) != 0;
									break;
								}
							}
							else
							{
								stop = input.IndexOfAny(CharArray01, pos + ReadInt32(16228));
								if (stop < ReadInt32(16232))
								{
									failed = (byte)ReadInt32(16236) != 0;
									break;
								}

								ch = input[stop];
							}

							pos = stop;

							int valueStart = ReadInt32(16240);
							sbyte attrKind = SByteTable11;
							int attrHash = ReadInt32(16244);
							int attrClass = IntTable07;
							if (openTag != ShortTable05)
							{
								string attrName = name.ToString();
								name.Length = ReadInt32(16248);
								// Unknown attribute names become SByteTable11 with their string
								// hash in attrHash, in the same way that unknown tag names do.
								if (!SByteByNameMap.TryGetValue(attrName, out attrKind) || attrKind <= SByteTable13)
								{
									attrKind = SByteTable11;
									attrHash = attrName.GetHashCode();
								}

								attrName = StringHolder.Value;
								// Keys can remap an attribute to another kind and hash. An entry
								// matches a known attribute by Level, or an unknown one by Index
								// against the hash. The first match wins.
								if (Keys != null)
								{
									for (int ki = ReadInt32(16252), kn = Keys.Length; ki < kn; ki += ReadInt32(16256))
									{
										CellKey key = Keys[ki];
										if (key.Level != SByteTable11 && key.Level == attrKind ||
											key.Level == SByteTable11 && key.Index == attrHash)
										{
											attrKind = key.Layer;
											attrHash = key.Offset;
											break;
										}
									}
								}

								attrClass = GetTokenClass(attrKind);
								// On an opening tag, a DigitClassCode attribute becomes a token
								// with no Payload as soon as its name is read. Any value given to
								// it is skipped later.
								if (openingTag && attrClass == DigitClassCode)
								{
									ParsedToken digitToken = new ParsedToken() { Kind = attrKind, Size = attrHash };
									tokens.Add(digitToken);
								}
							}

							if (ch == TagCloseChar)
							{
								break;
							}

							if (ch <= SpaceChar)
							{
								stop = ReadInt32(16260);
								for (int wi = pos + ReadInt32(16264); wi < end; wi += ReadInt32(16268))
								{
									ch = input[wi];
									if (ch > SpaceChar)
									{
										stop = wi;
										break;
									}
								}
								if (stop < ReadInt32(16272))
								{
									failed = (byte)ReadInt32(16276) != 0;
									break;
								}
								pos = stop;
								if (ch == TagCloseChar)
								{
									break;
								}
							}

							// After KeyValueSeparator, whitespace is skipped to find the value. A
							// value that is only TagCloseChar ends the attribute loop.
							if (ch == KeyValueSeparator)
							{
								stop = ReadInt32(16280);
								for (int vi = pos + ReadInt32(16284); vi < end; vi += ReadInt32(16288))
								{
									ch = input[vi];
									if (ch > SpaceChar)
									{
										stop = vi;
										break;
									}
								}
								if (stop < ReadInt32(16292))
								{
									failed = (byte)ReadInt32(16296) != 0;
									break;
								}
								pos = stop;
								if (ch == TagCloseChar)
								{
									break;
								}

								// quoteKind records which quote opened the value, and it is stored
								// as the token Mode for quoted values.
								sbyte quoteKind = KindNone;
								if (ch == PrimaryQuoteChar)
								{
									quoteKind = KindLeft;
								}
								else if (ch == AlternateQuoteChar)
								{
									quoteKind = KindRight;
								}

								if (quoteKind > KindNone)
								{
									// Close tags, and these attribute classes, find the closing
									// quote with one IndexOf. Only DefaultClassCode and IntTable16
									// values on opening tags are kept; the others are passed over.
									if (!openingTag || attrClass == DefaultClassCode || attrClass == IntTable07 || attrClass == DigitClassCode || attrClass == IntTable16)
									{
										stop = input.IndexOf(ch, pos + ReadInt32(16300));
										if (stop < ReadInt32(16304))
										{
											failed = (byte)ReadInt32(16308) != 0;
											break;
										}
										if (openingTag)
										{
											if (attrClass == DefaultClassCode || attrClass == IntTable16)
											{
												// Characters at or below SpaceChar are trimmed from
												// both ends of the quoted text. An all-space value
												// adds no token, except for IntTable16, which keeps
												// an empty Payload.
												int valueEnd = ReadInt32(16312);
												valueStart = ReadInt32(16316);
												for (int ti = pos + ReadInt32(16320); ti < stop; ti += ReadInt32(16324))
												{
													if (input[ti] > SpaceChar)
													{
														valueStart = ti;
														break;
													}
												}
												for (int bi = stop - ReadInt32(16328), limit = pos + ReadInt32(16332); bi >= limit; bi -= ReadInt32(16336))
												{
													if (input[bi] > SpaceChar)
													{
														valueEnd = bi;
														break;
													}
												}
												if (valueStart >= ReadInt32(16340) && valueEnd >= valueStart)
												{
													ParsedToken trimmed = new ParsedToken();
													trimmed.Kind = attrKind;
													trimmed.Size = attrHash;
													trimmed.Mode = quoteKind;
													trimmed.Payload = input.Substring(valueStart, valueEnd - valueStart + ReadInt32(16344));
													ParsedToken trimmedToken = trimmed;
													tokens.Add(trimmedToken);
												}
												else if (attrClass == IntTable16)
												{
													ParsedToken emptyToken = new ParsedToken() { Kind = attrKind, Size = attrHash, Mode = quoteKind, Payload = string.Empty };
													tokens.Add(emptyToken);
												}
											}
										}
										pos = stop;
									}
									else
									{
										// The remaining classes read the quoted value word by word
										// with case folding. A value whose first non-space
										// character is the closing quote yields no token.
										char valueCh = NoCharSentinel;
										stop = ReadInt32(16348);
										for (int li = pos + ReadInt32(16352); li < end; li += ReadInt32(16356))
										{ // skip leading spaces
											valueCh = input[li];
											if (valueCh > SpaceChar)
											{
												stop = li;
												break;
											}
										}
										if (stop < ReadInt32(16360))
										{
											failed = (byte)ReadInt32(16364) != 0;
											break;
										}
										pos = stop;
										if (valueCh != ch)
										{
											do
											{
												stop = ReadInt32(16368);
												name.Append(valueCh < CharConstant10 || valueCh > CharConstant15 ? valueCh : (char)(valueCh + CaseFoldOffset));
												for (int ci = pos + ReadInt32(16372); ci < end; ci += ReadInt32(16376))
												{
													valueCh = input[ci];
													if (valueCh <= SpaceChar || valueCh == ch)
													{
														stop = ci;
														break;
													}
													name.Append(valueCh < CharConstant10 || valueCh > CharConstant15 ? valueCh : (char)(valueCh + CaseFoldOffset));
												}
												if (stop < ReadInt32(16380))
												{
													failed = (byte)ReadInt32(16384) != 0;
													break;
												}
												pos = stop;
												// For IntTable11, each word is stored separately in
												// values, so the token Payload becomes a string
												// array.
												if (attrClass == IntTable11)
												{
													if (name.Length > ReadInt32(16388))
													{
														values.Add(name.ToString());
														name.Length = ReadInt32(16392);
													}
												}
												if (valueCh == ch)
												{
													break;
												}
												// AlphaClassCode keeps only the first word, and
												// IndexOf jumps straight to the closing quote.
												if (attrClass == AlphaClassCode)
												{
													stop = input.IndexOf(ch, pos + ReadInt32(16396));
													if (stop < ReadInt32(16400))
													{
														failed = (byte)ReadInt32(16404) != 0;
														break;
													}
													pos = stop;
													break;
												}
												stop = ReadInt32(16408);
												for (int di = pos + ReadInt32(16412); di < end; di += ReadInt32(16416))
												{ // skip spaces
													valueCh = input[di];
													if (valueCh > SpaceChar)
													{
														stop = di;
														break;
													}
												}
												if (stop < ReadInt32(16420))
												{
													failed = (byte)ReadInt32(16424) != 0;
													break;
												}
												pos = stop;
											}
											while (valueCh != ch);

											if (failed)
											{
												name.Length = ReadInt32(16428);
												values.Clear();
												break;
											}

											// The list token is added only when at least one word
											// was read. A failed read clears both name and values
											// instead.
											if (attrClass == IntTable11)
											{
												if (values.Count > ReadInt32(16432))
												{
													ParsedToken listToken = new ParsedToken() { Kind = attrKind, Size = attrHash, Mode = quoteKind, Payload = values.ToArray() };
													tokens.Add(listToken);
													values.Clear();
												}
											}
											else if (name.Length > ReadInt32(16436))
											{
												ParsedToken textToken = new ParsedToken() { Kind = attrKind, Size = attrHash, Mode = quoteKind, Payload = name.ToString() };
												tokens.Add(textToken);
												name.Length = ReadInt32(16440);
											}
										}
									}

									// Steps past the closing quote. Reaching the end of input here
									// counts as a failure.
									pos += ReadInt32(16444);
									if (pos >= end)
									{
										failed = (byte)ReadInt32(16448) != 0;
										break;
									}

									ch = input[pos];
								}
								else
								{
									stop = ReadInt32(16452);
									// For unquoted values, these classes take the text up to the
									// next CharArray02 character. Only DefaultClassCode and
									// IntTable16 on opening tags keep it as a token, without a
									// Mode.
									if (!openingTag || attrClass == DefaultClassCode || attrClass == IntTable07 || attrClass == DigitClassCode || attrClass == IntTable16)
									{
										stop = input.IndexOfAny(CharArray02, pos + ReadInt32(16456));
										if (stop < ReadInt32(16460))
										{
											failed = (byte)ReadInt32(16464) != 0;
											break;
										}
										ch = input[stop];
										if (openingTag)
										{
											if (attrClass == DefaultClassCode || attrClass == IntTable16)
											{
												ParsedToken raw = new ParsedToken() { Kind = attrKind, Size = attrHash, Payload = input.Substring(pos, stop - pos) };
												ParsedToken rawToken = raw;
												tokens.Add(rawToken);
											}
										}
										pos = stop;
									}
									else
									{
										// Other classes read one case-folded word, ended by
										// whitespace or TagCloseChar.
										name.Append(ch < CharConstant10 || ch > CharConstant15 ? ch : (char)(ch + CaseFoldOffset));
										for (int ui = pos + ReadInt32(16468); ui < end; ui += ReadInt32(16472))
										{
											ch = input[ui];
											if (ch <= SpaceChar || ch == TagCloseChar)
											{
												stop = ui;
												break;
											}
											name.Append(ch < CharConstant10 || ch > CharConstant15 ? ch : (char)(ch + CaseFoldOffset));
										}
										if (stop < ReadInt32(16476))
										{
											name.Length = ReadInt32(16480);
											failed = (byte)ReadInt32(16484) != 0;
											break;
										}
										pos = stop;
										if (name.Length > ReadInt32(16488))
										{
											// An unquoted IntTable11 value still produces an array
											// Payload, holding the single word.
											if (attrClass == IntTable11)
											{
												ParsedToken single = new ParsedToken() { Kind = attrKind, Size = attrHash };
												ParsedToken singleAlias = single;
												string[] items = new string[ReadInt32(16492)];
												items[ReadInt32(16496)] = name.ToString();
												singleAlias.Payload = items;
												ParsedToken singleToken = single;
												tokens.Add(singleToken);
											}
											else
											{
												ParsedToken plainToken = new ParsedToken() { Kind = attrKind, Size = attrHash, Payload = name.ToString() };
												tokens.Add(plainToken);
											}
											name.Length = ReadInt32(16500);
										}
									}
								}

								if (ch == TagCloseChar)
								{
									break;
								}
							}
						}
						// A failed attribute read abandons the parse loop. Blocks added so far
						// remain, and the after-loop handling still runs.
						if (failed)
						{
							break;
						}
					}

					// If the attribute loop stopped before TagCloseChar, parsing resumes after the
					// next TagCloseChar. If none remains, the main loop ends.
					if (ch != TagCloseChar)
					{
						int close = input.IndexOf(TagCloseChar, pos + ReadInt32(16504));
						if (close < ReadInt32(16508))
						{
							break;
						}
						pos = close;
					}

					if (openingTag)
					{
						// The ShortTable110 content is taken to begin just after this tag's
						// TagCloseChar.
						if (rawTag == ShortTable110)
						{
							preStart = pos + ReadInt32(16512);
							preEnd = ReadInt32(16516);
						}
						else if (!ignoreLinks)
						{
							// Only a pending ShortTable84 node is scanned for link-bearing tokens,
							// and only when ignoreLinks is off. The first matched token decides
							// whether the parse restarts.
							if (node != null && node.Flags == ShortTable84)
							{
								int ti = ReadInt32(16520);
								for (int tc = tokens.Count; ti < tc; ti += ReadInt32(16580))
								{
									bool matched = (byte)ReadInt32(16524) != 0;
									int mode = ReadInt32(16528);
									string link = StringHolder.Value;
									ParsedToken token = tokens[ti];
									// An SByteTable34 token selects FirstMode or IntTable15 by
									// comparing its Payload with StringTable08 or StringTable09. A
									// later SByteTable23 token then supplies the value through
									// ExtractMatch.
									if (token.Kind == SByteTable34)
									{
										link = StringCast.AsString(token.Payload);
										if (link.Equals(StringTable08, (System.StringComparison)ReadInt32(16532)))
										{
											mode = FirstMode;
										}
										else if (link.Equals(StringTable09, (System.StringComparison)ReadInt32(16536)))
										{
											mode = IntTable15;
										}

										link = StringHolder.Value;
										// A mode still equal to IntTable08, meaning neither
										// comparison matched, skips this token.
										if (mode == IntTable08)
										{
											continue;
										}

										matched = (byte)ReadInt32(16540) != 0;
										for (int tr = ti + ReadInt32(16544); tr < tc; tr += ReadInt32(16548))
										{
											token = tokens[tr];
											if (token.Kind == SByteTable23)
											{
												link = ExtractMatch(mode, StringCast.AsString(token.Payload));
												break;
											}
										}
									}
									else if (token.Kind == SByteTable17)
									{
										// An SByteTable17 token gives its Payload directly as the
										// value, in IntTable13 mode.
										matched = (byte)ReadInt32(16552) != 0;
										link = StringCast.AsString(token.Payload);
										mode = IntTable13;
									}
									else if (token.Kind == SByteTable23)
									{
										// An SByteTable23 token found on its own is read with
										// ExtractMatch in FirstMode.
										matched = (byte)ReadInt32(16556) != 0;
										mode = FirstMode;
										link = ExtractMatch(mode, StringCast.AsString(token.Payload));
									}

									if (matched)
									{
										// A null value stops the token scan without a restart.
										if (link == null)
										{
											break;
										}
										// TryGetValue sets count to zero when IntByNameMap has no
										// entry. An unknown value therefore reaches the zero
										// branch below, unless IsFlagThree prevents the restart.
										int count = ReadInt32(16560);
										if (mode == FirstMode || mode == IntTable13)
										{
											// The restart is skipped when the value maps to the
											// code page already in use, or when IsFlagThree is set
											// and the value is unknown.
											if (IntByNameMap.TryGetValue(mode == FirstMode ? Codec.NormalizeLetters(link) : link, out count) && count == PageCodePage ||
												IsFlagThree && count == 0)
											{
												link = StringHolder.Value;
												break;
											}
										}
										// Every list, OutputBuffer and blocks itself are emptied
										// before returning, so the caller receives no partial
										// result.
										open.Clear();
										reopen.Clear();
										markers.Clear();
										tokens.Clear();
										OutputBuffer.Length = ReadInt32(16564);
										blocks.Clear();
										if (mode == FirstMode || mode == IntTable13)
										{
											// A known value is stored in PageCodePage. An unknown
											// one records link and subscribes DefaultName, plus
											// DefaultPath when it is set and differs from
											// DefaultName under the comparison given.
											if (count != 0)
											{
												PageCodePage = count;
												ThreadCallRegistry.Record(IntConstant11);
											}
											else
											{
												ThreadCallRegistry.Record(IntConstant37, IntConstant04, link);
												ThreadCallRegistry.Subscribe(IntConstant08, DefaultName);
												if (DefaultPath != null)
												{
													if (!DefaultName.Equals(DefaultPath, (System.StringComparison)ReadInt32(16568)))
													{
														ThreadCallRegistry.Subscribe(IntConstant09, DefaultPath);
													}
												}
											}
										}
										else
										{
											// In IntTable15 mode, the decoded value replaces
											// DefaultName before the call is recorded.
											DefaultName = ExtractValue(DecodeString(link), ReadInt32(16572) != 0, StringArrayHolder.Value);
											ThreadCallRegistry.Record(IntConstant10);
										}
										// Returns without reading the rest of input.
										return ReadInt32(16576) != 0;
									}
								}
							}
						}
					}
					else
					{
						// A close tag finalizes a pending node, usually the element that the tag
						// itself closes, before matching against open.
						if (node != null)
						{
							// Unlike the opening path, a Flag01 node keeps its open entry when
							// this close tag has its own code. The matching below can then find it
							// and close it.
							if ((nodeFlags & Flag01) == Flag01 && closeTag != node.Flags)
							{
								if ((nodeFlags & Flag06) == Flag06)
								{
									markers.RemoveAt(markers.Count - ReadInt32(16584));
								}

								open.RemoveAt(open.Count - ReadInt32(16588));
							}

							node.Depth = (short)blocks.Count;
							if (tokens.Count > ReadInt32(16592))
							{
								node.Children = tokens.ToArray();
								tokens.Clear();
							}

							if ((nodeFlags & Flag01) != Flag01 && OutputBuffer.Length > ReadInt32(16596) && reopen.Count == 0)
							{
								node.Label = OutputBuffer.ToString();
							}
							else if (keepPreformatted && closeTag == ShortTable110 && closeTag == node.Flags && preStart >= ReadInt32(16600) && preEnd - preStart > ReadInt32(16604))
							{
								// With keepPreformatted, a ShortTable110 node closed by its own
								// tag takes the raw input between preStart and preEnd as Label.
								// Its content was skipped rather than collected in OutputBuffer.
								node.Label = input.Substring(preStart, preEnd - preStart);
							}

							blocks.Add(node);

							// Pending reopen entries are rebuilt exactly as on the opening path.
							if (reopen.Count > ReadInt32(16608))
							{
								for (int ct = reopen.Count - ReadInt32(16612); ct >= ReadInt32(16640); ct -= ReadInt32(16636))
								{
									FlaggedEntry pending = reopen[ct];
									FullEntry restored;
									restored = default(FullEntry);
									block = new Block();
									block.Flags = pending.Code;
									block.Width = (short)(open.Count > ReadInt32(16616) ? open[open.Count - ReadInt32(16624)].Position : ReadInt32(16620));
									block.Height = (short)ReadInt32(16628);
									block.Depth = (short)blocks.Count;
									block.Children = blocks[pending.Position].Children;
									node = block;
									if (ct == 0)
									{
										if (OutputBuffer.Length > ReadInt32(16632))
										{
											node.Label = OutputBuffer.ToString();
										}
									}

									if ((pending.Length & Flag06) == Flag06)
									{
										MarkerEntry closeMarker;
										closeMarker = default(MarkerEntry);
										closeMarker.Code = pending.Code;
										closeMarker.Position = blocks.Count;
										markers.Add(closeMarker);
									}
									restored.IsSet = pending.IsSet;
									restored.Position = blocks.Count;
									restored.Code = pending.Code;
									restored.Length = pending.Length;
									open.Add(restored);
									blocks.Add(node);
								}
								reopen.Clear();
							}
							else if ((nodeFlags & Flag01) == Flag01 && node.Width >= ReadInt32(16644))
							{
								// Text after a Flag01 node becomes a continuation of its parent,
								// as on the opening path.
								if (OutputBuffer.Length > ReadInt32(16648))
								{
									int parentIndex = node.Width;
									Block textCopy = new Block();
									node = blocks[parentIndex];
									textCopy.Flags = node.Flags;
									textCopy.Id = node.Id;
									textCopy.Width = node.Width;
									textCopy.Height = (short)parentIndex;

									if (node.Depth > parentIndex)
									{
										blocks[node.Depth].Depth = (short)ReadInt32(16652);
									}

									textCopy.Depth = (short)blocks.Count;

									textCopy.Label = OutputBuffer.ToString();
									blocks.Add(textCopy);
									node.Depth = (short)(blocks.Count - ReadInt32(16656));
								}
							}

							node = null;
							nodeFlags = ReadInt32(16660);
							OutputBuffer.Length = ReadInt32(16664);
						}

						// Only a named close tag searches open. A badTag or an unknown raw state
						// leaves closeTag at ShortTable05 and closes nothing.
						if (closeTag != ShortTable05)
						{
							if (open.Count > ReadInt32(16668))
							{
								bool stopped = (byte)ReadInt32(16672) != 0;
								// parents uses the same arrays as inner in the Flag07 code. An
								// entry listed there ends the search for a close tag that has not
								// yet found its own element.
								short[] parents = ShortArrayHolder.Value;
								int matchIndex = ReadInt32(16676);
								if (closeTag == ShortTable124 || closeTag == ShortTable127)
								{
									parents = ShortArray03;
								}
								else if (closeTag == ShortTable131)
								{
									parents = ShortArray05;
								}
								else if (closeTag == ShortTable26 ||
									closeTag == ShortTable31 ||
									closeTag == ShortTable128 ||
									closeTag == ShortTable123 ||
									closeTag == ShortTable126)
								{
									parents = ShortArray08;
								}
								else if (closeTag == ShortTable35)
								{
									parents = ShortArray11;
								}
								else if (closeTag == ShortTable43)
								{
									parents = ShortArray13;
								}
								else if (closeTag == ShortTable47)
								{
									parents = ShortArray16;
								}
								else if (closeTag == ShortTable75)
								{
									parents = ShortArray18;
								}
								else if (closeTag == ShortTable94)
								{
									parents = ShortArray20;
								}
								else if (closeTag == ShortTable104 ||
									closeTag == ShortTable105 ||
									closeTag == ShortTable106)
								{
									parents = ShortArray22;
								}
								else if (closeTag == ShortTable120)
								{
									parents = ShortArray24;
								}

								for (int oc = open.Count - ReadInt32(16680); oc >= ReadInt32(16704); oc -= ReadInt32(16700))
								{
									FullEntry item = open[oc];
									// Known codes match by code, and ShortTable04 entries match by
									// name hash. The topmost match is used unless stopped was set
									// by an entry above it.
									if (closeTag != ShortTable04 && closeTag == item.Code || closeTag == ShortTable04 && tagHash == item.Hash)
									{
										if (stopped)
										{
											break;
										}
										matchIndex = oc;
										break;
									}

									// When the search reaches a listed parent first, matchIndex is
									// taken from an offset of that parent's index. The search ends
									// without a match if that offset passes the top of open.
									if (parents != null)
									{
										if (System.Array.IndexOf(parents, item.Code) >= ReadInt32(16684))
										{
											if (oc + ReadInt32(16688) >= open.Count)
											{
												break;
											}
											matchIndex = oc + ReadInt32(16692);
											break;
										}
									}

									// For a Flag02 close tag, a Flag04 entry is a barrier: a match
									// further down is ignored. stopped is set only after that
									// entry's own match test.
									if ((tagFlags & Flag02) == Flag02
										&& (item.Length & Flag04) == Flag04)
									{
										stopped = (byte)ReadInt32(16696) != 0;
									}
								}

								// Markers at or after the matched element's position are dropped
								// before any element is closed.
								if (matchIndex >= ReadInt32(16708))
								{
									FullEntry matched = open[matchIndex];
									int matchPos = matched.Position;
									int firstMarker = ReadInt32(16712);
									for (int mg = markers.Count - ReadInt32(16716); mg >= ReadInt32(16724); mg -= ReadInt32(16720))
									{
										MarkerEntry lastMarker = markers[mg];
										if (lastMarker.Position < matchPos)
										{
											break;
										}
										firstMarker = mg;
									}
									if (firstMarker >= ReadInt32(16728))
									{
										markers.RemoveRange(firstMarker, markers.Count - firstMarker);
									}
									// Entries from the top down to matchIndex get end copies and
									// are popped. IsSet entries, and Flag03 entries of a code
									// other than closeTag, are carried into reopen.
									for (int oh = open.Count - ReadInt32(16732); oh >= matchIndex; oh -= ReadInt32(16752))
									{
										FullEntry closing = open[oh];
										if (closing.Position + ReadInt32(16736) < blocks.Count)
										{
											Block endCopy = new Block();
											node = blocks[closing.Position];
											endCopy.Flags = node.Flags;
											endCopy.Id = node.Id;
											endCopy.Width = node.Width;
											endCopy.Height = (short)closing.Position;
											if (node.Depth > closing.Position)
											{
												blocks[node.Depth].Depth = (short)ReadInt32(16740);
											}

											endCopy.Depth = (short)ReadInt32(16744);
											blocks.Add(endCopy);
											node.Depth = (short)(blocks.Count - ReadInt32(16748));
										}

										if (closing.IsSet || closeTag != closing.Code && (closing.Length & Flag03) == Flag03)
										{
											FlaggedEntry carryOver;
											carryOver = default(FlaggedEntry);
											carryOver.Position = closing.Position;
											carryOver.Code = closing.Code;
											carryOver.Length = closing.Length;
											reopen.Add(carryOver);
										}
										open.RemoveAt(oh);
									}

									// Carried elements are rebuilt at once here, not at the next
									// tag. OutputBuffer is cleared after them.
									if (reopen.Count > ReadInt32(16756))
									{
										for (int rl = reopen.Count - ReadInt32(16760); rl >= ReadInt32(16788); rl -= ReadInt32(16784))
										{
											FlaggedEntry again = reopen[rl];
											FullEntry againEntry;
											againEntry = default(FullEntry);
											block = new Block();
											block.Flags = again.Code;
											block.Width = (short)(open.Count > ReadInt32(16764) ? open[open.Count - ReadInt32(16772)].Position : ReadInt32(16768));
											block.Height = (short)ReadInt32(16776);
											block.Depth = (short)blocks.Count;
											block.Children = blocks[again.Position].Children;
											node = block;
											if (rl == 0)
											{
												if (OutputBuffer.Length > ReadInt32(16780))
												{
													node.Label = OutputBuffer.ToString();
												}
											}

											if ((again.Length & Flag06) == Flag06)
											{
												MarkerEntry againMarker;
												againMarker = default(MarkerEntry);
												againMarker.Code = again.Code;
												againMarker.Position = blocks.Count;
												markers.Add(againMarker);
											}
											againEntry.IsSet = again.IsSet;
											againEntry.Position = blocks.Count;
											againEntry.Code = again.Code;
											againEntry.Length = again.Length;
											open.Add(againEntry);
											blocks.Add(node);
										}
										OutputBuffer.Length = ReadInt32(16792);
										reopen.Clear();
									}
									node = null;
								}

								// Closing ShortTable64 or ShortTable22 sets IsFlagFive, whether or
								// not a matching open entry was found.
								if (closeTag == ShortTable64 ||
								closeTag == ShortTable22)
								{
									IsFlagFive = ReadInt32(16796) != 0;
								}
							}
						}
					}

					// Tag state returns to defaults. rawTag, node, nodeFlags and the lists carry
					// over to the next tag.
					inTag = (byte)ReadInt32(16800) != 0;
					openingTag = (byte)ReadInt32(16804) != 0;
					badTag = (byte)ReadInt32(16808) != 0;
					openTag = ShortTable05;
					closeTag = ShortTable05;
					tagHash = ReadInt32(16812);
					tagFlags = ReadInt32(16816);
					// NodeLimit is checked only here, once per completed tag.
					if (blocks.Count < NodeLimit)
					{
						continue;
					}
					break;
				}

				// Once rawTag is ShortTable100, no tag is recognized again. Every remaining
				// character goes to OutputBuffer, and the after-loop code receives it.
				if (rawTag == ShortTable100)
				{
					OutputBuffer.Append(ch);
				}
				else
				{
					// Look one character ahead after TagOpenChar to tell whether a tag, a close
					// tag or a special section starts here. nextCh keeps its old value when the
					// input ends.
					if (ch == TagOpenChar && pos + ReadInt32(16820) < end)
					{
						nextCh = input[pos + ReadInt32(16824)];
					}

					if (rawTag == ShortTable125)
					{
						// Inside a raw section, only the matching close name followed by
						// whitespace, CharConstant54 or TagCloseChar ends the section. A longer
						// name that merely starts the same way is kept as text.
						if (ch == TagOpenChar && nextCh == CharConstant54 && pos + ReadInt32(16828) + StringTable05.Length < end)
						{
							if (string.Compare(input, pos + ReadInt32(16832), StringTable05, ReadInt32(16836), StringTable05.Length, (System.StringComparison)ReadInt32(16840)) == 0)
							{
								char commentEnd = input[pos + ReadInt32(16844) + StringTable05.Length];
								if (commentEnd > SpaceChar && commentEnd != CharConstant54 && commentEnd != TagCloseChar)
								{
									continue;
								}

								// Setting closeTag directly makes the next iterations skip the
								// name read, pass over the rest of the close tag as an unnamed
								// tag, and then run the ordinary close handling.
								inTag = (byte)ReadInt32(16848) != 0;
								badTag = (byte)ReadInt32(16852) != 0;
								rawTag = ShortTable05;
								closeTag = ShortTable125;
								tagFlags = GetKindFlags(ShortTable125);
								pos += ReadInt32(16856) + StringTable05.Length;
								continue;
							}
						}

						OutputBuffer.Append(ch);
					}
					else if (rawTag == ShortTable130)
					{
						// Same close test as the ShortTable125 section, using StringTable06.
						if (ch == TagOpenChar && nextCh == CharConstant54)
						{
							if (pos + ReadInt32(16860) + StringTable06.Length < end)
							{
								if (string.Compare(input, pos + ReadInt32(16864), StringTable06, ReadInt32(16868), StringTable06.Length, (System.StringComparison)ReadInt32(16872)) == 0)
								{
									char sectionEnd = input[pos + ReadInt32(16876) + StringTable06.Length];
									if (sectionEnd > SpaceChar && sectionEnd != CharConstant54 && sectionEnd != TagCloseChar)
									{
										continue;
									}

									inTag = (byte)ReadInt32(16880) != 0;
									badTag = (byte)ReadInt32(16884) != 0;
									rawTag = ShortTable05;
									closeTag = ShortTable130;
									tagFlags = GetKindFlags(ShortTable130);
									pos += ReadInt32(16888) + StringTable06.Length;
									continue;
								}
							}
						}

						// Inside ShortTable130 sections, CharConstant05 and LineBreakChar are
						// dropped, and leading whitespace is skipped until text begins.
						if (ch != CharConstant05 && ch != LineBreakChar)
						{
							if (ch <= SpaceChar)
							{
								if (OutputBuffer.Length == 0)
								{
									continue;
								}
							}
							OutputBuffer.Append(ch);
						}
					}
					else if (rawTag == ShortTable139)
					{
						// Same close test again, using StringTable07. Content is otherwise copied
						// unchanged.
						if (ch == TagOpenChar && nextCh == CharConstant54)
						{
							if (pos + ReadInt32(16892) + StringTable07.Length < end)
							{
								if (string.Compare(input, pos + ReadInt32(16896), StringTable07, ReadInt32(16900), StringTable07.Length, (System.StringComparison)ReadInt32(16904)) == 0)
								{
									char declEnd = input[pos + ReadInt32(16908) + StringTable07.Length];
									if (declEnd > SpaceChar && declEnd != CharConstant54 && declEnd != TagCloseChar)
									{
										continue;
									}

									inTag = (byte)ReadInt32(16912) != 0;
									badTag = (byte)ReadInt32(16916) != 0;
									rawTag = ShortTable05;
									closeTag = ShortTable139;
									tagFlags = GetKindFlags(ShortTable139);
									pos += ReadInt32(16920) + StringTable07.Length;
									continue;
								}
							}
						}

						OutputBuffer.Append(ch);
					}
					else if (rawTag == ShortTable110)
					{
						// Here a name that only starts like StringTable03 falls through to the
						// skip below instead of ending the section.
						if (ch == TagOpenChar && nextCh == CharConstant54)
						{
							if (pos + ReadInt32(16924) + StringTable03.Length < end)
							{
								if (string.Compare(input, pos + ReadInt32(16928), StringTable03, ReadInt32(16932), StringTable03.Length, (System.StringComparison)ReadInt32(16936)) == 0)
								{
									char preTagEnd = input[pos + ReadInt32(16940) + StringTable03.Length];
									if (preTagEnd <= SpaceChar || preTagEnd == CharConstant54 || preTagEnd == TagCloseChar)
									{
										inTag = (byte)ReadInt32(16944) != 0;
										badTag = (byte)ReadInt32(16948) != 0;
										rawTag = ShortTable05;
										closeTag = ShortTable110;
										tagFlags = GetKindFlags(ShortTable110);
										// preEnd is the index of the TagOpenChar that starts the
										// close tag. input between preStart and preEnd is
										// therefore the section's content without either tag.
										preEnd = pos;
										pos += ReadInt32(16952) + StringTable03.Length;
										continue;
									}
								}
							}
						}

						// Preformatted and script content is skipped in jumps to the next
						// TagOpenChar rather than copied character by character. The trailing
						// subtraction undoes the loop step.
						pos = input.IndexOf(TagOpenChar, pos + ReadInt32(16956));
						if (pos < ReadInt32(16960))
						{
							break;
						}
						pos -= ReadInt32(16964);
					}
					else if (rawTag == ShortTable118)
					{
						if (ch == TagOpenChar && nextCh == CharConstant54 && pos + ReadInt32(16968) + StringTable04.Length < end)
						{
							if (string.Compare(input, pos + ReadInt32(16972), StringTable04, ReadInt32(16976), StringTable04.Length, (System.StringComparison)ReadInt32(16980)) == 0)
							{
								char scriptEnd = input[pos + ReadInt32(16984) + StringTable04.Length];
								if (scriptEnd <= SpaceChar || scriptEnd == CharConstant54 || scriptEnd == TagCloseChar)
								{
									inTag = (byte)ReadInt32(16988) != 0;
									badTag = (byte)ReadInt32(16992) != 0;
									rawTag = ShortTable05;
									closeTag = ShortTable118;
									tagFlags = GetKindFlags(ShortTable118);
									pos += ReadInt32(16996) + StringTable04.Length;
									continue;
								}
							}
						}

						// Same jump as for ShortTable110. Text in this section is never collected.
						pos = input.IndexOf(TagOpenChar, pos + ReadInt32(17000));
						if (pos < ReadInt32(17004))
						{
							break;
						}
						pos -= ReadInt32(17008);
					}
					else
					{
						// A TagOpenChar followed by CharConstant56 and StringTable01 starts a
						// section that is skipped through StringTable02. If StringTable02 never
						// appears, the loop ends.
						if (ch == TagOpenChar && nextCh == CharConstant56)
						{
							if (pos + ReadInt32(17012) + StringTable01.Length < end)
							{
								if (string.Compare(input, pos + ReadInt32(17016), StringTable01, ReadInt32(17020), StringTable01.Length, (System.StringComparison)ReadInt32(17024)) == 0)
								{
									// The search for StringTable02 starts at pos itself, and pos
									// is then moved into it so that the loop step lands past its
									// end.
									pos = input.IndexOf(StringTable02, pos, (System.StringComparison)ReadInt32(17028));
									if (pos < ReadInt32(17032))
									{
										break;
									}
									pos += StringTable02.Length - ReadInt32(17036);
									continue;
								}
							}
						}

						// A tag starts only when nextCh is in one of the two letter ranges, or is
						// CharConstant54 or CharConstant56. Any other TagOpenChar is kept as text.
						if (ch == TagOpenChar)
						{
							if (
							nextCh >= CharConstant10 && nextCh <= CharConstant15 ||
							nextCh >= CharConstant16 && nextCh <= CharConstant30 ||
							nextCh == CharConstant54 || nextCh == CharConstant56)
							{
								inTag = (byte)ReadInt32(17040) != 0;

								// Text gathered since the last tag, with no node pending, becomes
								// a continuation block of the innermost open element. With nothing
								// open, the text is dropped when OutputBuffer is cleared.
								if (node == null && OutputBuffer.Length > ReadInt32(17044))
								{
									if (open.Count > ReadInt32(17048))
									{
										FullEntry lastOpen = open[open.Count - ReadInt32(17052)];
										int parentPos = lastOpen.Position;
										Block sibling = new Block();
										node = blocks[parentPos];
										sibling.Flags = node.Flags;
										sibling.Id = node.Id;
										sibling.Width = node.Width;
										sibling.Height = (short)parentPos;

										if (node.Depth > parentPos)
										{
											blocks[node.Depth].Depth = (short)ReadInt32(17056);
										}

										sibling.Depth = (short)blocks.Count;

										sibling.Label = OutputBuffer.ToString();
										blocks.Add(sibling);
										node.Depth = (short)(blocks.Count - ReadInt32(17060));
										node = null;
									}
									OutputBuffer.Length = ReadInt32(17064);
								}

								// A close tag marks badTag when nothing name-like follows
								// CharConstant54, or when input ends there. pos skips the
								// CharConstant54 so the name read starts after it.
								if (nextCh == CharConstant54)
								{
									char afterSlash = NoCharSentinel;
									if (pos + ReadInt32(17068) < end)
									{
										afterSlash = input[pos + ReadInt32(17072)];
									}
									if (pos + ReadInt32(17076) >= end || (
									afterSlash < CharConstant10 || afterSlash > CharConstant15) &&
									(afterSlash < CharConstant16 || afterSlash > CharConstant30) &&
									afterSlash != CharConstant56)
									{
										badTag = (byte)ReadInt32(17080) != 0;
									}

									pos += ReadInt32(17084);
									continue;
								}

								// This path runs when nextCh is not CharConstant54 and sets
								// openingTag from the table. The name is read on the next
								// iteration, now that inTag is set.
								openingTag = (byte)ReadInt32(17088) != 0;
								continue;
							}
						}

						// Ordinary text, including a TagOpenChar that starts no tag, goes to
						// OutputBuffer for the next tag to place.
						OutputBuffer.Append(ch);
					}
				}
			}

			// A node still pending when input ends is finalized the same way. Its Flag01 entry is
			// always popped, and no raw ShortTable110 Label is taken.
			if (node != null)
			{
				if ((nodeFlags & Flag01) == Flag01)
				{
					if ((nodeFlags & Flag06) == Flag06)
					{
						markers.RemoveAt(markers.Count - ReadInt32(17096));
					}

					open.RemoveAt(open.Count - ReadInt32(17100));
				}
				node.Depth = (short)blocks.Count;

				if (tokens.Count > ReadInt32(17104))
				{
					node.Children = tokens.ToArray();
					tokens.Clear();
				}

				if ((nodeFlags & Flag01) != Flag01 && OutputBuffer.Length > ReadInt32(17108) && reopen.Count == 0)
				{
					node.Label = OutputBuffer.ToString();
				}

				blocks.Add(node);
				// Leftover reopen entries are rebuilt after the last node. The last copy appended
				// takes any remaining text.
				if (reopen.Count > ReadInt32(17112))
				{
					for (int dx = reopen.Count - ReadInt32(17116); dx >= ReadInt32(17144); dx -= ReadInt32(17140))
					{
						FlaggedEntry leftover = reopen[dx];
						FullEntry leftoverEntry;
						leftoverEntry = default(FullEntry);
						block = new Block();
						block.Flags = leftover.Code;
						block.Width = (short)(open.Count > ReadInt32(17120) ? open[open.Count - ReadInt32(17128)].Position : ReadInt32(17124));
						block.Height = (short)ReadInt32(17132);
						block.Depth = (short)blocks.Count;
						block.Children = blocks[leftover.Position].Children;
						node = block;
						if (dx == 0)
						{
							if (OutputBuffer.Length > ReadInt32(17136))
							{
								node.Label = OutputBuffer.ToString();
							}
						}

						if ((leftover.Length & Flag06) == Flag06)
						{
							MarkerEntry endMarker;
							endMarker = default(MarkerEntry);
							endMarker.Code = leftover.Code;
							endMarker.Position = blocks.Count;
							markers.Add(endMarker);
						}
						leftoverEntry.IsSet = leftover.IsSet;
						leftoverEntry.Position = blocks.Count;
						leftoverEntry.Code = leftover.Code;
						leftoverEntry.Length = leftover.Length;
						open.Add(leftoverEntry);
						blocks.Add(node);
					}
					reopen.Clear();
				}
				else if ((nodeFlags & Flag01) == Flag01 && node.Width >= ReadInt32(17148) && OutputBuffer.Length > ReadInt32(17152))
				{
					// Text left after a final Flag01 node becomes a continuation of its parent.
					int lastParent = node.Width;
					Block lastText = new Block();
					node = blocks[lastParent];
					lastText.Flags = node.Flags;
					lastText.Id = node.Id;
					lastText.Width = node.Width;
					lastText.Height = (short)lastParent;

					if (node.Depth > lastParent)
					{
						blocks[node.Depth].Depth = (short)ReadInt32(17156);
					}

					lastText.Depth = (short)blocks.Count;

					lastText.Label = OutputBuffer.ToString();
					blocks.Add(lastText);
					node.Depth = (short)(blocks.Count - ReadInt32(17160));
				}
				node = null;
				nodeFlags = ReadInt32(17164);
			}

			// Remaining text with no block to hold it is discarded. reopen and markers are no
			// longer needed.
			OutputBuffer.Length = ReadInt32(17168);

			reopen.Clear();
			markers.Clear();

			// Elements still open get end copies only if blocks.Count plus open.Count stays within
			// the ReadInt32 bound. Otherwise they are left without end copies.
			if (blocks.Count + open.Count <= ReadInt32(17172))
			{
				for (int ed = open.Count - ReadInt32(17176); ed >= ReadInt32(17196); ed -= ReadInt32(17192))
				{
					FullEntry unclosed = open[ed];
					int unclosedPos = unclosed.Position;
					Block endBlock = new Block();
					node = blocks[unclosedPos];
					endBlock.Flags = node.Flags;
					endBlock.Id = node.Id;
					endBlock.Width = node.Width;
					endBlock.Height = (short)unclosedPos;
					if (node.Depth > unclosedPos)
					{
						blocks[node.Depth].Depth = (short)ReadInt32(17180);
					}

					endBlock.Depth = (short)ReadInt32(17184);
					blocks.Add(endBlock);
					node.Depth = (short)(blocks.Count - ReadInt32(17188));
				}
			}

			// open is cleared on both paths, so no state except blocks and the instance members
			// outlives the call.
			open.Clear();
			return ReadInt32(17200) != 0;
		}
	}
}
