// Stands in for okhttp3.Response, ResponseBody and Headers, over a System.Net.Http.HttpResponseMessage
// whose body is read as a stream.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;

namespace Square.OkHttp3
{
	public sealed class Response : Java.Lang.Object
	{
		private readonly int code;
		private readonly Headers headers;
		private readonly ResponseBody body;

		internal Response(HttpResponseMessage message, Stream stream, Action release)
		{
			code = (int)message.StatusCode;
			headers = new Headers(message);
			body = new ResponseBody(message, stream, release);
		}

		public int Code()
		{
			return code;
		}

		public Headers Headers()
		{
			return headers;
		}

		public ResponseBody Body()
		{
			return body;
		}

		public void Close()
		{
			body.Close();
		}
	}

	public class ResponseBody : Java.Lang.Object
	{
		private readonly HttpResponseMessage message;
		private readonly Stream stream;
		private Action release;

		internal ResponseBody(HttpResponseMessage message, Stream stream, Action release)
		{
			this.message = message;
			this.stream = stream;
			this.release = release;
		}

		public Stream ByteStream()
		{
			return stream;
		}

		/// <summary>Closes the stream and hands the connection back to the pool.</summary>
		public void Close()
		{
			stream.Dispose();
			message.Dispose();
			Interlocked.Exchange(ref release, null)?.Invoke();
		}
	}

	public sealed class Headers : Java.Lang.Object
	{
		private readonly List<KeyValuePair<string, string>> pairs = new List<KeyValuePair<string, string>>();

		internal Headers(HttpResponseMessage message)
		{
			foreach (var header in message.Headers.NonValidated)
				foreach (var value in header.Value)
					pairs.Add(new KeyValuePair<string, string>(header.Key, value));
			// Content headers are always listed after the other headers rather than in the order
			// they arrived as in OkHttp, which can change what Get returns.
			if (message.Content != null)
				foreach (var header in message.Content.Headers.NonValidated)
					foreach (var value in header.Value)
						pairs.Add(new KeyValuePair<string, string>(header.Key, value));
		}

		/// <summary>The last value of the named header, or null; names compare without case.</summary>
		public string Get(string name)
		{
			for (int i = pairs.Count - 1; i >= 0; i--)
				if (string.Equals(pairs[i].Key, name, StringComparison.OrdinalIgnoreCase))
					return pairs[i].Value;
			return null;
		}

		public IList<string> Values(string name)
		{
			var values = new List<string>();
			foreach (var pair in pairs)
				if (string.Equals(pair.Key, name, StringComparison.OrdinalIgnoreCase))
					values.Add(pair.Value);
			return values.AsReadOnly();
		}
	}
}
