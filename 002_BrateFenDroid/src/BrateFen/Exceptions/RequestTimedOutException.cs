/*
 * A message-only Exception subclass, a distinct type for catch clauses.
 */
using System;

namespace BrateFen.Exceptions
{
    public class RequestTimedOutException : Exception
    {
        public RequestTimedOutException(string message) : base(message)
        {
        }
    }
}
