/*
 * Wraps a PropertyConditionDto as a ConditionViewModel; the object is stored as passed in and can
 * be replaced later through the public Dto setter.
 */
using Telrovik.BusinessObjects.Rechnung.WorkflowDefinition;
using Telrovik.Client.Presentation;

namespace Telrovik.Client.Business.Rechnung.Workflow
{
    /// <summary>
    /// Eigenschaftsbedingung.
    /// </summary>
    class PropertyConditionViewModel : ConditionViewModel
    {
        public PropertyConditionViewModel(PropertyConditionDto condition)
        {
            Dto = condition;
        }

        /// <summary>
        /// Die zugrunde liegende Bedingung.
        /// </summary>
        public PropertyConditionDto Dto { get; set; }
    }
}
