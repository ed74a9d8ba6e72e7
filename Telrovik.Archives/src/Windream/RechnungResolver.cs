/*
 * Converts between Rechnung objects and windream index values by compiling expression trees into
 * delegates. Resolve builds a delegate that fills a dictionary keyed by index name from a
 * Rechnung. It creates that delegate once per configuration object and fixed-values flag, then
 * caches it. The delegate derives credit-note markers from the sign of Betrag and shortens text to
 * the document's column length. GetMapMethod goes the other way: its delegate reads a positional
 * object array, in field order plus an optional trailing creation date, into a new Rechnung and
 * restores the sign of Betrag from the credit-note field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Telrovik.DataModels.Rechnung;

using WINDREAMLib;

namespace Telrovik.Archives.Windream
{
    class RechnungResolver
    {
        /// <summary>
        /// Compiled resolvers, keyed by the configuration object and the fixed-values flag, so each
        /// combination is compiled at most once per instance.
        /// </summary>
        private readonly IDictionary<(WindreamDocumentType, bool), Func<Rechnung, IDictionary<string, object>>> resolvers
          = new Dictionary<(WindreamDocumentType, bool), Func<Rechnung, IDictionary<string, object>>>();

        /// <summary>
        /// Returns index-name/value pairs for one invoice, ready to write to a windream document;
        /// fixed values from the configuration are added only when includeFixedValues is true.
        /// </summary>
        public IDictionary<string, object> Resolve(WindreamDocumentType documentConfiguration, Rechnung rechnung, WMObject document, bool includeFixedValues = false)
        {
            (WindreamDocumentType, bool) key = (documentConfiguration, includeFixedValues);
            if (!resolvers.TryGetValue(key, out Func<Rechnung, IDictionary<string, object>> resolver))
            {
                // The document is read only here, to look up column types and lengths, so later
                // calls with the same key reuse that first document's layout.
                resolver = GetParamResolver(documentConfiguration, document, includeFixedValues);
                resolvers.Add(key, resolver);
            }

            return resolver(rechnung);
        }

        /// <summary>
        /// Dictionary.Add serves as the collection initializer call, so a fixed value whose key
        /// equals a field's index name makes the compiled delegate throw on duplicate key.
        /// </summary>
        static readonly MethodInfo addMethod = typeof(Dictionary<string, object>).GetMethod("Add");
        static readonly MethodInfo substringMethod = typeof(string).GetMethod("Substring", new[] { typeof(int), typeof(int) });
        static readonly MethodInfo toStringMethod = typeof(object).GetMethod("ToString");
        static readonly MethodInfo decimalAbsMethod = typeof(Math).GetMethod("Abs", new[] { typeof(decimal) });

        /// <summary>
        /// Builds the lambda r =&gt; new Dictionary&lt;string, object&gt; { { indexName, value },
        /// ... }, with one entry per configured field followed by the optional fixed constants.
        /// </summary>
        static Func<Rechnung, IDictionary<string, object>> GetParamResolver(WindreamDocumentType documentConfiguration, WMObject document, bool includeFixedValues)
        {
            ParameterExpression param = Expression.Parameter(typeof(Rechnung));

            // When a credit-note marker is configured, Betrag is written unsigned and the sign
            // travels in that marker instead.
            bool hasGutschriftField = documentConfiguration.Fields.Keys.Any(k => k == WindreamSearchField.Discriminator || k == WindreamSearchField.IsGutschrift);
            IEnumerable<ElementInit> init = documentConfiguration.Fields.Select(f => GetPropertyElementInit(param, document, f.Key, f.Value, hasGutschriftField));
            if (includeFixedValues)
                init = init.Concat(documentConfiguration.FixedValues.Select(kv => Expression.ElementInit(addMethod, Expression.Constant(kv.Key), Expression.Constant(kv.Value, typeof(object)))));

            return Expression.Lambda<Func<Rechnung, IDictionary<string, object>>>(
                Expression.ListInit(
                  Expression.New(typeof(Dictionary<string, object>)),
                  init
                ),
                parameters: param).Compile();
        }

        /// <summary>
        /// Produces the single Add(indexName, value) entry for one field, choosing the value
        /// expression from the field kind and the document column type.
        /// </summary>
        static ElementInit GetPropertyElementInit(ParameterExpression parameter, WMObject document, WindreamSearchField field, string indexName, bool hasGutschriftField)
        {
            // Both markers are derived from the sign of Betrag and are never read from a property;
            // HasValue is tested first so a null amount never touches Value.
            if (field == WindreamSearchField.Discriminator || field == WindreamSearchField.IsGutschrift)
            {
                var betragExpression = Expression.Property(parameter, "Betrag");
                var hasValueExpression = Expression.Property(betragExpression, "HasValue");
                var isNegativeExpression = Expression.LessThan(Expression.Property(betragExpression, "Value"), Expression.Constant(0M));

                Expression value;
                // Example: Betrag -12.50 gives IsGutschrift true and Discriminator "Gutschrift";
                // Betrag 0, 12.50 or null gives false and "Rechnung".
                if (field == WindreamSearchField.IsGutschrift)
                    value = Expression.Condition(hasValueExpression, isNegativeExpression, Expression.Constant(false));
                else
                    value = Expression.Condition(Expression.AndAlso(hasValueExpression, isNegativeExpression), Expression.Constant("Gutschrift"), Expression.Constant("Rechnung"));

                return Expression.ElementInit(addMethod, Expression.Constant(indexName), Expression.Convert(value, typeof(object)));
            }

            // Unlisted fields, including Eingangsdatum, throw here, and so on the first Resolve
            // call for a configuration that contains them.
            string memberName = field switch
            {
                WindreamSearchField.Belegnummer => nameof(Rechnung.Sequenznummer),
                WindreamSearchField.Belegdatum => nameof(Rechnung.Rechnungsdatum),
                WindreamSearchField.Betrag => nameof(Rechnung.Betrag),
                WindreamSearchField.BIC => nameof(Rechnung.BIC),
                WindreamSearchField.Buchungstext => nameof(Rechnung.Buchungstext),
                WindreamSearchField.IBAN => nameof(Rechnung.IBAN),
                WindreamSearchField.KreditorName => nameof(Rechnung.Name),
                WindreamSearchField.KreditorNummer => nameof(Rechnung.IdentNr),
                WindreamSearchField.Notiz => nameof(Rechnung.Notiz),
                WindreamSearchField.RechnungId => nameof(Rechnung.Id),
                WindreamSearchField.Rechnungsnummer => nameof(Rechnung.Rechnungsnummer),
                WindreamSearchField.Verantwortlicher => nameof(Rechnung.Verantwortlicher),
                WindreamSearchField.Währung => nameof(Rechnung.Währung),
                WindreamSearchField.Zahlungsfrist => nameof(Rechnung.Zahlungsfrist),
                WindreamSearchField.ExterneZahlung => nameof(Rechnung.ExternerZahlungsdienstleister),
                WindreamSearchField.Discriminator => nameof(Rechnung.Discriminator),
                WindreamSearchField.Betragsart => nameof(Rechnung.IsNetto),
                _ => throw new ArgumentException($"Das Feld {field} wird aktuell nicht unterstützt.")
            };

            Expression propertyAccess = Expression.Property(parameter, memberName);

            // Returns before the column lookup, so this amount is never converted to text or
            // shortened.
            if (memberName == nameof(Rechnung.Betrag) && hasGutschriftField)
            {
                var negativeZahlExpression = Expression.Convert(propertyAccess, typeof(object));
                // A present amount is written as its absolute value, for example -12.50 becomes
                // 12.50; a null amount is boxed unchanged.
                var positiveZahlExpression = Expression.Convert(Expression.Call(null, decimalAbsMethod, Expression.Property(propertyAccess, "Value")), typeof(object));

                return Expression.ElementInit(addMethod, Expression.Constant(indexName), Expression.Condition(Expression.Property(propertyAccess, "HasValue"), positiveZahlExpression, negativeZahlExpression));
            }

            // The column's value type and maximum length come from the live document, so a field's
            // output depends on how the DMS declares that index.
            var propDesc = document.GetPropertyDescription(indexName);
            if (propDesc.aVariableValueType == WMObjectVariableValueType.WMObjectVariableValueTypeString)
            {
                // IsNetto is written as the word "netto" when true and "brutto" when false.
                if (field == WindreamSearchField.Betragsart)
                {
                    var modValueExpression = Expression.Condition(propertyAccess, Expression.Constant("netto"), Expression.Constant("brutto"));
                    return Expression.ElementInit(addMethod, Expression.Constant(indexName), modValueExpression);
                }

                // Non-string values are turned into text via ToString; for non-primitive types a
                // null value becomes the empty string rather than failing the call.
                if (propertyAccess.Type != typeof(string))
                {
                    var toStringExpression = Expression.Call(propertyAccess, toStringMethod);
                    if (!propertyAccess.Type.IsPrimitive)
                        propertyAccess = Expression.Condition(Expression.NotEqual(propertyAccess, Expression.Constant(null, propertyAccess.Type)), toStringExpression, Expression.Constant(string.Empty));
                    else
                        propertyAccess = toStringExpression;
                }

                var isNotNullExpression = Expression.NotEqual(propertyAccess, Expression.Constant(null, typeof(string)));
                // The null check is combined with AndAlso so Length is read only on a non-null
                // string.
                var isLongerExpression = Expression.GreaterThan(Expression.Property(propertyAccess, "Length"), Expression.Constant(propDesc.aLength));
                var isTooLongExpression = Expression.AndAlso(isNotNullExpression, isLongerExpression);
                var substringExpression = Expression.Call(propertyAccess, substringMethod, Expression.Constant(0), Expression.Constant(propDesc.aLength));

                // Text longer than the column is cut to its length; with aLength 10,
                // "ABCDEFGHIJKL" becomes "ABCDEFGHIJ", while shorter text and null pass through.
                propertyAccess = Expression.Condition(isTooLongExpression, substringExpression, propertyAccess);
            }
            // Columns that are not strings receive the property value boxed, with no conversion.
            return Expression.ElementInit(addMethod, Expression.Constant(indexName), Expression.Convert(propertyAccess, typeof(object)));
        }

        /// <summary>
        /// Returns the Rechnung property a field is read into, or null for fields with no mapping,
        /// such as IsGutschrift and Discriminator, which GetMapMethod then skips.
        /// </summary>
        static PropertyInfo GetRechnungPropertyInfo(WindreamSearchField searchField)
        {
            return searchField switch
            {
                WindreamSearchField.Belegdatum => typeof(Rechnung).GetProperty(nameof(Rechnung.Rechnungsdatum)),
                WindreamSearchField.Belegnummer => typeof(Rechnung).GetProperty(nameof(Rechnung.Sequenznummer)),
                WindreamSearchField.KreditorName => typeof(Rechnung).GetProperty(nameof(Rechnung.Name)),
                WindreamSearchField.KreditorNummer => typeof(Rechnung).GetProperty(nameof(Rechnung.IdentNr)),
                WindreamSearchField.Rechnungsnummer => typeof(Rechnung).GetProperty(nameof(Rechnung.Rechnungsnummer)),
                WindreamSearchField.Betrag => typeof(Rechnung).GetProperty(nameof(Rechnung.Betrag)),
                WindreamSearchField.Währung => typeof(Rechnung).GetProperty(nameof(Rechnung.Währung)),
                WindreamSearchField.IBAN => typeof(Rechnung).GetProperty(nameof(Rechnung.IBAN)),
                WindreamSearchField.BIC => typeof(Rechnung).GetProperty(nameof(Rechnung.BIC)),
                WindreamSearchField.Zahlungsfrist => typeof(Rechnung).GetProperty(nameof(Rechnung.Zahlungsfrist)),
                WindreamSearchField.Buchungstext => typeof(Rechnung).GetProperty(nameof(Rechnung.Buchungstext)),
                WindreamSearchField.Notiz => typeof(Rechnung).GetProperty(nameof(Rechnung.Notiz)),
                WindreamSearchField.Eingangsdatum => typeof(Rechnung).GetProperty(nameof(Rechnung.CreatedAt)),
                WindreamSearchField.ExterneZahlung => typeof(Telrovik.DataModels.Rechnung.Rechnung).GetProperty(nameof(Rechnung.ExternerZahlungsdienstleister)),
                WindreamSearchField.Betragsart => typeof(Rechnung).GetProperty(nameof(Rechnung.IsNetto)),
                _ => default
            };
        }

        /// <summary>
        /// Adds a conversion node only when the types differ, so identical types keep the bare
        /// expression.
        /// </summary>
        static Expression Convert(Expression expression, Type type)
        {
            if (expression.Type == type)
                return expression;
            return Expression.Convert(expression, type);
        }

        /// <summary>
        /// Compiles a delegate that builds a Rechnung from one result row; the row must hold the
        /// field values in the order the configuration's Fields enumerate, and, when Eingangsdatum
        /// is not configured, one further DateTime at the end.
        /// </summary>
        public static Func<object[], Rechnung> GetMapMethod(WindreamRechnungDocumentType documentType, IDictionary<string, Type> sourceTypes)
        {
            var fields = documentType.Fields.Keys.ToArray();

            // Positions of the credit-note markers in the row, or -1 when absent; if both exist,
            // IsGutschrift decides the sign.
            int idxGutschrift = Array.IndexOf(fields, WindreamSearchField.IsGutschrift);
            int idxDiscriminator = Array.IndexOf(fields, WindreamSearchField.Discriminator);

            ParameterExpression parameter = Expression.Parameter(typeof(object[]));
            MethodInfo getValueAtIndexMethod = typeof(object[]).GetMethod("Get");

            MethodInfo parseMethod = typeof(int).GetMethod("Parse", new[] { typeof(string) });

            List<MemberBinding> assignments = new List<MemberBinding>();
            int currentIndex = -1;
            foreach (var documentField in documentType.Fields)
            {
                // The index advances for every field, skipped ones included, so array positions
                // stay aligned with the field order.
                currentIndex++;

                PropertyInfo prop = GetRechnungPropertyInfo(documentField.Key);
                if (prop == null)
                    continue;

                // sourceTypes gives the CLR type delivered for each index name; a missing entry
                // throws KeyNotFoundException while building.
                Type sourceType = sourceTypes[documentField.Value];

                Type needPropertyType = sourceType;
                // Value types are unboxed as their nullable form, so a null entry yields null
                // instead of failing the cast.
                if (needPropertyType.IsValueType)
                    needPropertyType = typeof(Nullable<>).MakeGenericType(needPropertyType);

                Type targetType = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;

                var indexExpression = Expression.Constant(currentIndex);

                Expression valueExpression = Expression.Convert(Expression.Call(parameter, getValueAtIndexMethod, indexExpression), needPropertyType);

                if (prop.Name == nameof(Rechnung.Betrag))
                {
                    valueExpression = Convert(valueExpression, prop.PropertyType);

                    // Reverses the sign removed by Resolve: with a marker present, an amount read
                    // as 12.50 becomes -12.50 when flagged as a credit note, and null stays null.
                    if (idxGutschrift >= 0 || idxDiscriminator >= 0)
                    {
                        var hasValueExpression = Expression.Property(valueExpression, "HasValue");
                        var modValueExpression = Expression.Convert(Expression.Multiply(Expression.Property(valueExpression, "Value"), Expression.Constant(-1M)), prop.PropertyType);

                        if (idxGutschrift >= 0)
                        {
                            var gutschriftExpression = Expression.Convert(Expression.Call(parameter, getValueAtIndexMethod, Expression.Constant(idxGutschrift)), typeof(bool));
                            valueExpression = Expression.Condition(Expression.AndAlso(hasValueExpression, gutschriftExpression), modValueExpression, valueExpression);
                        }
                        else
                        {
                            // Any discriminator text beginning with "G", such as "Gutschrift",
                            // counts as a credit note.
                            var discriminatorStringExpression = Expression.Convert(Expression.Call(parameter, getValueAtIndexMethod, Expression.Constant(idxDiscriminator)), typeof(string));
                            var startsWithMethod = typeof(string).GetMethod("StartsWith", new[] { typeof(string) });
                            var startGExpression = Expression.Constant("G");
                            valueExpression = Expression.Condition(Expression.AndAlso(hasValueExpression, Expression.Call(discriminatorStringExpression, startsWithMethod, startGExpression)), modValueExpression, valueExpression);
                        }
                    }

                }
                else if (prop.Name == nameof(Rechnung.IsNetto))
                {
                    // Text values count as netto when they start with "N" after upper-casing, so
                    // "netto" and "Netto" give true and "brutto" gives false.
                    if (sourceType == typeof(string))
                    {
                        var toUpperMethod = typeof(string).GetMethod("ToUpper", Array.Empty<Type>());
                        var startsWithMethod = typeof(string).GetMethod("StartsWith", new[] { typeof(string) });
                        var startNExpression = Expression.Constant("N");
                        valueExpression = Expression.Call(Expression.Call(Expression.Convert(valueExpression, typeof(string)), toUpperMethod), startsWithMethod, startNExpression);
                    }
                    else
                    {
                        // Fall: Schreibweise im DMS ist ein netto-Flag
                        valueExpression = Expression.Equal(Expression.Convert(valueExpression, typeof(bool?)), Expression.Constant(true, typeof(bool?)));
                    }
                }
                else if (sourceType == typeof(string) && targetType == typeof(int))
                {
                    // Numeric text is parsed with int.Parse, so "00042" gives 42 and non-numeric
                    // text throws FormatException; null gives null for an int? property and 0 for
                    // an int property.
                    var condition = Expression.NotEqual(valueExpression, Expression.Constant(null, valueExpression.Type));
                    var mapToInt = Expression.Call(parseMethod, Expression.Convert(valueExpression, typeof(string)));
                    var mapValue = Convert(mapToInt, prop.PropertyType);
                    ConstantExpression defaultValue = targetType != prop.PropertyType
                      ? Expression.Constant(null, typeof(int?))
                      : Expression.Constant(0);
                    valueExpression = Expression.Condition(condition, mapValue, defaultValue);
                }
                else
                {
                    valueExpression = Convert(valueExpression, prop.PropertyType);
                }

                assignments.Add(Expression.Bind(prop, valueExpression));
            }

            // Amounts without a configured currency are assumed to be in euros.
            if (fields.Contains(WindreamSearchField.Betrag) && !fields.Contains(WindreamSearchField.Währung))
            {
                PropertyInfo propertyInfo = GetRechnungPropertyInfo(WindreamSearchField.Währung);
                assignments.Add(Expression.Bind(propertyInfo, Expression.Constant("EUR")));
            }
            // The creation date sits in the slot just after the last field; with five configured
            // fields it is read from index 5 and must unbox to DateTime.
            if (!fields.Contains(WindreamSearchField.Eingangsdatum))
            {
                currentIndex++;
                PropertyInfo propertyInfo = GetRechnungPropertyInfo(WindreamSearchField.Eingangsdatum);
                var exp = Expression.Call(parameter, getValueAtIndexMethod, Expression.Constant(currentIndex));
                assignments.Add(Expression.Bind(propertyInfo, Expression.Convert(exp, typeof(DateTime))));
            }

            // Every binding targets a different property, since the field keys are unique and the
            // currency and date defaults apply only when their field is absent.
            return Expression.Lambda<Func<object[], Rechnung>>(
            Expression.MemberInit(
              Expression.New(typeof(Rechnung)),
              assignments),
            parameters: parameter).Compile();
        }
    }
}
