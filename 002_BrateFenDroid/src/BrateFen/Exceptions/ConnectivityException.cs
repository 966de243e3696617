/*
 * An Exception subclass that only passes its message to the base.
 */
using System;

namespace BrateFen.Exceptions
{
    public class ConnectivityException : Exception
    {
        public ConnectivityException(string message) : base(message)
        {
        }
    }
}
