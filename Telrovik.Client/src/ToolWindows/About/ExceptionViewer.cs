/*
 * Holds one stored exception for a viewer dialog and exposes its inner-exception chain as a
 * sequence, outermost first. The default action copies a plain-text report to the clipboard: one
 * header line per exception, then the outer exception's stack trace.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Telrovik.Client.Common;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Windows;

namespace Telrovik.Client.ToolWindows.About
{
    [CorrespondingView(typeof(ExceptionViewerWindow))]
    class ExceptionViewer : DialogViewModel
    {
        public ExceptionViewer(ExceptionStore.ExceptionInfo exception)
        {
            // Rejecting null here lets Exceptions and CopyToClipboard dereference Exception
            // without further checks.
            this.Exception = exception ?? throw new ArgumentNullException(nameof(exception));
        }

        public ExceptionStore.ExceptionInfo Exception { get; }

        public IEnumerable<ExceptionStore.ExceptionInfo> Exceptions
        {
            // This is a lazy iterator, so each enumeration walks the chain again from the outer
            // exception.
            get
            {
                var exception = this.Exception;
                while (exception != null)
                {
                    yield return exception;
                    exception = exception.InnerException;
                }
            }
        }

        public void CopyToClipboard()
        {
            var exception = this.Exception;

            string GetExceptionHeader(ExceptionStore.ExceptionInfo ex) => $"{ex.TypeName}: {ex.Message}";

            var resultString = new System.Text.StringBuilder();
            resultString.Append(GetExceptionHeader(exception) + Environment.NewLine);

            // For an outer A with inner B and innermost C, the lines read "A: …", "- B: …" and "--
            // C: …"; the pre-increment gives the first inner exception one dash.
            int i = 0;
            while (exception.InnerException != null)
            {
                exception = exception.InnerException;
                resultString.AppendLine(new string('-', ++i) + " " + GetExceptionHeader(exception));
            }

            resultString.AppendLine();
            // Only the outermost exception's stack trace is appended; inner traces are left out.
            resultString.Append(this.Exception.StackTrace);
            System.Windows.Clipboard.SetText(resultString.ToString());

        }

        protected override void DefaultAction(object parameter)
        {
            this.CopyToClipboard();
        }
    }
}
