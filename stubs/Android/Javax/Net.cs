// Stands in for Javax.Net and Javax.Net.Ssl of Mono.Android: socket factories, SSLContext and trust managers.
// Sockets are endpoints only (the HTTP stand-in connects through HttpClient); the default trust manager checks chains with .NET's X509Chain.
using System;
using Java.Net;

namespace Javax.Net
{
    public abstract class SocketFactory : Java.Lang.Object
    {
        public virtual Socket CreateSocket() => throw new Java.Net.SocketException("Unconnected sockets not implemented");
        public abstract Socket CreateSocket(InetAddress host, int port);
        public abstract Socket CreateSocket(string host, int port);
        public abstract Socket CreateSocket(InetAddress address, int port, InetAddress localAddress, int localPort);
        public abstract Socket CreateSocket(string host, int port, InetAddress localHost, int localPort);
    }
}

namespace Javax.Net.Ssl
{
    using Java.Security;
    using Java.Security.Cert;
    using Android.Runtime;

    public interface IKeyManager : IJavaObject { }
    public interface ITrustManager : IJavaObject { }
    public interface IX509TrustManager : ITrustManager
    {
        void CheckClientTrusted(X509Certificate[] chain, string authType);
        void CheckServerTrusted(X509Certificate[] chain, string authType);
        X509Certificate[] GetAcceptedIssuers();
    }

    public abstract class SSLSocket : Socket
    {
        public abstract void SetEnabledProtocols(string[] protocols);
    }

    public abstract class SSLSocketFactory : SocketFactory
    {
        public abstract Socket CreateSocket(Socket s, string host, int port, bool autoClose);
        public abstract string[] GetDefaultCipherSuites();
        public abstract string[] GetSupportedCipherSuites();
    }

    public class SSLContext : Java.Lang.Object
    {
        bool initialised;
        SSLContext() { }
        /// <summary>
        /// Any protocol name is accepted; Android throws NoSuchAlgorithmException for an unknown
        /// one.
        /// </summary>
        public static SSLContext GetInstance(string protocol) => new SSLContext();
        /// <summary>
        /// The key managers, trust managers and random source are ignored; Android's SSLContext
        /// uses them for every connection it makes.
        /// </summary>
        public void Init(IKeyManager[] km, ITrustManager[] tm, SecureRandom random) { initialised = true; }
        public SSLSocketFactory SocketFactory => initialised ? new DefaultSslSocketFactory() : throw new InvalidOperationException("SSLContext is not initialized");

        sealed class PlainSslSocket : SSLSocket
        {
            public override void SetEnabledProtocols(string[] protocols) { }
        }

        sealed class DefaultSslSocketFactory : SSLSocketFactory
        {
            static readonly string[] suites = Array.Empty<string>();
            public override Socket CreateSocket() => new PlainSslSocket();
            public override Socket CreateSocket(InetAddress host, int port) => new PlainSslSocket();
            public override Socket CreateSocket(string host, int port) => new PlainSslSocket();
            public override Socket CreateSocket(InetAddress address, int port, InetAddress localAddress, int localPort) => new PlainSslSocket();
            public override Socket CreateSocket(string host, int port, InetAddress localHost, int localPort) => new PlainSslSocket();
            public override Socket CreateSocket(Socket s, string host, int port, bool autoClose) => new PlainSslSocket();
            public override string[] GetDefaultCipherSuites() => suites;
            public override string[] GetSupportedCipherSuites() => suites;
        }
    }

    public class TrustManagerFactory : Java.Lang.Object
    {
        public static string DefaultAlgorithm => "PKIX";
        ITrustManager[] managers;
        TrustManagerFactory() { }
        public static TrustManagerFactory GetInstance(string algorithm) => new TrustManagerFactory();
        // A null store means the system's trusted authorities, as on Android.
        public void Init(KeyStore ks) { managers = new ITrustManager[] { new SystemTrustManager() }; }
        public ITrustManager[] GetTrustManagers() => managers ?? throw new InvalidOperationException("TrustManagerFactory is not initialized");

        sealed class SystemTrustManager : Java.Lang.Object, IX509TrustManager
        {
            public void CheckClientTrusted(X509Certificate[] chain, string authType) => Check(chain);
            public void CheckServerTrusted(X509Certificate[] chain, string authType) => Check(chain);
            /// <summary>
            /// Empty here; Android's default trust manager lists the trusted authorities.
            /// </summary>
            public X509Certificate[] GetAcceptedIssuers() => Array.Empty<X509Certificate>();
            static void Check(X509Certificate[] chain)
            {
                if (chain == null || chain.Length == 0) throw new ArgumentException("null or zero-length certificate chain");
                using var x = new System.Security.Cryptography.X509Certificates.X509Chain();
                for (int i = 1; i < chain.Length; i++) x.ChainPolicy.ExtraStore.Add(chain[i].Certificate);
                if (!x.Build(chain[0].Certificate)) throw new CertificateException("Trust anchor for certification path not found.");
            }
        }
    }
}
