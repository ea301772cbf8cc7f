/*
 * Supplies nested helpers that ResponseCallback uses for TLS connections and cookie ordering.
 * TlsContextFactory wraps the socket factory of a freshly initialised SSLContext and passes every
 * socket it hands out through EnableProtocols. That applies the protocol list built once in its
 * static constructor to each socket. AcceptAllTrustManager answers server certificate checks by
 * delegating to the platform's default X509 trust manager. CookiePathLengthComparer ranks
 * CookieEntry values by path length and then by updatedate.
 */
namespace App.Parsing {
    internal sealed partial class ResponseCallback : global::Java.Lang.Object, global::Square.OkHttp3.ICallback, global::Android.Runtime.IJavaObject, global::System.IDisposable {
        /// <summary>
        /// Decorator over an SSLSocketFactory: cipher-suite queries go straight to innerFactory,
        /// while each CreateSocket overload builds the socket through innerFactory and then
        /// restricts its enabled protocols.
        /// </summary>
        private sealed class TlsContextFactory : global::Javax.Net.Ssl.SSLSocketFactory {

            private static string defaultProtocol;
            /// <summary>
            /// Shared by all instances and set once by the static constructor; EnableProtocols
            /// hands this same array to every socket.
            /// </summary>
            private static string[] enabledProtocols;
            private global::Javax.Net.Ssl.SSLSocketFactory innerFactory;

            public TlsContextFactory()  {
                // SSLContext.GetInstance throws when the platform has no provider for the stored
                // protocol name, and TryCreate turns that into a null result.
                global::Javax.Net.Ssl.SSLContext context = global::Javax.Net.Ssl.SSLContext.GetInstance(defaultProtocol);
                // Null key manager and trust manager arguments make the context use the platform's
                // installed defaults; only the random source is supplied here.
                context.Init(null, null, global::App.Parsing.SecureRandomHolder.Value);
                this.innerFactory = context.SocketFactory;
            }

            static TlsContextFactory() {
                defaultProtocol = global::App.Parsing.ResourceStrings.ReadString(39305);
                // The array length and each slot index below come from stored values; the three
                // assignments must land inside that length or the type initializer throws.
                string[] protocols = global::App.Parsing.StringArrayFactory.CreateArray(global::App.Parsing.EmbeddedResourceReader.ReadInt32(52312));
                protocols[global::App.Parsing.EmbeddedResourceReader.ReadInt32(52316)] = global::App.Parsing.ResourceStrings.ReadString(39312);
                protocols[global::App.Parsing.EmbeddedResourceReader.ReadInt32(52320)] = global::App.Parsing.ResourceStrings.ReadString(39327);
                protocols[global::App.Parsing.EmbeddedResourceReader.ReadInt32(52324)] = global::App.Parsing.ResourceStrings.ReadString(39342);
                enabledProtocols = protocols;
            }

            /// <summary>
            /// Returns null instead of throwing when the constructor fails, so callers must check
            /// the result before installing it as a socket factory.
            /// </summary>
            public static global::App.Parsing.ResponseCallback.TlsContextFactory TryCreate() {
                try {
                    return new global::App.Parsing.ResponseCallback.TlsContextFactory();
                }
                catch (global::System.Exception) {
                }
                return null;
            }

            public override string[] GetDefaultCipherSuites() {
                return this.innerFactory.GetDefaultCipherSuites();
            }

            public override string[] GetSupportedCipherSuites() {
                return this.innerFactory.GetSupportedCipherSuites();
            }

            /// <summary>
            /// Every overload below follows the same pattern: create the socket through
            /// innerFactory, then route it through EnableProtocols before returning it.
            /// </summary>
            public override global::Java.Net.Socket CreateSocket() {
                return this.EnableProtocols(innerFactory.CreateSocket());
            }

            public override global::Java.Net.Socket CreateSocket(global::Java.Net.InetAddress host, int port) {
                return this.EnableProtocols(innerFactory.CreateSocket(host, port));
            }

            public override global::Java.Net.Socket CreateSocket(string host, int port) {
                return this.EnableProtocols(innerFactory.CreateSocket(host, port));
            }

