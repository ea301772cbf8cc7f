// Stands in for Java.Lang of Mono.Android: the peer base Object, boxed numbers, strings, the Throwable hierarchy and a few helpers.
using System;
using Android.Runtime;

namespace Java.Lang
{
    public class Object : IJavaObject, IDisposable
    {
        public Object() { }
        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
        /// <summary>
        /// Nothing is released here; Mono.Android's Dispose frees the handle of the Java peer.
        /// </summary>
        protected virtual void Dispose(bool disposing) { }
        public static implicit operator Object(int value) => new Integer(value);
        public static explicit operator float(Object value) => value is Number n ? n.FloatValue() : throw new InvalidCastException();
    }

    public interface ICharSequence : IJavaObject { }
    public interface IRunnable : IJavaObject { void Run(); }

    public sealed class String : Object, ICharSequence
    {
        readonly string value;
        public String(string s) { value = s ?? ""; }
        public override string ToString() => value;
    }

    public abstract class Number : Object
    {
        public abstract double DoubleValue();
        public float FloatValue() => (float)DoubleValue();
    }
    public sealed class Integer : Number
    {
        readonly int value;
        public Integer(int v) { value = v; }
        public override double DoubleValue() => value;
        public override string ToString() => value.ToString();
    }
    public sealed class Long : Number
    {
        readonly long value;
        public Long(long v) { value = v; }
        public override double DoubleValue() => value;
        public override string ToString() => value.ToString();
    }
    public sealed class Float : Number
    {
        readonly float value;
        public Float(float v) { value = v; }
        public override double DoubleValue() => value;
        public override string ToString() => value.ToString();
    }
    // Named by the code only in a using alias.
    public sealed class Character : Object { }

    public sealed class JavaSystem : Object
    {
        public static long CurrentTimeMillis() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }

    // Java exceptions are .NET exceptions here, in Java's order of derivation.
    public class Throwable : System.Exception
    {
        public Throwable(string message) : base(message) { }
    }
    public class Exception : Throwable
    {
        public Exception(string message) : base(message) { }
    }
    public class RuntimeException : Exception
    {
        public RuntimeException(string message) : base(message) { }
    }
    public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException(string message) : base(message) { }
    }
}
