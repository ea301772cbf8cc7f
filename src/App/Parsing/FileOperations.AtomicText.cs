/*
 * Replaces a file's text by writing the encoded content to a temporary path derived from the
 * target, deleting the target and moving the temporary file onto it. It does this either blocking
 * or by starting an asynchronous write whose callback finishes the swap. Both entry points build
 * the same temporary name and bytes and retry only failed stream opens, after a randomized pause.
 * Each failure is reported to ThreadCallRegistry with a code chosen by exception type, plus the
 * path. The asynchronous form passes the path, the temporary path and both streams to
 * OnWriteCompleted in a state array, and from then on the callback owns closing and disposing
 * them.
 */
using System;
using System.IO;
using System.Security;
using System.Text;
using System.Threading;

namespace App.Parsing
{
    internal static partial class FileOperations
    {
        /// <summary>
        /// Writes content to a temporary file beside path, then deletes path and moves the
        /// temporary file into its place. The original file stays open until just before the
        /// delete. A retry happens only if opening a stream failed, never after the temporary
        /// file is open. The result compares the outcome flag with a stored value.
        /// </summary>
        public static bool SaveTextAtomic(string path, string content, bool retryOnFailure = false)
        {
            bool saved = EmbeddedResourceReader.ReadInt32(7160) != 0;
            int attempts = EmbeddedResourceReader.ReadInt32(7164);
            // The temporary name comes from appending two constants to path, so every save of the
            // same path uses the same temporary name.
            string tempPath = StringConcat3.Concatenate(path, AppConstants.StringConstant02, AppConstants.StringConstant25);
            // Encoding happens once, before the try, so retries reuse the same bytes. An exception
            // from GetEncoding or GetBytes reaches the caller instead of the handlers below.
            byte[] bytes = Encoding.GetEncoding(AppConstants.TextCodePage).GetBytes(content);
            FileStream original = FileStreamHolder.Value;
            FileStream temp = FileStreamHolder.Value;
            while (true)
            {
                try
                {
                    // On a retry the original may already be open from an earlier pass. Reusing it
                    // avoids a second handle on the target and keeps the first from being lost.
                    if (original == null)
                    {
                        original = new FileStream(path, (FileMode)EmbeddedResourceReader.ReadInt32(7168), (FileAccess)EmbeddedResourceReader.ReadInt32(7172), (FileShare)EmbeddedResourceReader.ReadInt32(7176));
                    }
                    temp = new FileStream(tempPath, (FileMode)EmbeddedResourceReader.ReadInt32(7180), (FileAccess)EmbeddedResourceReader.ReadInt32(7184), (FileShare)EmbeddedResourceReader.ReadInt32(7188));
                    temp.Write(bytes, EmbeddedResourceReader.ReadInt32(7192), (int)ByteArrayLength.GetLength(bytes));
                    // Whether the flush also forces data to disk is set by the stored flag passed
                    // to Flush(bool).
                    temp.Flush(EmbeddedResourceReader.ReadInt32(7196) != 0);
                    temp.Close();
                    // The original is closed before the swap, so no open handle of this save
                    // keeps the deleted target pending under its name.
                    original.Close();
                    // The target is deleted first because File.Move(string, string) throws when
                    // the destination exists. If Move then fails, path is absent and the content
                    // exists only at tempPath; the IOException handler records that.
                    File.Delete(path);
                    File.Move(tempPath, path);
                    saved = EmbeddedResourceReader.ReadInt32(7200) != 0;
                }
                catch (UnauthorizedAccessException ex)
                {
                    // attempts starts from a stored value and grows by a stored step on each
                    // retry. Once it reaches FileRetryLimit, or retryOnFailure is false, the
                    // failure is recorded instead.
                    if (retryOnFailure && attempts < AppConstants.FileRetryLimit)
                    {
                        if (original == null || temp == null)
                        {
                            attempts += EmbeddedResourceReader.ReadInt32(7204);
                            // The pause length comes from Codec.RandomInRange over the configured
                            // minimum and the adjusted maximum, so repeated attempts do not wait a
                            // fixed interval.
                            Thread.Sleep(Codec.RandomInRange(AppConstants.FileRetryPauseMin, AppConstants.FileRetryPauseMax + EmbeddedResourceReader.ReadInt32(7208)));
                            continue;
                        }
                    }
                    // Each exception type logs a different first code:
                    // UnauthorizedAccessException, SecurityException and IOException are caught
                    // before Exception, so the more specific code wins.
                    ThreadCallRegistry.Record(AppConstants.IntConstant18, AppConstants.IntConstant03, ex.Message);
                    ThreadCallRegistry.Subscribe(AppConstants.IntConstant06, path);
                }
                catch (SecurityException ex)
                {
                    if (retryOnFailure && attempts < AppConstants.FileRetryLimit)
                    {
                        if (original == null || temp == null)
                        {
                            attempts += EmbeddedResourceReader.ReadInt32(7212);
                            Thread.Sleep(Codec.RandomInRange(AppConstants.FileRetryPauseMin, AppConstants.FileRetryPauseMax + EmbeddedResourceReader.ReadInt32(7216)));
                            continue;
                        }
                    }
                    ThreadCallRegistry.Record(AppConstants.IntConstant36, AppConstants.IntConstant03, ex.Message);
                    ThreadCallRegistry.Subscribe(AppConstants.IntConstant06, path);
                }
                catch (IOException ex)
                {
                    if (retryOnFailure && attempts < AppConstants.FileRetryLimit)
                    {
                        if (original == null || temp == null)
                        {
                            attempts += EmbeddedResourceReader.ReadInt32(7220);
                            Thread.Sleep(Codec.RandomInRange(AppConstants.FileRetryPauseMin, AppConstants.FileRetryPauseMax + EmbeddedResourceReader.ReadInt32(7224)));
                            continue;
                        }
                    }
                    ThreadCallRegistry.Record(AppConstants.IntConstant16, AppConstants.IntConstant03, ex.Message);
                    ThreadCallRegistry.Subscribe(AppConstants.IntConstant06, path);
                }
                catch (Exception ex)
                {
                    // Exceptions outside the three specific types are never retried, whatever
                    // retryOnFailure says.
                    ThreadCallRegistry.Record(AppConstants.IntConstant16, AppConstants.IntConstant03, ex.Message);
                    ThreadCallRegistry.Subscribe(AppConstants.IntConstant06, path);
                }
                // Only the continue statements in the handlers repeat the loop. Success and every
                // recorded failure both leave through this break.
                break;
            }
            // Dispose after Close has no further effect, and the empty catch keeps cleanup from
            // throwing past the result below.
            if (original != null)
            {
                try
                {
                    original.Dispose();
                }
                catch
                {
                }
            }
            if (temp != null)
            {
                try
                {
                    temp.Dispose();
                }
                catch
                {
                }
            }
            return (saved ? 1 : 0) == EmbeddedResourceReader.ReadInt32(7228);
        }

