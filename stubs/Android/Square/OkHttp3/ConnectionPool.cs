// Stands in for okhttp3.ConnectionPool. Connections live in one SocketsHttpHandler per host and
// client settings; idle ones close after the keep-alive time. The app calls EvictAll with a host name (real
// OkHttp's evictAll() takes none), so eviction drops that host's connections: they are closed at
// once when no call is using them, otherwise when the last call using them is closed, and later
// calls to the host open new ones.
using System;
using System.Collections.Generic;
using System.Net.Http;
using Java.Util.Concurrent;

namespace Square.OkHttp3
{
	public sealed class ConnectionPool : Java.Lang.Object
	{
		internal readonly TimeSpan keepAlive;
		private readonly Dictionary<(object, string), Lane> lanes = new Dictionary<(object, string), Lane>();

		public ConnectionPool(int maxIdleConnections, long keepAliveDuration, TimeUnit timeUnit)
		{
			keepAlive = TimeSpan.FromMilliseconds(timeUnit.ToMillis(keepAliveDuration));
		}

		internal ConnectionPool(TimeSpan keepAlive)
		{
			this.keepAlive = keepAlive;
		}

		public void EvictAll(string host)
		{
			lock (lanes)
			{
				foreach (var pair in new List<KeyValuePair<(object, string), Lane>>(lanes))
				{
					if (string.Equals(pair.Key.Item2, host, StringComparison.OrdinalIgnoreCase))
					{
						lanes.Remove(pair.Key);
						pair.Value.evicted = true;
						if (pair.Value.active == 0)
							pair.Value.invoker.Dispose();
					}
				}
			}
		}

		internal Lane Acquire(OkHttpClient client, string host)
		{
			lock (lanes)
			{
				var key = (client.HandlerSettings, host.ToLowerInvariant());
				if (!lanes.TryGetValue(key, out var lane))
					lanes.Add(key, lane = new Lane { invoker = new HttpMessageInvoker(client.CreateHandler()) });
				lane.active++;
				return lane;
			}
		}

		internal void Release(Lane lane)
		{
			lock (lanes)
			{
				if (--lane.active == 0 && lane.evicted)
					lane.invoker.Dispose();
			}
		}

		internal sealed class Lane
		{
			internal HttpMessageInvoker invoker;
			internal int active;
			internal bool evicted;
		}
	}
}
