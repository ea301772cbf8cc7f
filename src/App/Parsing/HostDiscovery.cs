using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;

namespace App.Parsing
{
	/// <summary>
	/// What the host's network offers: whether any connection is up, and the order in which the
	/// resolved addresses of a host are tried.
	/// </summary>
	internal static class HostDiscovery
	{
		/// <summary>
		/// True when some network interface other than loopback is up.
		/// </summary>
		public static bool IsNetworkAvailable()
		{
			return NetworkInterface.GetIsNetworkAvailable();
		}

		/// <summary>
		/// Orders addresses by address family, so IPv4 addresses come before IPv6 ones and are
		/// tried first.
		/// </summary>
		internal sealed class AddressFamilyComparer : IComparer<IPAddress>
		{
			public int Compare(IPAddress x, IPAddress y)
			{
				return ((int)x.AddressFamily).CompareTo((int)y.AddressFamily);
			}
		}
	}
}
