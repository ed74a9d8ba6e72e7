using System.Data.Entity;

namespace Telrovik.DataModels.Base
{
    /// <summary>
    /// Handler the context calls for an entity type named in <see cref="EntityEventHandlerAttribute"/>.
    /// </summary>
    public interface IEntityEventHandler
    {
        void OnSave(Minimal entity, DbContext context);

        void OnDelete(Minimal entity, DbContext context);
    }
}
