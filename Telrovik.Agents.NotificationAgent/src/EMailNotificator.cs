/*
 * Sends invoice notification e-mails over SMTP in three forms: one message per receiver listing
 * that receiver's invoices, a daily summary per receiver of the events addressed to them, and one
 * message per event and receiver. Each form renders a plain-text and an HTML template and hands
 * both views to SendMessage, which adds the embedded logo and sends through the one shared
 * SmtpClient. Failures that affect a single message (a malformed address, other SMTP errors) are
 * collected so that the remaining receivers still get mail. Network or server-wide failures are
 * thrown at once and end the current call. Dispose must run after the Notify calls, because that
 * is where collected failures are thrown as an AggregateException.
 */
using Telrovik.Agents.NotificationAgent.Templates;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.BusinessObjects.Staff;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Net.Mime;
using System.Net.Sockets;
using System.Reflection;
using Telrovik.Agents.NotificationAgent.Templates.DailyNotification;
using Telrovik.Agents.NotificationAgent.Templates.ImmediateNotification;

namespace Telrovik.Agents.NotificationAgent;

internal class EMailNotificator : IDisposable
{
    /// <summary>
    /// One client is used for every send and is disposed in Dispose.
    /// </summary>
    private readonly SmtpClient client;

    private readonly string sender;

    private bool disposedValue;

    private static readonly ContentType HtmlContentType = new("text/html; charset=utf-8");

    private static readonly ContentType PlainTextContentType = new("text/plain; charset=utf-8");

    /// <summary>
    /// Holds per-message failures until Dispose throws them together.
    /// </summary>
    private readonly ICollection<Exception> exceptions = [];

    /// <summary>
    /// Read once from the embedded resource, and the same instance is added to every HTML view; the
    /// content id lets the HTML body refer to the image as cid:ecologo.
    /// </summary>
    private readonly LinkedResource logo = new(
        Assembly.GetExecutingAssembly().GetManifestResourceStream("Telrovik.Agents.NotificationAgent.Templates.logo.png")!,
        new ContentType("image/png"))
    {
        ContentId = "ecologo"
    };

    public EMailNotificator(string hostname, int port, string user, string password, string sender)
    {
        // With EnableSsl the client upgrades the connection to TLS before it authenticates with
        // the given credentials.
        client = new SmtpClient(hostname, port)
        {
            Credentials = new NetworkCredential(user, password),
            EnableSsl = true
        };
        this.sender = sender;
    }

    private void SendMessage(PersonWithEMailListDto receiver, string subject, AlternateView plainTextView, AlternateView htmlView)
    {
        MailAddress receiverAddress;
        try
        {
            // The display name comes from receiver.ToString(); a malformed EMail makes the
            // constructor throw FormatException, and this receiver is skipped without sending.
            receiverAddress = new MailAddress(receiver.EMail, receiver.ToString());
        }
        catch (FormatException ex)
        {
            exceptions.Add(ex);
            return;
        }

        var email = new MailMessage(new MailAddress(sender, "telroVik Rechnung"), receiverAddress)
        {
            Subject = subject,
        };

        // The shared logo becomes an inline part of this message's HTML view.
        htmlView.LinkedResources.Add(logo);

        email.AlternateViews.Add(plainTextView);
        email.AlternateViews.Add(htmlView);

        try
        {
            client.Send(email);
        }
        catch (SmtpException ex) when (ex.InnerException is WebException wex && (wex.InnerException is SocketException || IsGlobalException(wex)))
        {
            // A socket error, or a DNS, connect or TLS trust failure, would hit every following
            // receiver as well, so the inner WebException itself is thrown instead of recorded,
            // and the caller's loop stops.
            throw ex.InnerException;
        }
        catch (SmtpException ex) when (IsGlobalException(ex.StatusCode))
        {
            // These status codes mean the server refused the session or the commands, not one
            // mailbox, so the run is aborted.
            throw;
        }
        catch (SmtpException ex)
        {
            // Any other SMTP error, such as a rejected mailbox, is recorded and the caller goes on
            // to the next receiver.
            exceptions.Add(ex);
        }
    }

    /// <summary>
    /// True only for the three statuses in which no message could reach the server at all.
    /// </summary>
    private static bool IsGlobalException(WebException ex)
    {
        switch (ex.Status)
        {
            case WebExceptionStatus.NameResolutionFailure:
            case WebExceptionStatus.ConnectFailure:
            case WebExceptionStatus.TrustFailure:
                return true;
            default:
                return false;
        }
    }

