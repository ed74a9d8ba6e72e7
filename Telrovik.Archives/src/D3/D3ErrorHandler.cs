/*
 * Turns a non-zero return code of a d3 API response into a D3ArchiveException with a German
 * message. The message can be extended by a transfer-error detail taken from the response's export
 * parameters. CheckResult is the single entry point. Callers may first add or replace messages
 * through the write-only indexer, and those entries apply to every later check on the same
 * instance.
 */
using weldavik.Common.D3.Remote;
using System.Collections.Generic;
using System.Reflection;

namespace Telrovik.Archives.D3
{
    internal class D3ErrorHandler
    {
        /// <summary>
        /// Resolves by reflection to the fixed name attached to SearchField.TransferError, so the
        /// key read from the export parameters follows that enum attribute; it is evaluated once,
        /// when the type is first used.
        /// </summary>
        private static readonly string transferErrorField = typeof(SearchField).GetField("TransferError").GetCustomAttribute<FixedValueAttribute>().FixedValue;

        /// <summary>
        /// Known return codes and their messages; any code not listed falls back to the generic
        /// unknown-error text at the end of CheckResult.
        /// </summary>
        private readonly IDictionary<int, string> errors = new Dictionary<int, string>
        {
            { 2, "Die für den Archivzugriff angegebenen Anmeldedaten sind ungültig." },
            { 3, "Ungültiger Parameter." },
            { 110, "Ungültige Doku-ID vorgegeben." },
            { 111, "Sie haben keine Berechtigung für dieses Dokument." },
            { 112, "Sie haben keine Berechtigung zur Erstellung/Änderung einer Notiz." },
            { 120, "Daten des Benutzers nicht im Cache gefunden." },
            { 130, "Sie haben keine Berechtigung für diese Dokumentart!" },
            { 140, "Ungültiges Datum." },
            { 141, "Ungültige Zahl." },
            { 9000, "Bei der Ausführung hat das d3-Archivsystem einen Datenbankfehler gemeldet." },
        };

        /// <summary>
        /// Write-only: adds a new code or overwrites the message of an existing one, such as 9000.
        /// </summary>
        public string this[int errorCode]
        {
            set
            {
                this.errors[errorCode] = value;
            }
        }

        public void CheckResult(IApiResponse response)
        {
            int errorCode = response.ReturnCode;

            if (errorCode == 0)
            {
                return;
            }

            // Stays empty unless the transfer error parses as an int from 1 to 5. Example: return
            // code 111 with transfer error "5" yields "Sie haben keine Berechtigung für dieses
            // Dokument. Kein Zugriff auf Dokument im Status Prüfung."
            string additionalError = string.Empty;
            if(response.ExportParameters != null)
            {
                if(response.ExportParameters.TryGetValue(transferErrorField, out string additionalErrorField))
                {
                    if(int.TryParse(additionalErrorField, out int additionalErrorCode))
                    {
                        string errorDescription = GetAdditionalError(additionalErrorCode);
                        if(string.IsNullOrEmpty(errorDescription) == false)
                        {
                            additionalError = " " + errorDescription;
                        }
                    }
                }
            }

            if(this.errors.TryGetValue(errorCode, out string errorMessage))
            {
                throw new D3ArchiveException(errorMessage + additionalError);
            }

            // Unknown codes still throw. For example, 42 gives "Ein unbekannter Fehler (42) ist
            // aufgetreten." followed by any detail.
            throw new D3ArchiveException(string.Format("Ein unbekannter Fehler ({0}) ist aufgetreten.", errorCode) + additionalError);
        }

        /// <summary>
        /// Returns null for codes outside 1 to 5, which CheckResult treats as having no detail.
        /// </summary>
        private string GetAdditionalError(int additionalErrorCode)
        {
            switch (additionalErrorCode)
            {
                case 1:
                    return "Fehler bei Statustransfer in Bearbeitung.";
                case 2:
                    return "Fehler bei Statustransfer in Prüfung.";
                case 3:
                    return "Fehler bei Prüfung.";
                case 4:
                    return "Fehler bei Freigabe.";
                case 5:
                    return "Kein Zugriff auf Dokument im Status Prüfung.";
                default:
                    return null;
            }
        }
    }
}
