using System;
using System.Collections.Generic;
using Telrovik.DataModels.Base;

namespace Telrovik.DataModels.Rechnung
{
    /// <summary>
    /// Workflow of the invoice checks, valid for invoices started after ValidAfter.
    /// </summary>
    public class WorkflowDefinition : EntityBase
    {
        public DateTime ValidAfter { get; set; }

        public string Comment { get; set; }

        public virtual ICollection<Prüfung> Prüfungen { get; set; }

        public virtual ICollection<PrüfungsbeziehungBase> Beziehungen { get; set; }
    }
}
