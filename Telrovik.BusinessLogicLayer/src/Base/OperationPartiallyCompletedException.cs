/*
 * Defines a serializable exception for operations that finished only in part; each constructor
 * passes its message and inner exception straight to Exception.
 */
using System;

namespace Telrovik.BusinessLogicLayer.Base
{
    [Serializable]
    public class OperationPartiallyCompletedException : Exception
    {
        /// <summary>
        /// Without arguments, a fixed German default message is used.
        /// </summary>
        public OperationPartiallyCompletedException() : base("Der Vorgang wurde teilweise abgeschlossen.")
        {
        }

        public OperationPartiallyCompletedException(string message) : base(message)
        {
        }

        public OperationPartiallyCompletedException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
