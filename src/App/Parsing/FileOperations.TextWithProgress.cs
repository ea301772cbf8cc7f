/*
 * Writes a string to a file and then a progress number to a companion file, each time by writing a
 * temporary copy asynchronously and swapping it in for the target. WriteText encodes the text,
 * holds a read handle on the target, opens the temporary file and starts BeginWrite.
 * OnTempWriteCompleted finishes that write, replaces the main file and starts the same sequence
 * for the companion file, and OnReplaceWriteCompleted finishes it and releases the handles. Paths
 * and open streams travel between the stages in an object array passed as the async state, whose
 * element order each callback must match. Errors from opening and swapping files are recorded
 * through ThreadCallRegistry or ignored, not rethrown.
 */
using System;
using System.IO;
using System.Text;

namespace App.Parsing
{
    /// <summary>
    /// Helper and Utility Static functions
    /// </summary>
    internal static partial class FileOperations
    {
        
        /// <summary>
        /// Generic and Robust function for saving string to a file, that handles various exception and provides
        /// many retries and backup
        /// </summary>
        /// <param name="filePath">Path of the file to be written</param>
        /// <param name="dataStr">string to be written</param>
        /// <param name="progress">progress value saved alongside the file</param>
        /// <param name="asyncWrite">'true' to retry opening the files on failure</param>
        /// <returns>'true' if the write was started</returns>
        public static bool WriteText(string filePath, string dataStr, int progress, bool asyncWrite = false)
        {
            // Set to true only after BeginWrite returns, so it stays false on every failure path
            // and drives the handle cleanup after the loop.
            bool opRes = false;
            int retryCounter = 0;
            // The new bytes go to this temporary path first, so the main file is replaced only
            // after the write has been flushed.
            string backupFilePath = filePath + AppConstants.TempFilePrefix + AppConstants.TempFileSuffix;
            // Encoded once before the loop so every retry reuses the same bytes; a null dataStr
            // throws here, outside the try.
            byte[] byteArray = System.Text.Encoding.GetEncoding(AppConstants.TextCodePage).GetBytes(dataStr);
            FileStream fsRead = null;
            FileStream fsWrite = null;

            while (true)
            {
                try
                {
                    // Opened only once and reused on a retry. OpenOrCreate creates an empty target
                    // if none exists, and sharing Read and Delete lets others read and lets the
                    // callback delete the file while this handle is open.
                    if (fsRead == null)
                        fsRead = new FileStream(filePath,
                                    FileMode.OpenOrCreate,
                                    FileAccess.Read,
                                    FileShare.Read | FileShare.Delete
                                    );

                    // FileShare.None keeps the temporary file exclusive, and FileMode.Create
                    // truncates any copy left behind by an earlier failed write.
                    fsWrite = new FileStream(backupFilePath,
                                FileMode.Create,
                                FileAccess.Write,
                                FileShare.None, AppConstants.AsyncFileOptions);

                    // State order is path, temp path, progress, retry flag, read stream, write
                    // stream; OnTempWriteCompleted casts by these indexes, so any change must be
                    // mirrored there. From here on the callback owns both streams.
                    var ar = fsWrite.BeginWrite(
                            byteArray, 0, byteArray.Length,
                            new AsyncCallback(OnTempWriteCompleted),
                            new object[] { filePath, backupFilePath, progress, asyncWrite, fsRead, fsWrite }
                        );
                    // True means the write was started, not finished; the real outcome is only
                    // known inside the callbacks.
                    opRes = true;
                    break;
                }
                catch (UnauthorizedAccessException except)
                {

                    // Retries happen only when the caller passed asyncWrite and fewer than
                    // MaxRetryCount retries were made, giving at most MaxRetryCount + 1 attempts.
                    if (asyncWrite && retryCounter < AppConstants.MaxRetryCount)
                    {

                        // A retry is made only if a stream constructor failed; with both streams
                        // open the error came from BeginWrite and is logged instead.
                        if (fsWrite == null || fsRead == null)
                        {

                            retryCounter++;
                            // Waits a random interval from Codec.RandomInRange so repeated
                            // attempts do not hit the locked file at the same moment.
                            System.Threading.Thread.Sleep(Codec.RandomInRange(
                                AppConstants.RetryDelayBase, AppConstants.RetryDelayStep + 1));
                            continue;
                        }
                    }
                    // Once retries are exhausted or not allowed, the message and the path are
                    // recorded and the loop ends with opRes still false.
                    ThreadCallRegistry.Record(AppConstants.DeleteDeniedSource, AppConstants.LogCategory, except.Message);
                    ThreadCallRegistry.Subscribe(AppConstants.FilePathKey, filePath);
                    break;
                }
                catch (System.Security.SecurityException except)
                {
                    if (asyncWrite && retryCounter < AppConstants.MaxRetryCount)
                    {

                        if (fsWrite == null || fsRead == null)
                        {

                            retryCounter++;
                            System.Threading.Thread.Sleep(Codec.RandomInRange(
                                AppConstants.RetryDelayBase, AppConstants.RetryDelayStep + 1));
                            continue;
                        }
                    }
                    // Same retry rule as the access case; only the recorded source differs.
                    ThreadCallRegistry.Record(AppConstants.SecurityErrorSource, AppConstants.LogCategory, except.Message);
                    ThreadCallRegistry.Subscribe(AppConstants.FilePathKey, filePath);
                    break;
                }
                catch (IOException except)
                {
                    if (asyncWrite && retryCounter < AppConstants.MaxRetryCount)
                    {
                        if (fsWrite == null || fsRead == null)
                        {
                            retryCounter++;
                            System.Threading.Thread.Sleep(Codec.RandomInRange(
                                AppConstants.RetryDelayBase, AppConstants.RetryDelayStep + 1));
                            continue;
                        }
                    }
                    ThreadCallRegistry.Record(AppConstants.IoErrorSource, AppConstants.LogCategory, except.Message);
                    ThreadCallRegistry.Subscribe(AppConstants.FilePathKey, filePath);
                    break;
                }
                catch (Exception except)
                {
                    // Any other exception is recorded without a retry, and the break below ends
                    // the loop.
                    ThreadCallRegistry.Record(AppConstants.IoErrorSource, AppConstants.LogCategory, except.Message);
                    ThreadCallRegistry.Subscribe(AppConstants.FilePathKey, filePath);
                }
                break;
            }

            // On failure no callback will run, so whichever streams were opened are released here,
            // with dispose errors ignored; on success the callback owns them.
            if (!opRes)
            {
                /*Releasing Read and Write Handles in Case UI will stick around for some time*/
                if (fsRead != null)
                {
                    try
                    {
                        fsRead.Dispose();
                    }
                    catch {

                    }
                }
                if (fsWrite != null)
                {
                    try
                    {
                        fsWrite.Dispose();
                    }
                    catch
                    {

                    }
                }
            }

            return opRes;
        }

