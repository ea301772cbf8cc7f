/*
 * Reads and changes file-system state for paths: GetPathPart slices a path string around its last
 * separator and last CharConstant02, while the other methods wrap System.IO directory and file
 * calls. Each IO method catches failures instead of letting them escape. It reports them through
 * ThreadCallRegistry.Record with a code per exception type and the message, passes the path to
 * ThreadCallRegistry.Subscribe, and returns false. Write times come back as ints made by
 * Codec.UnixTimeFrom, and out parameters are zeroed first, so failure paths leave them at 0. Only
 * TouchFile can retry, and only when asked.
 */
using System;

namespace App.Parsing
{
	static partial class FileOperations
	{
		/// <summary>
		/// The result is chosen by comparing part with five AppConstants selectors, and any other
		/// value falls through to null. An empty path returns an empty string before part is looked
		/// at. Both indices start from values read from the embedded resource and are replaced only
		/// for matching selectors.
		/// </summary>
		public static string GetPathPart(string path, int part, bool includeSeparator = true, char separator = '/')
		{
			int extensionIndex = EmbeddedResourceReader.ReadInt32(6504);
			int separatorIndex = EmbeddedResourceReader.ReadInt32(6508);
			if (path.Length == 0)
			{
				return string.Empty;
			}
			// The last separator is found with LastIndexOf, so "a/b/c" with '/' gives 3.
			if (part == AppConstants.IntConstant47 || part == AppConstants.IntConstant49 || part == AppConstants.IntConstant48 || part == AppConstants.IntConstant50 || part == AppConstants.IntConstant51)
			{
				separatorIndex = path.LastIndexOf(separator);
				// Only these three selectors use the position of CharConstant02.
				if (part == AppConstants.IntConstant50 ||
					part == AppConstants.IntConstant48 ||
					part == AppConstants.IntConstant51)
				{
					extensionIndex = path.LastIndexOf(AppConstants.CharConstant02);
					// A CharConstant02 found at or before the last separator belongs to an earlier
					// segment, so a resource value replaces it. Equality also happens when neither
					// character occurs, since LastIndexOf then returns -1 for both.
					if (extensionIndex <= separatorIndex)
					{
						extensionIndex = EmbeddedResourceReader.ReadInt32(6512);
					}
				}
			}
			// This selector and the next return null when extensionIndex matches the resource
			// value. Otherwise they take the tail starting at extensionIndex plus a resource
			// offset, and this one puts CharConstant02 in front.
			if (part == AppConstants.IntConstant51)
			{
				if (extensionIndex == EmbeddedResourceReader.ReadInt32(6516))
				{
					return null;
				}
				return StringConcatenator.Concat(AppConstants.CharConstant02.ToString(), path.Substring(extensionIndex + EmbeddedResourceReader.ReadInt32(6520)));
			}
			if (part == AppConstants.IntConstant50)
			{
				if (extensionIndex == EmbeddedResourceReader.ReadInt32(6524))
				{
					return null;
				}
				return path.Substring(extensionIndex + EmbeddedResourceReader.ReadInt32(6528));
			}
			if (part == AppConstants.IntConstant48)
			{
				// The whole path comes back only when both indices match their resource values. A
				// match on extensionIndex alone takes the tail after the separator. Otherwise the
				// slice runs between separator and mark, with a length equal to the gap between
				// the indices less a resource offset.
				if (extensionIndex == EmbeddedResourceReader.ReadInt32(6532) && separatorIndex == EmbeddedResourceReader.ReadInt32(6536))
				{
					return path;
				}
				if (extensionIndex == EmbeddedResourceReader.ReadInt32(6540))
				{
					return path.Substring(separatorIndex + EmbeddedResourceReader.ReadInt32(6544));
				}
				return path.Substring(separatorIndex + EmbeddedResourceReader.ReadInt32(6548), extensionIndex - separatorIndex - EmbeddedResourceReader.ReadInt32(6552));
			}
			if (part == AppConstants.IntConstant49)
			{
				// A match on separatorIndex returns the whole path here, while the same kind of
				// check for IntConstant47 below gives null.
				if (separatorIndex == EmbeddedResourceReader.ReadInt32(6556))
				{
					return path;
				}
				return path.Substring(separatorIndex + EmbeddedResourceReader.ReadInt32(6560));
			}
			if (part == AppConstants.IntConstant47)
			{
				if (separatorIndex == EmbeddedResourceReader.ReadInt32(6564))
				{
					return null;
				}
				// includeSeparator changes only the length. The prefix runs to separatorIndex plus
				// a resource offset when it is set, or to exactly separatorIndex characters when
				// it is not.
				if (includeSeparator)
				{
					return path.Substring(EmbeddedResourceReader.ReadInt32(6568), separatorIndex + EmbeddedResourceReader.ReadInt32(6572));
				}
				return path.Substring(EmbeddedResourceReader.ReadInt32(6576), separatorIndex);
			}
			return null;
		}

