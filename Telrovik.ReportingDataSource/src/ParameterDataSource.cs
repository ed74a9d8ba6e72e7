/*
 * Turns a collection into key and description pairs for report parameters. The generic constructor
 * checks the key and optional description property names on the collection's element type. It then
 * reads both through one FastMember accessor into Values, built as an array at construction. The
 * abstract base holds the parameter names and the key type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using FastMember;
using Telrovik.Utils;

namespace Telrovik.ReportingDataSource {
    /// <summary>
    /// Stellt Parameterdaten dar.
    /// </summary>
    /// <typeparam name="T">Der Typ der Schlüsselwerte</typeparam>
    public class ParameterDataSource<T> : ParameterDataSource {
        internal ParameterDataSource(IEnumerable<string> parameters, IEnumerable values, string keyPropertyName, string valuePropertyName = null) : base(parameters, typeof(T)) {
            if (values == null) {
                throw new ArgumentNullException(nameof(values));
            }

            if (string.IsNullOrEmpty(keyPropertyName)) {
                throw new ArgumentException("Es muss eine Eigenschaft angegeben werden, die für den Schlüssel verwendet werden soll.", nameof(keyPropertyName));
            }

            // The element type from GetCollectionType drives both checks and the accessor.
            var collectionType = values.GetType().GetCollectionType();
            // The key property must pass Implements<T>; the description property only has to
            // exist.
            CheckProperty(collectionType, keyPropertyName, true);
            if(valuePropertyName != null) {
                CheckProperty(collectionType, valuePropertyName);
            }

            var accessor = TypeAccessor.Create(collectionType);
            // Without a description property every description is null.
            Func<object, string> descriptionSelector = _ => null;
            if (valuePropertyName != null) {
                descriptionSelector = obj => accessor[obj, valuePropertyName]?.ToString();
            }

            // OfType drops null elements; the (T) cast unboxes, so a key boxed as another type
            // throws InvalidCastException, e.g. an int key with T as long.
            Values = (from obj in values.OfType<object>() select new KeyValuePair<T, string>((T)accessor[obj, keyPropertyName], descriptionSelector(obj))).ToArray();
        }

        private static void CheckProperty(Type type, string propertyName, bool typeCompability = false) {
            // GetProperty finds public properties only and throws AmbiguousMatchException when
            // several share the name.
            var property = type.GetProperty(propertyName);
            if (property == null) {
                throw new ArgumentException($"Die Eigenschaft '{propertyName}' existiert nicht.", nameof(propertyName));
            } else if (typeCompability && !property.PropertyType.Implements<T>()) {
                throw new InvalidCastException($"Die Eigenschaft '{propertyName}' ist nicht mit dem Typ '{typeof(T).Name}' kompatibel.");
            }
        }

        /// <summary>
        /// Die angegebene Parameterdaten.
        /// </summary>
        public IEnumerable<KeyValuePair<T, string>> Values { get; }
    }

    /// <summary>
    /// Stellt Parameterdaten dar.
    /// </summary>
    public abstract class ParameterDataSource {
        protected ParameterDataSource(IEnumerable<string> parameters, Type type) {
            Parameters = parameters ?? throw new ArgumentNullException(nameof(parameters));
            Type = type ?? throw new ArgumentNullException(nameof(type));
        }

        /// <summary>
        /// Die Parameter denen die Daten übergeben werden.
        /// </summary>
        public IEnumerable<string> Parameters { get; }

        /// <summary>
        /// Der Wertetyp der Schlüssel.
        /// </summary>
        public Type Type { get; }
    }
}