        /// <summary>
        /// Runs on completion of the temp write. It swaps the temp copy in for the main file, then
        /// starts the same temp-and-swap for the progress companion file. Errors are only logged,
        /// because there is no caller left to receive them.
        /// </summary>
        private static void OnTempWriteCompleted(IAsyncResult iar)
        {
            bool retWriteData = false;
            // Casts by the same index order as the array built in WriteText.
            object[] paramArr = (object[])iar.AsyncState;
            string _filePath = (string)paramArr[0];
            string _bkpFilePath = (string)paramArr[1];
            int _progress = (int)paramArr[2];
            bool _bRetryWrite = (bool)paramArr[3];
            FileStream _fsRead = (FileStream)paramArr[4];
            FileStream _fsWrite = (FileStream)paramArr[5];
            try
            {
                // EndWrite surfaces any write error, and Flush(true) puts the temporary copy on
                // disk before the original is deleted.
                _fsWrite.EndWrite(iar);
                _fsWrite.Flush(true);
                _fsWrite.Close();
                // The read stream in _fsRead was opened with FileShare.Delete, which allows this
                // deletion while it is still held.
                File.Delete(_filePath);
                File.Move(_bkpFilePath, _filePath);
                // Set only after both the delete and the move succeed; the companion file is
                // written only in that case.
                retWriteData = true;
            }
            catch (Exception except)
            {
                ThreadCallRegistry.Record(AppConstants.IoErrorSource, AppConstants.LogCategory, except.Message);
                ThreadCallRegistry.Subscribe(AppConstants.FilePathKey, _filePath);
            }

            // Also reached on the error path, where the write stream may still be open.
            try { _fsWrite.Dispose(); }
            catch { }

            if (retWriteData)
            {

                int retryCounter = 0;
                // Invariant culture keeps the text independent of the current culture; a progress
                // of 42 is written as the bytes of "42".
                byte[] bufProgress = System.Text.Encoding.GetEncoding(AppConstants.TextCodePage).GetBytes(
                    _progress.ToString(System.Globalization.CultureInfo.InvariantCulture));
        

                FileStream fsReadP = null;
                FileStream fsWriteP = null;
                // The companion path is derived from the main path, and its temporary path below
                // from the companion path, so it is main + prefix + StringConstant27 + prefix +
                // suffix.
                _filePath = _filePath + AppConstants.TempFilePrefix + AppConstants.StringConstant27;
                _bkpFilePath = _filePath + AppConstants.TempFilePrefix + AppConstants.TempFileSuffix;

                while (true)
                {
                    try
                    {
                        // Same open-read-then-temp pattern as WriteText, with retries governed by
                        // the caller's asyncWrite flag.
                        if (fsReadP == null)
                            fsReadP = new FileStream(_filePath,
                                        FileMode.OpenOrCreate,
                                        FileAccess.Read,
                                        FileShare.Read | FileShare.Delete
                                        );

                        fsWriteP = new FileStream(_bkpFilePath,
                                    FileMode.Create,
                                    FileAccess.Write,
                                    FileShare.None, AppConstants.AsyncFileOptions);

                        // _fsRead is passed along so the main file stays held until the companion
                        // swap finishes; the index order must match OnReplaceWriteCompleted.
                        fsWriteP.BeginWrite(
                        bufProgress, 0, bufProgress.Length,
                            new AsyncCallback(OnReplaceWriteCompleted),
                            new object[] { _filePath, _bkpFilePath, _fsRead, fsReadP, fsWriteP });
                        // Returning skips the disposals below because the second callback now owns
                        // every handle.
                        return;
                    }
                    catch (UnauthorizedAccessException)
                    {
                        // Failures here are not recorded; as in WriteText, a retry is made only
                        // when a stream constructor failed.
                        if (_bRetryWrite && retryCounter < AppConstants.MaxRetryCount)
                        {
                            if (fsReadP == null || fsWriteP == null)
                            {
                                retryCounter++;
                                System.Threading.Thread.Sleep(Codec.RandomInRange(
                                    AppConstants.RetryDelayBase, AppConstants.RetryDelayStep + 1));
                                continue;
                            }
                        }
                        break;
                    }
                    catch (System.Security.SecurityException)
                    {

                        if (_bRetryWrite && retryCounter < AppConstants.MaxRetryCount)
                        {
                            if (fsReadP == null || fsWriteP == null)
                            {

                                retryCounter++;
                                System.Threading.Thread.Sleep(Codec.RandomInRange(
                                    AppConstants.RetryDelayBase, AppConstants.RetryDelayStep + 1));
                                continue;
                            }
                        }
                        break;
                    }
                    catch (IOException)
                    {

                        if (_bRetryWrite && retryCounter < AppConstants.MaxRetryCount)
                        {
                            if (fsReadP == null || fsWriteP == null)
                            {

                                retryCounter++;
                                System.Threading.Thread.Sleep(Codec.RandomInRange(
                                    AppConstants.RetryDelayBase, AppConstants.RetryDelayStep + 1));
                                continue;
                            }
                        }
                        break;
                    }
                    catch (Exception)
                    {
                    }
                    // Any other exception is swallowed and ends the loop without a retry.
                    break;
                }


                // Reached only when the companion write was not started, so the streams opened for
                // it are released here.
                try { fsReadP?.Dispose(); }
                catch { }
                try { fsWriteP?.Dispose(); }
                catch { }
            }

            // Reached when the main swap failed or the companion write was not started, releasing
            // the main file's read handle.
            try { _fsRead?.Dispose(); }
            catch { }
        }

