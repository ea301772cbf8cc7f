// Stands in for Java.Net of Mono.Android: addresses, the socket/proxy types named in signatures and the network exceptions.
namespace Java.Net
{
    public class InetAddress : Java.Lang.Object
    {
        readonly byte[] address;
        InetAddress(byte[] addr) { address = addr; }
        public static InetAddress GetByAddress(byte[] addr)
        {
            if (addr == null || (addr.Length != 4 && addr.Length != 16)) throw new UnknownHostException("addr is of illegal length");
            return new InetAddress((byte[])addr.Clone());
        }
        public virtual byte[] GetAddress() => (byte[])address.Clone();
        public string HostAddress => new System.Net.IPAddress(address).ToString();
        public override string ToString() => "/" + HostAddress;
    }

    public class Proxy : Java.Lang.Object { }

    // A socket is only an endpoint here: the HTTP stand-in does its own networking.
    public class Socket : Java.Lang.Object
    {
    }

    public class SocketException : Java.IO.IOException
    {
        public SocketException(string message) : base(message) { }
    }
    public class ConnectException : SocketException
    {
        public ConnectException(string message) : base(message) { }
    }
    public class SocketTimeoutException : Java.IO.InterruptedIOException
    {
        public SocketTimeoutException(string message) : base(message) { }
    }
    public class UnknownHostException : Java.IO.IOException
    {
        public UnknownHostException(string message) : base(message) { }
    }
}
