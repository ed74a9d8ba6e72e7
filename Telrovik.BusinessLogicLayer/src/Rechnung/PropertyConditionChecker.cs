/*
 * Checks one payment-model property condition against an object. The constructor-supplied resolver
 * reads the property value named by the condition's path, and the condition's string value is
 * converted to that value's runtime type where the operator needs typed values. The operator
 * switch then dispatches to one static helper. Comparison and equality operators work on the
 * converted value, while text and membership operators keep the raw string and convert per item
 * themselves. A value whose type does not suit the operator ends in an InvalidOperationException.
 */
using System;
using System.Collections;
using System.Linq;
using Telrovik.DataModels.Rechnung;
using Telrovik.Shared;
using Telrovik.Utils;

namespace Telrovik.BusinessLogicLayer.Rechnung
{
    /// <summary>
    /// Hilfsklasse, die die Einhaltung oder Verletzung einer Eigenschaftsbedingung des Bezahlmodells überprüft.
    /// </summary>
    internal class PropertyConditionChecker
    {
        /// <summary>
        /// Only source of the values that are checked; each IsConditionTrue call asks it once for
        /// the current value of the condition's property path.
        /// </summary>
        private readonly PropertyPathValueResolver propertyPathValueResolver;

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyConditionChecker" /> class.
        /// </summary>
        /// <param name="propertyPathValueResolver">Resolver für Eigenschaftsbedingungen des Bezahmodells, der den Wert einer durch einen gegebenen Eigenschaftspfad repräsentierten Objekteigenschaft liefert.</param>
        public PropertyConditionChecker(PropertyPathValueResolver propertyPathValueResolver)
        {
            this.propertyPathValueResolver = propertyPathValueResolver;
        }

        /// <summary>
        /// Prüft, ob eine Eigenschaftsbedingung des Bezahlmodells eingehalten wird.
        /// </summary>
        /// <param name="objectToCheck">Zu prüfendes Objekt (Rechnung, Rechnungspositon, Aufteilung).</param>
        /// <param name="propertyCondition">Eigenschaftsbedingung, deren Wert geprüft werden soll.</param>
        public bool IsConditionTrue(object objectToCheck, PropertyCondition propertyCondition)
        {
            // Can be null, and later steps allow for that: conversion is skipped, and Empty counts
            // it as true.
            object propertyValue = propertyPathValueResolver.ResolveValue(objectToCheck, propertyCondition.Property);
            string _propertyConditionStringValue = propertyCondition.Value;

            // The string is converted to the property value's runtime type so that Equals and
            // CompareTo compare like with like: a decimal property 12.5 with condition "12.5"
            // becomes decimal against decimal, while a null property keeps the raw string.
            object _propertyConditionValue = MustConvertPropertyConditionValue(propertyValue, _propertyConditionStringValue, propertyCondition.Operator) ?
                ConvertPropertyConditionValue(_propertyConditionStringValue, propertyValue.GetType()) :
                _propertyConditionStringValue;

            // The text and list operators are passed _propertyConditionStringValue rather than the
            // converted value, since MustConvertPropertyConditionValue never converts for them and
            // they interpret the string themselves.
            switch (propertyCondition.Operator)
            {
                case ConditionOperator.Equal:
                    return IsEqual(propertyValue, _propertyConditionValue);
                case ConditionOperator.NotEqual:
                    return IsNotEqual(propertyValue, _propertyConditionValue);
                case ConditionOperator.Empty:
                    return IsEmpty(propertyValue);
                case ConditionOperator.NotEmpty:
                    return IsNotEmpty(propertyValue);
                case ConditionOperator.GreaterThan:
                    return IsGreaterThan(propertyValue, _propertyConditionValue);
                case ConditionOperator.GreaterOrEqual:
                    return IsGreaterOrEqual(propertyValue, _propertyConditionValue);
                case ConditionOperator.LessThan:
                    return IsLessThan(propertyValue, _propertyConditionValue);
                case ConditionOperator.LessOrEqual:
                    return IsLessOrEqual(propertyValue, _propertyConditionValue);
                case ConditionOperator.IsTrue:
                    return IsTrue(propertyValue);
                case ConditionOperator.IsFalse:
                    return IsFalse(propertyValue);
                case ConditionOperator.StartsWith:
                    return StartsWith(propertyValue, _propertyConditionStringValue);
                case ConditionOperator.EndsWith:
                    return EndsWith(propertyValue, _propertyConditionStringValue);
                case ConditionOperator.Contains:
                    return Contains(propertyValue, _propertyConditionStringValue);
                case ConditionOperator.NotContains:
                    return NotContains(propertyValue, _propertyConditionStringValue);
                case ConditionOperator.In:
                    return IsIn(propertyValue, _propertyConditionStringValue);
                case ConditionOperator.NotIn:
                    return IsNotIn(propertyValue, _propertyConditionStringValue);
                default:
                    // Reached for any enum value not listed above, so a newly added operator fails
                    // loudly until it gets a case here.
                    throw new InvalidOperationException($"Der Operator {propertyCondition.Operator} wird nicht unterstützt.");
            }
        }

