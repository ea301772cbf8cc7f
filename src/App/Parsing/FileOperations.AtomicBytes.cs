/*
 * Writes a byte array over a file by way of a temporary file, and deletes files, retrying access,
 * security and I/O errors when asked. Each failure is passed to ThreadCallRegistry.Record with a
 * source constant and the exception message, and the path is then passed to
 * ThreadCallRegistry.Subscribe under FilePathKey. The write methods hold the target open with
 * FileShare.None, then write and flush the temporary file. They then release the target, delete it
 * and move the temporary file onto its path. The asynchronous variant hands both streams to a
 * completion callback, which performs that swap and disposes them.
 */
using System;
using System.IO;

namespace App.Parsing
{
	internal static partial class FileOperations
	{
		/// <summary>
		/// Returns true when the file is absent afterwards, including when it was never there, and
		/// false on any other failure. With retry set, access, security and I/O errors are retried;
		/// other exceptions end the call at once.
		/// </summary>
		public static bool TryDeleteFile(
			FileInfo file,
			bool skipExistenceCheck = true,
			bool retry = false
		)
		{
			// Counts retries rather than attempts: with a MaxRetryCount of 3 the delete is tried
			// at most 4 times.
			int attempts = 0;
			while (true)
			{
				try
				{
					if (!skipExistenceCheck)
					{
						// Checked only when skipExistenceCheck is false; by default a missing file
						// is left to the FileNotFoundException handler below.
						if (!file.Exists) return true;
					}

					file.Delete();

					return true;
				}
				catch(FileNotFoundException ex)
				{
					// A missing file still counts as deleted, but it is logged. This handler has
					// to come before the IOException one, because FileNotFoundException derives
					// from IOException.
					ThreadCallRegistry.Record(AppConstants.DeleteNotFoundSource, AppConstants.LogCategory, ex.Message);
					ThreadCallRegistry.Subscribe(AppConstants.FilePathKey, file.FullName);
					return true;
				}
				catch(UnauthorizedAccessException ex)
				{
					if (retry && attempts < AppConstants.MaxRetryCount)
					{
						attempts += 1;
						// Sleeps for a delay drawn from Codec.RandomInRange before looping back,
						// so repeated attempts are spread out.
						System.Threading.Thread.Sleep(Codec.RandomInRange(AppConstants.RetryDelayBase,AppConstants.RetryDelayStep+1));
						continue;
					}

					ThreadCallRegistry.Record(AppConstants.DeleteDeniedSource, AppConstants.LogCategory, ex.Message);
					ThreadCallRegistry.Subscribe(AppConstants.FilePathKey, file.FullName);
					return false;
				}
				catch(System.Security.SecurityException ex)
				{
					if (retry)
					{
						if (attempts < AppConstants.MaxRetryCount)
						{
							attempts += 1;
							System.Threading.Thread.Sleep(Codec.RandomInRange(AppConstants.RetryDelayBase,AppConstants.RetryDelayStep+1));
							continue;
						}
					}

					ThreadCallRegistry.Record(AppConstants.SecurityErrorSource, AppConstants.LogCategory, ex.Message);
					ThreadCallRegistry.Subscribe(AppConstants.FilePathKey, file.FullName);
					return false;
				}
				catch(IOException ex)
				{
					if (retry && attempts < AppConstants.MaxRetryCount)
					{
						attempts += 1;
						System.Threading.Thread.Sleep(Codec.RandomInRange(AppConstants.RetryDelayBase,AppConstants.RetryDelayStep+1));
						continue;
					}

					ThreadCallRegistry.Record(AppConstants.IoErrorSource, AppConstants.LogCategory, ex.Message);
					ThreadCallRegistry.Subscribe(AppConstants.FilePathKey, file.FullName);
					return false;
				}
				catch(Exception ex)
				{
					// Unexpected exceptions are logged under the I/O source and never retried.
					ThreadCallRegistry.Record(AppConstants.IoErrorSource, AppConstants.LogCategory, ex.Message);
					ThreadCallRegistry.Subscribe(AppConstants.FilePathKey, file.FullName);
					return false;
				}
			}
		}

