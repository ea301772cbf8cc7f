/*
 * Builds a localized error report as text for a numeric code, and declares the nested record types
 * that the reader and its InlineParser use. GetErrorMessage maps the code to one of several
 * resource indexes and picks a variant by the be flag. It resolves that index to a string through
 * ContentReader.App.Context.GetString and, for two codes, substitutes a domain into a placeholder.
 * BuildReport appends fixed fragments, theme-dependent text, that message and a code-dependent
 * closing part to the shared OutputBuffer, then snapshots the text and resets the buffer length.
 * Because OutputBuffer is instance state, two reports built at once on one reader would mix their
 * text.
 */
using System;

namespace App.Parsing {
    internal sealed partial class ArchiveEntryReader : PatternMatcher
    {
        /// <summary>
        /// Codes are tested top to bottom, and some branches share one message, such as
        /// IntConstant32, 33, 34 and 42, or RequestCancelledCode and IntConstant26. In every branch
        /// a true be selects the index four above the false one; for example IntConstant31 gives
        /// 29196 instead of 29192. A code that matches no branch falls through to the final pair.
        /// The domain argument is read only when usesDomain is set.
        /// </summary>
        internal static string GetErrorMessage(int value, bool be, string domain = null)
        {
            int index;
            // Only the IntConstant25 and IntConstant27 branches set this flag, so for every other
            // code the placeholder in the text, if any, is left as it is.
            var usesDomain = false;

            if (value == AppConstants.IntConstant31)
            {
                if (be)
                {
                    index = 29196;
                }
                else
                {
                    index = 29192;
                }
            }
            else if (value == AppConstants.IntConstant32 || value == AppConstants.IntConstant33 ||
                     value == AppConstants.IntConstant34 || value == AppConstants.IntConstant42)
            {
                if (be)
                {
                    index = 29204;
                }
                else
                {
                    index = 29200;
                }
            }
            else if (value == AppConstants.IntConstant37)
            {
                if (be)
                {
                    index = 29212;
                }
                else
                {
                    index = 29208;
                }
            }
            else if (value == AppConstants.IntConstant40)
            {
                if (be)
                {
                    index = 29220;
                }
                else
                {
                    index = 29216;
                }
            }
            else if (value == AppConstants.IntConstant41)
            {
                if (be)
                {
                    index = 29228;
                }
                else
                {
                    index = 29224;
                }
            }
            else if (value == AppConstants.IntConstant43)
            {
                if (be)
                {
                    index = 29236;
                }
                else
                {
                    index = 29232;
                }
            }
            else if (value == AppConstants.IntConstant44)
            {
                if (be)
                {
                    index = 29244;
                }
                else
                {
                    index = 29240;
                }
            }
            else if (value == AppConstants.IntConstant21 || value == AppConstants.IntConstant28)
            {
                if (be)
                {
                    index = 29252;
                }
                else
                {
                    index = 29248;
                }
            }
            else if (value == AppConstants.IntConstant22)
            {
                if (be)
                {
                    index = 29260;
                }
                else
                {
                    index = 29256;
                }
            }
            else if (value == AppConstants.RequestCancelledCode || value == AppConstants.IntConstant26)
            {
                if (be)
                {
                    index = 29268;
                }
                else
                {
                    index = 29264;
                }
            }
            else if (value == AppConstants.IntConstant24)
            {
                if (be)
                {
                    index = 29276;
                }
                else
                {
                    index = 29272;
                }
            }
            else if (value == AppConstants.IntConstant25)
            {
                if (be)
                {
                    index = 29284;
                }
                else
                {
                    index = 29280;
                }

                // This branch's message expects the caller's domain to be put in place of
                // CategoryConfig.DomainNamePlaceholder.
                usesDomain = true;
            }
            else if (value == AppConstants.IntConstant27)
            {
                if (be)
                {
                    index = 29292;
                }
                else
                {
                    index = 29288;
                }

                usesDomain = true;
            }
            else if (value == AppConstants.IntConstant16)
            {
                if (be)
                {
                    index = 29300;
                }
                else
                {
                    index = 29296;
                }
            }
            else
            {
                // Default pair, reached by any code not listed above, including zero and unknown
                // or negative codes.
                if (be)
                {
                    index = 29308;
                }
                else
                {
                    index = 29304;
                }
            }

            // The chosen index is not looked up directly: EmbeddedResourceReader.ReadInt32 first
            // turns it into an int, and that int is the id GetString resolves.
            var text = ContentReader.App.Context.GetString(EmbeddedResourceReader.ReadInt32(index));

            // Every occurrence of the placeholder is replaced, not just the first.
            return usesDomain ? text.Replace(CategoryConfig.DomainNamePlaceholder, domain) : text;
        }

