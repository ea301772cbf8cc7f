// Stands in for OkHttp's internal RealCall, which OkHttpClient.NewCall hands out as an ICall:
// Enqueue sends the request on a pool thread and calls the callback there, like OkHttp's
// dispatcher threads. Failures reach OnFailure as the Java IOException kinds OkHttp raises.
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Java.Net;

namespace Square.OkHttp3
{
	internal sealed class RealCall : Java.Lang.Object, ICall
	{
		private readonly OkHttpClient client;
		private readonly Request request;
		private readonly CancellationTokenSource canceled = new CancellationTokenSource();
		private int executed;

		internal RealCall(OkHttpClient client, Request request)
		{
			this.client = client;
			this.request = request;
		}

		public void Enqueue(ICallback responseCallback)
		{
			// OkHttp throws IllegalStateException here; this stub throws InvalidOperationException
			// with the same message.
			if (Interlocked.Exchange(ref executed, 1) != 0)
				throw new InvalidOperationException("Already Executed");
			Task.Run(() => RunAsync(responseCallback));
		}

		/// <summary>Stops the exchange; a body being read then fails.</summary>
		public void Cancel()
		{
			canceled.Cancel();
		}

		private async Task RunAsync(ICallback callback)
		{
			Response response;
			try
			{
				response = await SendAsync().ConfigureAwait(false);
			}
			catch (Exception e)
			{
				callback.OnFailure(this, ToIOException(e));
				return;
			}
			if (canceled.IsCancellationRequested)
			{
				response.Close();
				callback.OnFailure(this, new Java.IO.IOException("Canceled"));
				return;
			}
			callback.OnResponse(this, response);
		}

		private async Task<Response> SendAsync()
		{
			var pool = client.connectionPool;
			var lane = pool.Acquire(client, request.url.IdnHost);
			HttpResponseMessage message = null;
			try
			{
				using (var send = request.ToMessage())
				using (var timeout = CancellationTokenSource.CreateLinkedTokenSource(canceled.Token))
				{
					// One read timeout covers sending and receiving the headers; OkHttp applies it
					// to each socket read, with separate connect and write timeouts.
					timeout.CancelAfter(OkHttpClient.ReadTimeout);
					message = await lane.invoker.SendAsync(send, timeout.Token).ConfigureAwait(false);
					var stream = await message.Content.ReadAsStreamAsync(timeout.Token).ConfigureAwait(false);
					return new Response(message, new TimeoutStream(stream, canceled.Token), () => pool.Release(lane));
				}
			}
			catch
			{
				message?.Dispose();
				pool.Release(lane);
				throw;
			}
		}

		private Java.IO.IOException ToIOException(Exception e)
		{
			if (canceled.IsCancellationRequested)
				return new Java.IO.IOException("Canceled");
			for (var inner = e; inner != null; inner = inner.InnerException)
				if (inner is Java.IO.IOException io)
					return io;
			if (e is OperationCanceledException)
				return new SocketTimeoutException("timeout");
			if (e is HttpRequestException http && http.HttpRequestError == HttpRequestError.NameResolutionError)
				return new UnknownHostException(e.Message);
			for (var inner = e; inner != null; inner = inner.InnerException)
				if (inner is System.Net.Sockets.SocketException || inner is IOException)
					return new Java.Net.SocketException(inner.Message);
			return new Java.IO.IOException(e.GetBaseException().Message);
		}

		/// <summary>The body stream: every read gives up after the read timeout, as in OkHttp.</summary>
		private sealed class TimeoutStream : Stream
		{
			private readonly Stream inner;
			private readonly CancellationToken canceled;

			internal TimeoutStream(Stream inner, CancellationToken canceled)
			{
				this.inner = inner;
				this.canceled = canceled;
			}

			public override bool CanRead => true;
			public override bool CanSeek => false;
			public override bool CanWrite => false;
			public override long Length => throw new NotSupportedException();
			public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

			public override int Read(byte[] buffer, int offset, int count)
			{
				using (var timeout = CancellationTokenSource.CreateLinkedTokenSource(canceled))
				{
					timeout.CancelAfter(OkHttpClient.ReadTimeout);
					try
					{
						return inner.ReadAsync(buffer, offset, count, timeout.Token).GetAwaiter().GetResult();
					}
					catch (OperationCanceledException)
					{
						if (canceled.IsCancellationRequested)
							throw new Java.IO.IOException("Canceled");
						throw new SocketTimeoutException("timeout");
					}
				}
			}

			public override void Flush()
			{
			}

			public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
			public override void SetLength(long value) => throw new NotSupportedException();
			public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();

			protected override void Dispose(bool disposing)
			{
				if (disposing)
					inner.Dispose();
				base.Dispose(disposing);
			}
		}
	}
}
