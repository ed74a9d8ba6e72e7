/*
 * Describes a template holding one person and a sequence of Rechnung previews, with TransformText
 * returning the notification as a string.
 */
using System.Collections.Generic;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.BusinessObjects.Staff;

namespace Telrovik.Agents.NotificationAgent.Templates
{
    interface IRechnungNotificationTemplate
    {
        PersonListDto Person { get; set; }

        System.Collections.Generic.IEnumerable<RechnungPreviewDto> Rechnungs { get; set; }
        string TransformText();
    }
}
