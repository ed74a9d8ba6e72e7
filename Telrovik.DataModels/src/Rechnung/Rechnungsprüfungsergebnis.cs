/*
 * Review result that links one Rechnung and one Rechnungsprüfung through non-nullable keys. The
 * MEF Export registers the type as a Minimal export.
 */
using System.ComponentModel.Composition;
using Telrovik.DataModels.Base;

namespace Telrovik.DataModels.Rechnung
{
    [Export(typeof(Minimal))]
    public class Rechnungsprüfungsergebnis : Prüfungsergebnis
    {
        public virtual Rechnung Rechnung { get; set; }
        public int RechnungId { get; set; }

        public virtual Rechnungsprüfung Rechnungsprüfung { get; set; }
        public int RechnungsprüfungId { get; set; }
    }
}