		/// <summary>
		/// Returns true only after the temporary file has been moved onto path; the data goes out
		/// in one write, so an empty array yields an empty file.
		/// </summary>
		public static bool WriteBytesAtomically(
			string path,
			byte[] data,
			bool retry = false
		)
		{
			bool success = false;
			int attempts = 0;

			// The temporary name depends only on path, so it is the same on every call for that
			// path.
			string tempPath = StringConcat3.Concatenate(path, AppConstants.TempFilePrefix, AppConstants.TempFileSuffix);

			FileStream sourceStream = null;
			FileStream tempStream = null;

			while (true)
			{
				try
				{
					if (sourceStream == null)
					{
#pragma warning disable 0618
						// The original is opened exclusively and stays open until just before the
						// swap, so no other FileShare-respecting open can get at it in between.
						// FileMode.OpenOrCreate lets the call write a file that does not yet exist.
						// The stream is kept across retries and not reopened.
						sourceStream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.Read, FileShare.None);
#pragma warning restore 0618
					}

					// FileMode.Create truncates any temporary file left by an earlier call.
					tempStream = new FileStream(tempPath, FileMode.Create, FileAccess.Write, FileShare.None);
					tempStream.Write(data,0,data.Length);
					// Flush(true) pushes the bytes through to disk, so the new content is stored
					// before the original is deleted.
					tempStream.Flush(true);
					tempStream.Close();

					// The lock on the original is released so that the original can be deleted.
					sourceStream.Close();
					// The delete comes first because File.Move with two arguments fails when the
					// destination already exists.
					File.Delete(path);
					File.Move(tempPath, path);

					success = true;

					break;
				}
				catch(UnauthorizedAccessException ex)
				{
					if (retry && attempts < AppConstants.MaxRetryCount)
					{
						// Retries only while a stream is still null, that is, when opening the
						// original or the temporary file failed. Once the temporary stream exists,
						// a failure in the write or swap is logged without a retry, and an already
						// open original is reused on the next pass.
						if (sourceStream == null || tempStream == null)
						{
							attempts += 1;
							System.Threading.Thread.Sleep(Codec.RandomInRange(AppConstants.RetryDelayBase, AppConstants.RetryDelayStep + 1));
							continue;
						}
					}

					ThreadCallRegistry.Record(AppConstants.DeleteDeniedSource, AppConstants.LogCategory, ex.Message);
					ThreadCallRegistry.Subscribe(AppConstants.FilePathKey, path);
				}
				catch(System.Security.SecurityException ex)
				{
					if (retry)
					{
						if (attempts < AppConstants.MaxRetryCount)
						{
							if (sourceStream == null || tempStream == null)
							{
								attempts += 1;
								System.Threading.Thread.Sleep(Codec.RandomInRange(AppConstants.RetryDelayBase, AppConstants.RetryDelayStep + 1));
								continue;
							}
						}
					}

					ThreadCallRegistry.Record(AppConstants.SecurityErrorSource, AppConstants.LogCategory, ex.Message);
					ThreadCallRegistry.Subscribe(AppConstants.FilePathKey, path);
				}
				catch(IOException ex)
				{
					if (retry)
					{
						if (attempts < AppConstants.MaxRetryCount)
						{
							if (sourceStream == null || tempStream == null)
							{
								attempts += 1;
								System.Threading.Thread.Sleep(Codec.RandomInRange(AppConstants.RetryDelayBase, AppConstants.RetryDelayStep + 1));
								continue;
							}
						}
					}

					ThreadCallRegistry.Record(AppConstants.IoErrorSource, AppConstants.LogCategory, ex.Message);
					ThreadCallRegistry.Subscribe(AppConstants.FilePathKey, path);
				}
				catch(Exception ex)
				{
					ThreadCallRegistry.Record(AppConstants.IoErrorSource, AppConstants.LogCategory, ex.Message);
					ThreadCallRegistry.Subscribe(AppConstants.FilePathKey, path);
				}

				// Every handler that does not continue falls through to this break, so one failure
				// ends the loop with success still false.
				break;
			}

			// Runs on both outcomes; after a success both streams are already closed and disposing
			// them again is harmless. Errors from disposal are swallowed so they cannot replace
			// the result.
			if (sourceStream!=null)
			{
				try
				{
					sourceStream.Dispose();
				}
				catch {}
			}

			if (tempStream!=null)
			{
				try
				{
					tempStream.Dispose();
				}
				catch {}
			}

			return success;
		}

