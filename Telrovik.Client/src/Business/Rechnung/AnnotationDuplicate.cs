/*
 * Annotation for a rejected duplicate that can carry optional detail text; its command opens an
 * information task dialog showing that text with a Close button.
 */
using System.Windows.Input;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Editor;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Telrovik.Client.Business.Rechnung
{
  class AnnotationDuplicate : Annotation
  {
    public AnnotationDuplicate(string message, System.String details = null)
      : base(message)
    {
      ShowDuplicateDetailsCommand = new RelayCommand(_ => ShowDuplicateDetails());
      Details = details;
    }

    private string Details { get; }
    /// <summary>
    /// Null and empty details both count as having none; the command is created either way.
    /// </summary>
    public bool HasDetails => !string.IsNullOrEmpty(Details);
    public ICommand ShowDuplicateDetailsCommand { get; }

    private void ShowDuplicateDetails()
    {
      new TaskDialog
      {
        Icon = TaskDialogStandardIcon.Information,
        Caption = "Duplikatdetails",
        InstructionText = "Das Duplikat wurde abgewiesen",
        Text = Details,
        StandardButtons = TaskDialogStandardButtons.Close,
      }.Show();
    }
  }
}
