using System;
using System.Collections.Generic;
using System.Text;

namespace App.Parsing
{
	internal partial class PatternMatcher
	{
		/// <summary>
		/// Empties the page state so the matcher can load another entry. Subclasses clear their
		/// own fields after calling this.
		/// </summary>
		protected internal virtual void LoadSettings()
		{
			Blocks.Clear();
			OutputBuffer.Length = 0;
			ErrorBuffer.Length = 0;
			ScratchBuffer.Length = 0;
			if (Tokens != null)
			{
				Array.Clear(Tokens, 0, Tokens.Length);
			}
			Blocks2 = null;
			OverflowBlocks = null;
			Keys = null;
			DefaultName = StringHolder.Value;
			DefaultPath = StringHolder.Value;
			PageCodePage = 0;
			IsFlagThree = false;
			IsFlagFour = false;
			IsFlagFive = false;
		}

		/// <summary>
		/// Matches a name/value list (the text of a KindRange token) against the attribute rules of
		/// a KindGroup record. Each rule holds the hash of a name in Offset and its CountedValue[]
		/// patterns in Payload; every rule must match the value given for its name, and a name that
		/// is not in the text is matched as an empty value. The list is split the way Expand reads
		/// one: entries end at CharConstant50, and a name ends at a CharArray04 character.
		/// </summary>
		protected internal bool MatchPattern(string text, IndexedValue[] rules)
		{
			for (int index = 0; index < rules.Length; index++)
			{
				IndexedValue rule = rules[index];
				string value = FindListValue(text, rule.Offset) ?? string.Empty;
				if (!Match(value, ReaderNodeArrayCaster.AsNodeItemArray(rule.Payload)))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Returns the trimmed value of the first entry whose name, folded like the names in
		/// TryParse, has the given hash; null when there is none.
		/// </summary>
		private string FindListValue(string text, int nameHash)
		{
			int pos = 0;
			int length = text.Length;
			while (pos < length)
			{
				int found = text.IndexOfAny(CharArray04, pos);
				int entryEnd = text.IndexOf(AppConstants.CharConstant50, pos);
				if (entryEnd < 0)
				{
					entryEnd = length;
				}
				if (found >= 0 && found < entryEnd)
				{
					for (int k = pos; k < found; k++)
					{
						char ch = text[k];
						if (ch > AppConstants.SpaceChar || ScratchBuffer.Length != 0)
						{
							ScratchBuffer.Append(ch < AppConstants.CharConstant10 || ch > AppConstants.CharConstant15 ? ch : (char)(ch + AppConstants.CaseFoldOffset));
						}
					}
					int nameEnd = ScratchBuffer.Length;
					while (nameEnd > 0 && ScratchBuffer[nameEnd - 1] <= AppConstants.SpaceChar)
					{
						nameEnd--;
					}
					ScratchBuffer.Length = nameEnd;
					string name = ScratchBuffer.ToString();
					ScratchBuffer.Length = 0;
					if (name.GetHashCode() == nameHash)
					{
						return TrimValue(text, found + 1, entryEnd);
					}
				}
				pos = entryEnd + 1;
			}
			return null;
		}

		/// <summary>
		/// Cuts text between start and end without the surrounding whitespace and quote
		/// characters; null when nothing is left.
		/// </summary>
		private static string TrimValue(string text, int start, int end)
		{
			while (start < end && IsValueEdge(text[start]))
			{
				start++;
			}
			while (end > start && IsValueEdge(text[end - 1]))
			{
				end--;
			}
			return end > start ? text.Substring(start, end - start) : null;
		}

		private static bool IsValueEdge(char ch)
		{
			return ch <= AppConstants.SpaceChar || ch == AppConstants.PrimaryQuoteChar || ch == AppConstants.AlternateQuoteChar;
		}

		/// <summary>
		/// Matches the words of a list-class token: the record holds when one of the words
		/// matches its patterns.
		/// </summary>
		protected internal bool MatchSegments(string[] segments, CountedValue[] patterns)
		{
			for (int index = 0; index < segments.Length; index++)
			{
				if (Match(segments[index], patterns))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Looks at the block at index, inside the range of position that ends at last, for a rule
		/// of the given set. A rule is a BlockRecord[] whose records all carry the mask and hash
		/// bits; it holds when every record names the block's tag (ShortTable05 stands for any tag,
		/// and ShortTable04 tags compare by name hash) and every record with patterns matches
		/// through MatchSegment. The result is the span of the block, its whole element when
		/// wholeElement is set, cut at last; Start is -1 when no rule holds.
		/// </summary>
		protected internal BreakResult FindBreak(Block block, int index, int position, int last, uint hash, uint mask, bool wholeElement, BlockRecord[][] rules)
		{
			BreakResult result = default(BreakResult);
			result.Start = -1;
			result.End = -1;
			for (int ruleIndex = 0; ruleIndex < rules.Length; ruleIndex++)
			{
				BlockRecord[] rule = rules[ruleIndex];
				if (rule == null || rule.Length == 0)
				{
					continue;
				}
				bool holds = true;
				for (int recordIndex = 0; recordIndex < rule.Length && holds; recordIndex++)
				{
					BlockRecord record = rule[recordIndex];
					holds = (record.Hash & mask) == mask && (record.Hash & hash) == hash
						&& (record.Flags == ShortTable05 || block.Flags == record.Flags && (record.Flags != ShortTable04 || block.Id == record.Id))
						&& (record.Payload == null || MatchSegment(block, index, record));
				}
				if (holds)
				{
					result.Start = index;
					result.End = wholeElement && block.Depth > index ? Math.Min(block.Depth, last) : index;
					return result;
				}
			}
			return result;
		}

		/// <summary>
		/// Reads the value a page header names for the given mode: the part after the first
		/// KeyValueSeparator that follows a CharConstant50, without quotes or surrounding whitespace.
		/// For FirstMode (a content type) the value ends at the next CharConstant50; otherwise (a
		/// refresh target) it runs to the end. Null when the content has no such part.
		/// </summary>
		protected internal string ExtractMatch(int mode, string content)
		{
			if (content == null)
			{
				return null;
			}
			int start = content.IndexOf(AppConstants.CharConstant50);
			if (start < 0)
			{
				return null;
			}
			start = content.IndexOf(AppConstants.KeyValueSeparator, start + 1);
			if (start < 0)
			{
				return null;
			}
			int end = mode == FirstMode ? content.IndexOf(AppConstants.CharConstant50, start + 1) : -1;
			return TrimValue(content, start + 1, end < 0 ? content.Length : end);
		}

		/// <summary>
		/// Resolves a link named by the page against DefaultName, then against each of baseUrls.
		/// When none resolves it, the link itself is returned if keepLink is set, else
		/// DefaultName stays.
		/// </summary>
		protected internal string ExtractValue(string link, bool keepLink, string[] baseUrls)
		{
			if (link == null)
			{
				return DefaultName;
			}
			string value = DefaultName != null ? ModifiedUtf7.ExtractFolderName(DefaultName, link) : StringHolder.Value;
			if (value == null && baseUrls != null)
			{
				for (int index = 0; index < baseUrls.Length && value == null; index++)
				{
					value = ModifiedUtf7.ExtractFolderName(baseUrls[index], link);
				}
			}
			if (value == null)
			{
				value = keepLink ? link : DefaultName;
			}
			return value;
		}

		/// <summary>
		/// Writes the attributes of a block into an open tag: for each token, SpaceChar, the
		/// name, KeyValueSeparator and the value between the token's own quote characters (a list
		/// token's words are joined by SpaceChar). With parts, only the tokens of an enabled
		/// part of the same kind (Level) are written, under the part's Description when it has
		/// one; without parts every token whose kind has a name in SByteByNameMap is written.
		/// A token with no value is written as its name alone.
		/// </summary>
		protected internal void WriteEntries(ParsedToken[] tokens, int state, int mode, short kind, ArchiveEntryReader.ParameterPart[] parts, StringBuilder writer)
		{
			for (int index = 0; index < tokens.Length; index++)
			{
				ParsedToken token = tokens[index];
				string name = StringHolder.Value;
				if (parts != null)
				{
					for (int partIndex = 0; partIndex < parts.Length; partIndex++)
					{
						ArchiveEntryReader.ParameterPart part = parts[partIndex];
						if (part.Level == token.Kind && (token.Kind != KindSeparator || part.Number == token.Size))
						{
							name = part.IsEnabled ? part.Description ?? FindKindName(token.Kind) : StringHolder.Value;
							break;
						}
					}
				}
				else if (token.Kind != KindSeparator)
				{
					name = FindKindName(token.Kind);
				}
				if (name == null)
				{
					continue;
				}
				writer.Append(AppConstants.SpaceChar);
				writer.Append(name);
				if (token.Payload == null)
				{
					continue;
				}
				char quote = token.Mode == KindRight ? AppConstants.AlternateQuoteChar : AppConstants.PrimaryQuoteChar;
				writer.Append(AppConstants.KeyValueSeparator);
				writer.Append(quote);
				string[] words = StringArrayCast.AsStringArray(token.Payload);
				if (words != null)
				{
					for (int word = 0; word < words.Length; word++)
					{
						if (word > 0)
						{
							writer.Append(AppConstants.SpaceChar);
						}
						writer.Append(words[word]);
					}
				}
				else
				{
					writer.Append(StringCast.AsString(token.Payload));
				}
				writer.Append(quote);
			}
		}

		/// <summary>
		/// The attribute name SByteByNameMap gives for a kind; null for a kind it does not list.
		/// </summary>
		private static string FindKindName(sbyte kind)
		{
			foreach (KeyValuePair<string, sbyte> pair in SByteByNameMap)
			{
				if (pair.Value == kind)
				{
					return pair.Key;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the finished request of id for url, or null while it waits or runs. hash keys
		/// the cache file the body goes to, referer is sent as the page it is asked from, and
		/// started, when given, receives the time the request starts. The first call for
		/// an id queues it in PendingRequests; when fewer than CategoryConfig.MaxConcurrentRequests
		/// requests run, an idle callback is handed over through Retire, which starts the best
		/// queued request. A finished request is given back with Retire after its body is read.
		/// The job of id is woken through TimerQueue.CancelExpiry when the request ends.
		/// </summary>
		public static ResponseCallback GetEntry(long id, string referer, ContentReader.CityHash.uint128 hash, string url, string cookie, int revision, int flags, ContentReader.Long started, int priority)
		{
			ResponseCallback callback;
			bool locked = Gate.TryEnter();
			if (EntriesById.TryGetValue(id, out callback))
			{
				Gate.Exit(locked);
				return callback.IsLoaded ? callback : ItemHolder.Value;
			}
			if (PendingRequests.ContainsKey(id))
			{
				Gate.Exit(locked);
				return ItemHolder.Value;
			}
			EntryInfo entry = new EntryInfo();
			entry.HashLow = ContentReader.CityHash.ComputeHash(GetHostName(url));
			entry.HashHigh = hash;
			entry.Value64 = started;
			entry.Length = flags;
			entry.Index = revision;
			entry.Rank = priority;
			// Among requests of the same rank, the one asked for last is served first.
			entry.Extra = Environment.TickCount;
			entry.Name = url;
			entry.Path = referer;
			entry.Description = cookie;
			PendingRequests.Add(id, entry);
			ResponseCallback idle = ItemHolder.Value;
			if (EntriesById.Count < CategoryConfig.MaxConcurrentRequests)
			{
				idle = FreeEntries.Count > 0 ? FreeEntries.Dequeue() : new ResponseCallback();
			}
			Gate.Exit(locked);
			if (idle != null)
			{
				Retire(id, idle);
			}
			return ItemHolder.Value;
		}

		/// <summary>
		/// The host part of an address, which keys the per-host request count; the whole text when
		/// it is not an absolute address.
		/// </summary>
		private static string GetHostName(string url)
		{
			Uri uri;
			return Uri.TryCreate(url, UriKind.Absolute, out uri) ? uri.Host : url;
		}

		/// <summary>
		/// True while a request of id is queued, running or finished and not yet given back, so
		/// the job collects it before it looks at its cache files.
		/// </summary>
		public static bool IsRefreshRequested(long id)
		{
			bool locked = Gate.TryEnter();
			bool requested = EntriesById.ContainsKey(id) || PendingRequests.ContainsKey(id);
			Gate.Exit(locked);
			return requested;
		}

		/// <summary>
		/// Asked again for a job that already exists: its queued request is raised to priority
		/// (never lowered) and moves ahead of the requests of the same rank.
		/// </summary>
		public static void Refresh(long id, int priority)
		{
			bool locked = Gate.TryEnter();
			EntryInfo entry;
			if (PendingRequests.TryGetValue(id, out entry))
			{
				if (entry.Rank < priority)
				{
					entry.Rank = priority;
				}
				entry.Extra = Environment.TickCount;
			}
			Gate.Exit(locked);
		}

		/// <summary>
		/// Tells whether the network can be reached.
		/// </summary>
		public static bool CheckAvailability()
		{
			return HostDiscovery.IsNetworkAvailable();
		}
	}
}
