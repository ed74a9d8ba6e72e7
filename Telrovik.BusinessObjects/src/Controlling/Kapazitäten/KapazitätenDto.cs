/*
 * Describes capacity shares as a tree: a base object lists capacities per basis, each basis lists
 * persons with a share, and each person splits that share across pairs of base objects.
 * PersonalkapazitätenBasis names one basis separately from the per-basis list.
 */
using Telrovik.BusinessObjects.Attributes;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.BusinessObjects.Staff;

using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Telrovik.BusinessObjects.Controlling.Kapazitäten
{
  [EntityDisplay("Kostenstellenkapazität", "Kostenstellenkapazitäten", Gender.Female)]
  public class PersonKapazitätenDto
  {
    public PersonKapazitätenDto()
    {
    }

    /// <summary>
    /// Anteil is a plain decimal with no range check here.
    /// </summary>
    [Display]
    public PersonListDto Person { get; set; }
    [Display]
    public decimal Anteil { get; set; }
    public IEnumerable<PersonKapazitätenVerteilungDto> Verteilungen { get; set; }
  }

  public class BaseObjectKapazitätenDto
  {
    public BaseObjectKapazitätenDto()
    {
    }

    public BasisDto PersonalkapazitätenBasis { get; set; }
    public IEnumerable<BaseObjectKapazitätenForBasisDto> KapazitätenForBases { get; set; }
  }

  public class BaseObjectKapazitätenForBasisDto
  {
    public BaseObjectKapazitätenForBasisDto()
    {
    }

    public BasisDto Basis { get; set; }
    public IEnumerable<PersonKapazitätenDto> PersonKapazitäten { get; set; }
  }

  public class PersonKapazitätenVerteilungDto
  {
    public PersonKapazitätenVerteilungDto()
    {
    }

    /// <summary>
    /// Each distribution entry combines two base objects with the share assigned to that pair.
    /// </summary>
    public BusinessBaseObjectListDto BaseObject1 { get; set; }
    public BusinessBaseObjectListDto BaseObject2 { get; set; }
    public decimal Anteil { get; set; }
  }
}
