/*
 * Builds an untyped DataSet with five fixed tables for the report. Each column is declared as a
 * name and type pair, and each table is keyed by its Id column. The constructor creates every
 * table through AddTable, and no other code adds tables.
 */
using System;
using System.Data;

namespace Telrovik.Reporting.Reports.Rechnung
{
    /// <summary>
    /// Data of the report RechnungslaufBericht: the invoice, its discount tiers, its changes and
    /// handovers, its audits and its splits. Every table is keyed by Id.
    /// </summary>
    public class Rechnungslauf : DataSet
    {
        public Rechnungslauf()
        {
            // The set is named with nameof, so renaming the class also renames the DataSet.
            DataSetName = nameof(Rechnungslauf);
            // Zahlungsfrist is a byte, so it can only hold values from 0 to 255.
            AddTable("Rechnung", ("Id", typeof(int)), ("Betrag", typeof(decimal)), ("Buchungsdatum", typeof(DateTime)), ("Buchungstext", typeof(string)),
                ("Notiz", typeof(string)), ("Rechnungsdatum", typeof(DateTime)), ("Rechnungsnummer", typeof(string)), ("Sequenznummer", typeof(string)),
                ("IsSepa", typeof(bool)), ("IBAN", typeof(string)), ("BIC", typeof(string)), ("Währung", typeof(string)), ("Zahlungsfrist", typeof(byte)),
                ("IsNetto", typeof(bool)), ("CreatedAt", typeof(DateTime)), ("Verantwortlicher", typeof(string)), ("Tags", typeof(string)),
                ("Empfänger", typeof(string)), ("IsRejected", typeof(bool)), ("Abteilung", typeof(string)));
            AddTable("Skontogrenzen", ("Id", typeof(int)), ("Tage", typeof(byte)), ("SkontoProzent", typeof(decimal)), ("Frist", typeof(DateTime)));
            // AufteilungId here and in Prüfungen is a plain int column. AddTable declares no
            // relation to Aufteilungen, so nothing enforces the link.
            AddTable("Änderungen", ("Id", typeof(int)), ("AufteilungId", typeof(int)), ("Person", typeof(string)), ("Datum", typeof(DateTime)),
                ("Text", typeof(string)), ("Indent", typeof(bool)));
            AddTable("Prüfungen", ("Id", typeof(int)), ("AufteilungId", typeof(int)), ("Name", typeof(string)), ("Color", typeof(int)),
                ("Person", typeof(string)), ("Comment", typeof(string)), ("Result", typeof(string)), ("Date", typeof(DateTime)));
            AddTable("Aufteilungen", ("Id", typeof(int)), ("Position", typeof(int)), ("Kostenart", typeof(string)), ("Kostenstelle", typeof(string)),
                ("Kostenträger", typeof(string)), ("Projekt", typeof(string)), ("Betrag", typeof(decimal)), ("Buchungstext", typeof(string)),
                ("Steuerschlüssel", typeof(string)), ("Verantwortlicher", typeof(string)), ("Tags", typeof(string)), ("Notiz", typeof(string)),
                ("IsDeleted", typeof(bool)));
        }

        /// <summary>
        /// Every call must list a column named Id, because the primary key looks that column up by
        /// name after all columns are added.
        /// </summary>
        private void AddTable(string name, params (string Name, Type Type)[] columns)
        {
            var table = Tables.Add(name);
            foreach (var column in columns)
                table.Columns.Add(column.Name, column.Type);
            // The key makes Id unique and non-null in each table. Adding a row with a repeated Id
            // throws a ConstraintException, and Rows.Find can locate a row by its Id.
            table.PrimaryKey = new[] { table.Columns["Id"] };
        }
    }
}
