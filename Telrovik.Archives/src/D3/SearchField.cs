/*
 * Declares the searchable archive fields and two marker attributes that decide how
 * DocumentTypeExtensions names them in queries. FixedValue members map to a literal name,
 * ArrayField members to a configured array field, and the rest to a configured plain field.
 */
using System;

namespace Telrovik.Archives.D3
{
    /// <summary>
    /// The literal name replaces any per-document-type configuration. TransferError's value is also
    /// the export-parameter key read by D3ErrorHandler.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    sealed class FixedValueAttribute : Attribute
    {
        public FixedValueAttribute(string fixedValue)
        {
            this.FixedValue = fixedValue;
        }

        public string FixedValue { get; }
    }

    /// <summary>
    /// Marks fields whose configured id is formatted as doc_field_array_N instead of doc_field[N].
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    sealed class ArrayFieldAttribute : Attribute
    {
    }

    /// <summary>
    /// XmlSerializer writes these values by member name in document type configuration, so renaming
    /// a member breaks existing XML.
    /// </summary>
    public enum SearchField
    {
        Belegnummer,
        [FixedValue("doc_type_short")]
        DokumentTypKurz,
        Belegdatum,
        RechnungId,
        [ArrayField]
        Kostenarten,
        [ArrayField]
        Kostenstellen,
        [ArrayField]
        Kostenträger,
        [ArrayField]
        Projekte,
        [ArrayField]
        Beträge,
        KreditorName,
        KreditorNummer,
        Rechnungsnummer,
        Betrag,
        Währung,
        IBAN,
        BIC,
        Zahlungsfrist,
        Buchungstext,
        Notiz,
        Eingangsdatum,
        [ArrayField]
        Buchungstexte,
        [ArrayField]
        Steuerschlüssel,
        [ArrayField]
        Notizen,
        [ArrayField]
        Verantwortliche,
        Verantwortlicher,
        [FixedValue("doc_id")]
        DokumentId,
        [FixedValue("doc_type_long")]
        DokumentTypLang,
        [FixedValue("doc_filename")]
        FileName,
        [FixedValue("doc_extension")]
        FileExtension,
        [FixedValue("doc_status")]
        Status,
        [FixedValue("user")]
        Benutzer,
        [FixedValue("transfer_error")]
        TransferError,
        [FixedValue("doc_id_father")]
        ParentDocumentId,
        [FixedValue("doc_id_child")]
        ChildDocumentId,
        IsGutschrift,
        Discriminator,
        ExterneZahlung,
        Belegart,
        Wirtschaftsjahr,
    }
}
