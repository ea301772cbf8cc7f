/*
 * Loads an archive entry's text and image thumbnails through a file cache, downloading via
 * PatternMatcher.GetEntry when a refresh is requested or the cached files are absent. Initialize
 * reads a text file, fills the reader's fields, then parses the text or falls back to ResolveZone.
 * LoadBitmap and CheckCache are staged: the caller passes stage by ref, stage 0 does any download
 * into the cache file named from the data directory, prefix and url hash and then advances stage,
 * and later calls work only on the files already on disk. LoadBitmap scales the downloaded image
 * to thumbnail size, saves it as WebP under a path keyed by a hash of the name, and on later calls
 * reads that file back. Outcomes come back as the Result and Status codes rather than exceptions.
 */
using Android.Graphics;

using System;

namespace App.Parsing
{
    internal sealed partial class ArchiveEntryReader : PatternMatcher
    {
        /// <summary>
        /// Every field is assigned before the text is checked, so Offset, names, code page, version
        /// and hash are set even when reading or parsing fails.
        /// </summary>
        private bool Initialize(long netBehavior, string name, string filePath, ContentReader.CityHash.uint128 hash, int index, int version)
        {
            string text = FileOperations.ReadTextFile(filePath, EmbeddedResourceReader.ReadInt32(28792) != 0, EmbeddedResourceReader.ReadInt32(28796) != 0);
            Offset = netBehavior;
            DefaultName = name;
            DefaultPath = name;
            PageCodePage = AppConstants.TextCodePage;
            Version = version;
            ContentHash = hash;

            // A null read returns a flag taken from the embedded resource without parsing.
            if (text == null)
            {
                return EmbeddedResourceReader.ReadInt32(28800) != 0;
            }

            // Empty text is recorded against the entry name before returning, so it can be told
            // apart from a failed read.
            if (text.Length == 0)
            {
                ThreadCallRegistry.Record(AppConstants.IntConstant31, AppConstants.IntConstant08, name);
                return EmbeddedResourceReader.ReadInt32(28804) != 0;
            }

            // Parsed content goes into Blocks; only when TryParse fails does the zone at the given
            // index get resolved.
            if (TryParse(text, Blocks, IsCompressed, EmbeddedResourceReader.ReadInt32(28808) != 0))
            {
                return EmbeddedResourceReader.ReadInt32(28812) != 0;
            }

            return ResolveZone(index, EmbeddedResourceReader.ReadInt32(28816) != 0);
        }


