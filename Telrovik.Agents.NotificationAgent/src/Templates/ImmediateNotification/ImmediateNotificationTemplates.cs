/*
 * One template pair per event kind: the plain text class words Message, and Note where the event
 * carries one, from the values ImmediateNotificationTemplate.Initialize took from Session; each
 * Html class only turns IsHtml on.
 */
namespace Telrovik.Agents.NotificationAgent.Templates.ImmediateNotification
{
    internal class ResponsibilityPlainTextTemplate : ImmediateNotificationTemplate
    {
        /// <summary>
        /// Subject adapts the sentence to a split of the invoice.
        /// </summary>
        protected override string Message => $"{TriggeredBy} hat Ihnen die Verantwortung für {Subject} übertragen.";
    }

    internal class ResponsibilityHtmlTemplate : ResponsibilityPlainTextTemplate
    {
        protected override bool IsHtml => true;
    }

    internal class DeferPlainTextTemplate : ImmediateNotificationTemplate
    {
        /// <summary>
        /// With a Frist the sentence ends with " (bis ", the short date, a closing parenthesis and
        /// a period; without RückstellungInfo or Frist it ends with a plain period.
        /// </summary>
        protected override string Message => $"{TriggeredBy} hat die Rechnung zurückgestellt" + (RückstellungInfo?.Frist != null ? $" (bis {RückstellungInfo.Frist:d})." : ".");

        /// <summary>
        /// The deferral's comment becomes the note, null when none was passed.
        /// </summary>
        protected override string Note => RückstellungInfo?.Kommentar;
    }

    internal class DeferHtmlTemplate : DeferPlainTextTemplate
    {
        protected override bool IsHtml => true;
    }

    internal class RevertDeferPlainTextTemplate : ImmediateNotificationTemplate
    {
        protected override string Message => $"{TriggeredBy} hat die Rückstellung der Rechnung aufgehoben.";
    }

    internal class RevertDeferHtmlTemplate : RevertDeferPlainTextTemplate
    {
        protected override bool IsHtml => true;
    }

    internal class RevertPrüfungsergebnisPlainTextTemplate : ImmediateNotificationTemplate
    {
        /// <summary>
        /// A missing Prüfungsergebnis leaves the quotes empty and gives no note.
        /// </summary>
        protected override string Message => $"{TriggeredBy} hat die Prüfung „{Prüfungsergebnis?.Prüfung}“ für {Subject} aufgehoben.";

        protected override string Note => Prüfungsergebnis?.Comment;
    }

    internal class RevertPrüfungsergebnisHtmlTemplate : RevertPrüfungsergebnisPlainTextTemplate
    {
        protected override bool IsHtml => true;
    }

    internal class FalschprüfungPlainTextTemplate : ImmediateNotificationTemplate
    {
        protected override string Message => $"{TriggeredBy} hat {Subject} bei der Prüfung „{Prüfungsergebnis?.Prüfung}“ als falsch gekennzeichnet.";

        protected override string Note => Prüfungsergebnis?.Comment;
    }

    internal class FalschprüfungHtmlTemplate : FalschprüfungPlainTextTemplate
    {
        protected override bool IsHtml => true;
    }

    internal class RestartPlainTextTemplate : ImmediateNotificationTemplate
    {
        protected override string Message => $"{TriggeredBy} hat die Rechnung neu gestartet.";

        /// <summary>
        /// The note is the Comment entry of Session.
        /// </summary>
        protected override string Note => Comment;
    }

    internal class RestartHtmlTemplate : RestartPlainTextTemplate
    {
        protected override bool IsHtml => true;
    }

    internal class RejectedPlainTextTemplate : ImmediateNotificationTemplate
    {
        protected override string Message => $"{TriggeredBy} hat die Rechnung abgewiesen.";

        /// <summary>
        /// Taken from the invoice, not Session; Rechnung must be set, and without RejectedInfo
        /// there is no note.
        /// </summary>
        protected override string Note => Rechnung.RejectedInfo?.Kommentar;
    }

    internal class RejectedHtmlTemplate : RejectedPlainTextTemplate
    {
        protected override bool IsHtml => true;
    }
}
