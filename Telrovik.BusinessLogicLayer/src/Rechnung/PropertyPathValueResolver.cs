using System;

namespace Telrovik.BusinessLogicLayer.Rechnung
{
    /// <summary>
    /// Liefert Wert und Typ einer Eigenschaft, die durch einen Eigenschaftspfad (z. B. "Kostenart.Nummer") beschrieben ist.
    /// </summary>
    internal class PropertyPathValueResolver
    {
        /// <summary>
        /// Folgt dem Pfad ab dem gegebenen Objekt; ist ein Zwischenwert null, ist das Ergebnis null.
        /// </summary>
        public object ResolveValue(object obj, string propertyPath)
        {
            foreach (var propertyName in propertyPath.Split('.'))
            {
                if (obj == null)
                    return null;
                var property = obj.GetType().GetProperty(propertyName)
                    ?? throw new ArgumentException($"Die Eigenschaft '{propertyName}' existiert nicht am Typ {obj.GetType().Name}.", nameof(propertyPath));
                obj = property.GetValue(obj);
            }
            return obj;
        }

        /// <summary>
        /// Gibt den Typ der Eigenschaft am Ende des Pfads zurück oder null, wenn der Pfad am Typ nicht existiert.
        /// </summary>
        public static Type GetPropertyType(Type type, string propertyPath)
        {
            foreach (var propertyName in propertyPath.Split('.'))
            {
                var property = type.GetProperty(propertyName);
                if (property == null)
                    return null;
                type = property.PropertyType;
            }
            return type;
        }
    }
}
