using System.Collections;

namespace Telrovik.Client.Business.Rechnung.Preview.History
{
  /// <summary>
  /// History entry for a changed collection, such as tags or Skontogrenzen: the items added and the
  /// items removed.
  /// </summary>
  internal class CollectionValueChangedItemViewModel : ValueChangedItemViewModel
  {
    public IEnumerable Added { get; set; } = new object[0];

    public IEnumerable Removed { get; set; } = new object[0];
  }
}
