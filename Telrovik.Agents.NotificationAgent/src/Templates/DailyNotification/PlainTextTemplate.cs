/*
 * Builds the daily summary mail for one person: a heading with the time Since, then each invoice
 * with its events. EmailHtmlTemplate reuses the text and only turns IsHtml on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.BusinessObjects.Staff;

namespace Telrovik.Agents.NotificationAgent.Templates.DailyNotification
{
    /// <summary>
    /// The daily summary: per invoice, the events since Since.
    /// </summary>
    internal class PlainTextTemplate : NotificationTemplate, IDailyNotificationTemplate
    {
        public PersonWithEMailListDto Person { get; set; }

        public IEnumerable<RechnungEvents> RechnungenWithEvents { get; set; }

        /// <summary>
        /// Printed in the heading in the general short format, g.
        /// </summary>
        public DateTime Since { get; set; }

        /// <summary>
        /// Mail gets the heading plus one string per invoice: its description, then per event a new
        /// line "- text (TriggeredBy)"; an invoice with two events yields three lines in one
        /// string.
        /// </summary>
        public string TransformText() => Mail(Person,
            new[] { $"seit {Since:g} gab es in telroVik folgende Ereignisse:" }
            .Concat(RechnungenWithEvents.Select(r => Describe(r.Rechnung) + string.Concat(r.Events.Select(e => $"\n- {GetEventText(e.Event)} ({e.TriggeredBy})")))));

        /// <summary>
        /// Events without a text here fall back to the enum member's name.
        /// </summary>
        private static string GetEventText(NotificationEvents notificationEvent)
        {
            switch (notificationEvent)
            {
                case NotificationEvents.Responsibility: return "Verantwortung erhalten";
                case NotificationEvents.Defer: return "Rechnung zurückgestellt";
                case NotificationEvents.RevertDefer: return "Rückstellung der Rechnung aufgehoben";
                case NotificationEvents.RevertPrüfungsergebnis: return "Prüfung aufgehoben";
                case NotificationEvents.Falsch: return "Falsch geprüft";
                case NotificationEvents.Restart: return "Rechnung neu gestartet";
                case NotificationEvents.Rejected: return "Rechnung abgewiesen";
                default: return notificationEvent.ToString();
            }
        }
    }

    internal class EmailHtmlTemplate : PlainTextTemplate
    {
        protected override bool IsHtml => true;
    }
}
