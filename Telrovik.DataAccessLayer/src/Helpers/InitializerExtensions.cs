/*
 * Fluent seeding helpers: add an entity to its set, and grant a person Master access on an
 * access-controlled object, returning the object for chaining.
 */
using System.Collections.Generic;
using System.Data.Entity;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataAccessLayer.Helpers {
    internal static class InitializerExtensions {
        public static T Add<T>(this DbContext context, T obj) where T : class {
            return context.Set<T>().Add(obj);
        }

        /// <summary>
        /// Add the user with all permissions
        /// </summary>
        public static T WithUser<T>(this T obj, Person person) where T : IAccessListControlled {
            if (obj.AccessControlList == null) {
                obj.AccessControlList = new AccessControlList {
                    Persons = new List<AccessListPerson>()
                };
            }

            // No check for an existing entry: calling twice with the same person adds two Master
            // entries.
            obj.AccessControlList.Persons.Add(new AccessListPerson {
                Principal = person,
                Permission = PermissionAccess.Master
            });

            return obj;
        }
    }
}
