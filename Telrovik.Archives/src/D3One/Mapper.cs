/*
 * Builds an expression tree that turns a Rechnung into the JArray of properties a D3One category
 * expects. Each entry is an object with a "key" id and a one-element "values" array.
 * GetPropertyMapper takes the category's Field-to-id map, checks each id against the archive's D3
 * field definitions, and asks GetRechnungExpression for the value expression. That value is shaped
 * by the target field's data type: dates become formatted strings, text is truncated, and bools
 * become "Ja"/"Nein". Filter entries are added as constant values, so every record of the category
 * carries them.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Telrovik.Archives.Common;
using Telrovik.DataModels.Rechnung;
using Newtonsoft.Json.Linq;

namespace Telrovik.Archives.D3One
{
    static class Mapper
    {
        /// <summary>
        /// Reflection handles are resolved once; JObject.Add(string, JToken) and JArray.Add(JToken)
        /// are chosen by parameter types so ListInit can call them as collection initializers.
        /// </summary>
        private static readonly NewExpression jObjectNew = Expression.New(typeof(JObject).GetConstructor(Type.EmptyTypes));

        private static readonly MethodInfo jObjectAddMethod = typeof(JObject).GetMethod(nameof(JObject.Add), new Type[] { typeof(string), typeof(JToken) });

        private static readonly NewExpression jArrayNew = Expression.New(typeof(JArray).GetConstructor(Type.EmptyTypes));

        private static readonly ConstructorInfo jArrayObjCtor = typeof(JArray).GetConstructor(new Type[] { typeof(object) });

        private static readonly MethodInfo jArrayAddMethod = typeof(JArray).GetMethod(nameof(JArray.Add), new Type[] { typeof(JToken) });

        /// <summary>
        /// Math.Abs has many overloads, so the decimal one is selected explicitly by its parameter
        /// types.
        /// </summary>
        private static readonly MethodInfo mathAbsMethod = typeof(Math).GetMethod(nameof(Math.Abs), BindingFlags.Static | BindingFlags.Public, null, new Type[] { typeof(decimal) }, null);

        public static Expression<Func<Rechnung, JArray>> GetPropertyMapper(this Category category, IEnumerable<D3Field> d3Fields)
        {
            // ToDictionary throws if the archive reports two fields with the same id.
            var d3FieldMap = d3Fields.ToDictionary(f => f.Id);
            // The single lambda parameter; every generated property access reads from it.
            var r = Expression.Parameter(typeof(Rechnung));

            // Resolves one mapping to a value expression; an id the archive does not know fails
            // while the mapper is being built, not per record.
            Expression BuildExpression(Common.Field field, string id)
            {
                if (!d3FieldMap.TryGetValue(id, out var d3Field))
                    throw new ArgumentOutOfRangeException("Das Feld mit der Id '" + id + "' ist dem Archiv nicht bekannt.");

                Expression rhs = GetRechnungExpression(r, field, d3Field);

                // When the category also maps Discriminator or IsGutschrift, the sign is carried
                // by those fields, so Betrag is written as its absolute value: -120.50 becomes
                // 120.50 with "Gutschrift". A null Betrag stays null because HasValue guards the
                // Value access.
                if (field == Common.Field.Betrag)
                {
                    if (category.Fields.ContainsKey(Common.Field.Discriminator) ||
                        category.Fields.ContainsKey(Common.Field.IsGutschrift))
                    {
                        var absMemberAccess = Expression.Property(rhs, nameof(Nullable<decimal>.Value));
                        var absFunctionCall = Expression.Call(mathAbsMethod, absMemberAccess);
                        rhs = Expression.Condition(
                            Expression.Property(rhs, nameof(Nullable<decimal>.HasValue)),
                            Expression.Convert(absFunctionCall, typeof(decimal?)),
                            Expression.Constant(null, typeof(decimal?))
                        );
                    }
                }

                return rhs;
            }

            // Keys are separate Constant expressions and Expression uses reference equality, so
            // two fields mapped to the same id still give two entries.
            var fieldMap = category.Fields.ToDictionary(f => Expression.Constant(f.Value), f => BuildExpression(f.Key, f.Value));
            // Filter values are captured as constants when the mapper is built, so changing
            // Filters afterwards does not affect an existing mapper.
            var filterMap = category.Filters.ToDictionary(f => Expression.Constant(f.Key), f => (Expression)Expression.Constant(f.Value));

            // Fields come first, then filters. Each becomes a new JObject with "key" set to the
            // id, converted through JToken's implicit operator, and "values" set to a JArray
            // wrapping the value.
            var propertyExpressions = fieldMap
                .Concat(filterMap)
                .Select(f => Expression.ListInit(jObjectNew, Expression.ElementInit(jObjectAddMethod, Expression.Constant("key"), Expression.Convert(f.Key, typeof(JToken))), Expression.ElementInit(jObjectAddMethod, Expression.Constant("values"), f.Value.InJArray())));

            var expressions = Expression.ListInit(jArrayNew, propertyExpressions.Select(p => Expression.ElementInit(jArrayAddMethod, p)));
            return Expression.Lambda<Func<Rechnung, JArray>>(expressions, r);
        }

        /// <summary>
        /// Returns the expression for one Common.Field, typed as that field's value is stored in
        /// the archive; d3Field only decides formatting and truncation.
        /// </summary>
        private static Expression GetRechnungExpression(Expression rechnung, Common.Field field, D3Field d3Field)
        {
            Expression MapDate(Expression expr)
            {
                var toStringMethod = typeof(DateTime).GetMethod(nameof(DateTime.ToString), new Type[] { typeof(string) });
                string format;

                // Date fields get the date part only and DateTime fields add the time with the UTC
                // offset (for example +01:00); the quoted separators keep them independent of the
                // culture. Any other type falls back to "G", which follows the current culture.
                if (d3Field.DataType == D3Field.D3DataType.Date)
                    format = "yyyy'-'MM'-'dd";
                else if (d3Field.DataType == D3Field.D3DataType.DateTime)
                    format = "yyyy'-'MM'-'dd'T'HH':'mm':'sszzz";
                else
                    format = "G";

                // For a nullable date, the value is unwrapped only when present, and a missing
                // date maps to a null string instead of throwing.
                if (expr.Type == typeof(DateTime?))
                {
                    var valueProperty = Expression.Convert(expr, typeof(DateTime));
                    var hasValueProperty = Expression.NotEqual(expr, Expression.Constant(null, typeof(DateTime?)));
                    var dateToStringCall = Expression.Call(valueProperty, toStringMethod, Expression.Constant(format));
                    var constant = Expression.Constant(null, typeof(string));
                    return Expression.Condition(hasValueProperty, dateToStringCall, constant);
                }

                return Expression.Call(expr, toStringMethod, Expression.Constant(format));
            }

            Expression MapString(Expression expr)
            {
                // Truncation applies only to Text fields with a positive MaxLength. TruncateString
                // is found by name as a public static method, so renaming it or changing its
                // visibility breaks this lookup.
                if (d3Field.DataType == D3Field.D3DataType.Text && d3Field.MaxLength > 0)
                    return Expression.Call(typeof(Mapper).GetMethod(nameof(TruncateString), BindingFlags.Public | BindingFlags.Static), expr, Expression.Constant(d3Field.MaxLength));

                return expr;
            }

            Expression MapBool(Expression expr)
            {
                // Bools become "Ja"/"Nein" only for Text fields, and then get the same truncation
                // as other strings; other data types receive the bool unchanged.
                if (d3Field.DataType == D3Field.D3DataType.Text)
                    return MapString(Expression.Condition(expr, Expression.Constant("Ja"), Expression.Constant("Nein")));

                return expr;
            }

            Expression GetIsGutschriftExpression()
            {
                // A negative Betrag marks a credit note, so -10 yields "Gutschrift" or "Ja" and 0
                // counts as a Rechnung.
                return Expression.LessThan(Expression.Convert(Expression.Property(rechnung, nameof(Rechnung.Betrag)), typeof(decimal)), Expression.Constant(0.00M));
            }

            switch (field)
            {
                case Common.Field.Belegdatum:
                    return MapDate(Expression.Property(rechnung, nameof(Rechnung.Rechnungsdatum)));
                case Common.Field.Belegnummer:
                    return Expression.Property(rechnung, nameof(Rechnung.Sequenznummer));
                case Common.Field.Betrag:
                    return Expression.Property(rechnung, nameof(Rechnung.Betrag));
                case Common.Field.Betragsart:
                    return MapString(Expression.Condition(Expression.Property(rechnung, nameof(Rechnung.IsNetto)), Expression.Constant("netto"), Expression.Constant("brutto")));
                case Common.Field.BIC:
                    return MapString(Expression.Property(rechnung, nameof(Rechnung.BIC)));
                case Common.Field.Buchungstext:
                    return MapString(Expression.Property(rechnung, nameof(Rechnung.Buchungstext)));
                case Common.Field.Discriminator:
                    return MapString(Expression.Condition(GetIsGutschriftExpression(), Expression.Constant("Gutschrift"), Expression.Constant("Rechnung")));
                case Common.Field.Eingangsdatum:
                    return MapDate(Expression.Property(rechnung, nameof(Rechnung.CreatedAt)));
                case Common.Field.ExterneZahlung:
                    return MapBool(Expression.Property(rechnung, nameof(Rechnung.ExternerZahlungsdienstleister)));
                case Common.Field.IBAN:
                    return MapString(Expression.Property(rechnung, nameof(Rechnung.IBAN)));
                case Common.Field.IsGutschrift:
                    return MapBool(GetIsGutschriftExpression());
                case Common.Field.KreditorName:
                    return MapString(Expression.Property(rechnung, nameof(Rechnung.Name)));
                case Common.Field.KreditorNummer:
                    return Expression.Property(rechnung, nameof(Rechnung.IdentNr));
                case Common.Field.Notiz:
                    return MapString(Expression.Property(rechnung, nameof(Rechnung.Notiz)));
                case Common.Field.RechnungId:
                    return Expression.Property(rechnung, nameof(Rechnung.Id));
                case Common.Field.Rechnungsnummer:
                    return MapString(Expression.Property(rechnung, nameof(Rechnung.Rechnungsnummer)));
                case Common.Field.Wirtschaftsjahr:
                    // The fiscal year is the year of Buchungsdatum, or of Rechnungsdatum when no
                    // Buchungsdatum is set, and it is written as an int.
                    return Expression.Property(Expression.Convert(
                        Expression.Coalesce(Expression.Property(rechnung, nameof(Rechnung.Buchungsdatum)), Expression.Property(rechnung, nameof(Rechnung.Rechnungsdatum))),
                        typeof(DateTime)), nameof(DateTime.Year));
                case Common.Field.Währung:
                    return MapString(Expression.Property(rechnung, nameof(Rechnung.Währung)));
                case Common.Field.Zahlungsfrist:
                    return Expression.Property(rechnung, nameof(Rechnung.Zahlungsfrist));
                case Common.Field.ParentId:
                    // DeserializeDocumentId is looked up as a non-public static method, so it must
                    // keep that shape. It runs only when ArchiveData is non-null; otherwise the
                    // parent id is a null string.
                    var deserialize = typeof(D3OneArchive).GetMethod(nameof(D3OneArchive.DeserializeDocumentId), BindingFlags.NonPublic | BindingFlags.Static);
                    var data = Expression.Property(rechnung, nameof(Rechnung.ArchiveData));
                    var condition = Expression.NotEqual(data, Expression.Constant(null));
                    var content = Expression.Call(deserialize, data);
                    return Expression.Condition(condition, content, Expression.Constant(null, typeof(string)));
                // A Field without a case here makes the whole mapper fail when it is built.
                default:
                    throw new NotImplementedException($"Das Feld {field} kann nicht in das Archiv geschrieben werden.");
            }
        }

        /// <summary>
        /// A null input passes through unchanged, and strings at or under the limit are returned as
        /// they are; "abcdef" with length 4 gives "abcd".
        /// </summary>
        public static string TruncateString(string input, int length)
        {
            if (input == null || input.Length <= length)
                return input;

            return input.Substring(0, length);
        }

        /// <summary>
        /// Boxing to object selects the JArray(object) constructor, which wraps the value as the
        /// array's content.
        /// </summary>
        static Expression InJArray(this Expression expr)
        {
            return Expression.New(jArrayObjCtor, Expression.Convert(expr, typeof(Object)));
        }
    }
}
