/*
 * Reports a failed import: given a general error or any file error, it mails the text of
 * MailTemplate and posts the JSON of an AdaptiveCardTemplate to the web hook, each only when the
 * settings ask for it. The mail goes first, so an exception while sending it keeps the web hook
 * from being called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Text;
using Telrovik.Agents.AutoImport.Notification.AdaptiveCard;

namespace Telrovik.Agents.AutoImport.Notification
{
    /// <summary>
    /// Tells of a failed import by mail and to the web hook, as the settings say; an import that
    /// went well sends nothing.
    /// </summary>
    internal static class Notifier
    {
        public static void Send(AutoImportSettings settings, Exception generalError, IDictionary<string, Exception> fileErrors)
        {
            // fileErrors must not be null, since Any is called on it.
            if (generalError == null && !fileErrors.Any())
                return;
            if (!string.IsNullOrEmpty(settings.SmtpHost))
            {
                var mail = new MailTemplate { GeneralError = generalError, FileErrors = fileErrors };
                // SSL is always enabled, whatever the port.
                using (var client = new SmtpClient(settings.SmtpHost, settings.SmtpPort) { Credentials = new NetworkCredential(settings.SmtpUser, settings.GetMailPassword()), EnableSsl = true })
                    client.Send(settings.Sender, settings.Receiver, mail.Title, mail.TransformText());
            }
            if (settings.UseWebHook)
            {
                using (var client = new WebClient { Encoding = Encoding.UTF8 })
                {
                    client.Headers[HttpRequestHeader.ContentType] = "application/json";
                    client.UploadString(settings.WebHookUrl, new AdaptiveCardTemplate { GeneralError = generalError, FileErrors = fileErrors }.TransformText());
                }
            }
        }
    }
}
