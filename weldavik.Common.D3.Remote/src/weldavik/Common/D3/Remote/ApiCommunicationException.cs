/*
 * Exception for API communication failures that keeps the underlying exception as its inner
 * exception.
 */
using System;

namespace weldavik.Common.D3.Remote
{
    public class ApiCommunicationException : Exception
    {
        public ApiCommunicationException(string message, Exception inner) : base(message, inner)
        {

        }
    }
}
