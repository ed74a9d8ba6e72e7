/*
 * Describes a template for one Rechnung preview sent to a person, also naming who triggered it,
 * with a Session dictionary and an Initialize step.
 */
using System.Collections.Generic;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.BusinessObjects.Staff;

namespace Telrovik.Agents.NotificationAgent.Templates.ImmediateNotification
{
    interface IImmediateNotificationTemplate
    {
        PersonListDto Person { get; set; }
        PersonListDto TriggeredBy { get; set; }
        RechnungPreviewDto Rechnung { get; set; }
        /// <summary>
        /// Nullable, so null stands for no AufteilungId.
        /// </summary>
        int? AufteilungId { get; set; }
        string TransformText();
        System.Collections.Generic.IDictionary<string, object> Session { get; set; }
        void Initialize();
    }
}