		/// <summary>
		/// Returns true when the directory exists or was created, and false after logging any
		/// exception. With checkExisting false the Exists probe is skipped and CreateDirectory
		/// alone decides, and it does not fail for a directory that is already there.
		/// </summary>
		public static bool EnsureDirectory(string directoryPath, bool checkExisting = true)
		{
			try
			{
				if (checkExisting && System.IO.Directory.Exists(directoryPath))
				{
					return true;
				}
				System.IO.DirectoryInfo directoryInfo = System.IO.Directory.CreateDirectory(directoryPath);
			}
			catch (System.UnauthorizedAccessException ex)
			{
				// The three handlers differ only in the first Record code, which separates access,
				// security and other failures. Subscribe gets IntConstant05 here, while the file
				// methods below use IntConstant06.
				ThreadCallRegistry.Record(AppConstants.IntConstant18, AppConstants.IntConstant03, ex.Message);
				ThreadCallRegistry.Subscribe(AppConstants.IntConstant05, directoryPath);
				return false;
			}
			catch (System.Security.SecurityException ex2)
			{
				ThreadCallRegistry.Record(AppConstants.IntConstant36, AppConstants.IntConstant03, ex2.Message);
				ThreadCallRegistry.Subscribe(AppConstants.IntConstant05, directoryPath);
				return false;
			}
			catch (Exception ex3)
			{
				ThreadCallRegistry.Record(AppConstants.IntConstant16, AppConstants.IntConstant03, ex3.Message);
				ThreadCallRegistry.Subscribe(AppConstants.IntConstant05, directoryPath);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns false, leaving lastWriteTime at 0, for a missing path or any exception.
		/// FileInfo.Exists is false for a directory too, so a directory counts as missing.
		/// </summary>
		public static bool TryGetLastWriteTime(string path, out int lastWriteTime)
		{
			lastWriteTime = 0;
			try
			{
				System.IO.FileInfo fileInfo = new System.IO.FileInfo(path);
				if (!fileInfo.Exists)
				{
					return false;
				}
				lastWriteTime = Codec.UnixTimeFrom(fileInfo.LastWriteTime);
				return true;
			}
			catch (System.UnauthorizedAccessException ex)
			{
				ThreadCallRegistry.Record(AppConstants.IntConstant18, AppConstants.IntConstant03, ex.Message);
				ThreadCallRegistry.Subscribe(AppConstants.IntConstant06, path);
				return false;
			}
			catch (System.Security.SecurityException ex2)
			{
				ThreadCallRegistry.Record(AppConstants.IntConstant36, AppConstants.IntConstant03, ex2.Message);
				ThreadCallRegistry.Subscribe(AppConstants.IntConstant06, path);
				return false;
			}
			catch (Exception ex3)
			{
				ThreadCallRegistry.Record(AppConstants.IntConstant16, AppConstants.IntConstant03, ex3.Message);
				ThreadCallRegistry.Subscribe(AppConstants.IntConstant06, path);
				return false;
			}
		}

		/// <summary>
		/// True only when the file exists, passes the optional emptiness test, and was written
		/// strictly after Codec.UnixTimeNow minus maxAge.
		/// </summary>
		public static bool IsModifiedWithin(string path, int maxAge, bool checkEmpty = false)
		{
			try
			{
				System.IO.FileInfo fileInfo = new System.IO.FileInfo(path);
				// With checkEmpty set, a zero-length file still passes if its UTC write time
				// equals AppConstants.DateConstant. For the age test, with UnixTimeNow at 1000 and
				// maxAge 60, a write time of 941 passes and 940 fails, because the comparison is
				// strict.
				return fileInfo.Exists && (!checkEmpty || fileInfo.Length > 0 || DateTimeEquality.Equal(fileInfo.LastWriteTimeUtc, AppConstants.DateConstant)) && Codec.UnixTimeNow() - maxAge < Codec.UnixTimeFrom(fileInfo.LastWriteTime);
			}
			catch (System.UnauthorizedAccessException ex)
			{
				ThreadCallRegistry.Record(AppConstants.IntConstant18, AppConstants.IntConstant03, ex.Message);
				ThreadCallRegistry.Subscribe(AppConstants.IntConstant06, path);
				return false;
			}
			catch (System.Security.SecurityException ex2)
			{
				ThreadCallRegistry.Record(AppConstants.IntConstant36, AppConstants.IntConstant03, ex2.Message);
				ThreadCallRegistry.Subscribe(AppConstants.IntConstant06, path);
				return false;
			}
			catch (Exception ex3)
			{
				ThreadCallRegistry.Record(AppConstants.IntConstant16, AppConstants.IntConstant03, ex3.Message);
				ThreadCallRegistry.Subscribe(AppConstants.IntConstant06, path);
				return false;
			}
		}

		/// <summary>
		/// Follows TryGetLastWriteTime and also returns the length in bytes. Both outs stay 0 when
		/// the file is missing or any call throws.
		/// </summary>
		public static bool TryGetFileStats(string path, out int lastWriteTime, out long length)
		{
			lastWriteTime = 0;
			length = 0L;
			try
			{
				System.IO.FileInfo fileInfo = new System.IO.FileInfo(path);
				if (!fileInfo.Exists)
				{
					return false;
				}
				lastWriteTime = Codec.UnixTimeFrom(fileInfo.LastWriteTime);
				length = fileInfo.Length;
				return true;
			}
			catch (System.UnauthorizedAccessException ex)
			{
				ThreadCallRegistry.Record(AppConstants.IntConstant18, AppConstants.IntConstant03, ex.Message);
				ThreadCallRegistry.Subscribe(AppConstants.IntConstant06, path);
				return false;
			}
			catch (System.Security.SecurityException ex2)
			{
				ThreadCallRegistry.Record(AppConstants.IntConstant36, AppConstants.IntConstant03, ex2.Message);
				ThreadCallRegistry.Subscribe(AppConstants.IntConstant06, path);
				return false;
			}
			catch (Exception ex3)
			{
				ThreadCallRegistry.Record(AppConstants.IntConstant16, AppConstants.IntConstant03, ex3.Message);
				ThreadCallRegistry.Subscribe(AppConstants.IntConstant06, path);
				return false;
			}
		}

		/// <summary>
		/// Sets the file's write time to the current UTC time and returns the resulting write time,
		/// first creating an empty file when create is set. With create false, a missing file gives
		/// false without any logging.
		/// </summary>
		public static bool TouchFile(string path, out int lastWriteTime, bool create = true, bool retry = false)
		{
			// num counts the retries already made and is bounded by FileRetryLimit.
			int num = 0;
			System.IO.FileInfo fileInfo = null;
			lastWriteTime = 0;
			while (true)
			{
				try
				{
					// The FileInfo is built once and refreshed on each retry, since its Exists
					// value is cached and would otherwise keep the state seen on the first
					// attempt.
					if (fileInfo == null)
					{
						fileInfo = new System.IO.FileInfo(path);
					}
					else
					{
						fileInfo.Refresh();
					}
					if (!create && !fileInfo.Exists)
					{
						break;
					}
					if (!fileInfo.Exists)
					{
						// The stream from Create is disposed at once, so no handle stays open
						// while the time is set.
						fileInfo.Create().Dispose();
					}
					fileInfo.LastWriteTimeUtc = System.DateTime.UtcNow;
					lastWriteTime = Codec.UnixTimeFrom(fileInfo.LastWriteTime);
					return true;
				}
				catch (System.IO.FileNotFoundException ex)
				{
					// FileNotFoundException derives from IOException, so it has to be caught
					// before that handler. It is logged once and never retried.
					ThreadCallRegistry.Record(AppConstants.IntConstant17, AppConstants.IntConstant03, ex.Message);
					ThreadCallRegistry.Subscribe(AppConstants.IntConstant06, path);
				}
				catch (System.UnauthorizedAccessException ex2)
				{
					if (retry && num < AppConstants.FileRetryLimit)
					{
						num++;
						// The pause is randomised between FileRetryPauseMin and FileRetryPauseMax + 10 so
						// competing writers do not retry in step. Only access, security and IO
						// errors take this path.
						System.Threading.Thread.Sleep(Codec.RandomInRange(AppConstants.FileRetryPauseMin, AppConstants.FileRetryPauseMax + 10));
						continue;
					}
					ThreadCallRegistry.Record(AppConstants.IntConstant18, AppConstants.IntConstant03, ex2.Message);
					ThreadCallRegistry.Subscribe(AppConstants.IntConstant06, path);
				}
				catch (System.Security.SecurityException ex3)
				{
					if (retry && num < AppConstants.FileRetryLimit)
					{
						num++;
						System.Threading.Thread.Sleep(Codec.RandomInRange(AppConstants.FileRetryPauseMin, AppConstants.FileRetryPauseMax + 10));
						continue;
					}
					ThreadCallRegistry.Record(AppConstants.IntConstant36, AppConstants.IntConstant03, ex3.Message);
					ThreadCallRegistry.Subscribe(AppConstants.IntConstant06, path);
				}
				catch (System.IO.IOException ex4)
				{
					if (retry && num < AppConstants.FileRetryLimit)
					{
						num++;
						System.Threading.Thread.Sleep(Codec.RandomInRange(AppConstants.FileRetryPauseMin, AppConstants.FileRetryPauseMax + 10));
						continue;
					}
					ThreadCallRegistry.Record(AppConstants.IntConstant16, AppConstants.IntConstant03, ex4.Message);
					ThreadCallRegistry.Subscribe(AppConstants.IntConstant06, path);
				}
				catch (Exception ex5)
				{
					// Any other exception is logged without a retry.
					ThreadCallRegistry.Record(AppConstants.IntConstant16, AppConstants.IntConstant03, ex5.Message);
					ThreadCallRegistry.Subscribe(AppConstants.IntConstant06, path);
				}
				// Every handler that does not continue reaches this break, so TouchFile returns
				// false once the error is logged.
				break;
			}
			return false;
		}
	}
}
