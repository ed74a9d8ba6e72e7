/*
 * Base of the one-event mails: subclasses supply Message and may supply Note, and TransformText
 * hands Message, the invoice description and Note to Mail.
 */
using System.Collections.Generic;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.BusinessObjects.Staff;

namespace Telrovik.Agents.NotificationAgent.Templates.ImmediateNotification
{
    /// <summary>
    /// A mail about one event of one invoice: what happened, the invoice and a note. Initialize
    /// takes the event's data from Session.
    /// </summary>
    internal abstract class ImmediateNotificationTemplate : NotificationTemplate, IImmediateNotificationTemplate
    {
        public PersonListDto Person { get; set; }

        public PersonListDto TriggeredBy { get; set; }

        public RechnungPreviewDto Rechnung { get; set; }

        public int? AufteilungId { get; set; }

        public IDictionary<string, object> Session { get; set; }

        protected PrüfungsergebnisDto Prüfungsergebnis { get; private set; }

        protected RückstellungInfo RückstellungInfo { get; private set; }

        protected string Comment { get; private set; }

        /// <summary>
        /// Worded for a split when AufteilungId is set, else for the whole invoice.
        /// </summary>
        protected string Subject => AufteilungId != null ? "eine Aufteilung der Rechnung" : "die Rechnung";

        protected abstract string Message { get; }

        /// <summary>
        /// Null unless overridden.
        /// </summary>
        protected virtual string Note => null;

        /// <summary>
        /// Must run before TransformText, or the subclass texts see null for these three values.
        /// </summary>
        public void Initialize()
        {
            Prüfungsergebnis = GetParameter("Prüfungsergebnis") as PrüfungsergebnisDto;
            RückstellungInfo = GetParameter("RückstellungInfo") as RückstellungInfo;
            Comment = GetParameter("Comment") as string;
        }

        /// <summary>
        /// Null when Session is null or lacks the name; a value of another type also ends up null
        /// through the as casts above.
        /// </summary>
        private object GetParameter(string name) => Session != null && Session.TryGetValue(name, out var value) ? value : null;

        public string TransformText() => Mail(Person, new[] { Message, Describe(Rechnung), Note });
    }
}