        /**
     * Здесь есть метод, который возвращает сжатую версию картинки
     * дополнительно с ней можно работать
     */
        public static Bitmap LoadBitmap(long netBehavior, ref int stage, string name,
          string url, ContentReader.CityHash.uint128 urlHash, int viewType, out int errorCode)
        {
            // Outside stage 0 sourcePath keeps this holder value, and the decode step rebuilds the
            // source path if it is null.
            string sourcePath = StringHolder.Value;
            string folder = CategoryConfig.DataDirectory;
            string label = CategoryConfig.CacheFilePrefix;
            // The thumbnail path is keyed by a hash of the name plus a suffix, while the
            // downloaded source is keyed by urlHash.
            ContentReader.CityHash.uint128 resizedHash = ContentReader.CityHash.ComputeHash(StringConcatenator.Concat(name, CategoryConfig.ResizedImageKeySuffix));
            string resizedPath = StringConcat3.Concatenate(folder, label, resizedHash.ToString());

            // This starting code survives to the end unless a later step replaces it; the final
            // assignment keeps any nonzero value.
            errorCode = EmbeddedResourceReader.ReadInt32(28936);

            if (stage == 0)
            {
                sourcePath = StringConcat3.Concatenate(CategoryConfig.DataDirectory, CategoryConfig.CacheFilePrefix, urlHash.ToString());

                // && binds tighter than ||, so this reads as refresh requested, or neither the
                // thumbnail nor the source file exists; an existing file of either kind skips the
                // download.
                if (PatternMatcher.IsRefreshRequested(netBehavior) ||
                    !FileOperations.FileExists(resizedPath, EmbeddedResourceReader.ReadInt32(28940) != 0) &&
                    !FileOperations.FileExists(sourcePath, EmbeddedResourceReader.ReadInt32(28944) != 0))
                {
                    // The response is retired right after its body is read, before the body is
                    // checked, so it is released on both paths.
                    var response = PatternMatcher.GetEntry(netBehavior, name, urlHash, url, null,
                        AppConstants.IntConstant55, ResponseCallback.FlagForceNetwork | ResponseCallback.FlagSaveToFile | ResponseCallback.ProtocolVersion, null, viewType);
                    if (response == null)
                    {
                        errorCode = ResultMissing;
                        return null;
                    }

                    byte[] imgBytes = response.ReadBody();
                    PatternMatcher.Retire(netBehavior, response);
                    if (imgBytes == null)
                    {
                        // A null body gives ResultSuccess only when the registry's current value
                        // matches one of two constants; otherwise ResultDeferred.
                        errorCode = ThreadCallRegistry.CurrentValue == AppConstants.IntConstant31 || ThreadCallRegistry.CurrentValue == AppConstants.IntConstant40
                            ? ResultSuccess
                            : ResultDeferred;
                        return null;
                    }

                    // Marks that a fresh download happened; the final assignment returns this code
                    // instead of StatusCached if it is nonzero.
                    errorCode = ResultComplete;
                }

                // Advancing stage keeps the next call with the same ref variable from downloading
                // again.
                stage = stage + EmbeddedResourceReader.ReadInt32(28948);
            }

            Bitmap bitmap = AndroidBitmapHolder.Value;

            // A thumbnail is built only past the stage threshold and only when none is saved yet;
            // otherwise control falls to reading the saved thumbnail.
            if (stage > EmbeddedResourceReader.ReadInt32(28952) &&
                !FileOperations.FileExists(resizedPath, EmbeddedResourceReader.ReadInt32(28956) != 0))
            {
                string path = sourcePath ?? StringConcat3.Concatenate(CategoryConfig.DataDirectory, CategoryConfig.CacheFilePrefix, urlHash.ToString());
                bool isResized = EmbeddedResourceReader.ReadInt32(28960) != 0;
                // Sizes are in pixels: a thumbnail width of 100 with a DipUnit of 2 gives a
                // requiredWidth of 200.
                float requiredWidth = CategoryConfig.ThumbnailWidth * ContentReader.App.Instance.DipUnit;
                float requiredHeight = CategoryConfig.ThumbnailHeight * ContentReader.App.Instance.DipUnit;
                var options = new BitmapFactory.Options();
                Bitmap bitmap2 = AndroidBitmapHolder.Value;
                Matrix matrix2 = MatrixHolder.Value;
                try
                {
                    //Декодируем файл, а затем изменжаем размер картинки
                    options.InJustDecodeBounds = EmbeddedResourceReader.ReadInt32(28964) != 0;
                    // A null OutMimeType after this decode means the file was not recognised as an
                    // image.
                    BitmapFactory.DecodeFile(path, options);

                    if (options.OutMimeType == null)
                    {
                        options.Dispose();
                        options = null;
                        errorCode = ResultDeferred;
                        return AndroidBitmapHolder.Value;
                    }

                    //Подобранное оптимальное соотношение
                    int sampleSize = (options.OutWidth >= options.OutHeight) ? (int)(options.OutWidth / requiredWidth) : (int)(options.OutHeight / requiredHeight);
                    // The sample size comes from the longer side: a 2000x1000 file with
                    // requiredWidth 200 gives 2000/200 = 10, applied only above the threshold.
                    options.InJustDecodeBounds = EmbeddedResourceReader.ReadInt32(28968) != 0;
                    if (sampleSize > EmbeddedResourceReader.ReadInt32(28972))
                    {
                        options.InSampleSize = sampleSize;
                    }

                    // This decode uses the sample size, so the full-resolution image is not loaded
                    // when a sample size is set.
                    bitmap2 = BitmapFactory.DecodeFile(path, options);

                    options.Dispose();
                    options = null;

                    if (bitmap2 == null)
                    {
                        errorCode = ResultDeferred;
                        return AndroidBitmapHolder.Value;
                    }

                    // The ratio fits the longer side exactly: a decoded 250x125 image with
                    // requiredWidth 200 scales by 0.8 to 200x100.
                    float ratio = (bitmap2.Width >= bitmap2.Height) ? requiredWidth / bitmap2.Width : requiredHeight / bitmap2.Height;

                    matrix2 = new Matrix();
                    matrix2.PostScale(ratio, ratio);

                    // CreateBitmap applies the matrix to produce a scaled copy, after which the
                    // intermediate decode is recycled and disposed.
                    bitmap = Bitmap.CreateBitmap(bitmap2, EmbeddedResourceReader.ReadInt32(28976), EmbeddedResourceReader.ReadInt32(28980),
                        bitmap2.Width, bitmap2.Height, matrix2, EmbeddedResourceReader.ReadInt32(28984) != 0);

                    try
                    {
                        bitmap2.Recycle();
                    }
                    catch
                    {
                    }
                    bitmap2.Dispose();

                    // After disposal bitmap2 is swapped for the holder value, so the cleanup below
                    // refers to that instead of the disposed decode.
                    bitmap2 = AndroidBitmapHolder.Value;
                    // Set only at the end of the try, so any exception leaves isResized at its
                    // start value and sends control to the cleanup branch.
                    isResized = EmbeddedResourceReader.ReadInt32(28988) != 0;
                }
                catch (Exception e)
                {
                    // The exception is not rethrown; its message is recorded and the name
                    // subscribed, and the method continues to cleanup.
                    ThreadCallRegistry.Record(AppConstants.IntConstant30, AppConstants.IntConstant03, e.Message);
                    ThreadCallRegistry.Subscribe(AppConstants.IntConstant08, name);
                }

                // The matrix is disposed whether or not the try block completed.
                if (matrix2 != null)
                {
                    matrix2.Dispose();
                }
                // On failure every object still held is recycled and disposed, and the caller gets
                // null with ResultDeferred.
                if (!isResized)
                {
                    if (options != null)
                    {
                        options.Dispose();
                    }

                    if (bitmap2 != null)
                    {
                        try
                        {
                            bitmap2.Recycle();
                        }
                        catch
                        {
                        }
                        bitmap2.Dispose();
                    }

                    if (bitmap != null)
                    {
                        try
                        {
                            bitmap.Recycle();
                        }
                        catch
                        {
                        }
                        bitmap.Dispose();
                    }
                    errorCode = ResultDeferred;
                    return null;
                }

                // When the save fails, the scaled bitmap is freed and null is returned with
                // ResultDeferred.
                if (!FileOperations.SaveBitmapAsWebp(resizedPath, bitmap, EmbeddedResourceReader.ReadInt32(28992) != 0))
                {
                    try
                    {
                        bitmap.Recycle();
                    }
                    catch
                    {
                    }
                    bitmap.Dispose();
                    errorCode = ResultDeferred;
                    return null;
                }

                // A code set during stage 0, such as ResultComplete after a download, is kept;
                // otherwise StatusCached reports a cache hit.
                errorCode = errorCode != 0 ? errorCode : StatusCached;
                return bitmap;
            }

            //Уменьшенная версия существует. Читаем и возвращаем.
            bool isDecoded = EmbeddedResourceReader.ReadInt32(28996) != 0;
            // This path reads the saved thumbnail without sampling, because it was already scaled
            // when saved.
            try
            {
                bitmap = BitmapFactory.DecodeFile(resizedPath);

                //Если это не изображение, то что-то не то
                if (bitmap == null)
                {
                    errorCode = ResultDeferred;
                    // A file that does not decode returns the holder value rather than null, while
                    // an exception ends with null further down.
                    return AndroidBitmapHolder.Value;
                }

                isDecoded = EmbeddedResourceReader.ReadInt32(29000) != 0;
            }
            catch (Exception e)
            {
                ThreadCallRegistry.Record(AppConstants.IntConstant30, AppConstants.IntConstant03, e.Message);
                ThreadCallRegistry.Subscribe(AppConstants.IntConstant08, name);
            }

            if (!isDecoded)
            {
                errorCode = ResultDeferred;
                return null;
            }

            errorCode = StatusCached;

            return bitmap;
        }


