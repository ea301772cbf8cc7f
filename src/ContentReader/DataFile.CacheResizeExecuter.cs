using App.Parsing;
using System;
using System.Collections.Generic;
using System.IO;

namespace ContentReader {
    public static partial class DataFile {
        public sealed partial class CacheResizeExecuter : ParamReader {
            /// <summary>
            /// Scans the cache directory, collects entries to remove up to
            /// CategoryConfig.MaxCacheRemovalsPerPass, deletes their files, and when result ends up false stamps
            /// LastCacheResizeTime with the start time and saves. A true result means the pass stopped
            /// early or took its early return, so the timestamp is left alone.
            /// </summary>
            public bool resize() {
                // Sampled once so the listing filter, the age checks and the stored LastCacheResizeTime
                // all use the same instant.
                int time = Codec.UnixTimeNow();
                string[] files = StringArrayHolder.Value;
                Java.IO.File file = FileHolder.Value;
                RecentFileFilter filter = null;
                try {
                    // Any exception while listing is logged and reported, and the method carries
                    // on with whatever files still holds.
                    file = new Java.IO.File(CategoryConfig.DataDirectory);
                    filter = new RecentFileFilter(time);
                    files = file.List(filter);
                }
                catch (UnauthorizedAccessException exc) {
                    ThreadCallRegistry.Record(AppConstants.IntConstant18, AppConstants.IntConstant03, exc.Message);
                    ThreadCallRegistry.Subscribe(AppConstants.IntConstant05, StringConcatenator.Concat(CategoryConfig.DataDirectory, CategoryConfig.WarningText));
                }
                catch (System.Security.SecurityException exc) {
                    ThreadCallRegistry.Record(AppConstants.IntConstant36, AppConstants.IntConstant03, exc.Message);
                    ThreadCallRegistry.Subscribe(AppConstants.IntConstant05, StringConcatenator.Concat(CategoryConfig.DataDirectory, CategoryConfig.WarningText));
                }
                catch (Exception exc) {
                    ThreadCallRegistry.Record(AppConstants.IntConstant16, AppConstants.IntConstant03, exc.Message);
                    ThreadCallRegistry.Subscribe(AppConstants.IntConstant05, StringConcatenator.Concat(CategoryConfig.DataDirectory, CategoryConfig.WarningText));
                }
                // The Java peers are released on every path, including after a failed listing,
                // because they are only needed for the listing.
                if (filter != null) {
                    filter.Dispose();
                    filter = null;
                }
                if (file != null) {
                    file.Dispose();
                    file = FileHolder.Value;
                }
                // Nothing listed, or the listing failed, means there is no work; the returned flag
                // comes from the resource table.
                if (files == null || StringArrayLength.GetLength(files) == 0)
                    return EmbeddedResourceReader.ReadInt32(44456) != 0;
                bool result = EmbeddedResourceReader.ReadInt32(44460) != 0;
                int value = EmbeddedResourceReader.ReadInt32(44464);
                int fileNum = (int)StringArrayLength.GetLength(files);
                var list = new List<CacheEntry>();
                try {
                    while (value < fileNum) {
                        // Once the list reaches MaxCacheRemovalsPerPass the scan stops and the result flag is
                        // reread, so a capped pass is not recorded as a full one.
                        if (list.Count >= CategoryConfig.MaxCacheRemovalsPerPass) {
                            result = EmbeddedResourceReader.ReadInt32(44468) != 0;
                            break;
                        }
                        var target = files[value];
                        // The position of CharConstant62 splits the name into a prefix that
                        // selects the kind and a hex key after it; the key offsets are counted
                        // from this index.
                        int index = target.IndexOf(AppConstants.CharConstant62);
                        int doubt = PrefixKinds[Codec.FindExactRange(PrefixKeys, target, EmbeddedResourceReader.ReadInt32(44472), index)];
                        if (doubt == KindFile) {
                            // A name with the CacheMarkerSuffix suffix is a marker; its key stops
                            // before the suffix, so the suffix bytes never reach the hash.
                            if (target.EndsWith(CategoryConfig.CacheMarkerSuffix, (StringComparison)EmbeddedResourceReader.ReadInt32(44476))) {
                                var cache = new CacheEntry { Key = new CityHash.uint128(Codec.PackHexBytesRange(target, index + EmbeddedResourceReader.ReadInt32(44480), target.Length - CategoryConfig.CacheMarkerSuffix.Length)), Kind = KindMarker };
                                list.Add(cache);
                                value += EmbeddedResourceReader.ReadInt32(44484);
                                continue;
                            }
                            var hashSource = new CityHash.uint128(Codec.PackHexBytesRange(target, index + EmbeddedResourceReader.ReadInt32(44488), target.Length));
                            // The SecondaryLabel file for this key is read, and its length decides
                            // whether the entry is damaged.
                            var resultCache = FileOperations.ReadFileBytes(StringConcat3.Concatenate(CategoryConfig.DataDirectory, CategoryConfig.SecondaryLabel, hashSource.ToString()), EmbeddedResourceReader.ReadInt32(44492) != 0, EmbeddedResourceReader.ReadInt32(44496) != 0);
                            // An entry is queued for removal when the file is missing, empty, or
                            // its length leaves a remainder above the allowed one, treating it as
                            // not a whole number of records.
                            if (resultCache == null || ByteArrayLength.GetLength(resultCache) == 0 || (int)ByteArrayLength.GetLength(resultCache) % EmbeddedResourceReader.ReadInt32(44500) > EmbeddedResourceReader.ReadInt32(44504)) {
                                var addCache = new CacheEntry { Key = hashSource, Kind = doubt };
                                list.Add(addCache);
                                value += EmbeddedResourceReader.ReadInt32(44508);
                                continue;
                            }
                            else {
                                var limit = EmbeddedResourceReader.ReadInt32(44512);
                                // maxLimit is the number of whole records; any trailing partial
                                // record is ignored.
                                var maxLimit = (int)ByteArrayLength.GetLength(resultCache) / EmbeddedResourceReader.ReadInt32(44520);
                                for (int citation = EmbeddedResourceReader.ReadInt32(44516); citation < maxLimit; citation += EmbeddedResourceReader.ReadInt32(44544)) {
                                    // Each record holds a hash that names a TooltipText file. A
                                    // file whose update value exceeds the threshold forces limit
                                    // to a fixed value and ends the loop; otherwise limit keeps
                                    // the newest creation time seen.
                                    if (FileOperations.TryGetFileStats(StringConcat3.Concatenate(CategoryConfig.DataDirectory, CategoryConfig.TooltipText, Codec.ToHexStringRange(resultCache, citation * EmbeddedResourceReader.ReadInt32(44524), citation * EmbeddedResourceReader.ReadInt32(44528) + EmbeddedResourceReader.ReadInt32(44532))), out int cre, out long update) && update > EmbeddedResourceReader.ReadInt32(44536)) {
                                        limit = EmbeddedResourceReader.ReadInt32(44540);
                                        break;
                                    }
                                    if (limit < cre)
                                        limit = cre;
                                }
                                // The entry is stale only when even its newest related file is at
                                // least CacheMaxAge older than now.
                                if (time - CategoryConfig.CacheMaxAge >= limit) {
                                    var addCache = new CacheEntry { Key = hashSource, Kind = doubt };
                                    list.Add(addCache);
                                    value += EmbeddedResourceReader.ReadInt32(44548);
                                    continue;
                                }
                            }
                        }
                        else if (doubt == FlagCode) {
                            var undeterminedFiledHash = new CityHash.uint128(Codec.PackHexBytesRange(target, index + EmbeddedResourceReader.ReadInt32(44552), target.Length));
                            // A FlagCode entry is removed when its CacheFilePrefix counterpart is
                            // missing or invalid.
                            if (!FileOperations.IsFileValid(StringConcat3.Concatenate(CategoryConfig.DataDirectory, CategoryConfig.CacheFilePrefix, undeterminedFiledHash.ToString()), EmbeddedResourceReader.ReadInt32(44556) != 0)) {
                                var addCache = new CacheEntry { Key = undeterminedFiledHash, Kind = doubt };
                                list.Add(addCache);
                                value += EmbeddedResourceReader.ReadInt32(44560);
                                continue;
                            }
                        }
                        else if (doubt == CountCode) {
                            // A CountCode file of zero bytes is treated as damaged.
                            if (new FileInfo(StringConcatenator.Concat(CategoryConfig.DataDirectory, target)).Length == 0L) {
                                var addCache = new CacheEntry { Key = new CityHash.uint128(Codec.PackHexBytesRange(target, index + EmbeddedResourceReader.ReadInt32(44564), target.Length)), Kind = doubt };
                                list.Add(addCache);
                                value += EmbeddedResourceReader.ReadInt32(44568);
                                continue;
                            }
                        }
                        value += EmbeddedResourceReader.ReadInt32(44572);
                    }
                }
                catch (UnauthorizedAccessException exc) {
                    ThreadCallRegistry.Record(AppConstants.IntConstant18, AppConstants.IntConstant03, exc.Message);
                    ThreadCallRegistry.Subscribe(AppConstants.IntConstant05, StringConcatenator.Concat(CategoryConfig.DataDirectory, CategoryConfig.WarningText));
                }
                catch (System.Security.SecurityException exc) {
                    ThreadCallRegistry.Record(AppConstants.IntConstant36, AppConstants.IntConstant03, exc.Message);
                    ThreadCallRegistry.Subscribe(AppConstants.IntConstant05, StringConcatenator.Concat(CategoryConfig.DataDirectory, CategoryConfig.WarningText));
                }
                catch (Exception exc) {
                    ThreadCallRegistry.Record(AppConstants.IntConstant16, AppConstants.IntConstant03, exc.Message);
                    ThreadCallRegistry.Subscribe(AppConstants.IntConstant05, StringConcatenator.Concat(CategoryConfig.DataDirectory, CategoryConfig.WarningText));
                }
                int cacheIndex = EmbeddedResourceReader.ReadInt32(44576);
                int cacheMax = list.Count;
                while (cacheIndex < cacheMax) {
                    var cache = list[cacheIndex];
                    // A KindFile entry removes both the CacheFilePrefix and SecondaryLabel files for
                    // the key, so no half of a pair is left behind.
                    if (cache.Kind == KindFile) {
                        var delHash = cache.Key.ToString();
                        FileOperations.DeleteFile(StringConcat3.Concatenate(CategoryConfig.DataDirectory, CategoryConfig.CacheFilePrefix, delHash), EmbeddedResourceReader.ReadInt32(44580) != 0, EmbeddedResourceReader.ReadInt32(44584) != 0);
                        FileOperations.DeleteFile(StringConcat3.Concatenate(CategoryConfig.DataDirectory, CategoryConfig.SecondaryLabel, delHash), EmbeddedResourceReader.ReadInt32(44588) != 0, EmbeddedResourceReader.ReadInt32(44592) != 0);
                    }
                    else if (cache.Kind == KindMarker) {
                        // The marker path is built from five parts: directory, CacheFilePrefix, key
                        // and two fixed suffix strings.
                        var tmp = StringArrayFactory.CreateArray(EmbeddedResourceReader.ReadInt32(44596));
                        tmp[EmbeddedResourceReader.ReadInt32(44600)] = CategoryConfig.DataDirectory;
                        tmp[EmbeddedResourceReader.ReadInt32(44604)] = CategoryConfig.CacheFilePrefix;
                        tmp[EmbeddedResourceReader.ReadInt32(44608)] = cache.Key.ToString();
                        tmp[EmbeddedResourceReader.ReadInt32(44612)] = AppConstants.StringConstant02;
                        tmp[EmbeddedResourceReader.ReadInt32(44616)] = AppConstants.StringConstant25;
                        FileOperations.DeleteFile(StringArrayConcat.JoinStrings(tmp), EmbeddedResourceReader.ReadInt32(44620) != 0, EmbeddedResourceReader.ReadInt32(44624) != 0);
                    }
                    else if (cache.Kind == FlagCode)
                        FileOperations.DeleteFile(StringConcat3.Concatenate(CategoryConfig.DataDirectory, CategoryConfig.SecondaryLabel, cache.Key.ToString()), EmbeddedResourceReader.ReadInt32(44628) != 0, EmbeddedResourceReader.ReadInt32(44632) != 0);
                    else if (cache.Kind == CountCode)
                        FileOperations.DeleteFile(StringConcat3.Concatenate(CategoryConfig.DataDirectory, CategoryConfig.TooltipText, cache.Key.ToString()), EmbeddedResourceReader.ReadInt32(44636) != 0, EmbeddedResourceReader.ReadInt32(44640) != 0);
                    cacheIndex += EmbeddedResourceReader.ReadInt32(44644);
                }
                list.Clear();
                // The run time is saved only after a full pass, so an interrupted pass is picked
                // up again on the next call.
                if (!result) {
                    CategoryConfig.LastCacheResizeTime = time;
                    SaveCache();
                }
                return result;
            }
            private sealed class CacheEntry {
                public CityHash.uint128 Key;
                public int Kind;
            }
            /// <summary>
            /// Cache file name prefixes, searched with FindExactRange, and the kind code at the
            /// same position in PrefixKinds; the four kind codes below tell the cache files apart.
            /// Hidden like the other constants; no value is known.
            /// </summary>
            private static readonly string[] PrefixKeys;
            private static readonly int[] PrefixKinds;
            private static readonly int KindFile;
            private static readonly int KindMarker;
            private static readonly int FlagCode;
            private static readonly int CountCode;
            /// <summary>
            /// Persists the CategoryConfig settings after resize has stamped LastCacheResizeTime, through
            /// the settings file writer.
            /// </summary>
            private static bool SaveCache() {
                return new SettingExecuter().output();
            }
            /// <summary>
            /// Lists the cache directory. Names starting with WarningText are accepted or rejected
            /// by their last-write age against CacheMaxAge, and every other name gets a fixed
            /// answer from the resource table.
            /// </summary>
            private sealed class RecentFileFilter : Java.Lang.Object, Java.IO.IFilenameFilter {
                private int maxAgeDays;
                /// <summary>
                /// The argument is a Unix time in the same units as UnixTimeNow, not a count of
                /// days.
                /// </summary>
                public RecentFileFilter(int time) {
                    maxAgeDays = time;
                }
                public bool Accept(Java.IO.File dir, string name) {
                    if (name.StartsWith(CategoryConfig.WarningText, (StringComparison)EmbeddedResourceReader.ReadInt32(52468))) {
                        // The age test compares the time given to the constructor, less
                        // CacheMaxAge, with the file's last-write time; whether a newer or an
                        // older file is accepted depends on the stored constant.
                        return (maxAgeDays - CategoryConfig.CacheMaxAge < Codec.UnixTimeFrom(File.GetLastWriteTime(StringConcatenator.Concat(CategoryConfig.DataDirectory, name))) ? 1 : 0) == EmbeddedResourceReader.ReadInt32(52472);
                    }
                    return EmbeddedResourceReader.ReadInt32(52476) != 0;
                }
            }
        }
        public sealed partial class CategoryReader : ParamReader {
            private readonly string[] tagNames;
            private readonly int[] LabelCodes;
            /// <summary>
            /// tagNames and LabelCodes are filled side by side, so the entry at a position in one
            /// belongs with the entry at the same position in the other, and reordering either
            /// breaks the pairing.
            /// </summary>
            public CategoryReader() {
                string[] firefox = StringArrayFactory.CreateArray(EmbeddedResourceReader.ReadInt32(45028));
                firefox[EmbeddedResourceReader.ReadInt32(45032)] = ResourceStrings.ReadString(28626);
                firefox[EmbeddedResourceReader.ReadInt32(45036)] = ResourceStrings.ReadString(29209);
                firefox[EmbeddedResourceReader.ReadInt32(45040)] = ResourceStrings.ReadString(29382);
                tagNames = firefox;
                int[] chrome = IntArrayFactory.CreateIntArray(EmbeddedResourceReader.ReadInt32(45044));
                chrome[EmbeddedResourceReader.ReadInt32(45048)] = CodeAlpha;
                chrome[EmbeddedResourceReader.ReadInt32(45052)] = CodeBeta;
                chrome[EmbeddedResourceReader.ReadInt32(45056)] = CodeGamma;
                LabelCodes = chrome;
            }
            private static readonly int CategoryCount = EmbeddedResourceReader.ReadInt32(45060);
            private static readonly int CodeAlpha = EmbeddedResourceReader.ReadInt32(45064);
            private static readonly int CodeBeta = EmbeddedResourceReader.ReadInt32(45068);
            private static readonly int CodeGamma = EmbeddedResourceReader.ReadInt32(45072);
        }
    }
}