        /// <summary>
        /// Opens both streams and only begins the write. The result reports whether BeginWrite
        /// returned without throwing, not whether the file was replaced. The real outcome is known
        /// only inside OnWriteCompleted, which records its own failures.
        /// </summary>
        public static bool SaveTextAtomicAsync(string path, string content, bool retryOnFailure = false)
        {
            bool started = EmbeddedResourceReader.ReadInt32(7232) != 0;
            int attempts = EmbeddedResourceReader.ReadInt32(7236);
            string tempPath = StringConcat3.Concatenate(path, AppConstants.StringConstant02, AppConstants.StringConstant25);
            byte[] bytes = Encoding.GetEncoding(AppConstants.TextCodePage).GetBytes(content);
            FileStream original = FileStreamHolder.Value;
            FileStream temp = FileStreamHolder.Value;
            while (true)
            {
                try
                {
                    if (original == null)
                    {
                        original = new FileStream(path, (FileMode)EmbeddedResourceReader.ReadInt32(7240), (FileAccess)EmbeddedResourceReader.ReadInt32(7244), (FileShare)EmbeddedResourceReader.ReadInt32(7248));
                    }
                    // Unlike the blocking form, the temporary stream here is opened with
                    // AppConstants.FileBufferSize.
                    temp = new FileStream(tempPath, (FileMode)EmbeddedResourceReader.ReadInt32(7252), (FileAccess)EmbeddedResourceReader.ReadInt32(7256), (FileShare)EmbeddedResourceReader.ReadInt32(7260), AppConstants.FileBufferSize);
                    // The four slots filled here must be the ones OnWriteCompleted reads back.
                    // Both sides take their indices from stored values, so changing one side alone
                    // breaks the callback's casts.
                    object[] state = ObjectArrayFactory.CreateArray(EmbeddedResourceReader.ReadInt32(7268));
                    state[EmbeddedResourceReader.ReadInt32(7272)] = path;
                    state[EmbeddedResourceReader.ReadInt32(7276)] = tempPath;
                    state[EmbeddedResourceReader.ReadInt32(7280)] = original;
                    state[EmbeddedResourceReader.ReadInt32(7284)] = temp;
                    temp.BeginWrite(bytes, EmbeddedResourceReader.ReadInt32(7264), (int)ByteArrayLength.GetLength(bytes), new AsyncCallback(OnWriteCompleted), state);
                    // started changes only after BeginWrite has returned, so any exception in the
                    // setup above leaves it at its initial value and the cleanup below runs.
                    started = EmbeddedResourceReader.ReadInt32(7288) != 0;
                }
                catch (UnauthorizedAccessException ex)
                {
                    if (retryOnFailure && attempts < AppConstants.FileRetryLimit)
                    {
                        if (original == null || temp == null)
                        {
                            attempts += EmbeddedResourceReader.ReadInt32(7292);
                            Thread.Sleep(Codec.RandomInRange(AppConstants.FileRetryPauseMin, AppConstants.FileRetryPauseMax + EmbeddedResourceReader.ReadInt32(7296)));
                            continue;
                        }
                    }
                    ThreadCallRegistry.Record(AppConstants.IntConstant18, AppConstants.IntConstant03, ex.Message);
                    ThreadCallRegistry.Subscribe(AppConstants.IntConstant06, path);
                }
                catch (SecurityException ex)
                {
                    if (retryOnFailure && attempts < AppConstants.FileRetryLimit)
                    {
                        if (original == null || temp == null)
                        {
                            attempts += EmbeddedResourceReader.ReadInt32(7300);
                            Thread.Sleep(Codec.RandomInRange(AppConstants.FileRetryPauseMin, AppConstants.FileRetryPauseMax + EmbeddedResourceReader.ReadInt32(7304)));
                            continue;
                        }
                    }
                    ThreadCallRegistry.Record(AppConstants.IntConstant36, AppConstants.IntConstant03, ex.Message);
                    ThreadCallRegistry.Subscribe(AppConstants.IntConstant06, path);
                }
                catch (IOException ex)
                {
                    if (retryOnFailure && attempts < AppConstants.FileRetryLimit)
                    {
                        if (original == null || temp == null)
                        {
                            attempts += EmbeddedResourceReader.ReadInt32(7308);
                            Thread.Sleep(Codec.RandomInRange(AppConstants.FileRetryPauseMin, AppConstants.FileRetryPauseMax + EmbeddedResourceReader.ReadInt32(7312)));
                            continue;
                        }
                    }
                    ThreadCallRegistry.Record(AppConstants.IntConstant16, AppConstants.IntConstant03, ex.Message);
                    ThreadCallRegistry.Subscribe(AppConstants.IntConstant06, path);
                }
                catch (Exception ex)
                {
                    ThreadCallRegistry.Record(AppConstants.IntConstant16, AppConstants.IntConstant03, ex.Message);
                    ThreadCallRegistry.Subscribe(AppConstants.IntConstant06, path);
                }
                break;
            }
            // Once the write has started, the callback owns both streams. Disposing them here
            // would close the temporary file under the pending write.
            if (!started)
            {
                if (original != null)
                {
                    try
                    {
                        original.Dispose();
                    }
                    catch
                    {
                    }
                }
                if (temp != null)
                {
                    try
                    {
                        temp.Dispose();
                    }
                    catch
                    {
                    }
                }
            }
            return (started ? 1 : 0) == EmbeddedResourceReader.ReadInt32(7316);
        }

