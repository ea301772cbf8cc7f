using System;
using System.IO;
using System.Text;

namespace App.Parsing
{
	/// <summary>
	/// The read side of the atomic writes in FileOperations.AtomicBytes.cs. A writer keeps the
	/// original open with FileShare.None until just before its temporary file (path +
	/// TempFilePrefix + TempFileSuffix) takes the original's name, so a read that meets a write in
	/// progress fails to open and, with retry set, tries again after the same random pause the
	/// writers use.
	/// </summary>
	static partial class FileOperations
	{
		/// <summary>
		/// Returns the whole file, or null when it is missing or cannot be read. With
		/// skipExistenceCheck false a missing file returns null without logging; otherwise it is
		/// logged like any other failure.
		/// </summary>
		public static byte[] ReadFileBytes(
			string path,
			bool skipExistenceCheck = true,
			bool retry = false
		)
		{
			int attempts = 0;
			while (true)
			{
				FileStream stream = null;
				try
				{
					if (!skipExistenceCheck)
					{
						if (!File.Exists(path)) return null;
					}

					// FileShare.Read lets other readers in but fails while a writer holds the file.
					stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
					byte[] data = new byte[stream.Length];
					int offset = 0;
					while (offset < data.Length)
					{
						int read = stream.Read(data, offset, data.Length - offset);
						if (read <= 0) break;
						offset += read;
					}
					stream.Dispose();

					// A file that shrank while it was read returns only what was there.
					if (offset < data.Length) Array.Resize(ref data, offset);
					return data;
				}
				catch(FileNotFoundException ex)
				{
					ThreadCallRegistry.Record(AppConstants.DeleteNotFoundSource, AppConstants.LogCategory, ex.Message);
					ThreadCallRegistry.Subscribe(AppConstants.FilePathKey, path);
					return null;
				}
				catch(Exception ex) when (ex is UnauthorizedAccessException || ex is System.Security.SecurityException || ex is IOException)
				{
					// The usual case here is a sharing violation while an atomic write swaps the
					// file in.
					DisposeQuietly(stream);
					if (retry && attempts < AppConstants.MaxRetryCount)
					{
						attempts += 1;
						System.Threading.Thread.Sleep(Codec.RandomInRange(AppConstants.RetryDelayBase,AppConstants.RetryDelayStep+1));
						continue;
					}

					RecordStatFailure(ex, path);
					return null;
				}
				catch(Exception ex)
				{
					DisposeQuietly(stream);
					RecordStatFailure(ex, path);
					return null;
				}
			}
		}

		/// <summary>
		/// Reads the file as text in the encoding the text writers use (TextCodePage). Null means
		/// missing or unreadable; an empty file gives an empty string.
		/// </summary>
		public static string ReadTextFile(
			string path,
			bool skipExistenceCheck = true,
			bool retry = false
		)
		{
			byte[] data = ReadFileBytes(path, skipExistenceCheck, retry);
			if (data == null) return null;
			return Encoding.GetEncoding(AppConstants.TextCodePage).GetString(data);
		}

		/// <summary>
		/// TryDeleteFile by path: true when the file is gone, including when it was never there.
		/// </summary>
		public static bool DeleteFile(
			string path,
			bool skipExistenceCheck = true,
			bool retry = false
		)
		{
			return TryDeleteFile(new FileInfo(path), skipExistenceCheck, retry);
		}

		/// <summary>
		/// The presence test of IsModifiedWithin without its age limit: the file exists and, when
		/// checkEmpty is set, is non-empty or carries the write time AppConstants.DateConstant.
		/// </summary>
		public static bool FileExists(string path, bool checkEmpty = false)
		{
			try
			{
				return IsPresent(new FileInfo(path), checkEmpty);
			}
			catch(Exception ex)
			{
				RecordStatFailure(ex, path);
				return false;
			}
		}

		/// <summary>
		/// FileExists, and no write of the file is pending: a temporary file left beside it means
		/// a write that has not (or never) completed the swap.
		/// </summary>
		public static bool IsFileValid(string path, bool checkEmpty = false)
		{
			try
			{
				return IsPresent(new FileInfo(path), checkEmpty) && !File.Exists(StringConcat3.Concatenate(path, AppConstants.TempFilePrefix, AppConstants.TempFileSuffix));
			}
			catch(Exception ex)
			{
				RecordStatFailure(ex, path);
				return false;
			}
		}

		/// <summary>
		/// Returns FileExists. When the file is not there, pending reports whether its temporary
		/// file is, that is whether a write of it is under way.
		/// </summary>
		public static bool CheckFileExists(string path, out bool pending, bool checkEmpty = false)
		{
			pending = false;
			try
			{
				if (IsPresent(new FileInfo(path), checkEmpty)) return true;
				pending = File.Exists(StringConcat3.Concatenate(path, AppConstants.TempFilePrefix, AppConstants.TempFileSuffix));
				return false;
			}
			catch(Exception ex)
			{
				RecordStatFailure(ex, path);
				return false;
			}
		}

		/// <summary>
		/// Returns FileExists; empty reports a file that exists but holds no bytes, such as a
		/// download whose response had no body.
		/// </summary>
		public static bool CheckFileState(string path, out bool empty, bool checkEmpty = false)
		{
			empty = false;
			try
			{
				FileInfo fileInfo = new FileInfo(path);
				empty = fileInfo.Exists && fileInfo.Length == 0;
				return IsPresent(fileInfo, checkEmpty);
			}
			catch(Exception ex)
			{
				RecordStatFailure(ex, path);
				return false;
			}
		}

		private static bool IsPresent(FileInfo fileInfo, bool checkEmpty)
		{
			return fileInfo.Exists && (!checkEmpty || fileInfo.Length > 0 || DateTimeEquality.Equal(fileInfo.LastWriteTimeUtc, AppConstants.DateConstant));
		}

		private static void RecordStatFailure(Exception ex, string path)
		{
			if (ex is UnauthorizedAccessException)
				ThreadCallRegistry.Record(AppConstants.DeleteDeniedSource, AppConstants.LogCategory, ex.Message);
			else if (ex is System.Security.SecurityException)
				ThreadCallRegistry.Record(AppConstants.SecurityErrorSource, AppConstants.LogCategory, ex.Message);
			else
				ThreadCallRegistry.Record(AppConstants.IoErrorSource, AppConstants.LogCategory, ex.Message);
			ThreadCallRegistry.Subscribe(AppConstants.FilePathKey, path);
		}

		private static void DisposeQuietly(FileStream stream)
		{
			if (stream != null)
			{
				try
				{
					stream.Dispose();
				}
				catch {}
			}
		}
	}
}
