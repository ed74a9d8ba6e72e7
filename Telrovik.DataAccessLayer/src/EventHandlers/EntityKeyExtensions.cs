/*
 * Entity key helpers: GetId reads the one "Id" key member as a nullable int, or null when the key
 * has no values; GetObject resolves a key or returns null.
 */
using System.Data.Entity.Core;
using System.Data.Entity.Core.Objects;
using System.Linq;

namespace Telrovik.DataAccessLayer.EventHandlers {
    internal static class EntityKeyExtensions {
        public static int? GetId(this EntityKey entityKey) {
            return (int?)entityKey.EntityKeyValues?.Single(kv => kv.Key == "Id").Value;
        }

        public static object GetObject(this EntityKey entityKey, ObjectContext context) {
            return context.TryGetObjectByKey(entityKey, out var obj) ? obj : null;
        }
    }
}
