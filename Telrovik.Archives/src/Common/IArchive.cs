namespace Telrovik.Archives.Common
{
    using Telrovik.BusinessObjects.Archive;
    using Telrovik.DataModels.Controlling.Finanzcontrolling;
    using Telrovik.DataModels.Rechnung;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Contract each document archive implements for storing invoices, reading booking data and
    /// importing invoices.
    /// </summary>
    public interface IArchive
    {
        /// <summary>
        /// Die Daten zu einer Buchung anfragen
        /// </summary>
        /// <param name="buchung">Buchung</param>
        /// <returns></returns>
        ArchiveData GetData(Istbuchung buchung);

        /// <summary>
        /// Eine Rechnung archivieren
        /// </summary>
        /// <param name="rechnung">Die Rechnung</param>
        void SetData(Rechnung rechnung);

        /// <summary>
        /// Einen Rechnungslauf archivieren
        /// </summary>
        void ImportRechnungslauf(Rechnung rechnung, string path);

        ArchiveData Deserialize(object value);

        object Serialize(ArchiveData data);

        ArchiveRechnungConfigurationData GetRechnungConfiguration();

        /// <summary>
        /// Archives the record described by data so it can no longer change, storing the comment
        /// with it.
        /// </summary>
        void Freeze(ArchiveData data, string comment);

        /// <summary>
        /// Returns invoices archived since the given date, each with its payment-data flag.
        /// </summary>
        IEnumerable<ImportRechnung> GetRechnungen(DateTime since);
    }
}
