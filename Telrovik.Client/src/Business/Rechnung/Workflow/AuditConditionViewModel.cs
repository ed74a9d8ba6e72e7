/*
 * Wraps an audit condition for display, copying its person and inverse flag and pairing it with
 * the audit view model it refers to.
 */
using System;
using Telrovik.BusinessObjects.Rechnung.WorkflowDefinition;
using Telrovik.BusinessObjects.Staff;

namespace Telrovik.Client.Business.Rechnung.Workflow
{
    internal class AuditConditionViewModel : ConditionViewModel
    {
        public AuditConditionViewModel(AuditConditionDto condition, PrüfungViewModel prüfung)
        {
            // Both arguments are required; a null condition or audit ends construction with
            // ArgumentNullException.
            if (condition is null)
            {
                throw new ArgumentNullException(nameof(condition));
            }

            this.Person = condition.Person;
            this.Inverse = condition.Inverse;
            this.Prüfung = prüfung ?? throw new ArgumentNullException(nameof(prüfung));
        }

        public PersonListDto Person { get; }

        public bool Inverse { get; }

        public PrüfungViewModel Prüfung { get; }
    }
}
