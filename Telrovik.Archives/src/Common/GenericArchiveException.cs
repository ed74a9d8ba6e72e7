/*
 * Defines a base exception for archive errors and a subclass for document types that the archive
 * call cannot handle. The subclass falls back to a fixed German default text whenever no message
 * is passed.
 */
using System;

namespace Telrovik.Archives.Common
{
    [Serializable]
    public class GenericArchiveException : Exception
    {
        public GenericArchiveException(String message)
            : base(message)
        { }

        public GenericArchiveException(String message, Exception innerException)
            : base(message, innerException)
        { }
    }

    [Serializable]
    public class ArchiveDocumentTypeNotHandledException: GenericArchiveException
    {
        /// <summary>
        /// Used only by the parameterless and inner-exception-only constructors; where a parameter
        /// is also named message, that parameter hides this constant.
        /// </summary>
        private const string message = "Der Dokumententyp ist nicht für den Aufruf konfiguriert oder dem Archiv unbekannt.";

        public ArchiveDocumentTypeNotHandledException()
            : base(message)
        {
        }

        public ArchiveDocumentTypeNotHandledException(String message)
            : base(message)
        {
        }

        public ArchiveDocumentTypeNotHandledException(Exception innerException)
            : base(message, innerException)
        {
        }

        public ArchiveDocumentTypeNotHandledException(String message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
