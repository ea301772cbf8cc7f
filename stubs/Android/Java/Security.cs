// Stands in for Java.Security and Java.Security.Cert of Mono.Android: the key store, random source and certificate types named in the TLS code.
namespace Java.Security
{
    public class KeyStore : Java.Lang.Object { }
    public class SecureRandom : Java.Lang.Object { }
    public class GeneralSecurityException : Java.Lang.Exception
    {
        public GeneralSecurityException(string message) : base(message) { }
    }
}

namespace Java.Security.Cert
{
    public abstract class Certificate : Java.Lang.Object { }

    // Wraps the .NET certificate so a trust manager can check a chain for real.
    public class X509Certificate : Certificate
    {
        public X509Certificate(System.Security.Cryptography.X509Certificates.X509Certificate2 certificate) { Certificate = certificate; }
        public System.Security.Cryptography.X509Certificates.X509Certificate2 Certificate { get; }
    }

    public class CertificateException : Java.Security.GeneralSecurityException
    {
        public CertificateException(string message) : base(message) { }
    }
}