        /// <summary>
        /// Runs the same staged download as LoadBitmap without decoding and reports only a status
        /// code, passing the caller's flags to GetEntry.
        /// </summary>
        public static int CheckCache(long netBehavior, ref int stage, string name,
          string url, ContentReader.CityHash.uint128 urlHash, int viewType, int flags)
        {
            if (stage == 0)
            {
                // When a refresh is requested the || short-circuits, CheckFileState is not called,
                // and exist keeps this resource value.
                var exist = EmbeddedResourceReader.ReadInt32(29164) != 0;
                if (PatternMatcher.IsRefreshRequested(netBehavior) ||
                  !FileOperations.CheckFileState(StringConcat3.Concatenate(CategoryConfig.DataDirectory, CategoryConfig.CacheFilePrefix, urlHash.ToString()),
                    out exist, EmbeddedResourceReader.ReadInt32(29168) != 0))
                {
                    // When the state check reports the file exists, an event is recorded and
                    // ResultSuccess is returned without downloading.
                    if (exist)
                    {
                        ThreadCallRegistry.Record(AppConstants.IntConstant31, AppConstants.IntConstant01, EmbeddedResourceReader.ReadInt32(29172));
                        return ResultSuccess;
                    }

                    var response = PatternMatcher.GetEntry(netBehavior, name, urlHash, url, null,
                      AppConstants.IntConstant55, flags, null, viewType);
                    if (response == null)
                    {
                        return ResultMissing;
                    }
                    var body = response.ReadBody();
                    PatternMatcher.Retire(netBehavior, response);

                    // A null body maps to the same registry test as in LoadBitmap, with the
                    // branches written the other way round.
                    if (body == null)
                    {
                        if (ThreadCallRegistry.CurrentValue != AppConstants.IntConstant31 && ThreadCallRegistry.CurrentValue != AppConstants.IntConstant40)
                        {
                            return ResultDeferred;
                        }

                        return ResultSuccess;
                    }
                }

                // Only reached when no download was needed or the body was non-null, so the next
                // call skips stage 0.
                stage = stage + EmbeddedResourceReader.ReadInt32(29176);
            }
            else if (stage < EmbeddedResourceReader.ReadInt32(29180))
            {
                // Between stage 1 and the threshold the cached file is checked again, and a failed
                // check records one of two codes chosen by isJsonGone.
                bool isJsonGone;
                if (!FileOperations.CheckFileState(StringConcat3.Concatenate(CategoryConfig.DataDirectory, CategoryConfig.CacheFilePrefix, urlHash.ToString()),
                  out isJsonGone, EmbeddedResourceReader.ReadInt32(29184) != 0))
                {
                    ThreadCallRegistry.Record(!isJsonGone ? AppConstants.IntConstant21 : AppConstants.IntConstant31,
                        AppConstants.IntConstant01, EmbeddedResourceReader.ReadInt32(29188));

                    return isJsonGone ? ResultSuccess : ResultDeferred;
                }
            }

            // Stage 0 after a cache hit or download, later stages whose check passes, and stages
            // at or past the threshold all end here.
            return ResultComplete;
        }

    }
}
