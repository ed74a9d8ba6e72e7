/*
 * Exceptions raised by the invoice (Rechnung) logic, each carrying a fixed or supplied German
 * message for the user. The duplicate-transfer exception also builds a
 * DuplicateRechnungTransferredFault through IProvidesFault. Most of the types are internal and
 * derive from InvalidOperationException, so a catch for that base type also catches them.
 * FieldsReadOnlyException keeps the names of the rejected properties so callers can point at them.
 */
using System;
using System.Collections.Generic;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.Shared;
using Telrovik.Repository;
using Telrovik.DataModels.Permission;
using System.Linq;
using Telrovik.DataModels.Rechnung;

namespace Telrovik.BusinessLogicLayer.Rechnung.Exceptions
{
    /// <summary>
    /// Public so that the fault it produces can be passed beyond this assembly.
    /// </summary>
    public class DuplicateRechnungTransferredException : Exception, IProvidesFault<DuplicateRechnungTransferredFault>
    {
        /// <summary>
        /// Sequence number under which the earlier duplicate was already handed to accounting, kept
        /// for the fault.
        /// </summary>
        public string Sequenznummer { get; }
        public DuplicateRechnungTransferredException(string duplicateSequenznummer) : base($"Ein Duplikat dieser Rechnung wurde bereits als {duplicateSequenznummer} an die Finanzbuchhaltung übergeben, daher kann diese Rechnung nicht nochmal übergeben werden.")
        {
            Sequenznummer = duplicateSequenznummer;
        }

        /// <summary>
        /// Builds a new fault on each call, carrying only the sequence number and not the message
        /// text.
        /// </summary>
        public DuplicateRechnungTransferredFault GetFault()
        {
            return new DuplicateRechnungTransferredFault { Sequenznummer = this.Sequenznummer };
        }
    }

    public class PathMismatchException : Exception
    {
        public PathMismatchException() : base("Die Rechnung kann nicht gespeichert werden, da die Änderungen dazu führen, dass die bisherigen Prüfungsschritte nicht durchlaufen worden wären.")
        {
        }
    }

    class PrüfungsergebnisAlreadyExistsException : InvalidOperationException
    {
        public PrüfungsergebnisAlreadyExistsException() : base("Die Prüfung wurde bereits durchgeführt.")
        {
        }
    }

    class AufteilungDeletedException : InvalidOperationException
    {
        public AufteilungDeletedException(string message) : base(message)
        {
        }
    }

    class KreditorNotFoundException : InvalidOperationException
    {
        public KreditorNotFoundException(int identNr) : base($"Der Kreditor mit der Nummer {identNr} wurde nicht gefunden.")
        {
        }
    }

    class PrüfungNotMatchingCurrentPrüfungException : InvalidOperationException
    {
        public PrüfungNotMatchingCurrentPrüfungException() : base("Die Rechnung befindet sich aktuell nicht in dem Prüfungszustand, für den eine Prüfung durchgeführt werden soll.")
        {
        }
    }

    public class FieldsReadOnlyException : System.Exception
    {
        /// <summary>
        /// Builds the message by joining the names with ", ". For example, ["Betrag", "Datum"]
        /// gives a message ending in "Betrag, Datum".
        /// </summary>
        public FieldsReadOnlyException(IEnumerable<string> propertyNames) : base("Die folgenden Felder können nicht geändert werden, da sie schreibgeschützt sind: " + string.Join(", ", propertyNames))
        {
            // The sequence is stored as passed and is not copied into a list.
            PropertyNames = propertyNames;
        }

        /// <summary>
        /// Lets the caller supply its own message while still reporting which properties were
        /// rejected.
        /// </summary>
        public FieldsReadOnlyException(string message, IEnumerable<string> propertyNames) : base(message)
        {
            PropertyNames = propertyNames;
        }

        public IEnumerable<string> PropertyNames { get; }
    }

    class RechnungFalschGeprüftException : InvalidOperationException
    {
        public RechnungFalschGeprüftException() : base("Die Rechnung wurde bereits falsch gezeichnet.")
        {
        }
    }

    class RechnungNotInWorkflowException : InvalidOperationException
    {
        public RechnungNotInWorkflowException() : base("Die Rechnung befindet sich nicht mehr im Workflow.")
        {
        }
    }

    class RechnungDeferredException : InvalidOperationException
    {
        public RechnungDeferredException() : base("Die Rechnung ist zurückgestellt.")
        {
        }
    }

    class PrüfungsergebnisNotRevertableException : InvalidOperationException
    {
        public PrüfungsergebnisNotRevertableException(string message) : base(message)
        {
        }
    }

    class RechnungWorkflowCompletedException : InvalidOperationException
    {
        public RechnungWorkflowCompletedException() : base("Der Rechnungslauf ist bereits abgeschlossen.")
        {
        }
    }
    class NoValidWorkflowException : InvalidOperationException
    {
        public NoValidWorkflowException() : base("Es gibt keinen Workflow, der zum aktuellen Zeitpunkt gültig ist.")
        {
        }
    }
}
