/*
 * Exception raised when no archive document matches the criteria, handing GenericArchiveException
 * either a fixed German default text or the caller's message, optionally with an inner exception.
 */
using System;

namespace Telrovik.Archives.Common
{
    [Serializable]
    public class ArchiveDocumentNotFoundException : GenericArchiveException
    {
        private const String message = "Es konnte kein Archivdokument gefunden werden, das den Kriterien entspricht.";

        public ArchiveDocumentNotFoundException() :
            base(message)
        { }


        public ArchiveDocumentNotFoundException(string message) : base(message)
        { }


        /// <summary>
        /// Wraps the inner exception but keeps the constant default text, not the inner exception's
        /// message.
        /// </summary>
        public ArchiveDocumentNotFoundException(System.Exception innerException) : base(message, innerException)
        { }

        public ArchiveDocumentNotFoundException(string message, System.Exception innerException) : base(message, innerException)
        { }



    }
}
