/*
 * Bundles controlling values with the objects of their A and B groups, plus a flag telling whether
 * the data is frozen.
 */
using Telrovik.BusinessObjects.Business;

using System.Collections.Generic;

namespace Telrovik.BusinessObjects.Controlling
{
  public class ControllingValueCollection
  {
    public IEnumerable<BusinessBaseObjectListDto> AGroupObjects { get; set; }
    public IEnumerable<BusinessBaseObjectListDto> BGroupObjects { get; set; }
    public IEnumerable<ControllingColumnValue> Values { get; set; }
    public bool IsFrozenData { get; set; }
  }
}
