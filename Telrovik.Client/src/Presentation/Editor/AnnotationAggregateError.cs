/*
 * Wraps a collection of annotation errors as one annotation with empty text, exposing the error
 * count and a command that lists every message in a modal task dialog. The count is fixed in the
 * constructor, while the dialog enumerates the stored errors again each time it opens.
 */
using Telrovik.Client.Extensions;
using Microsoft.WindowsAPICodePack.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace Telrovik.Client.Presentation.Editor {
    internal class AnnotationAggregateError : Annotation {
        private readonly IEnumerable<AnnotationError> errors ;
        
        public AnnotationAggregateError(ICollection<AnnotationError> errors) : base(String.Empty) {
            this.errors = errors;
            NumberOfErrors = errors.Count;
            ShowErrorsCommand = new RelayCommand(_ => ShowErrors());
        }

        public int NumberOfErrors { get; }
        public ICommand ShowErrorsCommand { get; }

        public void ShowErrors() {
            // Each message becomes its own line with a bullet prefix; an empty collection gives an
            // empty text.
            string errorMessage = String.Join(Environment.NewLine, errors.Select(a => $"● {a.Message}"));
            new TaskDialog() {
                Caption         = "Weitere Fehler",
                InstructionText = $"Es liegen {errors.Count()} weitere Fehler vor",
                Text            = errorMessage
            }.ShowModal();
        }
    }
}
