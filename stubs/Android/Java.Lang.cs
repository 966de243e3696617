// Stand-in for Mono.Android's Java.Lang: the plain base object, the Java exception family, Number/Long and Math.
namespace Java.Lang
{
    public class Object : System.IDisposable
    {
        /// <summary>
        /// Dispose does nothing in this stub, unlike Mono.Android, where it releases the object's
        /// Java peer reference.
        /// </summary>
        public void Dispose() { }

        public static implicit operator Object(string value) { return value == null ? null : new String(value); }

        public Class Class => new Class(GetType());
    }

    public class Throwable : System.Exception
    {
        public Throwable() { }
        public Throwable(string message) : base(message) { }
        public Throwable(Throwable cause) : base(cause == null ? null : cause.Message, cause) { }

        public void PrintStackTrace()
        {
            System.Console.Error.WriteLine(this);
        }
    }

    public class Exception : Throwable
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
        public Exception(Throwable cause) : base(cause) { }
    }

    public class NullPointerException : RuntimeException
    {
        public NullPointerException(string message) : base(message) { }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException() { }
        public RuntimeException(string message) : base(message) { }
        public RuntimeException(Throwable cause) : base(cause) { }
    }

    public class IllegalStateException : RuntimeException
    {
        public IllegalStateException(string message) : base(message) { }
    }

    public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException(string message) : base(message) { }
    }

    public class UnsupportedOperationException : RuntimeException
    {
        public UnsupportedOperationException() { }
    }

    public abstract class Number : Object
    {
        public abstract long LongValue();
    }

    public sealed class Long : Number
    {
        readonly long value;

        public Long(long value)
        {
            this.value = value;
        }

        public override long LongValue()
        {
            return value;
        }

        public override string ToString()
        {
            return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    public static class Math
    {
        public const double Pi = System.Math.PI;

        public static double ToDegrees(double radians) { return radians * 180.0 / System.Math.PI; }
        public static double Floor(double value) { return System.Math.Floor(value); }

        public static int Max(int a, int b)
        {
            return System.Math.Max(a, b);
        }

        public static long Max(long a, long b)
        {
            return System.Math.Max(a, b);
        }
    }

    public interface ICharSequence : System.Collections.Generic.IEnumerable<char>
    {
    }

    public interface IRunnable { void Run(); }

    public class Runnable : Object, IRunnable
    {
        readonly System.Action action;
        public Runnable(System.Action action) { this.action = action; }
        public void Run() { action(); }
    }

    // A Java string: a .NET string that is also an object and a char sequence.
    public class String : Object, ICharSequence
    {
        readonly string value;
        public String(string value) { this.value = value ?? ""; }
        public System.Collections.Generic.IEnumerator<char> GetEnumerator() { return value.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return value.GetEnumerator(); }
        public override string ToString() { return value; }
        /// <summary>
        /// Any object whose text matches counts as equal here, for example a Long holding 5 against
        /// a String holding "5". Java's String.equals is true only for another String with the same
        /// characters.
        /// </summary>
        public override bool Equals(object obj) { return obj != null && obj.ToString() == value; }
        public override int GetHashCode() { return value.GetHashCode(); }
    }

    public class Integer : Number
    {
        readonly int value;
        public Integer(int value) { this.value = value; }
        public int IntValue() { return value; }
        public override long LongValue() { return value; }
        /// <summary>
        /// Zero and negative input give 0 in this stub, unlike Java, where a negative value gives
        /// Integer.MIN_VALUE because the sign bit is its highest one bit.
        /// </summary>
        public static int HighestOneBit(int i) { if (i <= 0) return 0; int b = 1; while ((b << 1) > 0 && (b << 1) <= i) b <<= 1; return b; }
        public override string ToString() { return value.ToString(); }
        public static implicit operator int(Integer i) { return i.value; }
    }

    public class Float : Number
    {
        readonly float value;
        public Float(float value) { this.value = value; }
        public override long LongValue() { return (long)value; }
        public override string ToString() { return value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
    }

    public class Class : Object
    {
        public Class(System.Type type) { Type = type; }
        public System.Type Type { get; }
        /// <summary>
        /// This gives the .NET type's full name, unlike Android, where it is the Java class name.
        /// </summary>
        public string Name => Type.FullName;
        public static Class FromType(System.Type type) { return new Class(type); }
    }
}
