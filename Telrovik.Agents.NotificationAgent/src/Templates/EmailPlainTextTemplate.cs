/*
 * Builds the reminder mail of escalated invoices for one person; EmailHtmlTemplate differs only by
 * turning IsHtml on.
 */
using System.Collections.Generic;
using System.Linq;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.BusinessObjects.Staff;

namespace Telrovik.Agents.NotificationAgent.Templates
{
    /// <summary>
    /// The reminder of the escalated invoices a person is to take care of.
    /// </summary>
    internal class EmailPlainTextTemplate : NotificationTemplate, IRechnungNotificationTemplate
    {
        public PersonListDto Person { get; set; }

        public IEnumerable<RechnungPreviewDto> Rechnungs { get; set; }

        /// <summary>
        /// One line per invoice joined with new lines; the escalation follows in parentheses when
        /// set, and a null one adds nothing, since appending null adds no text.
        /// </summary>
        public string TransformText() => Mail(Person, new[]
        {
            "folgende Rechnungen in telroVik sind eskaliert und warten auf Ihre Bearbeitung:",
            string.Join("\n", Rechnungs.Select(r => Describe(r) + (r.Eskalation != null ? $" ({r.Eskalation})" : null))),
        });
    }

    internal class EmailHtmlTemplate : EmailPlainTextTemplate
    {
        protected override bool IsHtml => true;
    }
}
