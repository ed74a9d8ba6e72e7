/*
 * Converts between the status letters used in API rows, the DocumentStatus values and the long
 * English names passed to the connector when downloading.
 */
using System;

namespace weldavik.Common.D3.Domain {
    internal static class StatusUtil {
        /// <summary>
        /// Reads only the first character, so any text starting with F, B, P or A is accepted; for
        /// example, "Fx" gives Release. An empty string fails on the index, and any other first
        /// letter throws.
        /// </summary>
        public static DocumentStatus StatusFromApiStatus(string apiStatus) {
            switch (apiStatus[0]) {
                case 'F': return DocumentStatus.Release;
                case 'B': return DocumentStatus.Processing;
                case 'P': return DocumentStatus.Verification;
                case 'A': return DocumentStatus.Archive;
            }
            throw new Exception(string.Format("Unbekannter API Status: {0}", apiStatus));
        }

        /// <summary>
        /// The returned name is the status argument that DocumentVersion passes to
        /// connector.Download.
        /// </summary>
        public static string StatusToLongEnglishStatus(DocumentStatus status) {
            switch (status) {
                case DocumentStatus.Archive:
                    return "Archive";
                case DocumentStatus.Processing:
                    return "Processing";
                case DocumentStatus.Release:
                    return "Release";
                case DocumentStatus.Verification:
                    return "Verification";
            }
            throw new Exception("This should not happen.");
        }

        /// <summary>
        /// The inverse of StatusFromApiStatus; since every enum member has a case, the final throw
        /// is reached only for values outside the enum.
        /// </summary>
        public static string StatusToApiStatus(DocumentStatus Status) {
            switch (Status) {
                case DocumentStatus.Processing:
                    return "B";
                case DocumentStatus.Verification:
                    return "P";
                case DocumentStatus.Release:
                    return "F";
                case DocumentStatus.Archive:
                    return "A";
            }
            throw new Exception("This should not happen.");
        }
    }
}
