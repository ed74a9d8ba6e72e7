// Stand-in for Serialize.Linq's InvalidTypeException: thrown when a type does not match the
// expected type or interface.
using System;

namespace Serialize.Linq.Exceptions
{
    public class InvalidTypeException : Exception
    {
        public InvalidTypeException(string message)
            : base(message) { }
    }
}