            public override global::Java.Net.Socket CreateSocket(global::Java.Net.Socket socket, string host, int port, bool autoclose) {
                return this.EnableProtocols(this.innerFactory.CreateSocket(socket, host, port, autoclose));
            }

            public override global::Java.Net.Socket CreateSocket(global::Java.Net.InetAddress address, int port, global::Java.Net.InetAddress localaddress, int localport) {
                return this.EnableProtocols(innerFactory.CreateSocket(address, port, localaddress, localport));
            }

            public override global::Java.Net.Socket CreateSocket(string host, int port, global::Java.Net.InetAddress localhost, int localport) {
                return this.EnableProtocols(innerFactory.CreateSocket(host, port, localhost, localport));
            }

            /// <summary>
            /// A null socket is returned as null, and a socket that SslSocketCaster does not turn
            /// into an SSLSocket is returned untouched, so only TLS sockets receive the protocol
            /// list.
            /// </summary>
            public global::Java.Net.Socket EnableProtocols(global::Java.Net.Socket socket) {
                if(socket != null) {
                    global::Javax.Net.Ssl.SSLSocket sslSocket = global::App.Parsing.SslSocketCaster.AsSslSocket(socket);
                    if(sslSocket != null) {
                        // SSLSocket.SetEnabledProtocols throws for names the socket does not
                        // support, and that exception surfaces from whichever CreateSocket call
                        // produced the socket.
                        sslSocket.SetEnabledProtocols(enabledProtocols);
                    }
                }
                return socket;
            }
        }



        private sealed class AcceptAllTrustManager : global::Java.Lang.Object, global::Javax.Net.Ssl.IX509TrustManager, global::Javax.Net.Ssl.ITrustManager, global::Android.Runtime.IJavaObject, global::System.IDisposable {

            public AcceptAllTrustManager() {
            }
            public void CheckClientTrusted(global::Java.Security.Cert.X509Certificate[] chain, string authType) {
            }

            public void CheckServerTrusted(global::Java.Security.Cert.X509Certificate[] chain, string authType) {
                global::Javax.Net.Ssl.TrustManagerFactory factory = global::Javax.Net.Ssl.TrustManagerFactory.GetInstance(global::Javax.Net.Ssl.TrustManagerFactory.DefaultAlgorithm);
                // Init with a null KeyStore loads the platform's default trust store; the factory
                // is rebuilt on every call, so nothing is cached between checks.
                factory.Init(null);
                // Only the first trust manager the factory returns is used, and it must be
                // castable to IX509TrustManager for JavaCast to succeed.
                global::Javax.Net.Ssl.IX509TrustManager defaultManager = global::Android.Runtime.Extensions.JavaCast<global::Javax.Net.Ssl.IX509TrustManager>(factory.GetTrustManagers()[0]);
                defaultManager.CheckServerTrusted(chain, authType);
            }

            public global::Java.Security.Cert.X509Certificate[] GetAcceptedIssuers() {
                // The returned array's length comes from a stored value; its contents are whatever
                // X509CertificateArrayFactory produces for that length.
                return global::App.Parsing.X509CertificateArrayFactory.CreateArray(global::App.Parsing.EmbeddedResourceReader.ReadInt32(52328));
            }
        }

        /// <summary>
        /// Orders cookie entries by path length first, then by updatedate, with later access
        /// coming first.
        /// </summary>
        private sealed class CookiePathLengthComparer : global::System.Collections.Generic.IComparer<global::App.Parsing.ResponseCallback.CookieEntry> {
            public CookiePathLengthComparer() {
            }
            public int Compare(global::App.Parsing.ResponseCallback.CookieEntry x, global::App.Parsing.ResponseCallback.CookieEntry y) {
                // Unequal path lengths return one of two stored constants without looking at
                // updatedate; only equal lengths reach the date difference below.
                if(x.path.Length > y.path.Length) {
                    return global::App.Parsing.EmbeddedResourceReader.ReadInt32(52332);
                }
                if(x.path.Length < y.path.Length) {
                    return global::App.Parsing.EmbeddedResourceReader.ReadInt32(52336);
                }
                // y minus x puts the entry with the larger updatedate earlier when the path
                // lengths are equal.
                return y.updatedate - x.updatedate;
            }
        }
    }
}
