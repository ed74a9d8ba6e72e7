/*
 * Immutable pair of the file name that failed to import and the exception that was raised for it.
 */
using System;
using Telrovik.BusinessObjects.Common;
using Telrovik.Client.Common;
using Telrovik.Client.ServiceClient;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Telrovik.Client.Settings.ViewModelSettings
{
    internal class ImportError
    {
        public ImportError(string fileName, Exception exception)
        {
            FileName = fileName;
            Exception = exception;
        }

        public string FileName { get; }

        public Exception Exception { get; }
    }
}
