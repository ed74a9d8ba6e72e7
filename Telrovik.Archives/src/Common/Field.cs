/*
 * Lists the metadata fields numbered from zero in declaration order, Belegnummer 0 to ParentId 20,
 * so reordering members changes their numeric values.
 */
namespace Telrovik.Archives.Common
{
    /// <summary>
    /// Enum for metadata fields.
    /// </summary>
    public enum Field
    {
        Belegnummer,
        Belegdatum,
        Wirtschaftsjahr,
        RechnungId,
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
        Verantwortlicher,
        IsGutschrift,
        Discriminator,
        ExterneZahlung,
        Betragsart,
        ParentId
    }
}
