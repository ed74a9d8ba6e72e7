/*
 * A read-only editor item shows the total of a VerteilungsschlüsselDto's Schlüsselwerte. When the
 * source reports a changed Schlüsselwerte property, Reset raises the Sum notification so bound
 * views read the total again.
 */
using System.Linq;
using System.ComponentModel;

using Telrovik.BusinessObjects.Controlling.Umlagen;
using Telrovik.Client.Presentation.Editor.ControlItems;

namespace Telrovik.Client.Business.Controlling.Umlagen
{
  internal class VerteilungsschlüsselSumItem : ControlItem
  {
    public VerteilungsschlüsselSumItem(object sourceObject)
      : base(sourceObject, "Id", null, null)
    {
    }

    public decimal Sum
    {
      get
      {
        VerteilungsschlüsselDto p = SourceObject as VerteilungsschlüsselDto;
        // Any other source, including null, gives 0; for values 0.25 and 0.75 the sum is 1.00.
        if (p == null) return 0;
        else return p.Schlüsselwerte.Sum(e => e.Wert);
      }
    }

    public override bool IsReadOnly
    {
      get
      {
        return true;
      }
    }

    protected override void OnSourceObjectPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "Schlüsselwerte")
      {
        this.Reset();
      }
      base.OnSourceObjectPropertyChanged(sender, e);
    }

    public override void Reset()
    {
      this.OnPropertyChanged("Sum");
    }
  }
}