    /// <summary>
    /// With no argument or zero, it reports the code from ThreadCallRegistry.CurrentValue instead,
    /// so a code of zero is never reported as itself. The fragments are appended in output order,
    /// so moving an Append moves that part of the report.
    /// </summary>
    private string BuildReport(int value = 0)
    {
        if (value == 0)
        {
            value = ThreadCallRegistry.CurrentValue;
        }

        this.OutputBuffer.Append(HeaderStart);
        this.OutputBuffer.Append(TitleSeparator);
        this.OutputBuffer.Append(Separator);

        // The dark-theme setting selects which nested text is looked up; the same flag also picks
        // SignedTextOn or SignedTextOff a few lines below.
        this.OutputBuffer.Append(this.FindNestedText(CategoryConfig.IsDarkTheme ? PositiveIndex : NegativeIndex));
        this.OutputBuffer.Append(this.FindNestedText(FooterIndex));

        this.OutputBuffer.Append(CodeLabel);
        this.OutputBuffer.Append(BodyStart);
        this.OutputBuffer.Append(CategoryConfig.IsDarkTheme ? SignedTextOn : SignedTextOff);
        this.OutputBuffer.Append(ErrorSuffix);
        // The be flag comes from whether a resource int is non-zero, so every report uses the same
        // variant for a given resource. The domain text is looked up for every code, even though
        // only IntConstant25 and IntConstant27 use it.
        this.OutputBuffer.Append(GetErrorMessage(value, EmbeddedResourceReader.ReadInt32(29312) != 0, this.FindNestedText(DetailIndex)));
        this.OutputBuffer.Append(DetailPrefix);

        // These codes get the link part and all others get the fallback part. IntConstant35 is
        // listed here but has no branch of its own in GetErrorMessage, so it shows the default
        // message with the link part.
        if (value == AppConstants.IntConstant27 || value == AppConstants.IntConstant37 ||
            value == AppConstants.IntConstant32 ||
            value == AppConstants.IntConstant33 || value == AppConstants.IntConstant34 ||
            value == AppConstants.IntConstant42 || value == AppConstants.IntConstant35 ||
            value == AppConstants.IntConstant41 || value == AppConstants.IntConstant44)
        {
            this.OutputBuffer.Append(LinkPrefix);
            this.OutputBuffer.Append(ContentReader.App.Context.GetString(EmbeddedResourceReader.ReadInt32(29316)));
            this.OutputBuffer.Append(LinkSuffix);
        }
        else
        {
            this.OutputBuffer.Append(FallbackPrefix);
            this.OutputBuffer.Append(ContentReader.App.Context.GetString(EmbeddedResourceReader.ReadInt32(29320)));
            this.OutputBuffer.Append(FallbackSuffix);
        }

        this.OutputBuffer.Append(ClosingTag);
        this.OutputBuffer.Append(Footer);

        // The text is captured before the length changes, because setting Length first would cut
        // or pad the buffer and lose the report.
        var strHtml = this.OutputBuffer.ToString();
        this.OutputBuffer.Length = EmbeddedResourceReader.ReadInt32(29324);

        return strHtml;
    }

