/*
 * Reads a file through one reusable byte buffer. TryOpen opens a shared read-only stream and can
 * retry on access and I/O errors. TrySeek moves either within the buffered bytes or on the stream.
 * ReadInto copies from the buffer into caller arrays and refills the buffer as needed. TrySeek and
 * ReadInto share the three position fields, so a seek that lands inside the buffered window needs
 * no I/O. Errors are recorded through ThreadCallRegistry instead of being thrown, and Close
 * disposes the stream and resets the positions.
 */
using System;
using System.IO;

namespace App.Parsing
{
	internal sealed class BufferedFileReader
	{
		/// <summary>
		/// File offset just past the last byte loaded into buffer, which is the stream position
		/// after the last fill or seek, not the logical read position.
		/// </summary>
		private int filePosition;
		/// <summary>
		/// Index in buffer of the next byte ReadInto will copy.
		/// </summary>
		private int bufferOffset;
		/// <summary>
		/// Count of valid bytes in buffer from the last fill; when bufferOffset reaches it, the
		/// next ReadInto reads from the stream first.
		/// </summary>
		private int bufferLength;
		private string filePath;
		private FileStream stream;
		private byte[] buffer = ByteArrayFactory.CreateArray(AppConstants.FileBufferSize);

		/// <summary>
		/// With mustBeFile false, an existing directory returns true before any stream is opened.
		/// </summary>
		public bool TryOpen(string path, bool mustBeFile = true, bool retry = false)
		{
			int attempts = 10;
			while (true)
			{
				try
				{
					if (!mustBeFile)
					{
						if (Directory.Exists(path))
							return true;
					}
					// FileShare.ReadWrite lets the open succeed while other handles are reading or
					// writing the same file.
					stream = new FileStream(path, FileMode.Open, FileAccess.Read,
								FileShare.ReadWrite);
					filePath = path;
				}
				catch (FileNotFoundException e)
				{
					ThreadCallRegistry.Record(AppConstants.IntConstant17, AppConstants.IntConstant03,
						e.Message);
					ThreadCallRegistry.Subscribe(AppConstants.IntConstant06,
						path);
				}
				catch (UnauthorizedAccessException e)
				{
					if (retry)
					{
						// Each retry adds 100, so the retry count depends on how far the starting
						// 10 is below FileRetryLimit.
						if (attempts < AppConstants.FileRetryLimit)
						{
							attempts += 100;
							// The random pause spreads attempts apart, and continue repeats the
							// whole open from the top of the loop.
							System.Threading.Thread.Sleep(Codec.RandomInRange(AppConstants.FileRetryPauseMin, AppConstants.FileRetryPauseMax + 50));
							continue;
						}
					}
					ThreadCallRegistry.Record(AppConstants.IntConstant18,
						AppConstants.IntConstant03, e.Message);
					ThreadCallRegistry.Subscribe(AppConstants.IntConstant06,
						path);
				}
				catch (System.Security.SecurityException e)
				{
					if (retry)
					{
						if (attempts < AppConstants.FileRetryLimit)
						{
							attempts += 100;
							System.Threading.Thread.Sleep(Codec.RandomInRange(AppConstants.FileRetryPauseMin, AppConstants.FileRetryPauseMax + 50));
							continue;
						}
					}
					ThreadCallRegistry.Record(AppConstants.IntConstant36,
						AppConstants.IntConstant03, e.Message);
					ThreadCallRegistry.Subscribe(AppConstants.IntConstant06,
						path);
				}
				catch (IOException e)
				{
					if (retry)
					{
						if (attempts < AppConstants.FileRetryLimit)
						{
							attempts += 100;
							System.Threading.Thread.Sleep(Codec.RandomInRange(AppConstants.FileRetryPauseMin, AppConstants.FileRetryPauseMax + 50));
							continue;
						}
					}
					ThreadCallRegistry.Record(AppConstants.IntConstant16,
						AppConstants.IntConstant03, e.Message);
					ThreadCallRegistry.Subscribe(AppConstants.IntConstant06,
						path);
				}
				catch (Exception e)
				{
					ThreadCallRegistry.Record(AppConstants.IntConstant16,
						AppConstants.IntConstant03, e.Message);
					ThreadCallRegistry.Subscribe(AppConstants.IntConstant06,
						path);
				}
				// Reached after a successful open or after an error that is not retried.
				break;
			}
			return !(stream is null);
		}

