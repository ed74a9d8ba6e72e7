/*
 * Abstract hook: subclasses receive a list DTO and a sequence of entities and return a T.
 */
using System.Collections.Generic;
using Telrovik.BusinessObjects.Common;
using Telrovik.DataModels.Base;

namespace Telrovik.BusinessLogicLayer.Base
{
    internal abstract class ListDtoConfiguration<T> where T : ListDto
    {
        public abstract T OnCreate(T dto, IEnumerable<EntityBase> list);
    }
}
