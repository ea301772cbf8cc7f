/*
 * Handles a failed OkHttp call for ResponseCallback. It sorts the IOException into a result code
 * stored in Attempts, records that code, releases the per-call objects held in cacheEntryRef, and
 * then either sends the request again or finishes. Sorting runs through a chain of checks for
 * SocketTimeoutException, ConnectException, UnknownHostException, SocketException and then any
 * other exception. Each check only inspects the exception while Attempts still equals
 * IntConstant15, so the first branch that assigns Attempts decides the code. Scans of the message
 * against HeaderKeys, QueryKeys, CookieNames and PathSegments set flags that decide whether the
 * host's resolver entry is dropped and whether a retry is allowed.
 */
using System;
using System.Threading;
using Android.OS;
using Android.Runtime;
using Java.IO;
using Square.OkHttp3;

namespace App.Parsing
{
	internal sealed partial class ResponseCallback : Java.Lang.Object, ICallback, IJavaObject, IDisposable
	{
		void ICallback.OnFailure(ICall call, IOException exception)
		{
			// The three flags start from stored values. Later branches may overwrite them, and the
			// retry step near the end reads retryAllowed, cookieMatch and pathMatch.
			bool retryAllowed = (byte)EmbeddedResourceReader.ReadInt32(35156) != 0;
			bool cookieMatch = (byte)EmbeddedResourceReader.ReadInt32(35160) != 0;
			bool pathMatch = (byte)EmbeddedResourceReader.ReadInt32(35164) != 0;
			string hostKey = StringHolder.Value;
			// The exception is cast only while Attempts still equals IntConstant15, so a code set
			// by an earlier step skips this branch; otherwise the holder's Value is used.
			Java.Net.SocketTimeoutException socketTimeoutException = (Attempts == AppConstants.IntConstant15) ? SocketTimeoutCaster.AsSocketTimeoutException(exception) : SocketTimeoutHolder.Value;
			if (socketTimeoutException != null)
			{
				// When Checksum equals Hash, the code is RequestCancelledCode instead of the
				// failure's own code. The same test repeats in every branch.
				if (Checksum == Hash)
				{
					Attempts = AppConstants.RequestCancelledCode;
				}
				else
				{
					Attempts = AppConstants.IntConstant26;
				}
				// hostKey is derived from CachedHost and removed from dnsResolver. It is kept so
				// the eviction step at the end can reuse it instead of deriving it again.
				dnsResolver.Remove(hostKey = ExtractCookieValue(CachedHost, EmbeddedResourceReader.ReadInt32(35168) != 0));
				// Each branch records the code with the exception message and subscribes
				// CachedHost under IntConstant08. CachedPath is subscribed under IntConstant09
				// only when it differs from CachedHost.
				ThreadCallRegistry.Record(Attempts, AppConstants.IntConstant03, socketTimeoutException.Message);
				ThreadCallRegistry.Subscribe(AppConstants.IntConstant08, CachedHost);
				if (!CachedHost.Equals(CachedPath, (StringComparison)EmbeddedResourceReader.ReadInt32(35172)))
				{
					ThreadCallRegistry.Subscribe(AppConstants.IntConstant09, CachedPath);
				}
			}
			Java.Net.ConnectException connectException = (Attempts == AppConstants.IntConstant15) ? ConnectExceptionCast.AsConnectException(exception) : ConnectExceptionHolder.Value;
			if (connectException != null)
			{
				bool headerMatch = (byte)EmbeddedResourceReader.ReadInt32(35176) != 0;
				string message = connectException.Message;
				if (message != null)
				{
					// Scans HeaderKeys for any key that occurs in the message. The first hit sets
					// headerMatch and stops the loop, and a null message skips the scan.
					for (int index = EmbeddedResourceReader.ReadInt32(35180), count = (int)StringArrayLength.GetLength(HeaderKeys); index < count; index += EmbeddedResourceReader.ReadInt32(35196))
					{
						if (connectException.Message.IndexOf(HeaderKeys[index], (StringComparison)EmbeddedResourceReader.ReadInt32(35184)) >= EmbeddedResourceReader.ReadInt32(35188))
						{
							headerMatch = (byte)EmbeddedResourceReader.ReadInt32(35192) != 0;
							break;
						}
					}
				}
				if (Checksum == Hash)
				{
					Attempts = AppConstants.RequestCancelledCode;
				}
				else
				{
					// A header hit gives IntConstant21; otherwise the code is IntConstant22, the
					// same code an unknown host gets.
					Attempts = headerMatch ? AppConstants.IntConstant21 : AppConstants.IntConstant22;
				}
				dnsResolver.Remove(hostKey = ExtractCookieValue(CachedHost, EmbeddedResourceReader.ReadInt32(35200) != 0));
				ThreadCallRegistry.Record(Attempts, AppConstants.IntConstant03, connectException.Message);
				ThreadCallRegistry.Subscribe(AppConstants.IntConstant08, CachedHost);
				if (!CachedHost.Equals(CachedPath, (StringComparison)EmbeddedResourceReader.ReadInt32(35204)))
				{
					ThreadCallRegistry.Subscribe(AppConstants.IntConstant09, CachedPath);
				}
			}
			Java.Net.UnknownHostException unknownHostException = (Attempts == AppConstants.IntConstant15) ? UnknownHostExceptionCast.AsUnknownHostException(exception) : UnknownHostHolder.Value;
			if (unknownHostException != null)
			{
				if (Checksum == Hash)
				{
					Attempts = AppConstants.RequestCancelledCode;
				}
				else
				{
					Attempts = AppConstants.IntConstant22;
				}
				dnsResolver.Remove(hostKey = ExtractCookieValue(CachedHost, EmbeddedResourceReader.ReadInt32(35208) != 0));
				ThreadCallRegistry.Record(Attempts, AppConstants.IntConstant03, unknownHostException.Message);
				ThreadCallRegistry.Subscribe(AppConstants.IntConstant08, CachedHost);
				if (!CachedHost.Equals(CachedPath, (StringComparison)EmbeddedResourceReader.ReadInt32(35212)))
				{
					ThreadCallRegistry.Subscribe(AppConstants.IntConstant09, CachedPath);
				}
			}
			Java.Net.SocketException socketException = (Attempts == AppConstants.IntConstant15) ? SocketExceptionCast.AsSocketException(exception) : SocketExceptionHolder.Value;
			if (socketException != null)
			{
				bool queryMatch = EmbeddedResourceReader.ReadInt32(35216) != 0;
				bool headerMatch = EmbeddedResourceReader.ReadInt32(35220) != 0;
				if (socketException.Message != null)
				{
					// The three scans are tiered: CookieNames is only scanned when no query key
					// matched, and HeaderKeys only when neither a query key nor a cookie name
					// matched.
					for (int index = EmbeddedResourceReader.ReadInt32(35224), count = (int)StringArrayLength.GetLength(QueryKeys); index < count; index += EmbeddedResourceReader.ReadInt32(35240))
					{
						if (socketException.Message.IndexOf(QueryKeys[index], (StringComparison)EmbeddedResourceReader.ReadInt32(35228)) >= EmbeddedResourceReader.ReadInt32(35232))
						{
							queryMatch = EmbeddedResourceReader.ReadInt32(35236) != 0;
							break;
						}
					}
					if (!queryMatch)
					{
						for (int index = EmbeddedResourceReader.ReadInt32(35244), count = (int)StringArrayLength.GetLength(CookieNames); index < count; index += EmbeddedResourceReader.ReadInt32(35260))
						{
							if (socketException.Message.IndexOf(CookieNames[index], (StringComparison)EmbeddedResourceReader.ReadInt32(35248)) >= EmbeddedResourceReader.ReadInt32(35252))
							{
								cookieMatch = (byte)EmbeddedResourceReader.ReadInt32(35256) != 0;
								break;
							}
						}
					}
					if (!queryMatch && !cookieMatch)
					{
						for (int index = EmbeddedResourceReader.ReadInt32(35264), count = (int)StringArrayLength.GetLength(HeaderKeys); index < count; index += EmbeddedResourceReader.ReadInt32(35280))
						{
							if (socketException.Message.IndexOf(HeaderKeys[index], (StringComparison)EmbeddedResourceReader.ReadInt32(35268)) >= EmbeddedResourceReader.ReadInt32(35272))
							{
								headerMatch = EmbeddedResourceReader.ReadInt32(35276) != 0;
								break;
							}
						}
					}
				}
				if (Checksum == Hash)
				{
					Attempts = AppConstants.RequestCancelledCode;
				}
				else
				{
					// A query hit gives IntConstant22; otherwise the code is IntConstant21. A
					// query or header hit drops the resolver entry. With neither, retryAllowed is
					// reassigned from a stored value, while a cookie hit leaves it as it was.
					Attempts = queryMatch ? AppConstants.IntConstant22 : AppConstants.IntConstant21;
					if (queryMatch | headerMatch)
					{
						dnsResolver.Remove(hostKey = ExtractCookieValue(CachedHost, EmbeddedResourceReader.ReadInt32(35284) != 0));
					}
					else
					{
						retryAllowed = (byte)EmbeddedResourceReader.ReadInt32(35288) != 0;
					}
				}
				ThreadCallRegistry.Record(Attempts, AppConstants.IntConstant03, socketException.Message);
				ThreadCallRegistry.Subscribe(AppConstants.IntConstant08, CachedHost);
				if (!CachedHost.Equals(CachedPath, (StringComparison)EmbeddedResourceReader.ReadInt32(35292)))
				{
					ThreadCallRegistry.Subscribe(AppConstants.IntConstant09, CachedPath);
				}
			}
			// Handles exceptions that none of the four typed branches classified. It uses the same
			// tiered scans: PathSegments first, then CookieNames, then HeaderKeys.
			if (Attempts == AppConstants.IntConstant15 && exception != null)
			{
				bool headerMatch = (byte)EmbeddedResourceReader.ReadInt32(35296) != 0;
				if (exception.Message != null)
				{
					for (int index = EmbeddedResourceReader.ReadInt32(35300), count = (int)StringArrayLength.GetLength(PathSegments); index < count; index += EmbeddedResourceReader.ReadInt32(35316))
					{
						if (exception.Message.IndexOf(PathSegments[index], (StringComparison)EmbeddedResourceReader.ReadInt32(35304)) >= EmbeddedResourceReader.ReadInt32(35308))
						{
							pathMatch = (byte)EmbeddedResourceReader.ReadInt32(35312) != 0;
							break;
						}
					}
					if (!pathMatch)
					{
						for (int index = EmbeddedResourceReader.ReadInt32(35320), count = (int)StringArrayLength.GetLength(CookieNames); index < count; index += EmbeddedResourceReader.ReadInt32(35336))
						{
							if (exception.Message.IndexOf(CookieNames[index], (StringComparison)EmbeddedResourceReader.ReadInt32(35324)) >= EmbeddedResourceReader.ReadInt32(35328))
							{
								cookieMatch = (byte)EmbeddedResourceReader.ReadInt32(35332) != 0;
								break;
							}
						}
					}
					if (!pathMatch && !cookieMatch)
					{
						for (int index = EmbeddedResourceReader.ReadInt32(35340), count = (int)StringArrayLength.GetLength(HeaderKeys); index < count; index += EmbeddedResourceReader.ReadInt32(35356))
						{
							if (exception.Message.IndexOf(HeaderKeys[index], (StringComparison)EmbeddedResourceReader.ReadInt32(35344)) >= EmbeddedResourceReader.ReadInt32(35348))
							{
								headerMatch = (byte)EmbeddedResourceReader.ReadInt32(35352) != 0;
								break;
							}
						}
					}
				}
				if (Checksum == Hash)
				{
					Attempts = AppConstants.RequestCancelledCode;
				}
				else
				{
					if (pathMatch)
					{
						// On a path hit the code depends on the device API level: below the stored
						// threshold it is IntConstant27, otherwise IntConstant28.
						Attempts = ((int)Build.VERSION.SdkInt < EmbeddedResourceReader.ReadInt32(35360)) ? AppConstants.IntConstant27 : AppConstants.IntConstant28;
					}
					else
					{
						Attempts = AppConstants.IntConstant21;
					}
					// A header hit drops the resolver entry. Only when there is neither a header
					// hit nor a path hit is retryAllowed reassigned.
					if (headerMatch)
					{
						dnsResolver.Remove(hostKey = ExtractCookieValue(CachedHost, EmbeddedResourceReader.ReadInt32(35364) != 0));
					}
					else if (!pathMatch)
					{
						retryAllowed = (byte)EmbeddedResourceReader.ReadInt32(35368) != 0;
					}
				}
				ThreadCallRegistry.Record(Attempts, AppConstants.IntConstant03, exception.Message);
				ThreadCallRegistry.Subscribe(AppConstants.IntConstant08, CachedHost);
				if (!CachedHost.Equals(CachedPath, (StringComparison)EmbeddedResourceReader.ReadInt32(35372)))
				{
					ThreadCallRegistry.Subscribe(AppConstants.IntConstant09, CachedPath);
				}
			}
			// Fallback for when Attempts is still IntConstant15, for example when exception is
			// null. It records against CachedHost under IntConstant08 instead of recording a
			// message.
			if (Attempts == AppConstants.IntConstant15)
			{
				if (Checksum == Hash)
				{
					Attempts = AppConstants.RequestCancelledCode;
				}
				else
				{
					Attempts = AppConstants.IntConstant21;
					retryAllowed = (byte)EmbeddedResourceReader.ReadInt32(35376) != 0;
				}
				ThreadCallRegistry.Record(Attempts, AppConstants.IntConstant08, CachedHost);
				if (!CachedHost.Equals(CachedPath, (StringComparison)EmbeddedResourceReader.ReadInt32(35380)))
				{
					ThreadCallRegistry.Subscribe(AppConstants.IntConstant09, CachedPath);
				}
			}
			// Close errors are swallowed so that Dispose and the slot reset still run. Each slot
			// is replaced by its holder value. This happens before the retry decision, so a retry
			// never reuses these objects.
			if (cacheEntryRef.responseBody != null)
			{
				try
				{
					cacheEntryRef.responseBody.Close();
				}
				catch
				{
				}
				cacheEntryRef.responseBody.Dispose();
				cacheEntryRef.responseBody = HttpResponseHolder.CachedResponseBody;
			}
			if (cacheEntryRef.response != null)
			{
				try
				{
					cacheEntryRef.response.Close();
				}
				catch
				{
				}
				cacheEntryRef.response.Dispose();
				cacheEntryRef.response = ResponseHolder.Value;
			}
			if (cacheEntryRef.request != null)
			{
				cacheEntryRef.request.Dispose();
				cacheEntryRef.request = RequestHolder.Value;
			}
			if (cacheEntryRef.requestBody != null)
			{
				cacheEntryRef.requestBody.Dispose();
				cacheEntryRef.requestBody = RequestBodyHolder.Value;
			}
			if (cacheEntryRef.call != null)
			{
				cacheEntryRef.call.Dispose();
				cacheEntryRef.call = CallHolder.Value;
			}
			// Only codes below IntConstant15 reach the eviction and retry steps; every other code
			// goes straight to the final cleanup.
			if (Attempts < AppConstants.IntConstant15)
			{
				// Without a path hit, the host's cached state is cleared. That means its
				// cacheVersions entry, keyed by the CityHash of the letter-normalized hostKey, and
				// its pooled connections, where any eviction error is ignored.
				if (!pathMatch)
				{
					if (hostKey == null)
					{
						hostKey = ExtractCookieValue(CachedHost, EmbeddedResourceReader.ReadInt32(35384) != 0);
					}
					ContentReader.CityHash.uint128 item = ContentReader.CityHash.ComputeHash(Codec.NormalizeLetters(hostKey));
					// The removal is done under SharedStateLock. Exit takes lockTaken so that
					// it only releases what TryEnter actually took.
					bool lockTaken = SharedStateLock.TryEnter();
					cacheVersions.Remove(item);
					SharedStateLock.Exit(lockTaken);
					try
					{
						httpClient.ConnectionPool().EvictAll(hostKey);
					}
					catch
					{
					}
				}
				// Offset grows on each retry, so comparing it against RetryAttemptLimit caps how
				// many times one callback sends the request again.
				if (retryAllowed && Offset < RetryAttemptLimit)
				{
					long ticks = DateTime.UtcNow.Ticks;
					// A retry is only allowed while the failure is close in time to Timestamp. A
					// cookie hit uses the wider RetryWindowTicks window; otherwise the narrower
					// IntConstant52 window must also hold.
					if (Math.Abs(ticks - Timestamp) < RetryWindowTicks)
					{
						if (cookieMatch || Math.Abs(ticks - Timestamp) < AppConstants.IntConstant52)
						{
							// Attempts returns to IntConstant15 so that the next failure is sorted
							// afresh. The thread's registry entry is removed before Execute sends
							// again. The return skips the final cleanup, so the client and
							// cacheEntryRef stay alive for the new attempt.
							Offset += EmbeddedResourceReader.ReadInt32(35388);
							Attempts = AppConstants.IntConstant15;
							ThreadCallRegistry.Remove(Thread.CurrentThread.ManagedThreadId);
							Execute(EmbeddedResourceReader.ReadInt32(35392) != 0);
							return;
						}
					}
				}
			}
			// Final cleanup when no retry happens: the client is disposed, cacheEntryRef is
			// dropped, HasHeader is reset, the thread's registry entry is removed and the expiry
			// for Hash is cancelled.
			if (cacheEntryRef.client != null)
			{
				cacheEntryRef.client.Dispose();
				cacheEntryRef.client = OkHttpClientHolder.Value;
			}
			cacheEntryRef = null;
			HasHeader = EmbeddedResourceReader.ReadInt32(35396) != 0;
			ThreadCallRegistry.Remove(Thread.CurrentThread.ManagedThreadId);
			TimerQueue.CancelExpiry(Hash);
		}
	}
}
