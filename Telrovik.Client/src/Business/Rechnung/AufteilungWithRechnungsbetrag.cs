using System;
using Telrovik.BusinessObjects.Rechnung;

namespace Telrovik.Client.Business.Rechnung
{
    /// <summary>
    /// An Aufteilung together with the total of the invoice it was taken from, so that its share can
    /// be applied to another invoice. Serializable because it is put on the clipboard.
    /// </summary>
    [Serializable]
    internal class AufteilungWithRechnungsbetrag
    {
        public AufteilungDto Aufteilung { get; set; }

        public decimal Rechnungsbetrag { get; set; }
    }
}
