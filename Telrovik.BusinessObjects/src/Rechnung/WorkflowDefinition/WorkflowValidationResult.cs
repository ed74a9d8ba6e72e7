using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Telrovik.BusinessObjects.Rechnung.WorkflowDefinition
{
    /// <summary>
    /// A rule a workflow definition breaks, with the workflow or audit step it concerns.
    /// </summary>
    public class WorkflowValidationResult : ValidationResult
    {
        public WorkflowValidationResult(object source, string errorMessage, IEnumerable<string> memberNames)
            : base(errorMessage, memberNames)
        {
            Source = source;
        }

        public object Source { get; }
    }
}
