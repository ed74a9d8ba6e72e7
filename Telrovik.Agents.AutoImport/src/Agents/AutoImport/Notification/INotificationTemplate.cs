/*
 * A template holding one general exception and a map of exceptions keyed by string, which
 * TransformText renders to text.
 */
using System;
using System.Collections.Generic;

namespace Telrovik.Agents.AutoImport.Notification
{
    public interface INotificationTemplate
    {
        Exception GeneralError { get; set; }

        IDictionary<string, Exception> FileErrors { get; set; }

        string TransformText();
    }
}