		/// <summary>
		/// Returns without waiting: true means the write was started, not that the file was
		/// replaced. The swap happens later in OnWriteBytesCompleted, and failures there are only
		/// logged.
		/// </summary>
		public static bool WriteBytesAtomicallyAsync(
			string path,
			byte[] data,
			bool retry = false
		)
		{
			bool success = false;
			int attempts = 0;

			string tempPath = StringConcat3.Concatenate(path, AppConstants.TempFilePrefix, AppConstants.TempFileSuffix);

			FileStream sourceStream = null;
			FileStream tempStream = null;

			while (true)
			{
				try
				{
					if (sourceStream == null)
					{
#pragma warning disable 0618
						sourceStream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.Read, FileShare.None);
#pragma warning restore 0618
					}

					tempStream = new FileStream(tempPath, FileMode.Create, FileAccess.Write, FileShare.None, AppConstants.AsyncFileOptions);
					// The order of the state array (path, temporary path, original stream,
					// temporary stream) must match the indexes OnWriteBytesCompleted reads back.
					tempStream.BeginWrite(
						data, 
						0,
						data.Length, 
						new System.AsyncCallback(OnWriteBytesCompleted), 
						new object[4]
						{
							path,
							tempPath,
							sourceStream,
							tempStream
						}
					);
					// There is no break here; control leaves the loop through the break after the
					// handlers.
					success = true;
				}
				catch(UnauthorizedAccessException ex)
				{
					if (retry)
					{
						if (attempts < AppConstants.MaxRetryCount)
						{
							if (sourceStream == null || tempStream == null)
							{
								attempts += 1;
								System.Threading.Thread.Sleep(Codec.RandomInRange(AppConstants.RetryDelayBase, AppConstants.RetryDelayStep + 1));
								continue;
							}
						}
					}

					ThreadCallRegistry.Record(AppConstants.DeleteDeniedSource, AppConstants.LogCategory, ex.Message);
					ThreadCallRegistry.Subscribe(AppConstants.FilePathKey, path);
				}
				catch(System.Security.SecurityException ex)
				{
					if (retry)
					{
						if (attempts < AppConstants.MaxRetryCount)
						{
							if (sourceStream == null || tempStream == null)
							{
								attempts += 1;
								System.Threading.Thread.Sleep(Codec.RandomInRange(AppConstants.RetryDelayBase, AppConstants.RetryDelayStep + 1));
								continue;
							}
						}
					}

					ThreadCallRegistry.Record(AppConstants.SecurityErrorSource, AppConstants.LogCategory, ex.Message);
					ThreadCallRegistry.Subscribe(AppConstants.FilePathKey, path);
				}
				catch(IOException ex)
				{
					if (retry)
					{
						if (attempts < AppConstants.MaxRetryCount)
						{
							if (sourceStream == null || tempStream == null)
							{
								attempts += 1;
								System.Threading.Thread.Sleep(Codec.RandomInRange(AppConstants.RetryDelayBase, AppConstants.RetryDelayStep + 1));
								continue;
							}
						}
					}

					ThreadCallRegistry.Record(AppConstants.IoErrorSource, AppConstants.LogCategory, ex.Message);
					ThreadCallRegistry.Subscribe(AppConstants.FilePathKey, path);
				}
				catch(Exception ex)
				{
					ThreadCallRegistry.Record(AppConstants.IoErrorSource, AppConstants.LogCategory, ex.Message);
					ThreadCallRegistry.Subscribe(AppConstants.FilePathKey, path);
				}

				break;
			}

			// After a started write the streams belong to the callback, so they are disposed here
			// only when the write never began.
			if (!success)
			{
				if (sourceStream!=null)
				{
					try
					{
						sourceStream.Dispose();
					}
					catch {}
				}

				if (tempStream!=null)
				{
					try
					{
						tempStream.Dispose();
					}
					catch {}
				}
			}

			return success;
		}

		/// <summary>
		/// Runs when BeginWrite completes and performs the same flush, close, delete and move
		/// sequence as the synchronous method.
		/// </summary>
		private static void OnWriteBytesCompleted(
			IAsyncResult result
		)
		{
			object[] state = (object[])result.AsyncState;
			string path = (string)state[0];
			string tempPath = (string)state[1];
			FileStream sourceStream = (FileStream)state[2];
			FileStream tempStream = (FileStream)state[3];

			try
			{
				// EndWrite rethrows any error from the write itself, which then lands in the catch
				// below.
				tempStream.EndWrite(result);
				tempStream.Flush(true);
				tempStream.Close();

				sourceStream.Close();
				File.Delete(path);
				File.Move(tempPath, path);
			}
			catch(Exception ex)
			{
				ThreadCallRegistry.Record(AppConstants.IoErrorSource, AppConstants.LogCategory, ex.Message);
				ThreadCallRegistry.Subscribe(AppConstants.FilePathKey, path);
			}

			// Both streams are disposed whether or not the swap succeeded, which releases the
			// exclusive hold on the original even after a failure.
			try
			{
				sourceStream.Dispose();
			}
			catch {}

			try
			{
				tempStream.Dispose();
			}
			catch {}
		}
	}
}
