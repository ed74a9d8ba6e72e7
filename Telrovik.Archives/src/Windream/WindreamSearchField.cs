/*
 * Unlike Field, it lacks Wirtschaftsjahr and ParentId and puts Belegdatum first, so integer casts
 * between the two enums mismatch names.
 */
namespace Telrovik.Archives.Windream
{
    public enum WindreamSearchField
    {
        Belegdatum,
        Belegnummer,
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
        Betragsart
    }
}