        /// <summary>
        /// Prüft, ob die Bedingung für eine Eigenschaft des Bezahlmodells mit ihrem String-Wert in einen anderen Typ umgewandelt werden muss, damit die Bedingungsprüfung möglich ist.
        /// </summary>
        /// <param name="propertyValue">Wert der zu prüfenden Objekteigenschaft.</param>
        /// <param name="propertyConditionStringValue">Dem Eigenschaft über das Bezahlmodell zugewiesener Bedingungswert.</param>
        /// <param name="conditionOperator">Der Vergleichsoperator, mit dem der Vergleich durchgeführt wird.</param>
        private static bool MustConvertPropertyConditionValue(object propertyValue, string propertyConditionStringValue, ConditionOperator conditionOperator)
        {
            // Contains, NotContains, StartsWith, EndsWith, In and NotIn keep the string, because
            // they work on text or convert list items one by one.
            switch (conditionOperator)
            {
                case ConditionOperator.Contains:
                case ConditionOperator.NotContains:
                case ConditionOperator.StartsWith:
                case ConditionOperator.EndsWith:
                case ConditionOperator.In:
                case ConditionOperator.NotIn:
                    return false;
                default:
                    // Without both values there is nothing to convert, and ChangeType cannot work
                    // from a null property value's type.
                    return propertyValue != null && propertyConditionStringValue != null;
            }
        }

        /// <summary>
        /// Wandelt den String-Wert eines Eigenschaftsbedingungswerts in einen bestimmten Typ um.
        /// </summary>
        /// <param name="propertyConditionStringValue">Dem Eigenschaft über das Bezahlmodell zugewiesener Bedingungswert.</param>
        /// <param name="targetType">Der Zieltyp, in den_propertyConditionStringValue umgewandelt werden soll.</param>
        private static object ConvertPropertyConditionValue(string propertyConditionStringValue, Type targetType)
        {
            // Strings need no conversion; the check keeps them from passing through ChangeType.
            if (targetType == typeof(string))
                return propertyConditionStringValue;
            else
            {
                // ChangeType cannot target Nullable<T>, so a nullable type is reduced to its
                // underlying type, for example int? to int.
                Type underlyingType = Nullable.GetUnderlyingType(targetType);
                // ChangeType parses with the current culture, so decimal separators in condition
                // values follow that culture; unparsable text makes it throw.
                return Convert.ChangeType(propertyConditionStringValue, underlyingType ?? targetType);
            }
        }

        private static bool IsEqual(object propertyValue, object propertyConditionValue)
        {
            // The static object.Equals treats two nulls as equal and compares boxed values by type
            // and value, so boxed int 5 and boxed long 5 differ, which is why the condition value
            // is converted first.
            return Equals(propertyValue, propertyConditionValue);
        }

        private static bool IsNotEqual(object propertyValue, object propertyConditionValue)
        {
            return !IsEqual(propertyValue, propertyConditionValue);
        }

        private static bool IsEmpty(object propertyValue)
        {
            // Null counts as empty, and so does a string made only of whitespace; any other value,
            // including the number 0, is never empty.
            if (propertyValue == null)
                return true;

            if (propertyValue is string stringValue)
                return string.IsNullOrWhiteSpace(stringValue);

            return false;
        }

        private static bool IsNotEmpty(object propertyValue)
        {
            return !IsEmpty(propertyValue);
        }

