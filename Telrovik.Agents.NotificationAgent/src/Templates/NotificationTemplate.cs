using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.BusinessObjects.Staff;

namespace Telrovik.Agents.NotificationAgent.Templates
{
    /// <summary>
    /// The frame of every notification mail: greeting, paragraphs and closing, as plain text or as
    /// HTML with the logo (content id "ecologo"). Line breaks inside a paragraph are kept.
    /// </summary>
    internal abstract class NotificationTemplate
    {
        protected virtual bool IsHtml => false;

        protected static string Describe(RechnungPreviewDto rechnung) =>
            $"{rechnung.Sequenznummer}: {rechnung.Name}, Rechnung {rechnung.Rechnungsnummer} vom {rechnung.Rechnungsdatum:d}, {rechnung.Betrag:N2} {rechnung.Währung}";

        protected string Mail(PersonListDto person, IEnumerable<string> paragraphs)
        {
            var builder = new StringBuilder();
            if (IsHtml)
                builder.Append("<html><body><p><img src=\"cid:ecologo\" alt=\"telroVik\" /></p>");

            foreach (var paragraph in new[] { $"Hallo {person}," }.Concat(paragraphs.Where(p => !string.IsNullOrEmpty(p))).Append("Ihr telroVik"))
            {
                builder.Append(IsHtml
                    ? $"<p>{WebUtility.HtmlEncode(paragraph).Replace("\n", "<br />")}</p>"
                    : paragraph.Replace("\n", Environment.NewLine) + Environment.NewLine + Environment.NewLine);
            }

            if (IsHtml)
                builder.Append("</body></html>");
            return builder.ToString();
        }
    }
}
