/*
 * Turns condition DTOs into view models. Audit conditions are matched to the audit view model with
 * the same id, while split and invoice conditions both become property conditions. The sequence is
 * lazy, so conversion and any exception happen only while it is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telrovik.BusinessObjects.Rechnung.WorkflowDefinition;

namespace Telrovik.Client.Business.Rechnung.Workflow
{
    internal abstract class ConditionViewModel
    {
        public static IEnumerable<ConditionViewModel> GetConditions(IEnumerable<ConditionDto> conditions,
            IEnumerable<PrüfungViewModel> prüfungen)
        {
            foreach (ConditionDto condition in conditions)
            {
                if (condition is AuditConditionDto auditCondition)
                {
                    // Single throws unless exactly one audit in prüfungen has the referenced id.
                    PrüfungViewModel prüfung = prüfungen.Single(p => p.Id == auditCondition.PrüfungId);

                    yield return new AuditConditionViewModel(auditCondition, prüfung);
                }
                else if (condition is AufteilungConditionDto aufteilungCondition)
                {
                    yield return new PropertyConditionViewModel(aufteilungCondition);
                }
                else if (condition is RechnungConditionDto rechnungCondition)
                {
                    yield return new PropertyConditionViewModel(rechnungCondition);
                }
                else
                {
                    // Any other condition type stops the enumeration with
                    // ArgumentOutOfRangeException.
                    throw new ArgumentOutOfRangeException();
                }
            }
        }
    }
}
