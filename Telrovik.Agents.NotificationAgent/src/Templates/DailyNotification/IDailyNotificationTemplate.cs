/*
 * Describes a template fed with one person, a sequence of RechnungEvents and a Since time, whose
 * TransformText returns the notification as a string.
 */
using System.Collections.Generic;
using System;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.BusinessObjects.Staff;

namespace Telrovik.Agents.NotificationAgent.Templates.DailyNotification
{
    interface IDailyNotificationTemplate
    {
        PersonWithEMailListDto Person { get; set; }
        IEnumerable<RechnungEvents> RechnungenWithEvents { get; set; }
        DateTime Since { get; set; }
        string TransformText();
    }
}
