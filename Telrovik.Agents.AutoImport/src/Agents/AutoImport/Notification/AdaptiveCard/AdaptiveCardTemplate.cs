using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;

namespace Telrovik.Agents.AutoImport.Notification.AdaptiveCard
{
    /// <summary>
    /// The message with one adaptive card that a web hook (e.g. of a Teams channel) takes: the
    /// title in the card's colour for the result, then the lines.
    /// </summary>
    internal class AdaptiveCardTemplate : NotificationTemplate
    {
        private Color Color => GeneralError != null ? Color.Attention : Color.Warning;

        public override string TransformText() => new JavaScriptSerializer().Serialize(new
        {
            type = "message",
            attachments = new[]
            {
                new
                {
                    contentType = "application/vnd.microsoft.card.adaptive",
                    content = new
                    {
                        type = "AdaptiveCard",
                        version = "1.2",
                        body = Lines.Select(l => new Dictionary<string, object> { ["type"] = "TextBlock", ["text"] = l, ["wrap"] = true })
                            .Prepend(new Dictionary<string, object> { ["type"] = "TextBlock", ["text"] = Title, ["wrap"] = true, ["weight"] = "Bolder", ["color"] = Color.ToString() })
                    }
                }
            }
        });
    }
}
