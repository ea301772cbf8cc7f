using System;
using System.IO;
using System.Linq;
using System.Text;
using App.Parsing;
using Xunit;
using PM = App.Parsing.PatternMatcher;

namespace DorleZa.Tests
{
    // Rules of the infrastructure under the jobs (file layer, buffered reader, matcher helpers) on
    // the paths that run without reading a hidden constant. Inputs that must hold one of the
    // unassigned constants are built from the constant itself, never from a guessed value.
    public class InfrastructureTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "dz-infra-" + Guid.NewGuid().ToString("N"));

        public InfrastructureTests() { Directory.CreateDirectory(dir); }

        public void Dispose() { try { Directory.Delete(dir, true); } catch (IOException) { } }

        string NewFile(string name, byte[] data)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllBytes(path, data);
            return path;
        }

        // Data folders (App start, ModifiedUtf7.InitializePaths): the folder is accepted when the check finds it, else made.
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void EnsureDirectoryAcceptsOrMakesTheFolder(bool checkExisting)
        {
            string path = Path.Combine(dir, "sub", "data");
            Directory.CreateDirectory(path);
            Assert.True(FileOperations.EnsureDirectory(path, checkExisting));
            Assert.True(Directory.Exists(path));
        }

        // Cache/data-file checks: a missing file answers false and leaves every output at 0/false, without logging; TouchFile with create makes it.
        [Fact]
        public void MissingFileIsReportedAbsentWithZeroedOutputs()
        {
            string path = Path.Combine(dir, "missing");
            Assert.False(FileOperations.TryGetLastWriteTime(path, out int time));
            Assert.Equal(0, time);
            Assert.False(FileOperations.TryGetFileStats(path, out int time2, out long length));
            Assert.Equal(0, time2);
            Assert.Equal(0L, length);
            Assert.False(FileOperations.IsModifiedWithin(path, 60, true));
            Assert.False(FileOperations.TouchFile(path, out int touched, create: false));
            Assert.Equal(0, touched);
            Assert.False(File.Exists(path));
            Assert.False(FileOperations.FileExists(path));
            Assert.False(FileOperations.CheckFileExists(path, out bool pending));
            Assert.False(pending);
            Assert.False(FileOperations.CheckFileState(path, out bool empty));
            Assert.False(empty);
            Assert.False(FileOperations.IsFileValid(path));
            // With create on, TouchFile makes the missing file; reading its time back then fails on a
            // hidden constant, and logging that stops at another.
            Host.StopsAt(() => FileOperations.TouchFile(path, out _), 42840, "TouchFile");
            Assert.True(File.Exists(path));
        }

        // Downloaded/cached files: an empty file exists, but counts as absent (and not fresh) once checkEmpty is set.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void EmptyFileCountsOnlyWithoutCheckEmpty(bool checkEmpty)
        {
            string path = NewFile("empty", new byte[0]);
            Assert.Equal(!checkEmpty, FileOperations.FileExists(path, checkEmpty));
            Assert.Equal(!checkEmpty, FileOperations.CheckFileExists(path, out _, checkEmpty));
            Assert.Equal(!checkEmpty, FileOperations.CheckFileState(path, out bool empty, checkEmpty));
            Assert.True(empty);
            if (checkEmpty) Assert.False(FileOperations.IsModifiedWithin(path, int.MaxValue, true));
            string full = NewFile("full", new byte[] { 1 });
            Assert.True(FileOperations.CheckFileState(full, out bool fullEmpty, checkEmpty));
            Assert.False(fullEmpty);
        }

        // Deleting data/cache files: true means the file is gone, also when it never existed, with or without the existence check.
        [Theory]
        [InlineData(true, true)]
        [InlineData(true, false)]
        [InlineData(false, true)]
        [InlineData(false, false)]
        public void DeleteFileReportsTheFileGone(bool exists, bool skipExistenceCheck)
        {
            string path = Path.Combine(dir, "victim");
            if (exists) File.WriteAllBytes(path, new byte[] { 1, 2 });
            Assert.True(FileOperations.DeleteFile(path, skipExistenceCheck));
            Assert.False(File.Exists(path));
        }

        // Read side of the data files: the whole file comes back byte for byte; an empty file is empty text; a missing one (checked) is null.
        [Theory]
        [InlineData(-1)]
        [InlineData(0)]
        public void ReadFileBytesReturnsTheWholeFileOrNull(int size)
        {
            string path = Path.Combine(dir, "data");
            byte[] data = size < 0 ? null : Enumerable.Range(0, size).Select(i => (byte)(i * 7)).ToArray();
            if (data != null) File.WriteAllBytes(path, data);
            Assert.Equal(data, FileOperations.ReadFileBytes(path, skipExistenceCheck: false));
            Assert.Equal(size < 0 ? null : string.Empty, FileOperations.ReadTextFile(path, skipExistenceCheck: false));
        }

        // Readers of CATEGORY/DOMAIN files (DataFile.DomainReaders.cs): TryOpen accepts a file, or a folder when mustBeFile is off.
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void BufferedFileReaderOpensFileOrFolder(bool asFolder)
        {
            string path = asFolder ? dir : NewFile("open", new byte[] { 1 });
            var reader = new BufferedFileReader();
            Assert.True(reader.TryOpen(path, mustBeFile: !asFolder));
            reader.Close();
        }

        static sbyte[] DistinctKinds(int count, params sbyte[] taken)
        {
            return Enumerable.Range(-128, 256).Select(i => (sbyte)i).Where(k => !taken.Contains(k)).Take(count).ToArray();
        }

        // Break rules of the page renderer (ArchiveEntryReader.Zones): a rule holds when every record has the mask/hash
        // bits and names the block's tag (or any tag); the span is the block, or its whole element cut at last.
        [Theory]
        [InlineData("none", false, -1, -1)]
        [InlineData("any", false, 3, 3)]
        [InlineData("any", true, 3, 6)]
        [InlineData("anyShort", true, 3, 5)]
        [InlineData("sameTag", false, 3, 3)]
        [InlineData("otherTag", false, -1, -1)]
        [InlineData("missingBits", false, -1, -1)]
        [InlineData("oneRecordFails", false, -1, -1)]
        public void FindBreakHoldsOnlyForMatchingRules(string rule, bool wholeElement, int start, int end)
        {
            short[] tags = Enumerable.Range(1, 100).Select(i => (short)i).Where(t => t != PM.ShortTable04 && t != PM.ShortTable05).Take(2).ToArray();
            var block = new PM.Block { Flags = tags[0], Depth = (short)(rule == "anyShort" ? 5 : 9) };
            PM.BlockRecord Rec(short flags, uint bits = 3u) => new PM.BlockRecord { Flags = flags, Hash = bits };
            PM.BlockRecord[][] rules;
            switch (rule)
            {
                case "none": rules = new[] { null, new PM.BlockRecord[0] }; break;
                case "any": case "anyShort": rules = new[] { new[] { Rec(PM.ShortTable05) } }; break;
                case "sameTag": rules = new[] { new[] { Rec(tags[1]) }, new[] { Rec(tags[0]) } }; break;
                case "otherTag": rules = new[] { new[] { Rec(tags[1]) } }; break;
                case "missingBits": rules = new[] { new[] { Rec(PM.ShortTable05, 1u) } }; break;
                default: rules = new[] { new[] { Rec(PM.ShortTable05), Rec(tags[1]) } }; break;
            }
            PM.BreakResult found = new PM().FindBreak(block, 3, 3, 6, 1u, 2u, wholeElement, rules);
            Assert.Equal(start, found.Start);
            Assert.Equal(end, found.End);
        }

        // Attributes written into a rendered tag: only tokens of an enabled part of their kind are written, under the part's
        // name; a list value is joined, a value-less token is written as its name, separators match by number.
        [Fact]
        public void WriteEntriesWritesOnlyEnabledPartsUnderTheirNames()
        {
            sbyte sep = PM.KindSeparator;
            sbyte[] k = DistinctKinds(4, sep);
            sbyte plainMode = DistinctKinds(1, PM.KindRight)[0];
            var tokens = new[]
            {
                new PM.ParsedToken { Kind = k[0], Mode = plainMode, Payload = "v1" },
                new PM.ParsedToken { Kind = k[1], Mode = PM.KindRight, Payload = new[] { "a", "b" } },
                new PM.ParsedToken { Kind = k[2], Mode = plainMode, Payload = "hidden" },
                new PM.ParsedToken { Kind = k[3], Mode = plainMode, Payload = "unlisted" },
                new PM.ParsedToken { Kind = k[0], Mode = plainMode },
                new PM.ParsedToken { Kind = sep, Size = 7, Mode = plainMode, Payload = "s7" },
                new PM.ParsedToken { Kind = sep, Size = 8, Mode = plainMode, Payload = "s8" },
            };
            var parts = new[]
            {
                new ArchiveEntryReader.ParameterPart { Level = k[0], Description = "alt", IsEnabled = true },
                new ArchiveEntryReader.ParameterPart { Level = k[1], Description = "list", IsEnabled = true },
                new ArchiveEntryReader.ParameterPart { Level = k[2], Description = "off", IsEnabled = false },
                new ArchiveEntryReader.ParameterPart { Level = sep, Number = 7, Description = "sep", IsEnabled = true },
            };
            var writer = new StringBuilder();
            new PM().WriteEntries(tokens, 0, 0, PM.ShortTable05, parts, writer);
            char sp = AppConstants.SpaceChar, eq = AppConstants.KeyValueSeparator, q = AppConstants.PrimaryQuoteChar, q2 = AppConstants.AlternateQuoteChar;
            string expected = sp + "alt" + eq + q + "v1" + q
                + sp + "list" + eq + q2 + "a" + sp + "b" + q2
                + sp + "alt"
                + sp + "sep" + eq + q + "s7" + q;
            Assert.Equal(expected, writer.ToString());
        }

        // Links named by a page (refresh/base targets): no link gives the page address; an unresolvable link is kept only when keepLink is set.
        [Theory]
        [InlineData(null, true, "http://host/page", "http://host/page")]
        [InlineData("next.html", true, null, "next.html")]
        [InlineData("next.html", false, null, null)]
        [InlineData("", true, "http://host/page", "")]
        [InlineData("", false, "http://host/page", "http://host/page")]
        public void ExtractValueFallsBackToLinkOrPageAddress(string link, bool keepLink, string page, string expected)
        {
            var matcher = new PM { DefaultName = page };
            Assert.Equal(expected, matcher.ExtractValue(link, keepLink, null));
        }

        // Loading the next entry (ArchiveEntryReader): LoadSettings empties the page state but keeps the capture slots' size.
        [Fact]
        public void LoadSettingsEmptiesThePageState()
        {
            var matcher = new PM
            {
                Tokens = new[] { new PM.BreakResult { Start = 2, End = 4 } },
                Blocks2 = new PM.BlockRecord[1][], OverflowBlocks = new PM.BlockRecord[1][], Keys = new PM.CellKey[1],
                DefaultName = "http://host/a", DefaultPath = "http://host/b", PageCodePage = 5,
                IsFlagThree = true, IsFlagFour = true, IsFlagFive = true,
            };
            matcher.Blocks.Add(new PM.Block());
            matcher.OutputBuffer.Append("o");
            matcher.ErrorBuffer.Append("e");
            matcher.ScratchBuffer.Append("s");
            matcher.LoadSettings();
            Assert.Empty(matcher.Blocks);
            Assert.Equal(string.Empty, matcher.OutputBuffer.ToString() + matcher.ErrorBuffer + matcher.ScratchBuffer);
            Assert.Equal(new[] { default(PM.BreakResult) }, matcher.Tokens);
            Assert.Null(matcher.Blocks2);
            Assert.Null(matcher.OverflowBlocks);
            Assert.Null(matcher.Keys);
            Assert.Null(matcher.DefaultName);
            Assert.Null(matcher.DefaultPath);
            Assert.Equal(0, matcher.PageCodePage);
            Assert.False(matcher.IsFlagThree || matcher.IsFlagFour || matcher.IsFlagFive);
        }
    }
}