    private static bool IsGlobalException(SmtpStatusCode statusCode)
    {
        switch (statusCode)
        {
            case SmtpStatusCode.ServiceNotAvailable:
            case SmtpStatusCode.ClientNotPermitted:
            case SmtpStatusCode.CommandUnrecognized:
            case SmtpStatusCode.SyntaxError:
            case SmtpStatusCode.CommandNotImplemented:
            case SmtpStatusCode.BadCommandSequence:
            case SmtpStatusCode.CommandParameterNotImplemented:
            case SmtpStatusCode.MustIssueStartTlsFirst:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Pairs each invoice with each of its receivers, groups the invoices by receiver and drops
    /// receivers without an e-mail address. Example: invoice A for P and Q, and invoice B for P,
    /// gives P a mail listing A and B and Q a mail listing A only.
    /// </summary>
    public void Notify(IEnumerable<RechnungWithNotificationReceivers> rechnungWithNotificationReceivers)
    {
        var receiverEMailGroups = rechnungWithNotificationReceivers
            .SelectMany(e => e.NotificationReceivers.Select(p => new { Receiver = p, Rechnung = e.Rechnung }))
            .GroupBy(e => e.Receiver, e => e.Rechnung)
            .Where(e => !string.IsNullOrEmpty(e.Key.EMail));

        foreach (var receiver in receiverEMailGroups)
        {
            var plainText = CreateNotificationEMail<EmailPlainTextTemplate>(PlainTextContentType);
            var html = CreateNotificationEMail<Templates.EmailHtmlTemplate>(HtmlContentType);
            SendMessage(receiver.Key, "Rechnungen in telroVik", plainText, html);
            // The continue only ends the iteration; the local function below is compiled
            // separately and captures the current receiver group.
            continue;

            AlternateView CreateNotificationEMail<T>(ContentType contentType)
                where T: IRechnungNotificationTemplate, new()
            {
                var template = new T
                {
                    Person = receiver.Key,
                    Rechnungs = receiver
                };
                return AlternateView.CreateAlternateViewFromString(template.TransformText(), contentType);
            }
        }
    }

    public void Notify(IEnumerable<RechnungEvents> dailyNotificationEvents, DateTime since)
    {
        // This query is deferred, so it is enumerated again for the distinct receivers and once
        // more for each receiver.
        var rechnungEventPairs = dailyNotificationEvents
            .SelectMany(e => e.Events.Select(rechnungEvent => (e.Rechnung, rechnungEvent)));

        // Distinct relies on the receiver type's own equality, while the per-receiver filter below
        // matches by Id.
        var receiverEventGroups = rechnungEventPairs
            .SelectMany(e => e.rechnungEvent.Receivers)
            .Distinct()
            .Where(e => !string.IsNullOrEmpty(e.EMail));

        foreach (var receiver in receiverEventGroups)
        {
            // Keeps only the events that list this receiver, regrouped by invoice. Example:
            // invoice A has event 1 for P and event 2 for Q, so P's summary shows A with event 1
            // only.
            var rechnungEvents = rechnungEventPairs
                .Where(e => e.rechnungEvent.Receivers.Any(r => r.Id == receiver.Id))
                .GroupBy(e => e.Rechnung)
                .Select(e => new RechnungEvents {
                    Rechnung = e.Key,
                    Events = e.Select(g => g.rechnungEvent)
                });
        
            var plainText = CreateDailyNotificationEMail<PlainTextTemplate>(PlainTextContentType);
            var html = CreateDailyNotificationEMail<Templates.DailyNotification.EmailHtmlTemplate>(HtmlContentType);
            // Alternative Views sind so anzuordnen, dass die schlechteste Repräsentation des Contents immer zuerst kommt.
            SendMessage(receiver, "Tägliche Ereigniszusammenfassung", plainText, html);
            continue;

            AlternateView CreateDailyNotificationEMail<T>(ContentType contentType) where T : IDailyNotificationTemplate, new()
            {
                var template = new T
                {
                    Person = receiver,
                    RechnungenWithEvents = rechnungEvents,
                    Since = since
                };

                return AlternateView.CreateAlternateViewFromString(template.TransformText(), contentType);
            }
        }
    }

    /// <summary>
    /// Sends one separate message for each event and each of its receivers with a non-empty
    /// address; the event type picks the subject and the pair of templates.
    /// </summary>
    public void NotifyImmediately(IEnumerable<RechnungEvents> rechnungEventsList)
    {
        foreach (var rechnungEvents in rechnungEventsList)
            foreach (var @event in rechnungEvents.Events)
                foreach (var receiver in @event.Receivers.Where(e => !string.IsNullOrEmpty(e.EMail)))
                {
                    AlternateView plainText, html;
                    string subject;
                    switch (@event.Event) {
                        case NotificationEvents.Responsibility:
                            // Example: AufteilungId 5 gives "Verantwortung für Aufteilung
                            // erhalten", and 0 gives the Rechnung wording.
                            subject = $"Verantwortung für {(@event.AufteilungId is not 0 ? "Aufteilung" : "Rechnung")} erhalten";
                            html = CreateImmediateNotificationEMail<ResponsibilityHtmlTemplate>(HtmlContentType);
                            plainText = CreateImmediateNotificationEMail<ResponsibilityPlainTextTemplate>(PlainTextContentType);
                            break;
                        case NotificationEvents.Defer:
                            subject = "Rechnung zurückgestellt";
                            html = CreateImmediateNotificationEMail<DeferHtmlTemplate>(HtmlContentType);
                            plainText = CreateImmediateNotificationEMail<DeferPlainTextTemplate>(PlainTextContentType);
                            break;
                        case NotificationEvents.RevertDefer:
                            subject = "Rückstellung der Rechnung aufgehoben";
                            html = CreateImmediateNotificationEMail<RevertDeferHtmlTemplate>(HtmlContentType);
                            plainText = CreateImmediateNotificationEMail<RevertDeferPlainTextTemplate>(PlainTextContentType);
                            break;
                        case NotificationEvents.RevertPrüfungsergebnis:
                            subject = (@event.AufteilungId > 0 ? "Prüfung für Aufteilung" : "Prüfung") + " der Rechnung aufgehoben";
                            html = CreateImmediateNotificationEMail<RevertPrüfungsergebnisHtmlTemplate>(HtmlContentType);
                            plainText = CreateImmediateNotificationEMail<RevertPrüfungsergebnisPlainTextTemplate>(PlainTextContentType);
                            break;
                        case NotificationEvents.Falsch:
                            subject = (@event.AufteilungId > 0 ? "Aufteilung" : "Rechnung") + " falsch geprüft";
                            html = CreateImmediateNotificationEMail<FalschprüfungHtmlTemplate>(HtmlContentType);
                            plainText = CreateImmediateNotificationEMail<FalschprüfungPlainTextTemplate>(PlainTextContentType);
                            break;
                        case NotificationEvents.Restart:
                            subject = "Rechnung neu gestartet";
                            html = CreateImmediateNotificationEMail<RestartHtmlTemplate>(HtmlContentType);
                            plainText = CreateImmediateNotificationEMail<RestartPlainTextTemplate>(PlainTextContentType);
                            break; 
                        case NotificationEvents.Rejected:
                            subject = "Rechnung abgewiesen";
                            html = CreateImmediateNotificationEMail<RejectedHtmlTemplate>(HtmlContentType);
                            plainText = CreateImmediateNotificationEMail<RejectedPlainTextTemplate>(PlainTextContentType);
                            break;
                        // An event type without templates throws and ends the loop; messages sent
                        // before it stay sent.
                        default: throw new NotSupportedException(
                            $"Es wurde kein Template für das Event {@event.Event} gefunden.");
                    }

                    // The invoice's Sequenznummer is appended in parentheses, so subjects of the
                    // same event type can be told apart per invoice.
                    SendMessage(receiver, subject + $" ({rechnungEvents.Rechnung.Sequenznummer})", plainText, html);
                    continue;

                    AlternateView CreateImmediateNotificationEMail<T>(ContentType contentType)
                        where T: IImmediateNotificationTemplate, new()
                    {
                        var template = ImmediateNotificationTemplate<T>(rechnungEvents, @event, receiver);
                        return AlternateView.CreateAlternateViewFromString(
                            template.TransformText(),
                            contentType);
                    }
                }
    }
    
    /// <summary>
    /// Fills the fields every immediate template shares, mapping an AufteilungId of 0 to null.
    /// Extra data for the event's subtype goes into Session, and at most one entry is added because
    /// only the first matching case runs. Initialize is called after Session is filled, so it sees
    /// these entries.
    /// </summary>
    private static T ImmediateNotificationTemplate<T>(RechnungEvents rechnungEvents, RechnungEvent @event, PersonWithEMailListDto receiver)
        where T : IImmediateNotificationTemplate, new()
    {
        var template = new T
        {
            Person = receiver,
            Rechnung = rechnungEvents.Rechnung,
            AufteilungId = @event.AufteilungId is not 0 ? @event.AufteilungId : null,
            TriggeredBy = @event.TriggeredBy,
            Session = new Dictionary<string, object>()
        };

        switch (@event)
        {
            case RechnungEventWithPrüfungsergebnis p:
                template.Session["Prüfungsergebnis"] = p.Prüfungsergebnis;
                break;
            case RechnungEventWithRückstellungInfo r:
                template.Session["RückstellungInfo"] = r.RückstellungInfo;
                break;
            case RechnungEventWithComment c:
                template.Session["Comment"] = c.Comment;
                break;
        }

        template.Initialize();
        return template;
    }

    /// <summary>
    /// Disposes the client and then throws any collected failures. When the AggregateException is
    /// thrown, disposedValue stays false, so a later Dispose call repeats both steps.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!disposedValue)
        {
            if (disposing)
            {
                client.Dispose();
                if (exceptions.Any())
                    throw new AggregateException(exceptions);
            }

            disposedValue = true;
        }
    }

    public void Dispose()
    {
        Dispose(true);
        // No finalizer work remains once Dispose has run.
        GC.SuppressFinalize(this);
    }
}
