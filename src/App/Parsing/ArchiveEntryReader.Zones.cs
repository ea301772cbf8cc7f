namespace App.Parsing
{
    internal sealed partial class ArchiveEntryReader : PatternMatcher
    {
        /// <summary>
        /// Finds the content of the parsed page for RenderDocument. Each header of the domain that
        /// holds block rules (a record read by ReadTokens) is one rule. Walking Blocks in order, the
        /// first rule that holds for a block (FindBreak, over the whole element when wholeElement
        /// is set) starts a zone that runs to the end of the match, and the blocks inside it are
        /// not looked at again. A zone is queued in PendingZones as a first-kind node (Width
        /// KindFirst), which RenderDocument writes block by block from Height to Depth. The
        /// zones are put in render order with EntryComparer.
        /// Returns whether any zone was found, so a page the rules find nothing in gets the
        /// report page instead. index, the entry's own number, is not used yet.
        /// </summary>
        private bool ResolveZone(int index, bool wholeElement)
        {
            PatternMatcher.BlockRecord[][] rules = new PatternMatcher.BlockRecord[1][];
            for (int position = 0, last = Blocks.Count - 1; position <= last; position++)
            {
                PatternMatcher.Block block = Blocks[position];
                for (int headerIndex = 0; Headers != null && headerIndex < Headers.Length; headerIndex++)
                {
                    rules[0] = SummaryRecordArrayCast.AsSummaryRecordArray(Headers[headerIndex].Payload);
                    if (rules[0] == null)
                    {
                        continue;
                    }
                    PatternMatcher.BreakResult found = FindBreak(block, position, position, last, 0, 0, wholeElement, rules);
                    if (found.Start < 0)
                    {
                        continue;
                    }
                    PendingZones.Add(new NodeInfo() { Width = KindFirst, Height = found.Start, Depth = found.End });
                    position = found.End;
                    break;
                }
            }
            PendingZones.Sort(new EntryComparer());
            return PendingZones.Count != 0;
        }
    }
}
