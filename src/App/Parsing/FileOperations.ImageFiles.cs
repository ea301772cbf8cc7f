/*
 * Copies an image file to a new path and writes bitmaps out as WebP files, reporting failures
 * through ThreadCallRegistry. BeginImageCopy reads only the image header to learn its MIME type
 * and picks the destination extension from it. It then opens both streams and starts an
 * asynchronous read. OnChunkRead and OnChunkWritten then pass one shared state array back and
 * forth, reading and writing a chunk at a time until the source is exhausted. SaveBitmapAsWebp is
 * a separate synchronous path. It shares the same bounded, randomized retry rule for failures that
 * happen before its stream opens.
 */
using Android.Graphics;
using System;
using System.IO;
using System.Linq;
using System.Threading;
#pragma warning disable CS0618 // Type or member is obsolete
namespace App.Parsing
{
    internal static partial class FileOperations
    {
        /// <summary>
        /// Returns true as soon as the first read is queued, not when the copy is finished.
        /// Completion is reported later from OnChunkRead through ContentReader.App.displayResult,
        /// and callers get no signal when an asynchronous step fails. With checkExists false, a
        /// missing source surfaces as a FileNotFoundException from the probe or the open instead of
        /// the early return.
        /// </summary>
        public static bool BeginImageCopy(string sourcePath, string destinationBase, bool checkExists = true, bool retry = false)
        {
            bool success = false;
            int retryCount = 0;
            string destinationPath = null;
            string mimeType = null;
            // One buffer serves the whole copy. This works because a read and a write are never in
            // flight at the same time: each callback starts the next operation only after ending
            // its own.
            byte[] buffer = new byte[AppConstants.FileBufferSize];
            FileStream sourceStream = null;
            FileStream destinationStream = null;
            BitmapFactory.Options options = null;
            // The loop runs again only through the continue statements in the retry branches;
            // every other path reaches the break after the try. Locals declared before the loop
            // survive a retry, so work that already succeeded is not repeated.
            while (true)
            {
                try
                {
                    // Runs again on every retry pass, so a source deleted between attempts ends
                    // the call here.
                    if (checkExists)
                    {
                        if (!File.Exists(sourcePath))
                        {
                            if (options != null)
                                options.Dispose();
                            if (sourceStream != null)
                            {
                                try
                                {
                                    sourceStream.Dispose();
                                }
                                catch
                                {
                                }
                            }
                            ThreadCallRegistry.Record(AppConstants.IntConstant17, AppConstants.IntConstant06, sourcePath);
                            ThreadCallRegistry.Subscribe(AppConstants.IntConstant07, destinationBase);
                            return false;
                        }
                    }
                    // On a retry after the source opened but the destination failed, this block is
                    // skipped. Only the destination stream is opened again.
                    if (sourceStream == null)
                    {
                        // mimeType and destinationPath are set together and kept across retries,
                        // so the header probe runs once per call.
                        if (mimeType == null)
                        {
                            // InJustDecodeBounds makes DecodeFile fill in the header fields such
                            // as OutMimeType without allocating pixel memory. A file that is not a
                            // decodable image leaves OutMimeType null.
                            options = new BitmapFactory.Options() { InJustDecodeBounds = true };
                            BitmapFactory.DecodeFile(sourcePath, options);
                            mimeType = options.OutMimeType;
                            if (mimeType == null)
                            {
                                options.Dispose();
                                ThreadCallRegistry.Record(AppConstants.IntConstant19, AppConstants.IntConstant06, sourcePath);
                                ThreadCallRegistry.Subscribe(AppConstants.IntConstant07, destinationBase);
                                return false;
                            }
                            options.Dispose();
                            // SavedImageMimeTypes and SavedImageExtensions are matched by index, so both arrays must
                            // keep the same order and length. The matched group name becomes the
                            // suffix of the destination path.
                            int mimeIndex = Codec.FindExactIgnoreCase(CategoryConfig.SavedImageMimeTypes, mimeType);
                            // A MIME type that decodes but has no entry in SavedImageMimeTypes is
                            // rejected with the same codes as an undecodable file.
                            if (mimeIndex < 0)
                            {
                                ThreadCallRegistry.Record(AppConstants.IntConstant19, AppConstants.IntConstant06, sourcePath);
                                ThreadCallRegistry.Subscribe(AppConstants.IntConstant07, destinationBase);
                                return false;
                            }
                            destinationPath = StringConcatenator.Concat(destinationBase, CategoryConfig.SavedImageExtensions[mimeIndex]);
                        }
                        // FileShare.Read lets other readers open the source while it is being
                        // copied.
                        sourceStream = new FileStream(sourcePath, FileMode.Open, FileAccess.Read, FileShare.Read, AppConstants.FileBufferSize);
                    }
                    // FileMode.Create truncates any existing file at destinationPath.
                    // FileShare.None keeps other openers out until the callbacks dispose the
                    // stream.
                    destinationStream = new FileStream(destinationPath, FileMode.Create, FileAccess.Write, FileShare.None, AppConstants.FileBufferSize);
                    FileStream readStream = sourceStream;
                    byte[] readBuffer = buffer;
                    int offset = 0;
                    int count = buffer.Length;
                    AsyncCallback callback = new AsyncCallback(OnChunkRead);
                    // The callbacks read slots 0 to 4 by position, so the indexes here and in
                    // OnChunkRead and OnChunkWritten must stay in step.
                    object[] state = new object[7] { null, null, null, null, null, null, null };
                    state[0] = destinationPath;
                    state[1] = mimeType;
                    state[2] = buffer;
                    state[3] = sourceStream;
                    state[4] = destinationStream;
                    IAsyncResult readResult = readStream.BeginRead(readBuffer, offset, count, callback, state);
                    // Set only after BeginRead returns. From here on, the callbacks own both
                    // streams and the cleanup below leaves them open.
                    success = true;
                }
                catch (FileNotFoundException notFoundException)
                {
                    ThreadCallRegistry.Record(AppConstants.IntConstant17, AppConstants.IntConstant03, notFoundException.Message);
                    ThreadCallRegistry.Subscribe(AppConstants.IntConstant06, sourcePath);
                    ThreadCallRegistry.Subscribe(AppConstants.IntConstant07, destinationBase);
                }
                catch (UnauthorizedAccessException accessException)
                {
                    if (retry)
                    {
                        if (retryCount < AppConstants.FileRetryLimit)
                        {
                            // A retry happens only while a stream is still unopened. Once both are
                            // open, a failure in BeginRead is reported at once.
                            if (sourceStream == null || destinationStream == null)
                            {
                                retryCount++;
                                // The upper bound of the wait grows with each attempt. If
                                // FileRetryPauseMax were 100, the bound would be 100 on the first retry
                                // and 300 on the third. The lower bound stays at FileRetryPauseMin.
                                Thread.Sleep(Codec.RandomInRange(AppConstants.FileRetryPauseMin, AppConstants.FileRetryPauseMax * retryCount));
                                continue;
                            }
                        }
                    }
                    ThreadCallRegistry.Record(AppConstants.IntConstant18, AppConstants.IntConstant03, accessException.Message);
                    ThreadCallRegistry.Subscribe(AppConstants.IntConstant06, sourcePath);
                    ThreadCallRegistry.Subscribe(AppConstants.IntConstant07, destinationBase);
                }
                catch (System.Security.SecurityException securityException)
                {
                    // Same retry rule and growing pause as the access-denied branch; only the code
                    // passed to Record differs.
                    if (retry)
                    {
                        if (retryCount < AppConstants.FileRetryLimit)
                        {
                            if (sourceStream == null || destinationStream == null)
                            {
                                retryCount++;
                                Thread.Sleep(Codec.RandomInRange(AppConstants.FileRetryPauseMin, AppConstants.FileRetryPauseMax * retryCount));
                                continue;
                            }
                        }
                    }
                    ThreadCallRegistry.Record(AppConstants.IntConstant36, AppConstants.IntConstant03, securityException.Message);
                    ThreadCallRegistry.Subscribe(AppConstants.IntConstant06, sourcePath);
                    ThreadCallRegistry.Subscribe(AppConstants.IntConstant07, destinationBase);
                }
                catch (IOException ioException)
                {
                    // Catches other IO failures, such as a locked or busy file, under the same
                    // retry rule. A failure that persists through FileRetryLimit retries falls
                    // through to the report below.
                    if (retry)
                    {
                        if (retryCount < AppConstants.FileRetryLimit)
                        {
                            if (sourceStream == null || destinationStream == null)
                            {
                                retryCount++;
                                Thread.Sleep(Codec.RandomInRange(AppConstants.FileRetryPauseMin, AppConstants.FileRetryPauseMax * retryCount));
                                continue;
                            }
                        }
                    }
                    ThreadCallRegistry.Record(AppConstants.IntConstant16, AppConstants.IntConstant03, ioException.Message);
                    ThreadCallRegistry.Subscribe(AppConstants.IntConstant06, sourcePath);
                    ThreadCallRegistry.Subscribe(AppConstants.IntConstant07, destinationBase);
                }
                catch (Exception exception)
                {
                    ThreadCallRegistry.Record(AppConstants.IntConstant16, AppConstants.IntConstant03, exception.Message);
                    ThreadCallRegistry.Subscribe(AppConstants.IntConstant06, sourcePath);
                    ThreadCallRegistry.Subscribe(AppConstants.IntConstant07, destinationBase);
                }
                break;
            }
            // Cleanup runs only on failure. On success, the streams belong to the pending
            // asynchronous read.
            if (!success)
            {
                if (options != null)
                    options.Dispose();
                if (sourceStream != null)
                {
                    try
                    {
                        sourceStream.Dispose();
                    }
                    catch
                    {
                    }
                }
                if (destinationStream != null)
                {
                    try
                    {
                        destinationStream.Dispose();
                    }
                    catch
                    {
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Called when a read completes. A positive count is written out and hands control to
        /// OnChunkWritten, which queues the next read. For example, a 10000-byte file with a
        /// 4096-byte buffer takes reads of 4096, 4096, 1808 and then 0, with one write after each
        /// nonzero read.
        /// </summary>
        private static void OnChunkRead(IAsyncResult asyncResult)
        {
            object[] state = (object[])asyncResult.AsyncState;
            string destinationPath = (string)state[0];
            string mimeType = (string)state[1];
            byte[] buffer = (byte[])state[2];
            FileStream sourceStream = (FileStream)state[3];
            FileStream destinationStream = (FileStream)state[4];
            try
            {
                // EndRead gives the byte count and rethrows any error from the read itself into
                // the catch below.
                int bytesRead = sourceStream.EndRead(asyncResult);
                if (bytesRead > 0)
                {
                    // Returns without disposing anything, because the streams stay in use for the
                    // write and the next read.
                    IAsyncResult writeResult = destinationStream.BeginWrite(buffer, 0, bytesRead, new AsyncCallback(OnChunkWritten), state);
                    return;
                }
                ContentReader.App.DisplayResultItem resultItem = new ContentReader.App.DisplayResultItem();
                // Flush(false) pushes buffered bytes to the operating system without forcing them
                // to disk. This runs before Close so the file is complete when the result is
                // reported.
                destinationStream.Flush(false);
                destinationStream.Close();
                sourceStream.Close();
                resultItem.displayresulttype = CategoryConfig.ImageSavedResultType;
                // The result value is a two-element string array: the destination path first, then
                // the MIME type from the header probe.
                resultItem.value = new string[2] { null, null };
                ((string[])resultItem.value)[0] = destinationPath;
                ((string[])resultItem.value)[1] = mimeType;
                ContentReader.App.displayResult(resultItem);
            }
            catch
            {
            }
            // Reached both after a finished copy and after a failure. Disposing a stream that
            // Close already closed has no further effect.
            if (sourceStream != null)
            {
                try
                {
                    sourceStream.Dispose();
                }
                catch
                {
                }
            }
            if (destinationStream != null)
            {
                try
                {
                    destinationStream.Dispose();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Called when a chunk write completes. It queues the next read into the same buffer with
        /// the same state array, which keeps the loop going.
        /// </summary>
        private static void OnChunkWritten(IAsyncResult asyncResult)
        {
            object[] state = (object[])asyncResult.AsyncState;
            byte[] buffer = (byte[])state[2];
            FileStream sourceStream = (FileStream)state[3];
            FileStream destinationStream = (FileStream)state[4];
            try
            {
                destinationStream.EndWrite(asyncResult);
                IAsyncResult readResult = sourceStream.BeginRead(buffer, 0, buffer.Length, new AsyncCallback(OnChunkRead), state);
            }
            catch
            {
                if (sourceStream != null)
                {
                    try
                    {
                        sourceStream.Dispose();
                    }
                    catch
                    {
                    }
                }
                if (destinationStream != null)
                {
                    try
                    {
                        destinationStream.Dispose();
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Returns the result of Bitmap.Compress, so false can mean the encoder declined even
        /// though the file was created. The file is created or truncated first, so a failed
        /// compress leaves an empty or partial file behind.
        /// </summary>
        public static bool SaveBitmapAsWebp(string filePath, Bitmap bitmap, bool retry = false)
        {
            bool success = false;
            int retryCount = 0;
            FileStream fileStream = null;
            while (true)
            {
                try
                {
                    fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.Read);
                    // Quality 0 asks the WebP encoder for the smallest output rather than the best
                    // quality. CompressFormat.Webp is marked obsolete, which is why warning CS0618
                    // is disabled for this file.
                    bool compressed = bitmap.Compress(Bitmap.CompressFormat.Webp, 0, fileStream);
                    fileStream.Close();
                    // Reached only if Close did not throw. A failure while flushing on Close is
                    // handled by the catches below.
                    success = compressed;
                }
                catch (UnauthorizedAccessException accessException)
                {
                    if (retry)
                    {
                        if (retryCount < AppConstants.FileRetryLimit)
                        {
                            // Retries only when the constructor itself threw. Once the file is
                            // open, a failure during compress or close is reported with no retry.
                            if (fileStream == null)
                            {
                                retryCount++;
                                Thread.Sleep(Codec.RandomInRange(AppConstants.FileRetryPauseMin, AppConstants.FileRetryPauseMax * retryCount));
                                continue;
                            }
                        }
                    }
                    ThreadCallRegistry.Record(AppConstants.IntConstant18, AppConstants.IntConstant03, accessException.Message);
                    ThreadCallRegistry.Subscribe(AppConstants.IntConstant06, filePath);
                }
                catch (System.Security.SecurityException securityException)
                {
                    // Same retry condition and pause growth as the access-denied branch above.
                    if (retry)
                    {
                        if (retryCount < AppConstants.FileRetryLimit)
                        {
                            if (fileStream == null)
                            {
                                retryCount++;
                                Thread.Sleep(Codec.RandomInRange(AppConstants.FileRetryPauseMin, AppConstants.FileRetryPauseMax * retryCount));
                                continue;
                            }
                        }
                    }
                    ThreadCallRegistry.Record(AppConstants.IntConstant36, AppConstants.IntConstant03, securityException.Message);
                    ThreadCallRegistry.Subscribe(AppConstants.IntConstant06, filePath);
                }
                catch (IOException ioException)
                {
                    // Opening failures such as a sharing violation are retried up to
                    // FileRetryLimit times; later ones go straight to the report.
                    if (retry)
                    {
                        if (retryCount < AppConstants.FileRetryLimit)
                        {
                            if (fileStream == null)
                            {
                                retryCount++;
                                Thread.Sleep(Codec.RandomInRange(AppConstants.FileRetryPauseMin, AppConstants.FileRetryPauseMax * retryCount));
                                continue;
                            }
                        }
                    }
                    ThreadCallRegistry.Record(AppConstants.IntConstant16, AppConstants.IntConstant03, ioException.Message);
                    ThreadCallRegistry.Subscribe(AppConstants.IntConstant06, filePath);
                }
                catch (Exception exception)
                {
                    ThreadCallRegistry.Record(AppConstants.IntConstant16, AppConstants.IntConstant03, exception.Message);
                    ThreadCallRegistry.Subscribe(AppConstants.IntConstant06, filePath);
                }
                break;
            }
            // Runs after both success and failure. On success the stream is already closed, and
            // disposing it again is harmless.
            if (fileStream != null)
            {
                try
                {
                    fileStream.Dispose();
                }
                catch
                {
                }
            }
            return success;
        }
    }
}