    private sealed class ParameterResult
    {
        public int Index;
        public ArchiveEntryReader.ParameterPart[] Entries;
        public bool IsActive;
    }

    private sealed class NamedEntryState
    {
        public string Name;
        public ArchiveEntryReader.ParameterPart[] Entries;
    }
        /// <summary>
        /// It has the same fields as RangeSearchState except that its closing flag is IsOpen
        /// instead of IsMatch. The two are distinct types, so one cannot be passed where the other
        /// is expected.
        /// </summary>
        private sealed class RangeState
        {
            public PatternMatcher.Options2 StartRange;
            public PatternMatcher.Options2 EndRange;
            public int Count;
            public ArchiveEntryReader.ParameterPart[] Entries;
            public bool IsOpen;
        }

        private sealed class RangeSearchState
        {
            public PatternMatcher.Options2 StartRange;
            public PatternMatcher.Options2 EndRange;
            public int Count;
            public ArchiveEntryReader.ParameterPart[] Entries;
            public bool IsMatch;
        }

        private sealed class RecordListState
        {
            public ArchiveEntryReader.QueryParameter[] Records;
        }

        /// <summary>
        /// It is the unsealed base of ElementNode, FlaggedRecordHeader, Group, Annotation and
        /// NamedEntryHeader, each of which inherits these four ints.
        /// </summary>
        private class NodeInfo
        {
            public int Depth;
            public int Height;
            public int Width;
            public int Count;
        }

        private sealed class ElementNode : ArchiveEntryReader.NodeInfo
        {
            public string Title;
            public string Description;
            public ArchiveEntryReader.ParameterPart[] Entries;
        }

        /// <summary>
        /// It has the same fields as ElementNode plus IsMatch; since both are sealed, neither can
        /// stand in for the other.
        /// </summary>
        private sealed class FlaggedRecordHeader : ArchiveEntryReader.NodeInfo
        {
            public string Title;
            public string Description;
            public ArchiveEntryReader.ParameterPart[] Entries;
            public bool IsMatch;
        }

        /// <summary>
        /// It is internal and unsealed, so the Entries list in InlineParser can hold
        /// IndexedTextWithCount instances as well as plain ones.
        /// </summary>
        internal class IndexedText
        {
            public int Index;
            public string Text;
        }

        private sealed class IndexedTextWithCount : ArchiveEntryReader.IndexedText
        {
            public int Count;
        }

        private sealed class Group : ArchiveEntryReader.NodeInfo
        {
            public ArchiveEntryReader.QueryParameter[] Records;
        }

        private sealed class Annotation : ArchiveEntryReader.NodeInfo
        {
            public ArchiveEntryReader.ParameterPart[] Entries;
        }

        private sealed class NamedEntryHeader : ArchiveEntryReader.NodeInfo
        {
            public string Name;
            public ArchiveEntryReader.ParameterPart[] Entries;
        }

        /// <summary>
        /// It is the base of Literal, which adds only a Text field to the three ints.
        /// </summary>
        internal class BlockInfo
        {
            public int Size;
            public int Count;
            public int Width;
        }

        private sealed class Literal : ArchiveEntryReader.BlockInfo
        {
            public string Text;
        }

        /// <summary>
        /// Both NamedDirective and FullDirective inherit Size from this type; FullDirective also
        /// carries a PatternMatcher.Options2 range next to its text.
        /// </summary>
        private class Directive
        {
            public int Size;
        }

        private sealed class NamedDirective : ArchiveEntryReader.Directive
        {
            public string Text;
        }

        private sealed class FullDirective : ArchiveEntryReader.Directive
        {
            public string Text;
            public PatternMatcher.Options2 Range;
        }

        private sealed class ParseResult
        {
            public short Code;
            public ArchiveEntryReader.ObjectEntry[] Entries;
        }

