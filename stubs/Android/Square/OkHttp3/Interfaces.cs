// Stands in for the OkHttp3 binding's interfaces (Square.OkHttp3.ICall, ICallback, IDns).
using System.Collections.Generic;
using Android.Runtime;
using Java.Net;

namespace Square.OkHttp3
{
	public interface ICall : IJavaObject
	{
		void Enqueue(ICallback responseCallback);
		void Cancel();
	}

	public interface ICallback : IJavaObject
	{
		void OnFailure(ICall call, Java.IO.IOException e);
		void OnResponse(ICall call, Response response);
	}

	public interface IDns : IJavaObject
	{
		IList<InetAddress> Lookup(string hostname);
	}
}
