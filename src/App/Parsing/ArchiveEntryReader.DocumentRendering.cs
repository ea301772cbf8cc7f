/*
 * Turns the parsed zones of an entry into markup text and returns it as a string array. The main
 * part is written to the shared OutputBuffer and a secondary part to a local body builder, which
 * gets its own wrapper document when aside content or plural texts appear. A loop walks
 * PendingZones with a small state machine over KindFirst to KindFifth. Each change of state can
 * flush the pending Chunks and Blocks3 entries and write the document head or footer. Per-block
 * overrides kept in LookupTable and a local map of open tags tie together the opening and closing
 * of elements across zones. Most counters, flags and loop steps take their values from
 * EmbeddedResourceReader.ReadInt32.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Android.OS;

namespace App.Parsing
{
	internal sealed partial class ArchiveEntryReader : PatternMatcher
	{
		/// <summary>
		/// Each zone node covers a range of Blocks, from node.Height to node.Depth. The result is
		/// read from the array slots filled at the end, and OutputBuffer is truncated before
		/// returning so the next call starts from empty.
		/// </summary>
		private string[] RenderDocument()
		{
			// The three layout switches compare a FindIntValue table entry with a resource value.
			// The remaining flags start from resource values and are reset to other resource
			// values at block boundaries further down.
			bool wideLayout = FindIntValue(PatternMatcher.IntTable105) == EmbeddedResourceReader.ReadInt32(27184);
			bool inSection = (byte)EmbeddedResourceReader.ReadInt32(27188) != 0;
			bool inAside = (byte)EmbeddedResourceReader.ReadInt32(27192) != 0;
			bool inList = EmbeddedResourceReader.ReadInt32(27196) != 0;
			bool listItemOpen = EmbeddedResourceReader.ReadInt32(27200) != 0;
			bool hasText = (byte)EmbeddedResourceReader.ReadInt32(27204) != 0;
			bool hasPendingText = (byte)EmbeddedResourceReader.ReadInt32(27208) != 0;
			bool pendingBreak = EmbeddedResourceReader.ReadInt32(27212) != 0;
			bool pendingSpace = EmbeddedResourceReader.ReadInt32(27216) != 0;
			bool wrapped = (byte)EmbeddedResourceReader.ReadInt32(27220) != 0;
			bool extraClass = FindIntValue(PatternMatcher.IntTable112) == EmbeddedResourceReader.ReadInt32(27224);
			bool showNotice = FindIntValue(PatternMatcher.IntTable111) == EmbeddedResourceReader.ReadInt32(27228);
			// state drives which zones belong together. The big condition in the loop decides when
			// the current state ends and which head, footer or flush markup is written at that
			// point.
			int state = KindFirst;
			int listKind = DefaultListKind;
			// breakCount, pendingEnd and the paired flags track line-break and spacing decisions
			// between text runs. pendingEnd marks the last block position to which a queued break
			// or space still applies.
			int breakCount = EmbeddedResourceReader.ReadInt32(27232);
			int pendingEnd = EmbeddedResourceReader.ReadInt32(27236);
			// These three values are cursors into Chunks (kind, order, index) and Blocks3 (width,
			// count, index). Each cursor advances only forward while the zones are walked.
			int chunkKind = EmbeddedResourceReader.ReadInt32(27240);
			int chunkOrder = EmbeddedResourceReader.ReadInt32(27244);
			int chunkIndex = EmbeddedResourceReader.ReadInt32(27248);
			int blockWidth = EmbeddedResourceReader.ReadInt32(27252);
			int blockCount = EmbeddedResourceReader.ReadInt32(27256);
			int blockIndex = EmbeddedResourceReader.ReadInt32(27260);
			// layoutFlags accumulates bits such as StrongFlag, HighlightFlag and the wide or
			// narrow flag. It is written as a number into the footer.
			int layoutFlags = EmbeddedResourceReader.ReadInt32(27264);
			// body receives content from KindFourth zones and sections outside KindFirst.
			// asideBuffer holds text of the current aside until it is appended to body, either
			// when the next aside opens or at the end of input.
			StringBuilder body = new StringBuilder();
			StringBuilder asideBuffer = new StringBuilder();
			// writer is reassigned for most nodes. Structural marker nodes keep whatever builder
			// the previous node selected, so the open and close markup of lists and blocks goes to
			// that builder.
			StringBuilder writer = StringBuilderHolder.Value;
			ParameterPart[] parameterParts = ParameterPartArrayHolder.Value;
			// When this lookup yields null, the label-stripping pass further down is skipped
			// entirely.
			PatternMatcher.OptionSegment[] segments = ReaderRecordArrayCaster.AsRecordArray(FindValueByKey(PatternMatcher.IntTable45));
			// openTags maps a block position to whether its tag was opened by a NodeMarked node.
			// Tags marked true are closed only by a NodeMarkedEnd zone, and the others also by the
			// chunk flushes. The map is cleared whenever pending chunks and blocks are flushed.
			Dictionary<int, bool> openTags = new Dictionary<int, bool>();
			PatternMatcher.DescriptorSummary[] descriptors;
			// With Chunks present, the cursor is primed from one entry's Kind and Order. When the
			// cursor later meets a chunk of another kind, it stops and keeps that chunk as the
			// next one to wait for.
			if (Chunks != null) {
				ChunkInfo chunk = Chunks[EmbeddedResourceReader.ReadInt32(27268)];
				chunkKind = chunk.Kind;
				chunkOrder = chunk.Order;
				chunkIndex = EmbeddedResourceReader.ReadInt32(27272);
			}
			// Blocks3 entries carry break, rule, space or literal markup. An entry is emitted once
			// the walk reaches a block position at or past its Count, provided its Width matches
			// the current state.
			if (Blocks3 != null) {
				BlockInfo blockInfo = Blocks3[EmbeddedResourceReader.ReadInt32(27276)];
				blockWidth = blockInfo.Width;
				blockCount = blockInfo.Count;
				blockIndex = EmbeddedResourceReader.ReadInt32(27280);
			}
			// The head prefix goes into OutputBuffer before any zone is processed. Resource
			// references and the document start are appended after it.
			Description = FindNestedText(descriptionKey);
			OutputBuffer.Append(HeaderStart);
			OutputBuffer.Append(TitleSeparator);
			OutputBuffer.Append(FindNestedText(styleKey));
			// Each descriptor names an external resource. The 128-bit CityHash of its name, in
			// text form, becomes the cache file name under CategoryConfig.DataDirectory with
			// CacheFilePrefix.
			if ((descriptors = ReaderSectionArrayCaster.AsSectionArray(FindValueByKey(PatternMatcher.IntTable78))) != null) {
				int index = EmbeddedResourceReader.ReadInt32(27284);
				for (int count = (int)PanelRecordLength.GetLength(descriptors); index < count; index += EmbeddedResourceReader.ReadInt32(27300)) {
					PatternMatcher.DescriptorSummary descriptor = descriptors[index];
					bool cached = (byte)EmbeddedResourceReader.ReadInt32(27288) != 0;
					ContentReader.CityHash.uint128 hash = ContentReader.CityHash.ComputeHash(descriptor.Name);
					string hashText = hash.ToString();
					// Descriptor Length selects the link or the script wrapper. Any other Length
					// writes the reference with no wrapper around it.
					if (descriptor.Length == PatternMatcher.IntTable122) {
						OutputBuffer.Append(LinkPrefix);
					} else if (descriptor.Length == PatternMatcher.IntTable123) {
						OutputBuffer.Append(ScriptPrefix);
					}
					// The cache file counts as usable when FileOperations.IsModifiedWithin accepts
					// it for descriptor.Position. The value assigned just above is replaced here
					// before it is read.
					cached = FileOperations.IsModifiedWithin(StringConcat3.Concatenate(CategoryConfig.DataDirectory, CategoryConfig.CacheFilePrefix, hashText), descriptor.Position, EmbeddedResourceReader.ReadInt32(27292) != 0);
					// Without a usable cache file, a download is queued into that same hashed path
					// with no-cache and save-to-file flags, and the remote name is referenced this
					// time. Later renders can then point at the local copy through
					// LocalFileUrlPrefix.
					if (!cached) {
						DownloadProcess.QueueDownload(ContentHash, hash, descriptor.Name, descriptor.IsValid ? DefaultName : CategoryConfig.PendingStatusText, EmbeddedResourceReader.ReadInt32(27296), ResponseCallback.FlagNoCache | ResponseCallback.FlagSaveToFile | ResponseCallback.ProtocolVersion);
						OutputBuffer.Append(descriptor.Name);
					} else {
						OutputBuffer.Append(AppConstants.LocalFileUrlPrefix);
						OutputBuffer.Append(CategoryConfig.DataDirectory);
						OutputBuffer.Append(CategoryConfig.CacheFilePrefix);
						OutputBuffer.Append(hashText);
					}
					if (descriptor.Length == PatternMatcher.IntTable122) {
						OutputBuffer.Append(LinkSuffix);
					} else if (descriptor.Length == PatternMatcher.IntTable123) {
						OutputBuffer.Append(ScriptSuffix);
					}
				}
			}
			// The loop ends only through the two breaks in the end-of-input branch. Because that
			// branch is taken whenever position reaches total, node is never null past it.
			int position = EmbeddedResourceReader.ReadInt32(27304);
			int total = PendingZones.Count;
			while (true) {
				// The group parameters are reloaded from the holder on every pass. A NodeGroup
				// zone sets them and uses them within the same pass.
				QueryParameter[] queryParameters = QueryParameterArrayHolder.Value;
				NodeInfo node = null;
				if (position < total) {
					node = PendingZones[position];
				}
				// The current state ends at a zone that does not belong to it. KindFirst carries
				// on through section markers or while inSection. KindSecond and KindFourth carry
				// on only through zones of their own width. KindFooter ends at a quote-open,
				// KindFourth or aside-open zone. KindThird carries on through quote markers or
				// while inSection. KindFifth is not tested, so only the end of input ends it.
				if (position >= total || (state == KindFirst && node.Width != NodeSectionOpen && node.Width != NodeSectionClose && !inSection) || (state == KindSecond && node.Width != KindSecond) || (state == KindFooter && (node.Width == NodeQuoteOpen || node.Width == KindFourth || node.Width == NodeAsideOpen)) || (state == KindThird && node.Width != NodeQuoteOpen && node.Width != NodeQuoteClose && !inSection) || (state == KindFourth && node.Width != KindFourth)) {
					// Pending chunks and blocks are flushed at the end of input, when KindFirst is
					// left for anything but KindSecond, and when KindSecond or KindFooter is left.
					// Leaving KindThird or KindFourth flushes nothing.
					if (position >= total || (state == KindFirst && node.Width != KindSecond) || (state == KindSecond || state == KindFooter)) {
						if (chunkIndex >= EmbeddedResourceReader.ReadInt32(27308)) {
							// A chunk applies when its kind equals the state. KindFirst chunks
							// also apply during KindSecond, and KindThird chunks during KindFourth
							// and KindFifth. The same rule gates every chunk and block flush
							// below.
							if (chunkKind == state || (chunkKind == KindFirst && state == KindSecond || chunkKind == KindThird && (state == KindFourth || state == KindFifth))) {
								// This loop closes tags that are still open for the orders of the
								// current chunk kind. It stops at the first chunk of another kind
								// and takes that chunk's kind and order as the new cursor.
								for (int chunkCount = (int)ReportRecordLength.GetLength(Chunks); chunkIndex < chunkCount; chunkIndex += EmbeddedResourceReader.ReadInt32(27316)) {
									ChunkInfo pendingChunk = Chunks[chunkIndex];
									if (pendingChunk.Kind != chunkKind) {
										chunkKind = pendingChunk.Kind;
										chunkOrder = pendingChunk.Order;
										break;
									}
									bool closed;
									// Only tags recorded as not opened by NodeMarked are closed
									// here. Entries marked true stay open until a NodeMarkedEnd
									// zone closes them.
									if (openTags.TryGetValue(pendingChunk.Order, out closed) && !closed) {
										short tagKind;
										// TryGetValue writes default(short) on a miss, so the
										// fallback to the block's Flags applies when the stored or
										// default value equals ShortTable05. The same lookup
										// pattern recurs for every tag name.
										LookupTable.TryGetValue(pendingChunk.Order, out tagKind);
										if (tagKind == PatternMatcher.ShortTable05) {
											tagKind = Blocks[pendingChunk.Order].Flags;
										}
										OutputBuffer.Append(AppConstants.TagOpenChar);
										OutputBuffer.Append(AppConstants.CharConstant54);
										if (tagKind > PatternMatcher.ShortTable05) {
											// Kinds above ShortTable05 are named through a binary
											// search of ShortArray01. That array must be sorted,
											// contain the kind and stay parallel to StringArray01,
											// because a miss gives a negative index.
											OutputBuffer.Append(PatternMatcher.StringArray01[Array.BinarySearch(PatternMatcher.ShortArray01, tagKind)]);
										} else if (tagKind == LinkKind || tagKind == MarkedKind) {
											OutputBuffer.Append(MarkedTagName);
										} else if (tagKind == PatternMatcher.ShortTable02 || tagKind == PatternMatcher.ShortTable01 || tagKind == ImageKind) {
											OutputBuffer.Append(ImageTagName);
										} else {
											OutputBuffer.Append(DefaultTagName);
										}
										OutputBuffer.Append(AppConstants.TagCloseChar);
										openTags.Remove(pendingChunk.Order);
									}
									if (chunkIndex >= (int)ReportRecordLength.GetLength(Chunks)) {
										chunkIndex = EmbeddedResourceReader.ReadInt32(27312);
									}
								}
							}
						}
						// Open-tag records are dropped after every flush, including those the
						// chunk loop did not close. A tag left open therefore gets no closing
						// markup later.
						openTags.Clear();
						if (blockIndex >= EmbeddedResourceReader.ReadInt32(27320)) {
							if (blockWidth == state || (blockWidth == KindFirst && state == KindSecond || blockWidth == KindThird && (state == KindFourth || state == KindFifth))) {
								// Same cursor walk as for chunks. Break, rule and space sizes
								// write fixed markup, and literal sizes require the entry to be a
								// Literal whose Text is copied as is.
								for (int blockTotal = (int)SessionRecordLength.GetLength(Blocks3); blockIndex < blockTotal; blockIndex += EmbeddedResourceReader.ReadInt32(27324)) {
									BlockInfo pendingBlock = Blocks3[blockIndex];
									if (pendingBlock.Width != blockWidth) {
										blockWidth = pendingBlock.Width;
										blockCount = pendingBlock.Count;
										break;
									}
									if (pendingBlock.Size == BreakSize) {
										OutputBuffer.Append(BreakMarkup);
									} else if (pendingBlock.Size == RuleSize) {
										OutputBuffer.Append(RuleMarkup);
									} else if (pendingBlock.Size == SpaceSize) {
										OutputBuffer.Append(SpaceMarkup);
									} else if (pendingBlock.Size == LiteralSize || pendingBlock.Size == RawLiteralSize) {
										OutputBuffer.Append((pendingBlock as Literal).Text);
									}
								}
								// After the loop, a cursor that has passed the end of Blocks3 is
								// reset to a resource value. The guards on blockIndex use that
								// value to decide whether any later block flush runs.
								if (blockIndex >= (int)SessionRecordLength.GetLength(Blocks3)) {
									blockIndex = EmbeddedResourceReader.ReadInt32(27328);
								}
							}
						}
					}
					// Leaving KindFirst writes the rest of the head and the page header. This
					// includes theme-dependent text, the code and revision attributes (revision in
					// invariant culture), the body class with the optional wide class, a lock
					// label when IsEncrypted, and the title.
					if (state == KindFirst) {
						OutputBuffer.Append(DocumentStart);
						OutputBuffer.Append(Separator);
						OutputBuffer.Append(FindNestedText(CategoryConfig.IsDarkTheme ? PositiveIndex : NegativeIndex));
						OutputBuffer.Append(FindNestedText(FooterIndex));
						OutputBuffer.Append(CodeLabel);
						OutputBuffer.Append(CodeAttribute);
						OutputBuffer.Append(FindNestedText(codeKey));
						OutputBuffer.Append(CodeAttributeEnd);
						OutputBuffer.Append(RevisionAttribute);
						OutputBuffer.Append(Revision.ToString(CultureInfo.InvariantCulture));
						OutputBuffer.Append(RevisionAttributeEnd);
						OutputBuffer.Append(HeadEnd);
						OutputBuffer.Append(BodyOpen);
						OutputBuffer.Append(ClassAttribute);
						OutputBuffer.Append(BodyStart);
						OutputBuffer.Append(CategoryConfig.IsDarkTheme ? SignedTextOn : SignedTextOff);
						if (wideLayout)
						{
							OutputBuffer.Append(WideClass);
						}
						OutputBuffer.Append(ClassEnd);
						OutputBuffer.Append(HeaderOpen);
						OutputBuffer.Append(FilePath);
						OutputBuffer.Append(HeaderContentStart);
						if (IsEncrypted)
						{
							OutputBuffer.Append(LockIconOpen);
							OutputBuffer.Append(ContentReader.App.Context.GetString(EmbeddedResourceReader.ReadInt32(27332)));
							OutputBuffer.Append(LockIconClose);
						}
						OutputBuffer.Append(TitleOpen);
						// The title text is stored in Locale as well as written, so Locale
						// reflects the DetailIndex text of the last render.
						Locale = FindNestedText(DetailIndex);
						OutputBuffer.Append(Locale);
						OutputBuffer.Append(TitleClose);
						// A date is shown only when LastLoaded is set. When its Second equals a
						// resource value it is treated as UTC, converted to local time and
						// formatted with UtcDateFormat. Otherwise it is converted to local time
						// from its own Kind and formatted with LocalDateFormat, using the current
						// UI culture in both cases.
						if (DateTimeInequality.NotEqual(LastLoaded, DateTime.MinValue)) {
							OutputBuffer.Append(DateOpen);
							DateTime displayTime;
							if (LastLoaded.Second == EmbeddedResourceReader.ReadInt32(27336)) {
								displayTime = TimeZoneInfo.ConvertTime(LastLoaded, TimeZoneInfo.Utc, TimeZoneInfo.Local);
								OutputBuffer.Append(displayTime.ToString(UtcDateFormat, CultureInfo.CurrentUICulture));
							} else {
								displayTime = TimeZoneInfo.ConvertTime(LastLoaded, TimeZoneInfo.Local);
								OutputBuffer.Append(displayTime.ToString(LocalDateFormat, CultureInfo.CurrentUICulture));
							}
							OutputBuffer.Append(DateClose);
						}
						OutputBuffer.Append(HeaderClose);
						OutputBuffer.Append(ContentOpen);
					} else if (state == KindFooter) {
						if (IsEncrypted || Title != null) {
							OutputBuffer.Append(ActionLinkOpen);
							OutputBuffer.Append(AppConstants.SpaceChar);
							OutputBuffer.Append(ActionLinkAttribute);
							OutputBuffer.Append(AppConstants.KeyValueSeparator);
							OutputBuffer.Append(AppConstants.PrimaryQuoteChar);
							OutputBuffer.Append(HasHeader || Title == null ? CategoryConfig.OpenUrlExternallyCommandPrefix : CategoryConfig.NextPageCommandPrefix);
							OutputBuffer.Append(Offset.ToString(CultureInfo.InvariantCulture));
							OutputBuffer.Append(AppConstants.CharConstant51);
							OutputBuffer.Append(Title ?? DefaultName);
							OutputBuffer.Append(AppConstants.PrimaryQuoteChar);
							OutputBuffer.Append(AppConstants.TagCloseChar);
							// The link's visible text comes from an Android string resource. It is
							// chosen by the same HasHeader/Title test as the command prefix, so
							// text and command stay consistent.
							OutputBuffer.Append(ContentReader.App.Context.GetString(HasHeader || Title == null ? EmbeddedResourceReader.ReadInt32(27344) : EmbeddedResourceReader.ReadInt32(27340)));
							OutputBuffer.Append(ActionLinkClose);
						}
						// Wide or narrow layout bits are added only when the table entry matches.
						// They are combined with any Strong or Highlight bits gathered so far
						// before layoutFlags is written out.
						if (FindIntValue(PatternMatcher.IntTable106) == EmbeddedResourceReader.ReadInt32(27348)) {
							if (wideLayout) {
								layoutFlags |= WideLayoutFlag;
							} else {
								layoutFlags |= NarrowLayoutFlag;
							}
						}
						OutputBuffer.Append(LayoutFlagsOpen);
						OutputBuffer.Append(layoutFlags.ToString(CultureInfo.InvariantCulture));
						OutputBuffer.Append(LayoutFlagsClose);
						OutputBuffer.Append(CodeAttribute);
						OutputBuffer.Append(FindNestedText(footerKey));
						OutputBuffer.Append(ClassAttribute);
						OutputBuffer.Append(FooterBodyClass);
						if (wideLayout) {
							OutputBuffer.Append(WideFooterClass);
						}
						OutputBuffer.Append(ClosingTag);
						OutputBuffer.Append(Footer);
					}
					// At the end of input, pending aside text is moved into body first, so the
					// wrapper built below encloses it.
					if (position >= total) {
						if (asideBuffer.Length > EmbeddedResourceReader.ReadInt32(27352)) {
							body.Append(asideBuffer.ToString());
							asideBuffer.Length = EmbeddedResourceReader.ReadInt32(27356);
						}
						// SelectPluralText picks texts by RecordCount. On a locked entry with an
						// SDK level below a resource value, both texts are replaced by
						// StringHolder.Value.
						string pluralOne = SelectPluralText(countOneKey, RecordCount);
						if (!wrapped) {
							string pluralTwo = SelectPluralText(countTwoKey, RecordCount);
							if (IsLocked) {
								if ((int)Build.VERSION.SdkInt < EmbeddedResourceReader.ReadInt32(27360)) {
									pluralOne = StringHolder.Value;
									pluralTwo = StringHolder.Value;
								}
							}
							// Wrapping happens here only if body was not wrapped by an aside
							// earlier. The existing body text is captured and the builder cut
							// back, and the text is re-inserted inside the wrapper head after the
							// countFewKey plural text. The second plural text then opens the
							// content.
							if (pluralOne != null || pluralTwo != null) {
								string previous = body.ToString();
								wrapped = (byte)EmbeddedResourceReader.ReadInt32(27364) != 0;
								body.Length = EmbeddedResourceReader.ReadInt32(27368);
								body.Append(HeaderStart);
								body.Append(TitleSeparator);
								body.Append(WrapperHeadOpen);
								body.Append(SelectPluralText(countFewKey, RecordCount));
								body.Append(previous);
								body.Append(WrapperHeadClose);
								body.Append(BodyStart);
								body.Append(SignedTextOff);
								body.Append(WrapperBodyClass);
								if (extraClass) {
									body.Append(WrapperExtraClass);
								}
								body.Append(CategoryConfig.IsDarkTheme ? WrapperFilteredClass : WrapperDefaultClass);
								body.Append(ContentReader.App.Context.GetString(EmbeddedResourceReader.ReadInt32(27372)));
								body.Append(WrapperContentOpen);
								if (showNotice) {
									body.Append(WrapperNotice);
								}
								if (pluralTwo != null) {
									body.Append(pluralTwo);
								}
							}
						}
						// If wrapped is still unset, body is left without closing markup and the
						// loop ends. Otherwise the first plural text, the notice close and the
						// wrapper and document closings are appended.
						if (!wrapped) {
							break;
						}
						if (pluralOne != null) {
							body.Append(pluralOne);
						}
						if (showNotice) {
							body.Append(WrapperNoticeClose);
						}
						body.Append(WrapperContentClose);
						body.Append(WrapperClose);
						body.Append(ClosingTag);
						body.Append(Footer);
						break;
					}
					// From KindFirst or KindSecond, a KindSecond zone enters KindSecond and
					// anything else enters KindFooter, so the footer is written at the next
					// transition. From other states, a quote-open zone enters KindThird, a
					// KindFourth zone enters KindFourth, and anything else enters KindFifth.
					if (state == KindFirst || state == KindSecond) {
						if (node.Width == KindSecond) {
							state = KindSecond;
						} else {
							state = KindFooter;
						}
					} else if (node.Width == NodeQuoteOpen) {
						state = KindThird;
					} else if (node.Width == KindFourth) {
						state = KindFourth;
					} else {
						state = KindFifth;
					}
				}
				// KindSecond and KindFourth zones each produce one empty element, an open tag with
				// attributes directly followed by its close tag. KindSecond elements go to
				// OutputBuffer and KindFourth elements to body. These zones must be
				// NamedEntryHeader instances, whose Name overrides the tag name derived from the
				// block.
				if (node.Width == KindSecond || node.Width == KindFourth) {
					PatternMatcher.Block block = Blocks[node.Height];
					NamedEntryHeader header = node as NamedEntryHeader;
					writer = node.Width == KindSecond ? OutputBuffer : body;
					writer.Append(AppConstants.TagOpenChar);
					if (header.Name != null) {
						writer.Append(header.Name);
					} else if (block.Flags > PatternMatcher.ShortTable05) {
						writer.Append(PatternMatcher.StringArray01[Array.BinarySearch(PatternMatcher.ShortArray01, block.Flags)]);
					} else if (block.Flags == PatternMatcher.ShortTable02 || block.Flags == PatternMatcher.ShortTable01) {
						writer.Append(ImageTagName);
					} else {
						writer.Append(DefaultTagName);
					}
					if (block.Children != null) {
						// Attributes come from WriteEntries over the block's children, with the
						// header's entries as the parameter set.
						WriteEntries(block.Children, state, EmbeddedResourceReader.ReadInt32(27376), PatternMatcher.ShortTable05, header.Entries, writer);
					}
					writer.Append(AppConstants.TagCloseChar);
					writer.Append(AppConstants.TagOpenChar);
					writer.Append(AppConstants.CharConstant54);
					if (header.Name != null) {
						writer.Append(header.Name);
					} else if (block.Flags > PatternMatcher.ShortTable05) {
						writer.Append(PatternMatcher.StringArray01[Array.BinarySearch(PatternMatcher.ShortArray01, block.Flags)]);
					} else if (block.Flags == PatternMatcher.ShortTable02 || block.Flags == PatternMatcher.ShortTable01) {
						writer.Append(ImageTagName);
					} else {
						writer.Append(DefaultTagName);
					}
					writer.Append(AppConstants.TagCloseChar);
				} else {
					// Content zones pick their builder. Inside a section, text goes to
					// OutputBuffer during KindFirst and to body afterwards. Inside an aside it
					// goes to asideBuffer, with body wrapped first if needed. Otherwise it goes to
					// OutputBuffer. Marker zones keep the previous builder.
					if (node.Width != NodeSectionOpen && node.Width != NodeSectionClose && node.Width != NodeQuoteOpen && node.Width != NodeQuoteClose && node.Width != NodeAsideOpen && node.Width != NodeAsideClose) {
						if (inSection) {
							writer = state == KindFirst ? OutputBuffer : body;
						} else if (inAside) {
							// Same wrapper as at the end of input, except that the countTwoKey
							// plural text is appended without a null test. StringBuilder.Append
							// ignores a null string.
							if (!wrapped) {
								string previous = body.ToString();
								wrapped = (byte)EmbeddedResourceReader.ReadInt32(27380) != 0;
								body.Length = EmbeddedResourceReader.ReadInt32(27384);
								body.Append(HeaderStart);
								body.Append(TitleSeparator);
								body.Append(WrapperHeadOpen);
								body.Append(SelectPluralText(countFewKey, RecordCount));
								body.Append(previous);
								body.Append(WrapperHeadClose);
								body.Append(BodyStart);
								body.Append(SignedTextOff);
								body.Append(WrapperBodyClass);
								if (extraClass) {
									body.Append(WrapperExtraClass);
								}
								body.Append(CategoryConfig.IsDarkTheme ? WrapperFilteredClass : WrapperDefaultClass);
								body.Append(ContentReader.App.Context.GetString(EmbeddedResourceReader.ReadInt32(27388)));
								body.Append(WrapperContentOpen);
								if (showNotice) {
									body.Append(WrapperNotice);
								}
								body.Append(SelectPluralText(countTwoKey, RecordCount));
							}
							writer = asideBuffer;
						} else {
							writer = OutputBuffer;
						}
					}
					// Before a block-level zone, or a paragraph inside a list, any Blocks3 entries
					// whose Count is at or below node.Height are emitted. The walk stops at the
					// first entry of another width or with a higher Count.
					if (blockIndex >= EmbeddedResourceReader.ReadInt32(27392) && blockCount <= node.Height) {
						if (blockWidth == state || (blockWidth == KindFirst && state == KindSecond || blockWidth == KindThird && (state == KindFourth || state == KindFifth))) {
							if (inList && node.Width == NodeParagraph || (node.Width == NodeSpan || node.Width == NodeGroup || node.Width == NodeListOpen || node.Width == NodeBlockOpen || node.Width == NodeCell || node.Width == NodeItem || node.Width == NodeHeading || node.Width == NodeRow || node.Width == NodeRowAlt)) {
								for (int blockTotal = (int)SessionRecordLength.GetLength(Blocks3); blockIndex < blockTotal; blockIndex += EmbeddedResourceReader.ReadInt32(27396)) {
									BlockInfo pendingBlock = Blocks3[blockIndex];
									if (pendingBlock.Width != blockWidth || pendingBlock.Count > node.Height) {
										blockWidth = pendingBlock.Width;
										blockCount = pendingBlock.Count;
										break;
									}
									if (pendingBlock.Size == BreakSize) {
										writer.Append(BreakMarkup);
									} else if (pendingBlock.Size == RuleSize) {
										writer.Append(RuleMarkup);
									} else if (pendingBlock.Size == SpaceSize) {
										writer.Append(SpaceMarkup);
									} else if (pendingBlock.Size == LiteralSize || pendingBlock.Size == RawLiteralSize) {
										writer.Append((pendingBlock as Literal).Text);
									}
								}
								if (blockIndex >= (int)SessionRecordLength.GetLength(Blocks3)) {
									blockIndex = EmbeddedResourceReader.ReadInt32(27400);
								}
							}
						}
					}
					// Block-level zones start with a fresh break and spacing state, so spacing
					// from the previous block does not leak into this one.
					if (node.Width == NodeParagraph || node.Width == NodeSpan || node.Width == NodeGroup || node.Width == NodeListOpen || node.Width == NodeBlockOpen || node.Width == NodeCell || node.Width == NodeItem || node.Width == NodeHeading || node.Width == NodeRow || node.Width == NodeRowAlt) {
						hasText = (byte)EmbeddedResourceReader.ReadInt32(27404) != 0;
						hasPendingText = (byte)EmbeddedResourceReader.ReadInt32(27408) != 0;
						pendingBreak = EmbeddedResourceReader.ReadInt32(27412) != 0;
						pendingSpace = EmbeddedResourceReader.ReadInt32(27416) != 0;
						breakCount = EmbeddedResourceReader.ReadInt32(27420);
						pendingEnd = EmbeddedResourceReader.ReadInt32(27424);
					}
					// Marker zones update the nesting flags. An aside first moves the previous
					// aside's text into body, then its Annotation entries become the parameter set
					// for ordinary tags. A list records its kind from node.Count and writes the
					// matching opening.
					if (node.Width == NodeSectionOpen || node.Width == NodeQuoteOpen) {
						inSection = (byte)EmbeddedResourceReader.ReadInt32(27428) != 0;
					} else if (node.Width == NodeAsideOpen) {
						if (asideBuffer.Length > EmbeddedResourceReader.ReadInt32(27432)) {
							body.Append(asideBuffer.ToString());
							asideBuffer.Length = EmbeddedResourceReader.ReadInt32(27436);
						}
						inAside = (byte)EmbeddedResourceReader.ReadInt32(27440) != 0;
						parameterParts = (node as Annotation).Entries;
					} else if (node.Width == NodeListOpen) {
						inList = EmbeddedResourceReader.ReadInt32(27444) != 0;
						listItemOpen = EmbeddedResourceReader.ReadInt32(27448) != 0;
						listKind = node.Count;
						if (listKind == ListOrdered) {
							writer.Append(OrderedListOpen);
						} else if (listKind == ListBulleted) {
							writer.Append(BulletedListOpen);
						} else {
							writer.Append(PlainBlockOpen);
						}
					} else if (node.Width == NodeBlockOpen) {
						writer.Append(node.Count == BlockHeaderVariant ? BlockHeaderOpen : BlockBodyOpen);
					} else if (node.Width == NodeRow || node.Width == NodeRowAlt) {
						listItemOpen = EmbeddedResourceReader.ReadInt32(27452) != 0;
						writer.Append(RowOpen);
					} else if (node.Width == NodeGroup) {
						// A group zone must be a Group. Its Records are matched against each
						// block's Flags below to decide whether that block is kept.
						queryParameters = (node as Group).Records;
					} else if (node.Width == NodeSpan && node.Count == SpanHighlight) {
						// A highlight span sets HighlightFlag when its FlaggedRecordHeader reports
						// a match. The span opening is written in either case, and its close comes
						// after the block loop.
						if ((node as FlaggedRecordHeader).IsMatch && (layoutFlags & HighlightFlag) != HighlightFlag) {
							layoutFlags |= HighlightFlag;
						}
						writer.Append(SpanOpen);
					}
					// Walks the zone's block range. For example, Height 10 and Depth 14 visit
					// positions 10 through 14, unless a branch below sets blockPosition to a
					// Depth. The for-step then moves past that subtree, because continue also runs
					// the step.
					if (node.Width != NodeSectionOpen && node.Width != NodeSectionClose && node.Width != NodeQuoteOpen && node.Width != NodeQuoteClose && node.Width != NodeAsideOpen && node.Width != NodeAsideClose && node.Width != NodeListOpen && node.Width != NodeListClose && node.Width != NodeBlockOpen && node.Width != NodeBlockClose) {
						for (int blockPosition = node.Height, lastPosition = node.Depth; blockPosition <= lastPosition; blockPosition += EmbeddedResourceReader.ReadInt32(27952)) {
							short kind = PatternMatcher.ShortTable05;
							// Positions below a resource threshold have no block, so current is
							// null and only the Blocks3 emission can act for them.
							PatternMatcher.Block current = blockPosition >= EmbeddedResourceReader.ReadInt32(27456) ? Blocks[blockPosition] : null;
							QueryParameter parameter = null;
							// Blocks3 entries due at or before this position are emitted before
							// its tag. This happens only for blocks whose Height is below the
							// threshold.
							if (blockIndex >= EmbeddedResourceReader.ReadInt32(27460)) {
								if (blockWidth == state || (blockWidth == KindFirst && state == KindSecond || blockWidth == KindThird && (state == KindFourth || state == KindFifth))) {
									if (current != null && current.Height < EmbeddedResourceReader.ReadInt32(27464) && blockCount <= blockPosition) {
										for (int blockTotal = (int)SessionRecordLength.GetLength(Blocks3); blockIndex < blockTotal; blockIndex += EmbeddedResourceReader.ReadInt32(27468)) {
											BlockInfo pendingBlock = Blocks3[blockIndex];
											if (pendingBlock.Width != blockWidth || pendingBlock.Count > blockPosition) {
												blockWidth = pendingBlock.Width;
												blockCount = pendingBlock.Count;
												break;
											}
											if (pendingBlock.Size == BreakSize) {
												writer.Append(BreakMarkup);
											} else if (pendingBlock.Size == RuleSize) {
												writer.Append(RuleMarkup);
											} else if (pendingBlock.Size == SpaceSize) {
												writer.Append(SpaceMarkup);
											} else if (pendingBlock.Size == LiteralSize || pendingBlock.Size == RawLiteralSize) {
												writer.Append((pendingBlock as Literal).Text);
											}
										}
										if (blockIndex >= (int)SessionRecordLength.GetLength(Blocks3)) {
											blockIndex = EmbeddedResourceReader.ReadInt32(27472);
										}
									}
								}
							}
							if (current != null) {
								// The override key is the position itself, or current.Height when
								// Height is not below the threshold. Such a block thus shares the
								// kind and the open tag recorded for that other position.
								LookupTable.TryGetValue(current.Height < EmbeddedResourceReader.ReadInt32(27476) ? blockPosition : current.Height, out kind);
								if (kind == PatternMatcher.ShortTable05) {
									kind = current.Flags;
								}
							}
							// A block is kept when some query parameter has its Flags as Code; for
							// ShortTable04 the block's Id must also equal the parameter's Value.
							// Otherwise the block is stored as ShortTable03, which suppresses its
							// output. parameter is left as the last entry examined when none
							// matched.
							if (node.Width == NodeGroup && kind != PatternMatcher.ShortTable03) {
								bool matched = (byte)EmbeddedResourceReader.ReadInt32(27480) != 0;
								int parameterIndex = EmbeddedResourceReader.ReadInt32(27484);
								for (int parameterCount = (int)ItemRecordArrayLength.GetLength(queryParameters); parameterIndex < parameterCount; parameterIndex += EmbeddedResourceReader.ReadInt32(27492)) {
									parameter = queryParameters[parameterIndex];
									if (current.Flags == parameter.Code) {
										if (parameter.Code != PatternMatcher.ShortTable04 || current.Id == parameter.Value) {
											matched = (byte)EmbeddedResourceReader.ReadInt32(27488) != 0;
											break;
										}
									}
								}
								if (current.Height < EmbeddedResourceReader.ReadInt32(27496) && !matched) {
									kind = PatternMatcher.ShortTable03;
									if (!LookupTable.ContainsKey(blockPosition)) {
										LookupTable.Add(blockPosition, kind);
									} else {
										LookupTable[blockPosition] = kind;
									}
								}
							}
							// In a list, a paragraph is rendered whole by AppendNode, optionally
							// after ListItemOpen when the list kind and listItemOpen allow it. Its
							// range is then skipped.
							if (inList && node.Width == NodeParagraph) {
								if (((listKind == ListNumbered ? EmbeddedResourceReader.ReadInt32(27500) : listKind == ListBulleted ? 1 : 0) & (listItemOpen ? 1 : 0)) != 0) {
									writer.Append(ListItemOpen);
								}
								AppendNode(node, current != null ? current.Children : null, state, (listKind == ListBulleted ? 1 : 0) == EmbeddedResourceReader.ReadInt32(27504), writer);
								listItemOpen = EmbeddedResourceReader.ReadInt32(27508) != 0;
								blockPosition = node.Depth;
							} else if (node.Width == NodeParagraph || node.Width == NodeHeading || node.Width == NodeSubheading) {
								if (node.Height < EmbeddedResourceReader.ReadInt32(27512)) {
									writer.Append(PlainBlockOpen);
								} else if (node.Count == HeadingLevelOne) {
									writer.Append(HeadingOneOpen);
								} else if (node.Count == HeadingLevelTwo) {
									writer.Append(HeadingTwoOpen);
								}
								int mode = node.Count == DefaultListKind || node.Count == ListBulleted ? (node.Height < EmbeddedResourceReader.ReadInt32(27516) ? 1 : 0) : EmbeddedResourceReader.ReadInt32(27520);
								AppendNode(node, current != null ? current.Children : null, state, mode != 0, writer);
								if (node.Height < EmbeddedResourceReader.ReadInt32(27524)) {
									writer.Append(PlainBlockClose);
								} else if (node.Count == HeadingLevelOne) {
									writer.Append(HeadingOneClose);
								} else if (node.Count == HeadingLevelTwo) {
									writer.Append(HeadingTwoClose);
								}
								blockPosition = node.Depth;
							} else if (node.Width == NodeSpan && node.Count != SpanHighlight) {
								if (node.Count == SpanStrong || node.Count == SpanEmphasis) {
									if ((layoutFlags & StrongFlag) != StrongFlag) {
										layoutFlags |= StrongFlag;
									}
								}
								writer.Append(SpanOpen);
								AppendNode(node, current.Children, state, EmbeddedResourceReader.ReadInt32(27528) != 0, writer);
								writer.Append(SpanClose);
								blockPosition = node.Depth;
							} else {
								// Blocks of the listed kinds are skipped together with their
								// subtree. By operator precedence, the highlight-span exception
								// binds only to ShortTable137.
								if (current.Height < EmbeddedResourceReader.ReadInt32(27532) && node.Width != NodeGroup) {
									if (kind == PatternMatcher.ShortTable14 || kind == PatternMatcher.ShortTable45 || kind == PatternMatcher.ShortTable66 || kind == PatternMatcher.ShortTable67 || kind == PatternMatcher.ShortTable91 || kind == PatternMatcher.ShortTable92 || kind == PatternMatcher.ShortTable99 || kind == PatternMatcher.ShortTable132 || kind == PatternMatcher.ShortTable137 && (node.Width != NodeSpan || node.Count != SpanHighlight)) {
										blockPosition = current.Depth;
										continue;
									}
								}
								// ShortTable03 is the suppressed kind, and everything below is
								// bypassed for it.
								if (kind != PatternMatcher.ShortTable03) {
									bool hasContent = EmbeddedResourceReader.ReadInt32(27536) != 0;
									// Flag01 kinds write no label text and skip the label
									// stripping below. MarkedKind is the only such kind that still
									// reaches the closing-tag logic further down.
									int kindFlags = PatternMatcher.GetKindFlags(kind);
									// Label stripping scans current and every block of its subtree
									// that has a Label. Each segment entry applies according to
									// its Offset bits, IntTable119 inside a list and IntTable120
									// outside one. It then matches a block by wildcard Code
									// ShortTable05, or by equal Flags together with, for
									// ShortTable04, an equal Id and Hash.
									if (current.Height < EmbeddedResourceReader.ReadInt32(27540)) {
										if (segments != null) {
											if (node.Width != NodeGroup || parameter.IsVisible) {
												if (node.Width != NodeHidden && node.Width != NodeMarked && node.Width != NodeMarkedEnd && (kindFlags & PatternMatcher.Flag01) != PatternMatcher.Flag01) {
													for (int scan = blockPosition, scanEnd = current.Depth; scan <= scanEnd; scan += EmbeddedResourceReader.ReadInt32(27648)) {
														PatternMatcher.Block scanned = blockPosition == scan ? current : Blocks[scan];
														if (scanned.Label != null) {
															for (int segmentIndex = EmbeddedResourceReader.ReadInt32(27544), segmentCount = (int)HeaderRecordLength.GetLength(segments); segmentIndex < segmentCount; segmentIndex += EmbeddedResourceReader.ReadInt32(27644)) {
																PatternMatcher.OptionSegment segment = segments[segmentIndex];
																for (int entryIndex = EmbeddedResourceReader.ReadInt32(27548), entryCount = (int)MenuRecordLength.GetLength(segment.Entries); entryIndex < entryCount; entryIndex += EmbeddedResourceReader.ReadInt32(27640)) {
																	PatternMatcher.ValueEntry entry = segment.Entries[entryIndex];
																	if ((entry.Offset & PatternMatcher.IntTable119) == PatternMatcher.IntTable119 & inList || (entry.Offset & PatternMatcher.IntTable120) == PatternMatcher.IntTable120 && !inList) {
																		if (entry.Code == PatternMatcher.ShortTable05 || scanned.Flags == entry.Code && (entry.Code != PatternMatcher.ShortTable04 || scanned.Id == entry.Hash)) {
																			int nameIndex = EmbeddedResourceReader.ReadInt32(27552);
																			for (int nameCount = (int)StringJaggedArrayLength.GetLength(segment.Names); nameIndex < nameCount; nameIndex += EmbeddedResourceReader.ReadInt32(27636)) {
																				bool missing = (byte)EmbeddedResourceReader.ReadInt32(27556) != 0;
																				int first = EmbeddedResourceReader.ReadInt32(27560);
																				int found = EmbeddedResourceReader.ReadInt32(27564);
																				string[] names = segment.Names[nameIndex];
																				int partIndex = EmbeddedResourceReader.ReadInt32(27568);
																				// The name parts are searched in order, each
																				// starting where the previous match ended, and first
																				// keeps the start of the earliest match. For
																				// example, parts "ab" then "cd" in "xxabyycd" match
																				// at 2 and 6 when the search starts at 0. A missing
																				// part reassigns the flag and stops the search.
																				for (int partCount = (int)StringArrayLength.GetLength(names); partIndex < partCount; partIndex += EmbeddedResourceReader.ReadInt32(27588)) {
																					string part = names[partIndex];
																					found = scanned.Label.IndexOf(part, found, (StringComparison)EmbeddedResourceReader.ReadInt32(27572));
																					if (found < EmbeddedResourceReader.ReadInt32(27576)) {
																						missing = (byte)EmbeddedResourceReader.ReadInt32(27580) != 0;
																						break;
																					}
																					if (first < EmbeddedResourceReader.ReadInt32(27584)) {
																						first = found;
																					}
																					found += part.Length;
																				}
																				if (missing) {
																					// One branch looks back from first for an opening
																					// character of CharArrayConstant01. It finds the
																					// matching closer in the parallel
																					// CharArrayConstant02 entry after the match, then
																					// rejoins the label text before the opener with the
																					// text after that closer.
																					int bracket = scanned.Label.LastIndexOfAny(CharArrayConstant01, first);
																					if (bracket >= EmbeddedResourceReader.ReadInt32(27592)) {
																						// BinarySearch on CharArrayConstant01 needs that
																						// array sorted. Its position selects the set of
																						// closing characters for the opener found.
																						found = scanned.Label.IndexOfAny(CharArrayConstant02[Array.BinarySearch(CharArrayConstant01, scanned.Label[bracket])], found);
																						if (found >= EmbeddedResourceReader.ReadInt32(27596)) {
																							scanned.Label = StringConcatenator.Concat(scanned.Label.Substring(EmbeddedResourceReader.ReadInt32(27600), bracket), scanned.Label.Substring(found + EmbeddedResourceReader.ReadInt32(27604)));
																						}
																					} else {
																						missing = (byte)EmbeddedResourceReader.ReadInt32(27608) != 0;
																						// The other branch requires only ignorable
																						// characters on both sides of the match: those at or
																						// below SpaceChar, the two excluded constants, the
																						// listed ranges and CharConstant65. The first other
																						// character reassigns the flag and stops the scan.
																						for (int back = first - EmbeddedResourceReader.ReadInt32(27612); back >= EmbeddedResourceReader.ReadInt32(27624); back -= EmbeddedResourceReader.ReadInt32(27620)) {
																							char before = scanned.Label[back];
																							if (before > AppConstants.SpaceChar && before != AppConstants.CharConstant41 && before != AppConstants.CharConstant42) {
																								if (before < AppConstants.CharConstant67 || before > AppConstants.CharConstant68) {
																									if (before < AppConstants.CharConstant69 || before > AppConstants.CharConstant70) {
																										if (before < AppConstants.CharConstant71 || before > AppConstants.CharConstant72) {
																											if (before < AppConstants.CharConstant73 || before > AppConstants.CharConstant74) {
																												if (before < AppConstants.CharConstant75 || before > AppConstants.CharConstant76) {
																													if (before < AppConstants.CharConstant77 || before > AppConstants.CharConstant78) {
																														if (before < AppConstants.CharConstant79 || before > AppConstants.CharConstant80) {
																															if (before < AppConstants.CharConstant81 || before > AppConstants.CharConstant82) {
																																if (before < AppConstants.CharConstant83 || before > AppConstants.CharConstant84) {
																																	if (before < AppConstants.CharConstant85 || before > AppConstants.CharConstant86) {
																																		if (before < AppConstants.CharConstant87 || before > AppConstants.CharConstant88) {
																																			if (before < AppConstants.CharConstant89 || before > AppConstants.CharConstant90) {
																																				if (before < AppConstants.CharConstant91 || before > AppConstants.CharConstant92) {
																																					if (before != AppConstants.CharConstant65) {
																																						missing = (byte)EmbeddedResourceReader.ReadInt32(27616) != 0;
																																						break;
																																					}
																																				}
																																			}
																																		}
																																	}
																																}
																															}
																														}
																													}
																												}
																											}
																										}
																									}
																								}
																							}
																						}
																						if (!missing) {
																							for (int ahead = found, length = scanned.Label.Length; ahead < length; ahead += EmbeddedResourceReader.ReadInt32(27632)) {
																								char after = scanned.Label[ahead];
																								if (after > AppConstants.SpaceChar && after != AppConstants.CharConstant41 && after != AppConstants.CharConstant42) {
																									if (after < AppConstants.CharConstant67 || after > AppConstants.CharConstant68) {
																										if (after < AppConstants.CharConstant69 || after > AppConstants.CharConstant70) {
																											if (after < AppConstants.CharConstant71 || after > AppConstants.CharConstant72) {
																												if (after < AppConstants.CharConstant73 || after > AppConstants.CharConstant74) {
																													if (after < AppConstants.CharConstant75 || after > AppConstants.CharConstant76) {
																														if (after < AppConstants.CharConstant77 || after > AppConstants.CharConstant78) {
																															if (after < AppConstants.CharConstant79 || after > AppConstants.CharConstant80) {
																																if (after < AppConstants.CharConstant81 || after > AppConstants.CharConstant82) {
																																	if (after < AppConstants.CharConstant83 || after > AppConstants.CharConstant84) {
																																		if (after < AppConstants.CharConstant85 || after > AppConstants.CharConstant86) {
																																			if (after < AppConstants.CharConstant87 || after > AppConstants.CharConstant88) {
																																				if (after < AppConstants.CharConstant89 || after > AppConstants.CharConstant90) {
																																					if (after < AppConstants.CharConstant91 || after > AppConstants.CharConstant92) {
																																						if (after != AppConstants.CharConstant65) {
																																							missing = (byte)EmbeddedResourceReader.ReadInt32(27628) != 0;
																																							break;
																																						}
																																					}
																																				}
																																			}
																																		}
																																	}
																																}
																															}
																														}
																													}
																												}
																											}
																										}
																									}
																								}
																							}
																						}
																						// When both side scans found nothing else, the whole
																						// label is replaced by StringHolder.Value. The loops
																						// stop for this block once its label is null.
																						if (!missing) {
																							scanned.Label = StringHolder.Value;
																							break;
																						}
																					}
																				}
																			}
																			if (scanned.Label == null) {
																				break;
																			}
																		}
																	}
																}
																if (scanned.Label == null) {
																	break;
																}
															}
														}
													}
												}
											}
										}
										// For ShortTable06, the first child token of kind
										// SByteTable33 is inspected. When its payload has
										// CharConstant51 without StringConstant18 at the expected
										// offset after it, keepKind keeps its starting value.
										// Otherwise keepKind is reassigned from the table. If it
										// ends up unset, the block is recorded as LinkKind.
										if (kind == PatternMatcher.ShortTable06) {
											bool keepKind = (byte)EmbeddedResourceReader.ReadInt32(27652) != 0;
											if (current.Children != null) {
												int tokenIndex = EmbeddedResourceReader.ReadInt32(27656);
												for (int tokenCount = (int)FooterRecordLength.GetLength(current.Children); tokenIndex < tokenCount; tokenIndex += EmbeddedResourceReader.ReadInt32(27680)) {
													PatternMatcher.ParsedToken token = current.Children[tokenIndex];
													if (token.Kind == PatternMatcher.SByteTable33) {
														string payload = StringCast.AsString(token.Payload);
														int keyIndex = payload.IndexOf(AppConstants.CharConstant51);
														if (keyIndex >= EmbeddedResourceReader.ReadInt32(27660)) {
															if (payload.IndexOf(AppConstants.StringConstant18, keyIndex + EmbeddedResourceReader.ReadInt32(27664), (StringComparison)EmbeddedResourceReader.ReadInt32(27668)) != keyIndex + EmbeddedResourceReader.ReadInt32(27672)) {
																break;
															}
														}
														keepKind = (byte)EmbeddedResourceReader.ReadInt32(27676) != 0;
														break;
													}
												}
											}
											if (!keepKind) {
												kind = LinkKind;
												if (!LookupTable.ContainsKey(blockPosition)) {
													LookupTable.Add(blockPosition, kind);
												} else {
													LookupTable[blockPosition] = kind;
												}
											}
										} else if (kind >= PatternMatcher.ShortTable54 && kind <= PatternMatcher.ShortTable59 || kind == PatternMatcher.ShortTable21) {
											bool hasVisible = (byte)EmbeddedResourceReader.ReadInt32(27684) != 0;
											for (int scan = blockPosition, scanEnd = current.Depth; scan <= scanEnd; scan += EmbeddedResourceReader.ReadInt32(27700)) {
												PatternMatcher.Block scanned = blockPosition == scan ? current : Blocks[scan];
												if (scanned.Label != null) {
													int charIndex = EmbeddedResourceReader.ReadInt32(27688);
													for (int charCount = scanned.Label.Length; charIndex < charCount; charIndex += EmbeddedResourceReader.ReadInt32(27696)) {
														char character = scanned.Label[charIndex];
														if (character > AppConstants.SpaceChar && character != AppConstants.CharConstant41 && character != AppConstants.CharConstant42) {
															if (character < AppConstants.CharConstant67 || character > AppConstants.CharConstant68) {
																if (character < AppConstants.CharConstant69 || character > AppConstants.CharConstant70) {
																	if (character < AppConstants.CharConstant71 || character > AppConstants.CharConstant72) {
																		if (character < AppConstants.CharConstant73 || character > AppConstants.CharConstant74) {
																			if (character < AppConstants.CharConstant75 || character > AppConstants.CharConstant76) {
																				if (character < AppConstants.CharConstant77 || character > AppConstants.CharConstant78) {
																					if (character < AppConstants.CharConstant79 || character > AppConstants.CharConstant80) {
																						if (character < AppConstants.CharConstant81 || character > AppConstants.CharConstant82) {
																							if (character < AppConstants.CharConstant83 || character > AppConstants.CharConstant84) {
																								if (character < AppConstants.CharConstant85 || character > AppConstants.CharConstant86) {
																									if (character < AppConstants.CharConstant87 || character > AppConstants.CharConstant88) {
																										if (character < AppConstants.CharConstant89 || character > AppConstants.CharConstant90) {
																											if (character < AppConstants.CharConstant91 || character > AppConstants.CharConstant92) {
																												if (character != AppConstants.CharConstant65) {
																													hasVisible = (byte)EmbeddedResourceReader.ReadInt32(27692) != 0;
																													break;
																												}
																											}
																										}
																									}
																								}
																							}
																						}
																					}
																				}
																			}
																		}
																	}
																}
															}
														}
													}
													if (hasVisible) {
														break;
													}
												}
											}
											if (!hasVisible) {
												kind = ImageKind;
												if (!LookupTable.ContainsKey(blockPosition)) {
													LookupTable.Add(blockPosition, kind);
												} else {
													LookupTable[blockPosition] = kind;
												}
											}
										} else if (kind == PatternMatcher.ShortTable23) {
											if (state != KindFifth) {
												kind = MarkedKind;
												if (!LookupTable.ContainsKey(blockPosition)) {
													LookupTable.Add(blockPosition, kind);
												} else {
													LookupTable[blockPosition] = kind;
												}
												if (hasText) {
													breakCount += EmbeddedResourceReader.ReadInt32(27704);
												}
											}
										} else if (kind == PatternMatcher.ShortTable97 && state != KindFifth) {
											kind = ImageKind;
											if (!LookupTable.ContainsKey(blockPosition)) {
												LookupTable.Add(blockPosition, kind);
											} else {
												LookupTable[blockPosition] = kind;
											}
											if (hasText && !inList) {
												pendingBreak = EmbeddedResourceReader.ReadInt32(27708) != 0;
											}
											pendingSpace = EmbeddedResourceReader.ReadInt32(27712) != 0;
											pendingEnd = current.Depth;
										}
									}
									// Checks whether the label has visible content. Sequences
									// starting with CharConstant64 and followed by one of the
									// listed four-character patterns are skipped as a unit, with a
									// longer skip when CharConstant50 follows. The length guard
									// must cover the four characters read after the current one.
									if (current.Label != null) {
										if (node.Width != NodeGroup || parameter.IsVisible) {
											if (node.Width != NodeHidden && node.Width != NodeMarked && node.Width != NodeMarkedEnd && (kindFlags & PatternMatcher.Flag01) != PatternMatcher.Flag01) {
												int charIndex = EmbeddedResourceReader.ReadInt32(27716);
												for (int charCount = current.Label.Length; charIndex < charCount; charIndex += EmbeddedResourceReader.ReadInt32(27788)) {
													char character = current.Label[charIndex];
													if (character == AppConstants.CharConstant64 && charIndex + EmbeddedResourceReader.ReadInt32(27720) < charCount) {
														char next1 = current.Label[charIndex + EmbeddedResourceReader.ReadInt32(27724)];
														char next2 = current.Label[charIndex + EmbeddedResourceReader.ReadInt32(27728)];
														char next3 = current.Label[charIndex + EmbeddedResourceReader.ReadInt32(27732)];
														char next4 = current.Label[charIndex + EmbeddedResourceReader.ReadInt32(27736)];
														if (next1 == AppConstants.CharConstant23 && next2 == AppConstants.CharConstant17 && next3 == AppConstants.CharConstant25 && next4 == AppConstants.CharConstant24 || (next1 == AppConstants.CharConstant18 && next2 == AppConstants.CharConstant23 && next3 == AppConstants.CharConstant25 && next4 == AppConstants.CharConstant24 || next1 == AppConstants.CharConstant18 && next2 == AppConstants.CharConstant22 && next3 == AppConstants.CharConstant25 && next4 == AppConstants.CharConstant24)) {
															int start = charIndex;
															int skip;
															if (charIndex + EmbeddedResourceReader.ReadInt32(27740) >= charCount || current.Label[charIndex + EmbeddedResourceReader.ReadInt32(27744)] != AppConstants.CharConstant50) {
																skip = EmbeddedResourceReader.ReadInt32(27748);
															} else {
																skip = EmbeddedResourceReader.ReadInt32(27752);
															}
															charIndex = start + skip;
															continue;
														}
														if (next1 == AppConstants.CharConstant26 && next2 == AppConstants.CharConstant20 && next3 == AppConstants.CharConstant21 && next4 == AppConstants.CharConstant23 && charIndex + EmbeddedResourceReader.ReadInt32(27756) < charCount && current.Label[charIndex + EmbeddedResourceReader.ReadInt32(27760)] == AppConstants.CharConstant25) {
															if (current.Label[charIndex + EmbeddedResourceReader.ReadInt32(27764)] == AppConstants.CharConstant24) {
																int skip = charIndex + EmbeddedResourceReader.ReadInt32(27768) < charCount && current.Label[charIndex + EmbeddedResourceReader.ReadInt32(27772)] == AppConstants.CharConstant50 ? EmbeddedResourceReader.ReadInt32(27780) : EmbeddedResourceReader.ReadInt32(27776);
																charIndex += skip;
																continue;
															}
														}
													}
													if (character > AppConstants.SpaceChar && character != AppConstants.CharConstant41 && character != AppConstants.CharConstant42) {
														hasContent = EmbeddedResourceReader.ReadInt32(27784) != 0;
														break;
													}
												}
												// An empty-looking label is cleared for ImageKind,
												// and for Flag04 kinds that also carry Flag05 or
												// lack Flag07.
												if (!hasContent && current.Height < EmbeddedResourceReader.ReadInt32(27792)) {
													if (kind == ImageKind || (kindFlags & PatternMatcher.Flag04) == PatternMatcher.Flag04 && ((kindFlags & PatternMatcher.Flag05) == PatternMatcher.Flag05 || (kindFlags & PatternMatcher.Flag07) != PatternMatcher.Flag07)) {
														current.Label = StringHolder.Value;
													}
												}
											}
										}
									}
									// Opening one of these block-level kinds at its own position
									// resets the break and spacing state. The closing list below
									// matches this one except for ShortTable75.
									if (kind >= PatternMatcher.ShortTable54 && kind <= PatternMatcher.ShortTable59 || (kind == PatternMatcher.ShortTable21 || kind == PatternMatcher.ShortTable40 || kind == PatternMatcher.ShortTable42 || kind == PatternMatcher.ShortTable63 || kind == PatternMatcher.ShortTable75 || kind == PatternMatcher.ShortTable93 || kind == PatternMatcher.ShortTable135 || kind == PatternMatcher.ShortTable122 || kind == PatternMatcher.ShortTable26 || kind == PatternMatcher.ShortTable31 || kind == PatternMatcher.ShortTable123 || kind == PatternMatcher.ShortTable124 || kind == PatternMatcher.ShortTable126 || kind == PatternMatcher.ShortTable127 || kind == PatternMatcher.ShortTable128 || kind == PatternMatcher.ShortTable131)) {
										if (current.Height < EmbeddedResourceReader.ReadInt32(27796)) {
											hasText = (byte)EmbeddedResourceReader.ReadInt32(27800) != 0;
											hasPendingText = (byte)EmbeddedResourceReader.ReadInt32(27804) != 0;
											pendingBreak = EmbeddedResourceReader.ReadInt32(27808) != 0;
											pendingSpace = EmbeddedResourceReader.ReadInt32(27812) != 0;
											breakCount = EmbeddedResourceReader.ReadInt32(27816);
											pendingEnd = EmbeddedResourceReader.ReadInt32(27820);
										}
									}
									// Once the walk is past pendingEnd, queued text turns into a
									// space (outside lists) and the queued break is dropped.
									// pendingEnd is then reset.
									if (pendingEnd >= EmbeddedResourceReader.ReadInt32(27824) && pendingEnd < blockPosition) {
										if (hasPendingText) {
											hasPendingText = (byte)EmbeddedResourceReader.ReadInt32(27828) != 0;
											if (!inList) {
												pendingSpace = EmbeddedResourceReader.ReadInt32(27832) != 0;
											}
										} else {
											pendingSpace = EmbeddedResourceReader.ReadInt32(27836) != 0;
										}
										pendingBreak = EmbeddedResourceReader.ReadInt32(27840) != 0;
										pendingEnd = EmbeddedResourceReader.ReadInt32(27844);
									}
									// Only content that has visible text flushes queued breaks. A
									// pending break or space adjusts breakCount, and then
									// LineBreak is written breakCount times, capped at a resource
									// limit.
									if (hasContent) {
										if (pendingBreak | pendingSpace || breakCount > EmbeddedResourceReader.ReadInt32(27848)) {
											if (pendingBreak | pendingSpace) {
												if (pendingBreak && breakCount > EmbeddedResourceReader.ReadInt32(27852)) {
													breakCount -= EmbeddedResourceReader.ReadInt32(27856);
												}
												pendingBreak = EmbeddedResourceReader.ReadInt32(27860) != 0;
												pendingSpace = EmbeddedResourceReader.ReadInt32(27864) != 0;
												breakCount += EmbeddedResourceReader.ReadInt32(27868);
											}
											int breakIndex = EmbeddedResourceReader.ReadInt32(27872);
											for (int breakLimit = breakCount < EmbeddedResourceReader.ReadInt32(27876) ? breakCount : EmbeddedResourceReader.ReadInt32(27880); breakIndex < breakLimit; breakIndex += EmbeddedResourceReader.ReadInt32(27884))
											{
												writer.Append(LineBreak);
											}
											breakCount = EmbeddedResourceReader.ReadInt32(27888);
										}
									}
									// Each block's tag is opened once. Its name comes from the
									// kind, and group zones use the parameter's Name. Its
									// attributes come from WriteEntries with the group,
									// highlight-span or aside parameter set. The open state is
									// recorded together with whether a NodeMarked zone opened it.
									if (current.Height < EmbeddedResourceReader.ReadInt32(27892) && !openTags.ContainsKey(blockPosition)) {
										writer.Append(AppConstants.TagOpenChar);
										if (kind > PatternMatcher.ShortTable05) {
											writer.Append(PatternMatcher.StringArray01[Array.BinarySearch(PatternMatcher.ShortArray01, kind)]);
										} else if (kind == LinkKind || kind == MarkedKind) {
											writer.Append(MarkedTagName);
										} else if (kind == PatternMatcher.ShortTable02 || kind == PatternMatcher.ShortTable01 || kind == ImageKind) {
											writer.Append(ImageTagName);
										} else if (node.Width == NodeGroup) {
											writer.Append(parameter.Name);
										} else {
											writer.Append(DefaultTagName);
										}
										if (current.Children != null) {
											if (node.Width == NodeGroup) {
												WriteEntries(current.Children, node.Width, EmbeddedResourceReader.ReadInt32(27896), PatternMatcher.ShortTable05, parameter.Entries, writer);
											} else if (node.Width == NodeSpan && node.Count == SpanHighlight) {
												WriteEntries(current.Children, state, EmbeddedResourceReader.ReadInt32(27900), PatternMatcher.ShortTable05, (node as FlaggedRecordHeader).Entries, writer);
											} else {
												WriteEntries(current.Children, state, inList ? ListEntryMode : EmbeddedResourceReader.ReadInt32(27904), kind, parameterParts, writer);
											}
										}
										if (kind == PatternMatcher.ShortTable66) {
											writer.Append(AppConstants.SpaceChar);
											writer.Append(ExtraAttribute);
										}
										writer.Append(AppConstants.TagCloseChar);
										openTags.Add(blockPosition, node.Width == NodeMarked);
									}
									// The label is written unless it is hidden, marked, invisible
									// through its group parameter, or of MarkedKind.
									if ((kindFlags & PatternMatcher.Flag01) != PatternMatcher.Flag01 || kind == MarkedKind) {
										if (current.Label != null) {
											if (node.Width != NodeGroup || parameter.IsVisible) {
												if (node.Width != NodeHidden && node.Width != NodeMarked && node.Width != NodeMarkedEnd && kind != MarkedKind) {
													writer.Append(current.Label);
												}
											}
										}
										// A tag is closed at a leaf, where Depth equals the
										// position, or when Depth equals the resource value. This
										// happens only if its recorded mark flag matches whether
										// the zone is NodeMarkedEnd.
										if (current.Depth == EmbeddedResourceReader.ReadInt32(27908) || current.Depth == blockPosition) {
											bool closing;
											if (openTags.TryGetValue(current.Height < EmbeddedResourceReader.ReadInt32(27912) ? blockPosition : current.Height, out closing) && closing == (node.Width == NodeMarkedEnd)) {
												writer.Append(AppConstants.TagOpenChar);
												writer.Append(AppConstants.CharConstant54);
												if (kind > PatternMatcher.ShortTable05) {
													writer.Append(PatternMatcher.StringArray01[Array.BinarySearch(PatternMatcher.ShortArray01, kind)]);
												} else if (kind == LinkKind || kind == MarkedKind) {
													writer.Append(MarkedTagName);
												} else if (kind == PatternMatcher.ShortTable02 || kind == PatternMatcher.ShortTable01 || kind == ImageKind) {
													writer.Append(ImageTagName);
												} else if (node.Width == NodeGroup) {
													writer.Append(parameter.Name);
												} else {
													writer.Append(DefaultTagName);
												}
												writer.Append(AppConstants.TagCloseChar);
												openTags.Remove(current.Height < EmbeddedResourceReader.ReadInt32(27916) ? blockPosition : current.Height);
											}
										}
									}
									// hasText latches once any content appears. hasPendingText
									// latches only for content inside the pending range.
									if (!hasText) {
										hasText = hasContent;
									}
									if (!hasPendingText && pendingEnd >= EmbeddedResourceReader.ReadInt32(27920) && blockPosition <= pendingEnd) {
										hasPendingText = hasContent;
									}
									if (kind >= PatternMatcher.ShortTable54 && kind <= PatternMatcher.ShortTable59 || (kind == PatternMatcher.ShortTable21 || kind == PatternMatcher.ShortTable40 || kind == PatternMatcher.ShortTable42 || kind == PatternMatcher.ShortTable63 || kind == PatternMatcher.ShortTable93 || kind == PatternMatcher.ShortTable135 || kind == PatternMatcher.ShortTable122 || kind == PatternMatcher.ShortTable26 || kind == PatternMatcher.ShortTable31 || kind == PatternMatcher.ShortTable123 || kind == PatternMatcher.ShortTable124 || kind == PatternMatcher.ShortTable126 || kind == PatternMatcher.ShortTable127 || kind == PatternMatcher.ShortTable128 || kind == PatternMatcher.ShortTable131)) {
										if (current.Depth == EmbeddedResourceReader.ReadInt32(27924) || current.Depth == blockPosition) {
											hasText = (byte)EmbeddedResourceReader.ReadInt32(27928) != 0;
											hasPendingText = (byte)EmbeddedResourceReader.ReadInt32(27932) != 0;
											pendingBreak = EmbeddedResourceReader.ReadInt32(27936) != 0;
											pendingSpace = EmbeddedResourceReader.ReadInt32(27940) != 0;
											breakCount = EmbeddedResourceReader.ReadInt32(27944);
											pendingEnd = EmbeddedResourceReader.ReadInt32(27948);
										}
									}
								}
							}
						}
					}
					// After list closes and rows, pending chunks with orders up to node.Depth have
					// their still-open tags closed into the current builder.
					if (chunkIndex >= EmbeddedResourceReader.ReadInt32(27956) && chunkOrder <= node.Depth) {
						if (chunkKind == state || (chunkKind == KindFirst && state == KindSecond || chunkKind == KindThird && (state == KindFourth || state == KindFifth))) {
							if (node.Width == NodeListClose || node.Width == NodeRow || node.Width == NodeRowEnd) {
								for (int chunkCount = (int)ReportRecordLength.GetLength(Chunks); chunkIndex < chunkCount; chunkIndex += EmbeddedResourceReader.ReadInt32(27964)) {
									ChunkInfo pendingChunk = Chunks[chunkIndex];
									if (pendingChunk.Kind != chunkKind || pendingChunk.Order > node.Depth) {
										chunkKind = pendingChunk.Kind;
										chunkOrder = pendingChunk.Order;
										break;
									}
									bool closed;
									if (openTags.TryGetValue(pendingChunk.Order, out closed) && !closed) {
										short tagKind;
										LookupTable.TryGetValue(pendingChunk.Order, out tagKind);
										if (tagKind == PatternMatcher.ShortTable05) {
											tagKind = Blocks[pendingChunk.Order].Flags;
										}
										writer.Append(AppConstants.TagOpenChar);
										writer.Append(AppConstants.CharConstant54);
										if (tagKind > PatternMatcher.ShortTable05) {
											writer.Append(PatternMatcher.StringArray01[Array.BinarySearch(PatternMatcher.ShortArray01, tagKind)]);
										} else if (tagKind == LinkKind || tagKind == MarkedKind) {
											writer.Append(MarkedTagName);
										} else if (tagKind == PatternMatcher.ShortTable02 || tagKind == PatternMatcher.ShortTable01 || tagKind == ImageKind) {
											writer.Append(ImageTagName);
										} else {
											writer.Append(DefaultTagName);
										}
										writer.Append(AppConstants.TagCloseChar);
										openTags.Remove(pendingChunk.Order);
									}
									if (chunkIndex >= (int)ReportRecordLength.GetLength(Chunks)) {
										chunkIndex = EmbeddedResourceReader.ReadInt32(27960);
									}
								}
							}
						}
					}
					// Closing markers clear the nesting flags and write the closing markup of
					// lists, rows, blocks and highlight spans. Lists close according to the
					// listKind recorded at their opening.
					if (node.Width == NodeSectionClose || node.Width == NodeQuoteClose) {
						inSection = (byte)EmbeddedResourceReader.ReadInt32(27968) != 0;
					} else if (node.Width == NodeAsideClose) {
						inAside = (byte)EmbeddedResourceReader.ReadInt32(27972) != 0;
					} else if (node.Width == NodeSpan && node.Count == SpanHighlight) {
						writer.Append(SpanClose);
					} else if (node.Width == NodeRow || node.Width == NodeRowEnd) {
						writer.Append(RowClose);
						listItemOpen = EmbeddedResourceReader.ReadInt32(27976) != 0;
					} else if (node.Width == NodeListClose) {
						if (listKind == ListOrdered) {
							writer.Append(OrderedListClose);
						} else if (listKind == ListBulleted) {
							writer.Append(BulletedListClose);
						} else {
							writer.Append(PlainBlockClose);
						}
						inList = EmbeddedResourceReader.ReadInt32(27980) != 0;
						listItemOpen = EmbeddedResourceReader.ReadInt32(27984) != 0;
					} else if (node.Width == NodeBlockClose) {
						writer.Append(node.Count == BlockHeaderVariant ? BlockHeaderClose : BlockBodyClose);
					}
					// After block-level zones, the break and spacing state is reset so the next
					// block starts fresh.
					if (node.Width == NodeParagraph || node.Width == NodeSpan || node.Width == NodeGroup || node.Width == NodeListClose || node.Width == NodeBlockClose || node.Width == NodeCell || node.Width == NodeDivider || node.Width == NodeSubheading || node.Width == NodeRow || node.Width == NodeRowEnd) {
						hasText = (byte)EmbeddedResourceReader.ReadInt32(27988) != 0;
						hasPendingText = (byte)EmbeddedResourceReader.ReadInt32(27992) != 0;
						pendingBreak = EmbeddedResourceReader.ReadInt32(27996) != 0;
						pendingSpace = EmbeddedResourceReader.ReadInt32(28000) != 0;
						breakCount = EmbeddedResourceReader.ReadInt32(28004);
						pendingEnd = EmbeddedResourceReader.ReadInt32(28008);
					}
				}
				position += EmbeddedResourceReader.ReadInt32(28012);
			}
			// One slot receives OutputBuffer's text. The other receives body when it is longer
			// than a resource threshold, and otherwise null or an empty string depending on the
			// IntTable114 setting.
			string[] value = StringArrayFactory.CreateArray(EmbeddedResourceReader.ReadInt32(28016));
			value[EmbeddedResourceReader.ReadInt32(28020)] = OutputBuffer.ToString();
			value[EmbeddedResourceReader.ReadInt32(28024)] = body.Length > EmbeddedResourceReader.ReadInt32(28028) ? body.ToString() : FindIntValue(PatternMatcher.IntTable114) == EmbeddedResourceReader.ReadInt32(28032) ? null : string.Empty;
			// OutputBuffer is shared with other members, so it is truncated here to keep the next
			// render from inheriting this output.
			OutputBuffer.Length = EmbeddedResourceReader.ReadInt32(28036);
			body.Length = EmbeddedResourceReader.ReadInt32(28040);
			return value;
		}
	}
}
