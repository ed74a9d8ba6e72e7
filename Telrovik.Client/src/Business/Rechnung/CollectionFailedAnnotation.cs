/*
 * Warning annotation with a fixed title that holds an ErrorInfo; its command opens a modal warning
 * task dialog showing the error message and, when one is present, the affected document's
 * identifier.
 */
using Telrovik.BusinessObjects.Common;
using Telrovik.Client.Extensions;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Editor;
using System;
using System.Windows.Input;

namespace Telrovik.Client.Business.Rechnung
{
  class CollectionFailedAnnotation : AnnotationWarning
  {
    private const string Title = "Aktuell kommt es zu einem Fehler beim Hinzufügen neuer Rechnungen";
    private readonly ErrorInfo error;

    public CollectionFailedAnnotation(ErrorInfo error) 
      : base(Title)
    {
      ShowErrorCommand = new RelayCommand(OnShowError);
      this.error = error;
    }

    public ICommand ShowErrorCommand { get; }

    private void OnShowError(object parameter)
    {
      var archiveData = string.Empty;
      // An ArchiveData entry is cast to string and appended after a blank line; without one, the
      // dialog text is the message alone.
      if (error.AdditionalData.TryGetValue("ArchiveData", out var archive))
      {
        archiveData = Environment.NewLine + Environment.NewLine + $"Kennung des betroffenen Dokuments: {(string)archive}";
      }

      var taskDialog = new Microsoft.WindowsAPICodePack.Dialogs.TaskDialog
      {
        Caption = "Weitere Informationen",
        InstructionText = Title,
        Icon = Microsoft.WindowsAPICodePack.Dialogs.TaskDialogStandardIcon.Warning,
        Text = $"{error.Message}{archiveData}"
      };

      taskDialog.ShowModal();
    }
  }
}
