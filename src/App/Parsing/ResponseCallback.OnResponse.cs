/*
 * Handles a finished OkHttp call by status code. A redirect code resends to the Location host. One
 * status may get a quick time-limited retry. Other codes outside the success range are logged as
 * errors, and a success has its body read, after deflate or gzip decoding, into Buffer or a cache
 * file. The call, request, response, body and stream live in cacheEntryRef and are closed and
 * nulled in a fixed order before every Execute re-run and at the end. Failures are ranked into
 * Attempts and logged through ThreadCallRegistry. A low Attempts can evict cached state and start
 * a retry within RetryWindowTicks of Timestamp.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Threading;

namespace App.Parsing {
	internal sealed partial class ResponseCallback : Java.Lang.Object, Square.OkHttp3.ICallback {

		/// <summary>
		/// A return right after Execute skips the teardown at the end. Every other path ends in
		/// that teardown, and the three update flags set in the try decide whether an error retry
		/// is allowed.
		/// </summary>
		void Square.OkHttp3.ICallback.OnResponse (Square.OkHttp3.ICall call, Square.OkHttp3.Response response)
		{
			// updateOnError marks a failure as eligible for the retry near the end.
			// updateOnException lets that retry use the whole RetryWindowTicks window.
			// updateOnMemException skips the cache and connection eviction.
			var updateOnError = false;
			var updateOnException = false;
			var updateOnMemException = false;
			// Only the ioError branch sets url here. The eviction step then reuses it instead of
			// calling ExtractCookieValue again.
			string url = null;
			try {
				// The response is stored before Code or Body can throw, so the shared cleanup
				// below still closes it.
				cacheEntryRef.response = response;
				var code = cacheEntryRef.response.Code ();
				cacheEntryRef.responseBody = cacheEntryRef.response.Body ();
				if (code == EmbeddedResourceReader.ReadInt32 (34836) || code == EmbeddedResourceReader.ReadInt32 (34840)
				    || code == EmbeddedResourceReader.ReadInt32 (34844) || code == EmbeddedResourceReader.ReadInt32 (34848)) {
					// The redirect-style codes are followed only while Offset2 is under
					// RedirectLimit, which bounds the chain. Past the limit, the reply is
					// handled like any other code.
					if (Offset2 < RedirectLimit) {
						string disp = null;
						// Header values are read before the response is closed further down.
						var linkHeaders = cacheEntryRef.response.Headers ().Values (SetCookieHeader);
						HasFooter = EmbeddedResourceReader.ReadInt32 (34852) != 0;
						Offset2 += 1;
						// CachedQuery keeps the host before the redirect, so
						// ApplyCookieHeader can see both the old and new host.
						CachedQuery = CachedHost;
						// Resolves the Location header against the current host. The result is the
						// host the next Execute uses.
						CachedHost = ModifiedUtf7.ExtractFolderName (CachedHost, cacheEntryRef.response.Headers ().Get (LocationHeader));
						// Joins the header values into the shared bodyText with CharConstant49
						// between them. Two values "a" and "b" become "a", the separator, then
						// "b".
						for (int h = 0, j = linkHeaders.Count; h < j; h += 1) {
							if (h > 0) {
								bodyText.Append (AppConstants.CharConstant49);
							}
							bodyText.Append (linkHeaders [h]);
						}
						if (bodyText.Length > 0) {
							disp = bodyText.ToString ();
							// Sets bodyText back to empty so its next user starts clean. disp
							// stays null when no header values were found.
							bodyText.Length = 0;
						}
						ApplyCookieHeader (disp,
							(Flags & FlagPrivateCookies) == FlagPrivateCookies,
							CachedQuery);
						// Each Close is wrapped so a failing Close still lets Dispose run. Each
						// slot is nulled after disposal so no disposed object is left in
						// cacheEntryRef.
						if (cacheEntryRef.responseBody != null) {
							try {
								cacheEntryRef.responseBody.Close ();
							} catch {
							}
							cacheEntryRef.responseBody.Dispose ();
							cacheEntryRef.responseBody = null;
						}
						if (cacheEntryRef.response != null) {
							try {
								cacheEntryRef.response.Close ();
							} catch {
							}
							cacheEntryRef.response.Dispose ();
							cacheEntryRef.response = null;
						}
						if (cacheEntryRef.request != null) {
							cacheEntryRef.request.Dispose ();
							cacheEntryRef.request = null;
						}
						if (cacheEntryRef.requestBody != null) {
							cacheEntryRef.requestBody.Dispose ();
							cacheEntryRef.requestBody = null;
						}
						if (cacheEntryRef.call != null) {
							cacheEntryRef.call.Dispose ();
							cacheEntryRef.call = null;
						}
						// Returning here skips the teardown at the end, so cacheEntryRef.client
						// and this thread's registry entry stay in place for the re-run.
						Execute (EmbeddedResourceReader.ReadInt32 (34880) != 0);
						return;
					}
				}
				// This is a quick retry for one status code, allowed only while Offset is under
				// RetryAttemptLimit and less than RetryWindowTicks ticks have passed since Timestamp.
				if ((Flags & FlagNoAgentRetry) != FlagNoAgentRetry
				    && HasFooter
				    && code == EmbeddedResourceReader.ReadInt32 (34884)
				    && Offset < RetryAttemptLimit)
				{
					// Uses the absolute difference, so a Timestamp ahead of the clock by less than
					// RetryWindowTicks also counts as inside the window.
					if (Math.Abs (DateTime.UtcNow.Ticks - Timestamp) < RetryWindowTicks)
					{
						// Offset counts these retries, while Offset2 counts redirects, so each has
						// its own limit.
						Offset += 1;
						CachedUserAgent = null;
						if (cacheEntryRef.responseBody != null) {
							try {
								cacheEntryRef.responseBody.Close ();
							} catch {
							}
							cacheEntryRef.responseBody.Dispose ();
							cacheEntryRef.responseBody = null;
						}
						if (cacheEntryRef.response != null) {
							try {
								cacheEntryRef.response.Close ();
							} catch {
							}
							cacheEntryRef.response.Dispose ();
							cacheEntryRef.response = null;
						}
						if (cacheEntryRef.request != null) {
							cacheEntryRef.request.Dispose ();
							cacheEntryRef.request = null;
						}
						if (cacheEntryRef.requestBody != null) {
							cacheEntryRef.requestBody.Dispose ();
							cacheEntryRef.requestBody = null;
						}
						if (cacheEntryRef.call != null) {
							cacheEntryRef.call.Dispose ();
							cacheEntryRef.call = null;
						}
						Execute (EmbeddedResourceReader.ReadInt32 (34892) != 0);
						return;
					}
				}
				// Any code outside the half-open range [ReadInt32(34896), ReadInt32(34900)) is an
				// error. The two exact codes are checked first. If neither matches, a code inside
				// the ReadInt32(34916) range gets IntConstant25, unless FlagFreshnessOverride is
				// set. Anything else gets IntConstant21.
				if (code < EmbeddedResourceReader.ReadInt32 (34896) || code >= EmbeddedResourceReader.ReadInt32 (34900)) { // error
					if (code == EmbeddedResourceReader.ReadInt32 (34904) || code == EmbeddedResourceReader.ReadInt32 (34908)) {
						Attempts = AppConstants.IntConstant31;
					} else if (code == EmbeddedResourceReader.ReadInt32 (34912)) {
						Attempts = AppConstants.IntConstant40;
					} else if ((Flags & FlagFreshnessOverride) != FlagFreshnessOverride
					           && code >= EmbeddedResourceReader.ReadInt32 (34916)
					           && code < EmbeddedResourceReader.ReadInt32 (34920)) {
						Attempts = AppConstants.IntConstant25;
					} else {
						Attempts = AppConstants.IntConstant21;
					}
					// Logs the chosen Attempts together with the raw status code.
					ThreadCallRegistry.Record (Attempts, AppConstants.IntConstant02, code);
					ThreadCallRegistry.Subscribe (AppConstants.IntConstant08, CachedHost);
					// CachedPath is subscribed only when it differs from CachedHost ignoring case,
					// so one value is never logged twice.
					if (!CachedHost.Equals (CachedPath, StringComparison.OrdinalIgnoreCase)) {
						ThreadCallRegistry.Subscribe (AppConstants.IntConstant09, CachedPath);
					}
				} else {
					// The loop normally runs once. It runs again only through the continue in the
					// IOException handler. encoding, src, fullPath and fs are kept across passes,
					// and their null checks reuse them.
					var dataReceived = false;
					var retries = 0;
					var i = 0;
					string encoding = null;
					string fullPath = null;
					string outputFile = null;
					Stream src = null;
					FileStream fs = null;
					FileStream fstmp = null;
					while (true) {
						try {
							if (encoding == null)
								encoding = cacheEntryRef.response.Headers ().Get (ContentEncodingHeader);
							if (cacheEntryRef.responseStream == null)
								cacheEntryRef.responseStream = cacheEntryRef.responseBody.ByteStream ();
							// A missing or unknown Content-Encoding leaves src as the raw stream.
							// Calling Equals on the constant with a null encoding returns false.
							if (DeflateEncoding.Equals (encoding, StringComparison.OrdinalIgnoreCase)) {
								if (src == null)
									src = new DeflateStream (cacheEntryRef.responseStream, CompressionMode.Decompress);
							} else if (GzipEncoding.Equals (encoding, StringComparison.OrdinalIgnoreCase)) {
								if (src == null)
									src = new GZipStream (cacheEntryRef.responseStream, CompressionMode.Decompress);
							} else if (src == null) {
								src = cacheEntryRef.responseStream;
							}
							if ((Flags & FlagSaveToFile) == FlagSaveToFile) {
								// The final path is built from the data directory, the prefix and
								// Checksum2. The body is written to outputFile, which is fullPath
								// plus two suffix constants, and is moved over fullPath only once
								// fully read.
								if (fullPath == null)
									fullPath = StringConcat3.Concatenate (CategoryConfig.DataDirectory,
										CategoryConfig.CacheFilePrefix,
										Checksum2.ToString ());
								if (outputFile == null)
									outputFile = StringConcat3.Concatenate (fullPath,
										AppConstants.StringConstant02,
										AppConstants.StringConstant25);
								if (fs == null) {
									// fs is opened with OpenOrCreate and kept open while the
									// temporary file is written. It is closed only after the move.
									fs = new FileStream (fullPath, FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite);
								}
								// Opened fresh on each pass with FileMode.Create, so a retry
								// truncates any partial data left by an earlier pass.
								fstmp = new FileStream (outputFile, FileMode.Create, FileAccess.Write, FileShare.None);
							}
							// Read returns 0 only at end of stream. The body goes either to the
							// temporary file or to the in-memory Buffer, depending on FlagSaveToFile.
							for (i = src.Read (keyBytes, 0, keyBytes.Length); i > 0 /* End Of Stream */; i = src.Read (keyBytes, 0, keyBytes.Length)) {
								if ((Flags & FlagSaveToFile) == FlagSaveToFile) {
									fstmp.Write (keyBytes, 0, i);
								} else {
									Buffer.Append (keyBytes, 0, i);
								}
							}
							cacheEntryRef.responseStream.Close ();
							try {
								cacheEntryRef.responseStream.Dispose ();
							} catch {
							}
							cacheEntryRef.responseStream = null;
							if ((Flags & FlagSaveToFile) == FlagSaveToFile) {
								// Passes a flag to Flush that decides whether the data is also
								// flushed to disk. The stream is closed before the move, because a
								// file open with FileShare.None could not be moved.
								fstmp.Flush (EmbeddedResourceReader.ReadInt32 (34996) != 0);
								fstmp.Close ();
								// File.Move fails if the target exists, so the old file is deleted
								// first. File.Delete does nothing when the file is absent.
								File.Delete (fullPath);
								File.Move (outputFile, fullPath);
								fs.Close ();
							}
							dataReceived = true;
							break;
						} catch (IOException ex) {
							// When Checksum equals Hash, the outcome is always RequestCancelledCode and
							// no retry is flagged.
							if (Checksum == Hash) {
								Attempts = AppConstants.RequestCancelledCode;
							} else {
								if ((Flags & FlagSaveToFile) == FlagSaveToFile) {
									// This retries only while one of the file streams failed to
									// open, up to FileRetryLimit times, after a random pause.
									// Failures once both files are open are recorded as errors.
									if (retries < AppConstants.FileRetryLimit) {
										// Once both streams are open, an IOException is no longer
										// retried here and falls through to the error path.
										if (fs == null || fstmp == null) {
											retries += 1;
											// Pauses for a random time between FileRetryPauseMin
											// and FileRetryPauseMax plus ReadInt32(35008).
											// Simultaneous failures are then less likely to retry
											// at the same moment.
											Thread.Sleep (Codec.RandomInRange (AppConstants.FileRetryPauseMin,
												AppConstants.FileRetryPauseMax + EmbeddedResourceReader.ReadInt32 (35008)));
											continue;
										}
									}
								}
								// Marks the failure for the retry near the end. Attempts
								// IntConstant21 is the general error value used in the other catch
								// blocks too.
								updateOnError = true;
								Attempts = AppConstants.IntConstant21;
							}
							ThreadCallRegistry.Record (Attempts, AppConstants.IntConstant03, ex.Message);
							ThreadCallRegistry.Subscribe (AppConstants.IntConstant08, CachedHost);
							if (!CachedHost.Equals (CachedPath, StringComparison.OrdinalIgnoreCase)) {
								ThreadCallRegistry.Subscribe (AppConstants.IntConstant09, CachedPath);
							}
							break;
						} catch (Exception ex) {
							if (Checksum == Hash) {
								Attempts = AppConstants.RequestCancelledCode;
							} else {
								updateOnError = true;
								Attempts = AppConstants.IntConstant21;
							}
							ThreadCallRegistry.Record (Attempts, AppConstants.IntConstant03, ex.Message);
							ThreadCallRegistry.Subscribe (AppConstants.IntConstant08, CachedHost);
							if (!CachedHost.Equals (CachedPath, StringComparison.OrdinalIgnoreCase)) {
								ThreadCallRegistry.Subscribe (AppConstants.IntConstant09, CachedPath);
							}
							break;
						}
					} // end while
					// Disposes the decoder wrapper only when src is not the raw stream still held
					// in cacheEntryRef. That raw stream is released by the next block.
					if (src != null && src != cacheEntryRef.responseStream) {
						try {
							src.Dispose ();
						} catch {
						}
					}
					if (cacheEntryRef.responseStream != null) {
						try {
							cacheEntryRef.responseStream.Dispose ();
						} catch {
						}
						cacheEntryRef.responseStream = null;
					}
					if ((Flags & FlagSaveToFile) == FlagSaveToFile) {
						if (fstmp != null) {
							try {
								fstmp.Dispose ();
							} catch {
							}
						}
						if (fs != null) {
							try {
								fs.Dispose ();
							} catch {
							}
						}
					}
					// On success, HasFooter, Timestamp and Offset are set from ReadInt32 values,
					// which resets the retry state for the next request. Cookies are applied
					// against CachedHost rather than CachedQuery.
					if (dataReceived) {
						string receivedDisp = null;
						var linkHeaders = cacheEntryRef.response.Headers ().Values (SetCookieHeader);
						HasFooter = EmbeddedResourceReader.ReadInt32 (35028) != 0;
						Timestamp = EmbeddedResourceReader.ReadInt32 (35032);
						Offset = EmbeddedResourceReader.ReadInt32 (35036);
						Alias = cacheEntryRef.response.Headers ().Get (CacheControlText);
						// Records the Location header resolved against CachedHost in
						// CachedProtocol. The redirect branch stores the same value in CachedHost
						// instead.
						CachedProtocol = ModifiedUtf7.ExtractFolderName (CachedHost, cacheEntryRef.response.Headers ().Get (LocationHeader));
						for (int h = 0, j = linkHeaders.Count; h < j; h += 1) {
							if (h > 0) {
								bodyText.Append (AppConstants.CharConstant49);
							}
							bodyText.Append (linkHeaders [h]);
						}
						if (bodyText.Length > 0) {
							receivedDisp = bodyText.ToString ();
							bodyText.Length = 0;
						}
						ApplyCookieHeader (receivedDisp,
							(Flags & FlagPrivateCookies) == FlagPrivateCookies,
							CachedHost);
					}
				}
			} catch (Exception ex) {
				// Sorts the exception by its message. A match in PathSegments wins first, then
				// CookieNames, then HeaderKeys, and the first match stops the search. A null
				// message sets none of the flags.
				var ioError = false;
				if (ex.Message != null) {
					for (int i = 0, j = PathSegments.Length; i < j; i += 1) {
						if (ex.Message.IndexOf (PathSegments [i], StringComparison.OrdinalIgnoreCase) >= 0) {
							updateOnMemException = true;
							break;
						}
					}
					if (!updateOnMemException) {
						for (int i = 0, j = CookieNames.Length; i < j; i += 1) {
							if (ex.Message.IndexOf (CookieNames [i], StringComparison.OrdinalIgnoreCase) >= 0) {
								updateOnException = true;
								break;
							}
						}
					}
					if (!updateOnMemException && !updateOnException) {
						for (int i = 0, j = HeaderKeys.Length; i < j; i += 1) {
							if (ex.Message.IndexOf (HeaderKeys [i], StringComparison.OrdinalIgnoreCase) >= 0) {
								ioError = true;
								break;
							}
						}
					}
				}
				if (Checksum == Hash) {
					Attempts = AppConstants.RequestCancelledCode;
				} else {
					if (updateOnMemException) {
						// Memory-type errors get one of two codes, chosen by comparing the device
						// API level with ReadInt32(35124).
						Attempts = (int)Android.OS.Build.VERSION.SdkInt < EmbeddedResourceReader.ReadInt32 (35124)
							? AppConstants.IntConstant27
							: AppConstants.IntConstant28;
					} else {
						Attempts = AppConstants.IntConstant21;
					}
					if (ioError) {
						// An ioError drops this host's dnsResolver entry and keeps url for the
						// eviction below. It leaves updateOnError unset, so no retry follows.
						// Memory-type errors likewise set no retry.
						dnsResolver.Remove (url = ExtractCookieValue (CachedHost, EmbeddedResourceReader.ReadInt32 (35128) != 0));
					} else if (!updateOnMemException) {
						updateOnError = true;
					}
				}
				ThreadCallRegistry.Record (Attempts, AppConstants.IntConstant03, ex.Message);
				ThreadCallRegistry.Subscribe (AppConstants.IntConstant08, CachedHost);
				if (!CachedHost.Equals (CachedPath, StringComparison.OrdinalIgnoreCase)) {
					ThreadCallRegistry.Subscribe (AppConstants.IntConstant09, CachedPath);
				}
			}
			// Same release order as the redirect and retry paths. Here the slots may already be
			// null after an early failure, so each is checked.
			if (cacheEntryRef.responseBody != null) {
				try {
					cacheEntryRef.responseBody.Close ();
				} catch {
				}
				cacheEntryRef.responseBody.Dispose ();
				cacheEntryRef.responseBody = null;
			}
			if (cacheEntryRef.response != null) {
				try {
					cacheEntryRef.response.Close ();
				} catch {
				}
				cacheEntryRef.response.Dispose ();
				cacheEntryRef.response = null;
			}
			if (cacheEntryRef.request != null) {
				cacheEntryRef.request.Dispose ();
				cacheEntryRef.request = null;
			}
			if (cacheEntryRef.requestBody != null) {
				cacheEntryRef.requestBody.Dispose ();
				cacheEntryRef.requestBody = null;
			}
			if (cacheEntryRef.call != null) {
				cacheEntryRef.call.Dispose ();
				cacheEntryRef.call = null;
			}
			// Cache eviction and the error retry run only when Attempts ended below IntConstant15.
			if (Attempts < AppConstants.IntConstant15) {
				if (!updateOnMemException) {
					if (url == null) {
						url = ExtractCookieValue (CachedHost, EmbeddedResourceReader.ReadInt32 (35140) != 0);
					}
					// The cacheVersions key is the CityHash of the normalized url, so it matches
					// however the letters are written in the url.
					ContentReader.CityHash.uint128 hash = ContentReader.CityHash.ComputeHash (Codec.NormalizeLetters (url));
					// cacheVersions is shared, so its removal happens under SharedStateLock. The
					// lockTaken result is passed back to Exit.
					bool lockTaken = SharedStateLock.TryEnter ();
					cacheVersions.Remove (hash);
					SharedStateLock.Exit (lockTaken);
					try {
						// Errors while evicting pooled connections are ignored so they cannot stop
						// the retry check below.
						httpClient.ConnectionPool ().EvictAll (url);
					} catch {
					}
				}
				// A failure soon after Timestamp is retried while Offset stays under
				// RetryAttemptLimit. Attempts is set to IntConstant15 and the thread's registry
				// entry is removed before re-running, so the new attempt starts clean.
				if (updateOnError && Offset < RetryAttemptLimit) {
					long now = DateTime.UtcNow.Ticks;
					if (Math.Abs (now - Timestamp) < RetryWindowTicks) {
						// Errors matched by CookieNames may retry within the wider RetryWindowTicks
						// window. Other errors must fall within IntConstant52 ticks.
						if (updateOnException || Math.Abs (now - Timestamp) < AppConstants.IntConstant52) {
							Offset += 1;
							Buffer.Reset ();
							Attempts = AppConstants.IntConstant15;
							// The thread's registry entry is removed before Execute, and the
							// return skips the client teardown below.
							ThreadCallRegistry.Remove (Thread.CurrentThread.ManagedThreadId);
							Execute (EmbeddedResourceReader.ReadInt32 (35148) != 0);
							return;
						}
					}
				}
			}
			// The final teardown disposes the client and drops cacheEntryRef. It then sets
			// HasHeader, removes this thread's registry entry and cancels the expiry queued for
			// Hash.
			if (cacheEntryRef.client != null) {
				cacheEntryRef.client.Dispose ();
				cacheEntryRef.client = null;
			}
			cacheEntryRef = null;
			HasHeader = EmbeddedResourceReader.ReadInt32 (35152) != 0;
			ThreadCallRegistry.Remove (Thread.CurrentThread.ManagedThreadId);
			TimerQueue.CancelExpiry (Hash);
		}
	}
}
