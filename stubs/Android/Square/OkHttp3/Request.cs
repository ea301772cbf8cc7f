// Stands in for okhttp3.Request, Request.Builder, RequestBody, MediaType and CacheControl:
// plain holders that OkHttpClient turns into a System.Net.Http.HttpRequestMessage.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;

namespace Square.OkHttp3
{
	public sealed class Request : Java.Lang.Object
	{
		internal Uri url;
		internal string method;
		internal List<KeyValuePair<string, string>> headers;
		internal RequestBody body;

		internal HttpRequestMessage ToMessage()
		{
			var message = new HttpRequestMessage(new HttpMethod(method), url);
			if (body != null)
			{
				message.Content = new ByteArrayContent(body.content);
			}
			foreach (var header in headers)
			{
				if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value))
					message.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value);
			}
			return message;
		}

		public sealed class Builder : Java.Lang.Object
		{
			private Uri url;
			private string method = "GET";
			private RequestBody body;
			private readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();

			public Builder Url(string url)
			{
				// OkHttp accepts ws/wss urls and sends them as http/https.
				if (url.StartsWith("ws:", StringComparison.OrdinalIgnoreCase))
					url = "http:" + url.Substring(3);
				else if (url.StartsWith("wss:", StringComparison.OrdinalIgnoreCase))
					url = "https:" + url.Substring(4);
				if (!Uri.TryCreate(url, UriKind.Absolute, out var parsed) || (parsed.Scheme != Uri.UriSchemeHttp && parsed.Scheme != Uri.UriSchemeHttps))
					throw new Java.Lang.IllegalArgumentException("unexpected url: " + url);
				this.url = parsed;
				return this;
			}

			/// <summary>Sets the header, replacing every value it had.</summary>
			public Builder Header(string name, string value)
			{
				headers.RemoveAll(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase));
				headers.Add(new KeyValuePair<string, string>(name, value));
				return this;
			}

			/// <summary>An empty cache control removes the Cache-Control header.</summary>
			public Builder CacheControl(CacheControl cacheControl)
			{
				var value = cacheControl.ToString();
				if (value.Length == 0)
				{
					headers.RemoveAll(h => string.Equals(h.Key, "Cache-Control", StringComparison.OrdinalIgnoreCase));
					return this;
				}
				return Header("Cache-Control", value);
			}

			public Builder Post(RequestBody body)
			{
				method = "POST";
				this.body = body;
				return this;
			}

			public Request Build()
			{
				// Real OkHttp throws IllegalStateException here; this stub throws
				// InvalidOperationException.
				if (url == null)
					throw new InvalidOperationException("url == null");
				return new Request { url = url, method = method, body = body, headers = new List<KeyValuePair<string, string>>(headers) };
			}
		}
	}

	public abstract class RequestBody : Java.Lang.Object
	{
		internal byte[] content;

		public static RequestBody Create(MediaType contentType, byte[] content)
		{
			// The media type is ignored, so no Content-Type header is sent, unlike OkHttp, which
			// sets one from it.
			return new BytesBody { content = content };
		}

		private sealed class BytesBody : RequestBody
		{
		}
	}

	public sealed class MediaType : Java.Lang.Object
	{
		// Nothing here makes a media type: the app sends its bodies without one.
		private MediaType()
		{
		}
	}

	public sealed class CacheControl : Java.Lang.Object
	{
		private string header;

		public override string ToString()
		{
			return header;
		}

		public sealed class Builder : Java.Lang.Object
		{
			private bool noCache;

			public Builder NoCache()
			{
				noCache = true;
				return this;
			}

			public CacheControl Build()
			{
				return new CacheControl { header = noCache ? "no-cache" : string.Empty };
			}
		}
	}
}
