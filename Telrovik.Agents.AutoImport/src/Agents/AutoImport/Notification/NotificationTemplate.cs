using System;
using System.Collections.Generic;
using System.Linq;

namespace Telrovik.Agents.AutoImport.Notification
{
    /// <summary>
    /// What every notification of an import says: a title, then the general error and one line
    /// per failed file.
    /// </summary>
    internal abstract class NotificationTemplate : INotificationTemplate
    {
        public Exception GeneralError { get; set; }

        public IDictionary<string, Exception> FileErrors { get; set; } = new Dictionary<string, Exception>();

        public string Title => GeneralError != null
            ? "Der telroVik-Buchungsimport konnte nicht ausgeführt werden."
            : $"Beim telroVik-Buchungsimport sind {FileErrors.Count} Dateien fehlgeschlagen.";

        protected IEnumerable<string> Lines => FileErrors.Select(e => $"{e.Key}: {e.Value.Message}").Prepend(GeneralError?.Message).Where(l => l != null);

        public abstract string TransformText();
    }

    internal class MailTemplate : NotificationTemplate
    {
        public override string TransformText() => string.Join(Environment.NewLine, Lines);
    }
}
