/*
 * Evaluates import rules against an imported booking by reflection. A rule holds when all its
 * conditions hold. Each condition names a property, reads it from the booking and applies its
 * operator. Condition values are converted to the property's type with the invariant culture
 * before they are compared for equality, order or membership. Null and missing values are handled
 * per operator rather than raising errors.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.Shared;

namespace Telrovik.BusinessLogicLayer.Buchungen.Import
{
    /// <summary>
    /// Decides whether an import rule applies to an imported booking: all of its conditions must
    /// hold, so a rule without conditions applies to every booking.
    /// </summary>
    public static class RuleMatcher
    {
        public static bool Matches(ImportRule rule, ImportbuchungDto importbuchung)
        {
            // A null condition list and an empty one both make the rule apply.
            return rule.Conditions == null || rule.Conditions.All(c => Matches(c, importbuchung));
        }

        /// <summary>
        /// Reads the named property of the booking and compares it with the condition's value; a
        /// property the booking does not have makes the condition fail.
        /// </summary>
        public static bool Matches(ImportRuleCondition condition, ImportbuchungDto importbuchung)
        {
            var property = importbuchung.GetType().GetProperty(condition.PropertyName ?? string.Empty);
            // An unknown or missing property name fails the condition instead of throwing.
            if (property == null)
            {
                return false;
            }

            var value = property.GetValue(importbuchung);
            switch (condition.Operator)
            {
                case ConditionOperator.Empty:
                    return IsEmpty(value);
                case ConditionOperator.NotEmpty:
                    return !IsEmpty(value);
                case ConditionOperator.IsTrue:
                    return value is bool b && b;
                case ConditionOperator.IsFalse:
                    // IsFalse is the exact negation of IsTrue, so null or a non-bool value counts
                    // as false and matches.
                    return !(value is bool t && t);
                case ConditionOperator.Equal:
                    // The condition value is converted first: "42" against an int property becomes
                    // 42 before Equals. A null condition value equals a null property value, so
                    // Equal with no value matches an empty property.
                    return Equals(value, ConvertTo(condition.Value, property.PropertyType));
                case ConditionOperator.NotEqual:
                    // A null property value never satisfies NotEqual.
                    return value != null && !Equals(value, ConvertTo(condition.Value, property.PropertyType));
                case ConditionOperator.GreaterThan:
                    // Compare returns null when either side is missing, and null > 0 is false, so
                    // all four ordering operators fail then.
                    return Compare(value, condition.Value, property.PropertyType) > 0;
                case ConditionOperator.LessThan:
                    return Compare(value, condition.Value, property.PropertyType) < 0;
                case ConditionOperator.GreaterOrEqual:
                    return Compare(value, condition.Value, property.PropertyType) >= 0;
                case ConditionOperator.LessOrEqual:
                    return Compare(value, condition.Value, property.PropertyType) <= 0;
                case ConditionOperator.Contains:
                    // These four string operators need a string property; the condition value is
                    // compared through ToString, and the match is case-sensitive.
                    return value is string s1 && condition.Value != null && s1.Contains(condition.Value.ToString());
                case ConditionOperator.NotContains:
                    return value is string s2 && condition.Value != null && !s2.Contains(condition.Value.ToString());
                case ConditionOperator.StartsWith:
                    return value is string s3 && condition.Value != null && s3.StartsWith(condition.Value.ToString(), StringComparison.Ordinal);
                case ConditionOperator.EndsWith:
                    return value is string s4 && condition.Value != null && s4.EndsWith(condition.Value.ToString(), StringComparison.Ordinal);
                case ConditionOperator.In:
                    // Each list entry is converted to the property type. A null property value
                    // fails both In and NotIn.
                    return value != null && GetValues(condition).Any(v => Equals(value, ConvertTo(v, property.PropertyType)));
                case ConditionOperator.NotIn:
                    return value != null && !GetValues(condition).Any(v => Equals(value, ConvertTo(v, property.PropertyType)));
                default:
                    throw new ArgumentOutOfRangeException(nameof(condition), $"Der Operator {condition.Operator} wird für Importregeln nicht unterstützt.");
            }
        }

        private static bool IsEmpty(object value) => value == null || value is string s && s.Length == 0;

        private static IEnumerable<object> GetValues(ImportRuleCondition condition) =>
            (IEnumerable<object>)condition.ValueList ?? (condition.Value == null ? new object[0] : new[] { condition.Value });

        /// <summary>
        /// Null when either side is null, so an ordering test never holds for missing values.
        /// </summary>
        private static int? Compare(object value, object conditionValue, Type propertyType)
        {
            var other = ConvertTo(conditionValue, propertyType);
            if (value == null || other == null)
            {
                return null;
            }

            // After conversion both sides share the property's type, so comparing them as
            // IComparable works on like values.
            return ((IComparable)value).CompareTo(other);
        }

        private static object ConvertTo(object value, Type propertyType)
        {
            // Nullable types are unwrapped so that an int? property converts condition values to
            // int.
            var type = Nullable.GetUnderlyingType(propertyType) ?? propertyType;
            // Values that already fit, and values that cannot be converted, are returned
            // unchanged.
            if (value == null || type.IsInstanceOfType(value) || !(value is IConvertible))
            {
                return value;
            }

            // The invariant culture makes "1.5" read as one and a half for a decimal property,
            // whatever the thread culture.
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
