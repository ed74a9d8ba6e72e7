/*
 * List item for a Kostenart that also carries its Steuerschlüssel; setting it raises a change
 * notification only when the new value differs by object.Equals.
 */
using Telrovik.BusinessObjects.Rechnung;
using System.ComponentModel.DataAnnotations;

namespace Telrovik.BusinessObjects.Business.Kostenart
{
  public class KostenartWithSteuerschlüsselListDto: KostenartListDto
  {
    private SteuerschlüsselDto steuerschlüssel;
    [Display]
    public SteuerschlüsselDto Steuerschlüssel { get => steuerschlüssel; set { if (object.Equals(steuerschlüssel, value)) { return; } steuerschlüssel = value; OnPropertyChanged(nameof(Steuerschlüssel)); } }
  }
}