        private static void OnReplaceWriteCompleted(IAsyncResult iarP)
        {
            // Casts by the index order of the array built in OnTempWriteCompleted.
            object[] paramArrP = (object[])iarP.AsyncState;
            string _filePathP = (string)paramArrP[0];
            string _bkpFilePathP = (string)paramArrP[1];
            FileStream _fsRead = (FileStream)paramArrP[2];
            FileStream _fsReadP = (FileStream)paramArrP[3];
            FileStream _fsWriteP = (FileStream)paramArrP[4];
            try
            {
                // Same flush, delete and move as for the main file; the two read streams are
                // closed only after the swap succeeds.
                _fsWriteP.EndWrite(iarP);
                _fsWriteP.Flush(true);
                _fsWriteP.Close();
                File.Delete(_filePathP);
                File.Move(_bkpFilePathP, _filePathP);
                _fsReadP.Close();
                _fsRead.Close();
            }
            catch (Exception except)
            {
                ThreadCallRegistry.Record(AppConstants.IoErrorSource, AppConstants.LogCategory, except.Message);
                ThreadCallRegistry.Subscribe(AppConstants.FilePathKey, _filePathP);
            }

            // All three streams are disposed whatever the outcome, ending the sequence started by
            // WriteText.
            try { _fsRead.Dispose(); }
            catch { }

            try { _fsReadP.Dispose(); }
            catch { }

            try { _fsWriteP.Dispose(); }
            catch { }
        }
    }
}
