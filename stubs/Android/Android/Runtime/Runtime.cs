// Stands in for Android.Runtime of Mono.Android: the Java-peer marker, JavaCast, handle ownership and attributes.
using System;

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable { }

    public enum JniHandleOwnership { DoNotTransfer = 0 }

    public static class Extensions
    {
        // Every peer is a plain .NET object here, so the cast is a checked .NET cast.
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject
            => instance == null ? null : (TResult)(object)instance;
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    public static class ResourceIdManager
    {
        // Ids need no fix-up: there is no Android resource table to align with.
        public static void UpdateIdValues() { }
    }
}
