// Stands in for okhttp3.OkHttpClient and OkHttpClient.Builder. Calls are run for real by
// System.Net.Http (SocketsHttpHandler): the client's IDns resolves host names, connections open
// with OkHttp's default 10 s connect timeout, and the 10 s read timeout applies to the reply and
// to each body read. TLS is done by .NET's SslStream: the trust manager handed to SslSocketFactory
// checks the server's chain (else the system trust store does); the socket factory, the SSL redirect
// setting and the proxy are not used. Cookies are not handled (no cookie jar), bodies are not
// decompressed, and connections go direct.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using Java.Net;
using Javax.Net.Ssl;

namespace Square.OkHttp3
{
	public class OkHttpClient : Java.Lang.Object
	{
		internal static readonly TimeSpan ConnectTimeout = TimeSpan.FromSeconds(10);
		internal static readonly TimeSpan ReadTimeout = TimeSpan.FromSeconds(10);
		internal bool followRedirects = true;
		internal bool retryOnConnectionFailure = true;
		internal ConnectionPool connectionPool;
		internal IDns dns;
		internal IX509TrustManager trustManager;

		public OkHttpClient()
		{
			connectionPool = new ConnectionPool(TimeSpan.FromMinutes(5));
		}

		public virtual ConnectionPool ConnectionPool()
		{
			return connectionPool;
		}

		public virtual Builder NewBuilder()
		{
			return new Builder(this);
		}

		public virtual ICall NewCall(Request request)
		{
			return new RealCall(this, request);
		}

		/// <summary>Clients alike in these settings share connections, as clients of one builder do in OkHttp.</summary>
		internal object HandlerSettings => (followRedirects, retryOnConnectionFailure, dns, trustManager);

		internal SocketsHttpHandler CreateHandler()
		{
			var handler = new SocketsHttpHandler
			{
				AllowAutoRedirect = followRedirects,
				MaxAutomaticRedirections = 20,
				UseCookies = false,
				UseProxy = false,
				AutomaticDecompression = DecompressionMethods.None,
				PooledConnectionIdleTimeout = connectionPool.keepAlive,
				ConnectTimeout = Timeout.InfiniteTimeSpan,
				ConnectCallback = ConnectAsync,
			};
			if (trustManager != null)
				handler.SslOptions.RemoteCertificateValidationCallback = CheckServerTrusted;
			return handler;
		}

		/// <summary>The host name must match; the chain the server sent goes to the trust manager.</summary>
		private bool CheckServerTrusted(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
		{
			if ((errors & (SslPolicyErrors.RemoteCertificateNotAvailable | SslPolicyErrors.RemoteCertificateNameMismatch)) != 0)
				return false;
			var sent = new List<Java.Security.Cert.X509Certificate> { new Java.Security.Cert.X509Certificate(new X509Certificate2(certificate)) };
			foreach (var extra in chain.ChainPolicy.ExtraStore)
				if (extra.Thumbprint != sent[0].Certificate.Thumbprint)
					sent.Add(new Java.Security.Cert.X509Certificate(extra));
			try
			{
				trustManager.CheckServerTrusted(sent.ToArray(), "GENERIC");
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Resolves with the client's IDns (the system resolver when none is set) and tries the
		/// addresses in order; without retryOnConnectionFailure only the first is tried. Failures
		/// come out as the Java exceptions OkHttp raises.
		/// </summary>
		private async ValueTask<Stream> ConnectAsync(SocketsHttpConnectionContext context, CancellationToken token)
		{
			string host = context.DnsEndPoint.Host;
			int port = context.DnsEndPoint.Port;
			var addresses = new List<IPAddress>();
			if (dns != null)
			{
				foreach (var address in dns.Lookup(host))
					addresses.Add(new IPAddress(address.GetAddress()));
			}
			else
			{
				try
				{
					addresses.AddRange(await System.Net.Dns.GetHostAddressesAsync(host, token).ConfigureAwait(false));
				}
				catch (System.Net.Sockets.SocketException)
				{
					throw new UnknownHostException("Unable to resolve host \"" + host + "\": No address associated with hostname");
				}
			}
			if (addresses.Count == 0)
				throw new UnknownHostException(host);
			Java.IO.IOException failure = null;
			foreach (var address in addresses)
			{
				var socket = new System.Net.Sockets.Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp) { NoDelay = true };
				using (var timeout = CancellationTokenSource.CreateLinkedTokenSource(token))
				{
					timeout.CancelAfter(ConnectTimeout);
					try
					{
						await socket.ConnectAsync(new IPEndPoint(address, port), timeout.Token).ConfigureAwait(false);
						return new NetworkStream(socket, true);
					}
					catch (OperationCanceledException) when (!token.IsCancellationRequested)
					{
						failure = new SocketTimeoutException("failed to connect to " + host + "/" + address + " (port " + port + ") after " + (int)ConnectTimeout.TotalMilliseconds + "ms");
					}
					catch (System.Net.Sockets.SocketException e)
					{
						failure = e.SocketErrorCode == SocketError.ConnectionRefused || e.SocketErrorCode == SocketError.NetworkUnreachable || e.SocketErrorCode == SocketError.HostUnreachable
							? new ConnectException("Failed to connect to " + host + "/" + address + ":" + port)
							: new Java.Net.SocketException(e.Message);
					}
					catch
					{
						socket.Dispose();
						throw;
					}
				}
				socket.Dispose();
				if (!retryOnConnectionFailure)
					break;
			}
			throw failure;
		}

		public sealed class Builder : Java.Lang.Object
		{
			private readonly OkHttpClient settings = new OkHttpClient();

			internal Builder(OkHttpClient client)
			{
				Copy(client, settings);
			}

			private static void Copy(OkHttpClient from, OkHttpClient to)
			{
				to.followRedirects = from.followRedirects;
				to.retryOnConnectionFailure = from.retryOnConnectionFailure;
				to.connectionPool = from.connectionPool;
				to.dns = from.dns;
				to.trustManager = from.trustManager;
			}

			public Builder FollowRedirects(bool followRedirects)
			{
				settings.followRedirects = followRedirects;
				return this;
			}

			public Builder FollowSslRedirects(bool followProtocolRedirects)
			{
				return this;
			}

			public Builder RetryOnConnectionFailure(bool retryOnConnectionFailure)
			{
				settings.retryOnConnectionFailure = retryOnConnectionFailure;
				return this;
			}

			public Builder Proxy(Proxy proxy)
			{
				return this;
			}

			public Builder ConnectionPool(ConnectionPool connectionPool)
			{
				settings.connectionPool = connectionPool;
				return this;
			}

			public Builder Dns(IDns dns)
			{
				settings.dns = dns;
				return this;
			}

			public Builder SslSocketFactory(SSLSocketFactory sslSocketFactory, IX509TrustManager trustManager)
			{
				settings.trustManager = trustManager;
				return this;
			}

			public OkHttpClient Build()
			{
				var client = new OkHttpClient();
				Copy(settings, client);
				return client;
			}
		}
	}
}