        /// <summary>
        /// Arrays of this type are held by RecordListState and Group, and InlineParser keeps a list
        /// of them in RecordEntries.
        /// </summary>
        internal sealed class QueryParameter
        {
            public short Code;
            public string Name;
            public int Value;
            public ArchiveEntryReader.ParameterPart[] Entries;
            public bool IsVisible;
        }

        /// <summary>
        /// It has the same Number, Level and IsEnabled fields as ParameterPart, but holds an
        /// untyped object Value where ParameterPart has a string Description.
        /// </summary>
        private sealed class ObjectEntry
        {
            public int Number;
            public sbyte Level;
            public object Value;
            public bool IsEnabled;
        }

        internal sealed class ParameterPart
        {
            public string Description;
            public int Number;
            public sbyte Level;
            public bool IsEnabled;
        }

        private sealed class ValueBlock
        {
            public int Number;
            public object Value;
        }

        internal sealed class FlagTextEntry
        {
            public string Text;
            public bool IsEnabled;
        }

        /// <summary>
        /// Each group nests its own FlagSet array under one title and flag, while InlineParser also
        /// keeps a flat FlagSets list of the same type.
        /// </summary>
        private sealed class FlaggedTextGroup
        {
            public string Title;
            public bool IsEnabled;
            public ArchiveEntryReader.FlagSet[] Items;
        }

        internal sealed class FlagSet
        {
            public string Text;
            public bool IsEnabled;
            public bool IsDefault;
            public bool IsLocked;
        }

        /// <summary>
        /// It holds two parallel pairs, each a BlockRecord array with its own Options2 range, plus
        /// an index.
        /// </summary>
        private sealed class NameEntry
        {
            public PatternMatcher.BlockRecord[] FirstEntries;
            public PatternMatcher.Options2 FirstRange;
            public PatternMatcher.BlockRecord[] SecondEntries;
            public PatternMatcher.Options2 SecondRange;
            public int Index;
        }

        private sealed class FileSlot
        {
            public string FirstText;
            public int Index;
            public string SecondText;
        }

        private sealed class PendingSpan
        {
            public int Count;
            public int Width;
            public int Height;
            public int Depth;
        }

        internal sealed partial class InlineParser : PatternMatcher.ParamTableReader
        {
            /// <summary>
            /// These readonly name and code arrays can be assigned only in a constructor or
            /// initializer.
            /// </summary>
            private readonly string[] LabelNames;
            private readonly int[] LabelCodes;
            private readonly string AppName, SecondaryText, CopyrightText;
            private readonly string[] ItemNames;
            private readonly int[] ItemCodes;
            private readonly string[] ExtraNames;
            private readonly int[] ExtraCodes;
            /// <summary>
            /// Unlike the readonly arrays above, the Items array and all the list fields below can
            /// be reassigned after construction.
            /// </summary>
            private PatternMatcher.IndexedValue[] Items;
            private System.Collections.Generic.List<ArchiveEntryReader.IndexedText> Entries;
            private System.Collections.Generic.List<ArchiveEntryReader.QueryParameter> RecordEntries;
            private System.Collections.Generic.List<ArchiveEntryReader.ObjectEntry> ObjectEntries;
            private System.Collections.Generic.List<ArchiveEntryReader.ParameterPart> TextEntries;
            private System.Collections.Generic.List<ArchiveEntryReader.ValueBlock> ValueEntries;
            private System.Collections.Generic.List<ArchiveEntryReader.FlagTextEntry> FlagTextEntries;
            private System.Collections.Generic.List<ArchiveEntryReader.FlaggedTextGroup> FlaggedTextGroups;
            private System.Collections.Generic.List<ArchiveEntryReader.FlagSet> FlagSets;
            /// <summary>
            /// This buffer is the parser's own and is separate from the enclosing reader's
            /// OutputBuffer that BuildReport fills and resets.
            /// </summary>
            private System.Text.StringBuilder reportBuffer;
        }
    }
}
