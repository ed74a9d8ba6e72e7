/*
 * Marks an identifiable object that has a parent as possibly relocatable, reported through
 * CanRelocate.
 */
using Telrovik.BusinessObjects.Business;

namespace Telrovik.BusinessObjects.Common
{
  public interface ICanRelocate: IHasParentDto, IIdentifiable
  {
    bool CanRelocate { get; }
  }
}
