/*
 * Describes a tax key (name, numeric key, rate as a fraction, and a Steuertyp), checked by
 * attributes plus one cross-field rule. Setters return early on unchanged values, so
 * OnPropertyChanged fires only on real changes.
 */
using Telrovik.BusinessObjects.Attributes;
using Telrovik.BusinessObjects.Common;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Telrovik.BusinessObjects.Rechnung
{
  [EntityDisplay("Steuerschlüssel", "Steuerschlüssel", Gender.Male)]
  public class SteuerschlüsselDto : MinimalDto, IValidatableObject
  {
    private string name;
    private int schlüssel;
    private decimal steuersatz;
    private Steuertyp typ;
    /// <summary>
    /// Ordinal comparison makes a change in letter case alone count as a change.
    /// </summary>
    [DisplayPart(2)]
    [Display(Order = 1)]
    [Required]
    public string Name { get => name; set { if (string.Equals(name, value, System.StringComparison.Ordinal)) { return; } name = value; OnPropertyChanged(nameof(Name)); } }
    [Range(0, 999)]
    [DisplayPart(3)]
    [Required]
    [Display(Order = 2, Name = "Steuerschlüssel")]
    public int Schlüssel { get => schlüssel; set { if (schlüssel == value) { return; } schlüssel = value; OnPropertyChanged(nameof(Schlüssel)); } }
    /// <summary>
    /// Stored as a fraction from 0 to 1, so P0 shows 0.19 as a whole percent.
    /// </summary>
    [Display(Order = 3)]
    [Required]
    [DisplayPart(1)]
    [DisplayFormat(DataFormatString = "P0")]
    [Range(typeof(decimal), "0", "1", ErrorMessage = "Der Steuersatz muss zwischen 0% und 100% liegen.")]
    public decimal Steuersatz { get => steuersatz; set { if (decimal.Equals(steuersatz, value)) { return; } steuersatz = value; OnPropertyChanged(nameof(Steuersatz)); } }
    [Display(Order = 4, Name = "Steuertyp")]
    public Steuertyp Typ { get => typ; set { if (typ == value) { return; } typ = value; OnPropertyChanged(nameof(Typ)); } }

    /// <summary>
    /// Non-taxable keys show only the name; others put the rate first, so 0.07 with name X gives
    /// something like "7 % X", with spacing depending on culture.
    /// </summary>
    public override string ToString()
    {
      if(this.Typ == Steuertyp.Nicht_steuerbar)
        return Name;
      else
        return $"{Steuersatz:P0} {Name}";
    }

    public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
    {
      // Both members are named so the error attaches to each field.
      if (Typ == Steuertyp.Nicht_steuerbar && this.Steuersatz != decimal.Zero)
        yield return new ValidationResult("Der Steuersatz eines nicht steuerbaren Steuerschlüssels muss 0 sein.", new[] { nameof(Typ), nameof(Steuersatz) });
    }
  }
}