        /// <summary>
        /// Runs when the asynchronous write completes, possibly on another thread. EndWrite
        /// rethrows any error from the write, which the catch records without retrying.
        /// </summary>
        private static void OnWriteCompleted(IAsyncResult result)
        {
            object[] state = ObjectArrayCast.AsObjectArray(result.AsyncState);
            string path = StringCast.AsString(state[EmbeddedResourceReader.ReadInt32(7320)]);
            string tempPath = StringCast.AsString(state[EmbeddedResourceReader.ReadInt32(7324)]);
            FileStream original = FileStreamCast.AsFileStream(state[EmbeddedResourceReader.ReadInt32(7328)]);
            FileStream temp = FileStreamCast.AsFileStream(state[EmbeddedResourceReader.ReadInt32(7332)]);
            try
            {
                temp.EndWrite(result);
                temp.Flush(EmbeddedResourceReader.ReadInt32(7336) != 0);
                temp.Close();
                // As in the blocking form, the original is closed before the delete and move, so
                // this save holds no handle on the target during the swap.
                original.Close();
                File.Delete(path);
                File.Move(tempPath, path);
            }
            catch (Exception ex)
            {
                ThreadCallRegistry.Record(AppConstants.IntConstant16, AppConstants.IntConstant03, ex.Message);
                ThreadCallRegistry.Subscribe(AppConstants.IntConstant06, path);
            }
            // Both streams are disposed whether or not the swap succeeded, each in its own empty
            // catch, so a failure disposing one still lets the other be disposed.
            try
            {
                original.Dispose();
            }
            catch
            {
            }
            try
            {
                temp.Dispose();
            }
            catch
            {
            }
        }
    }
}