		public bool TrySeek(int position)
		{
			// The window is the bytes already in buffer, e.g. filePosition 8192 and bufferLength
			// 4096 cover 4096..8191, so position 5000 sets bufferOffset to 904 with no stream
			// call.
			if (filePosition - bufferLength <= position && position < filePosition)
			{
				bufferOffset = position - (filePosition - bufferLength);
				return true;
			}
			try
			{
				long @d = stream.Seek(position, SeekOrigin.Begin);
				filePosition = position;
				// Emptying the buffer makes the next ReadInto refill from the new stream position.
				bufferOffset = 0;
				bufferLength = 0;
			}
			catch (UnauthorizedAccessException ex)
			{
				ThreadCallRegistry.Record(AppConstants.IntConstant18,
					AppConstants.IntConstant03, ex.Message);
				ThreadCallRegistry.Subscribe(AppConstants.IntConstant06,
					filePath);
			}
			catch (System.Security.SecurityException ex)
			{
				ThreadCallRegistry.Record(AppConstants.IntConstant36,
					AppConstants.IntConstant03, ex.Message);
				ThreadCallRegistry.Subscribe(AppConstants.IntConstant06,
					filePath);
			}
			catch (Exception ex)
			{
				ThreadCallRegistry.Record(
					AppConstants.IntConstant16, AppConstants.IntConstant03,
					ex.Message);
				ThreadCallRegistry.Subscribe(AppConstants.IntConstant06,
					filePath);
			}
			// A failed seek leaves filePosition unchanged, so this is false unless it already
			// equalled position.
			return filePosition == position;
		}

		/// <summary>
		/// Copies target[offset..end) from the file. The result is false once every byte is
		/// copied, and true when the file ends first or the read fails.
		/// </summary>
		public bool ReadInto(byte[] target, int offset,
			int end)
			
		{
			var success = false;
			var chunk = 0;
			try
			{
				// The loop body runs at least once, so with offset equal to end an empty buffer is
				// still refilled before zero bytes are copied.
				do
				{
					if (bufferLength - bufferOffset <= 0)
					{
						bufferOffset = 0;
						bufferLength =
							stream.Read(buffer,
								0, buffer.Length);
						if (bufferLength <= 0)
						{
							ThreadCallRegistry.Record(AppConstants.IntConstant20,
								AppConstants.IntConstant06, filePath);
							// End of file before end minus offset bytes were copied is a failure.
							return true;
						}
						// Advancing by the bytes read keeps filePosition at the end of the
						// buffered window that TrySeek checks.
						filePosition += bufferLength;
					}
					// Copies the smaller of what is still wanted and what remains buffered, e.g.
					// 10 wanted with 4 buffered copies 4, then loops to refill.
					chunk = end - offset >
					    bufferLength - bufferOffset
						? bufferLength - bufferOffset
						: end - offset;
					Buffer.BlockCopy(buffer, bufferOffset,
						target, offset, chunk);
					offset += chunk;
					bufferOffset += chunk;
				} while (offset < end);
				success = true;
			}
			catch (UnauthorizedAccessException ex)
			{
				ThreadCallRegistry.Record(AppConstants.IntConstant18,
					AppConstants.IntConstant03, ex.Message);
				ThreadCallRegistry.Subscribe(AppConstants.IntConstant06,
					filePath);
			}
			catch (System.Security.SecurityException ex)
			{
				ThreadCallRegistry.Record(AppConstants.IntConstant36,
					AppConstants.IntConstant03, ex.Message);
				ThreadCallRegistry.Subscribe(AppConstants.IntConstant06,
					filePath);
			}
			catch (Exception ex)
			{
				ThreadCallRegistry.Record(
					AppConstants.IntConstant16, AppConstants.IntConstant03,
					ex.Message);
				ThreadCallRegistry.Subscribe(AppConstants.IntConstant06,
					filePath);
			}
			return !success;
		}

		public void Close()
		{
			if (stream != null)
			{
				try
				{
					// Errors from Dispose are swallowed so that Close still resets the fields
					// below.
					stream.Dispose();
				}
				catch
				{
				}
				stream = FileStreamHolder.Value;
			}
			// Zeroing these empties the TrySeek window, so buffered bytes from the old file cannot
			// be matched after a reopen.
			filePosition = 0;
			bufferOffset = 0;
			bufferLength = 0;
			filePath = StringHolder.Value;
		}
	}
}