        private static bool IsGreaterThan(object propertyValue, object propertyConditionValue)
        {
            return CompareTo(propertyValue, propertyConditionValue) > 0;
        }

        private static bool IsGreaterOrEqual(object propertyValue, object propertyConditionValue)
        {
            return CompareTo(propertyValue, propertyConditionValue) >= 0;
        }

        private static bool IsLessThan(object propertyValue, object propertyConditionValue)
        {
            return CompareTo(propertyValue, propertyConditionValue) < 0;
        }

        private static bool IsLessOrEqual(object propertyValue, object propertyConditionValue)
        {
            return CompareTo(propertyValue, propertyConditionValue) <= 0;
        }

        private static bool IsTrue(object propertyValue)
        {
            // A value that is not a bool, null included, throws instead of counting as false.
            if (propertyValue is bool boolValue)
                return boolValue;
            
            throw new InvalidOperationException();
        }

        private static bool IsFalse(object propertyValue)
        {
            if (propertyValue is bool boolValue)
                return !boolValue;
            
            throw new InvalidOperationException();
        }

        private static bool StartsWith(object propertyValue, string propertyConditionStringValue)
        {
            // The prefix test ignores case under the current culture, so "Rechnung" starts with
            // "RE".
            if (propertyValue is string stringValue)
                return stringValue.StartsWith(propertyConditionStringValue, StringComparison.CurrentCultureIgnoreCase);
            
            throw new InvalidOperationException();
        }

        private static bool EndsWith(object propertyValue, string propertyConditionStringValue)
        {
            if (propertyValue is string stringValue)
                return stringValue.EndsWith(propertyConditionStringValue, StringComparison.CurrentCultureIgnoreCase);

            throw new InvalidOperationException();
        }

        private static bool Contains(object propertyValue, string propertyConditionStringValue)
        {
            // The string test has to come before the IEnumerable test, because a string is also
            // IEnumerable and would otherwise be searched character by character.
            if (propertyValue is string stringValue)
                return StringContains(stringValue, propertyConditionStringValue);
            
            if (propertyValue is IEnumerable enumerableValue)
                return ListContains(enumerableValue, propertyConditionStringValue);

            throw new InvalidOperationException();
        }

        private static bool NotContains(object propertyValue, string propertyConditionStringValue)
        {
            return !Contains(propertyValue, propertyConditionStringValue);
        }

        private static bool ListContains(IEnumerable listItems, string propertyConditionStringValue)
        {
            // Returns on the first match; an empty list gives false.
            foreach (var itemValue in listItems)
            {
                // Each item is converted to its own runtime type, so for a list of ints "7"
                // becomes int 7 before the equality check.
                object _propertyConditionValue = ConvertPropertyConditionValue(propertyConditionStringValue, itemValue.GetType());

                if (Equals(itemValue, _propertyConditionValue))
                    return true;
            }

            return false;
        }

        private static bool StringContains(string propertyStringValue, string propertyConditionStringValue)
        {
            // IndexOf with CurrentCultureIgnoreCase returns -1 only when there is no match, so
            // "Netto" finds "ETT".
            return propertyStringValue.IndexOf(propertyConditionStringValue, StringComparison.CurrentCultureIgnoreCase) != -1;
        }

        private static bool IsIn(object propertyValue, string propertyConditionStringValue)
        {
            Type propertyType = propertyValue.GetType();
            // The list is split at commas, trimmed and converted to the property's type: for an
            // int property 3 and condition "1, 3 ,5" the items are 1, 3 and 5, and 3 matches.
            return propertyConditionStringValue.Split(',').Select(s => s.Trim()).Select(s => ConvertPropertyConditionValue(s, propertyType)).Contains(propertyValue);
        }

        private static bool IsNotIn(object propertyValue, string propertyConditionStringValue)
        {
            return !IsIn(propertyValue, propertyConditionStringValue);
        }

        private static int CompareTo(object propertyValue, object propertyConditionValue)
        {
            // The call runs on the condition value and its sign is flipped, so the result reads
            // from the property's side: property 10, condition 5 gives 5.CompareTo(10) < 0,
            // negated > 0, so GreaterThan is true.
            if (propertyConditionValue is IComparable comparable)
                return -comparable.CompareTo(propertyValue);

            throw new InvalidOperationException("Das Objekt implementiert nicht IComparable.");
        }
    }
}
