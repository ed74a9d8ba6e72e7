using System;
using System.Collections.Generic;
using System.Data.Entity;

namespace Telrovik.DataAccessLayer.Proxy
{
    /// <summary>
    /// Provides functionality to resolve an entity with a given Id property and caches the value.
    /// </summary>
    public static class ReferenceResolver
    {
        /// <summary>
        /// The factory method.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="context"></param>
        /// <param name="cache"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public static object ResolveReference(object value, DbContext context, IDictionary<string, object> cache, string propertyName)
        {
            // The first read loads the record and caches it, and later reads return the cached
            // object even if the Id has changed since.
            if (!cache.ContainsKey(propertyName))
            {
                Type type = value.GetType();
                // The Id property is found by name convention, so renaming either property breaks
                // the lookup at runtime.
                System.Reflection.PropertyInfo idPropertyInfo = type.GetProperty(propertyName + "Id");
                System.Reflection.PropertyInfo referenceProperty = type.GetProperty(propertyName);
                if (idPropertyInfo == null)
                {
                    throw new InvalidOperationException("Id Property for Property " + propertyName + " does not exist");
                }
                // Find checks entities the context already tracks before querying the store. A
                // null key or a missing row returns null, and that null is cached too.
                object reference = context.Set(referenceProperty.PropertyType).Find(idPropertyInfo.GetValue(value));
                cache.Add(propertyName, reference);
            }
            return cache[propertyName];
        }
    }
}
