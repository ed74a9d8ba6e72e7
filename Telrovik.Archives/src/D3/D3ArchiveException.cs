/*
 * An exception for D3 archive errors; because it derives from GenericArchiveException, handlers
 * catching that base also catch it.
 */
using Telrovik.Archives.Common;
using System;

namespace Telrovik.Archives.D3
{
    
    public class D3ArchiveException : GenericArchiveException
    {
        public D3ArchiveException(string message) : base(message)
        {
        }

        /// <summary>
        /// Passes the causing exception to the base constructor.
        /// </summary>
        public D3ArchiveException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
