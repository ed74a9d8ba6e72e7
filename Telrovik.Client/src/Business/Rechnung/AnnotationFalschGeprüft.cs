/*
 * Plain annotation whose flag and two commands are assigned by whoever creates it, so it holds no
 * restart or reject logic itself.
 */
using System.Windows.Input;
using Telrovik.Client.Presentation.Editor;

namespace Telrovik.Client.Business.Rechnung
{
  class AnnotationFalschGeprüft : Annotation
  {
    public AnnotationFalschGeprüft(string message) 
      : base(message) {}

    public bool CanRestartOrRejectRechnung { get; set; }

    public ICommand RestartRechnungCommand { get; set; }
    public ICommand RejectRechnungCommand { get; set; }
  }
}
