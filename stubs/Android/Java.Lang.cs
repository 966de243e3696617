// Stand-in for Mono.Android's Java.Lang: the plain base object, the Java exception family, Number/Long and Math.
namespace Java.Lang
{
    public class Object : System.IDisposable
    {
        public void Dispose() { }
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
        public static int Max(int a, int b)
        {
            return System.Math.Max(a, b);
        }

        public static long Max(long a, long b)
        {
            return System.Math.Max(a, b);
        }
    }
}
