/*
 * Reads invoice documents of one configured type from a Windream archive and turns each one into a
 * RechnungDto. The constructor looks up the type of each configured attribute through the session.
 * It then compiles a delegate, once, that maps an array of raw attribute values onto DTO
 * properties, with special conversions for the amount's sign, the payment method, the net flag and
 * string-to-int values. GetRechnungen searches for documents of that type created at or after a
 * given date that match the fixed values. It reads the same attributes in the same order from each
 * hit and yields the mapped DTO together with its creation time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.InteropServices;
using Telrovik.BusinessObjects.Archive;
using Telrovik.BusinessObjects.Rechnung;
using WINDREAMLib;

namespace Telrovik.Agents.WindreamRechnungAgent
{
	class RechnungCollector
	{
		private readonly int documentTypeId;
		private readonly String[] fields;
		private readonly IDictionary<string, object> fixedValues;
		/// <summary>
		/// Compiled in the constructor; it reads the values of fields by position, so its indices
		/// depend on fields not being reordered afterwards.
		/// </summary>
		private readonly Func<object[], RechnungDto> mapMethod;
		/// <summary>
		/// Position of decCreationTime in fields, used to read each document's creation time even
		/// when no property is mapped from it.
		/// </summary>
		private readonly int creationTimeIndex;

		public RechnungCollector(WMSession session, WindreamRechnungConfigurationData configuration)
		{
			if (session == null)
				throw new ArgumentNullException("session");
			if (configuration == null)
				throw new ArgumentNullException("configuration");

			this.documentTypeId = configuration.RechnungDocumentTypeId;

			// Keys are RechnungDto property names and values are Windream attribute names; the two
			// arrays are paired by position.
			var propertyNames = configuration.PropertyMapping.Keys.ToArray();
			this.fields = configuration.PropertyMapping.Values.ToArray();

			// Without a CreatedAt mapping, the creation time attribute is added so the DTO still
			// receives it.
			if (!propertyNames.Contains("CreatedAt"))
			{
				propertyNames = propertyNames.Append("CreatedAt").ToArray();
				fields = fields.Append("decCreationTime").ToArray();
			}

			var propertiesWithTypes = propertyNames
				.Zip(fields.Select(f => GetAttributeType((IWMSession2)session, f)), (p, t) => new KeyValuePair<string, Type>(p, t))
				.ToDictionary(e => e.Key, e => e.Value);

			// Built before the extra field below may be appended, so the mapping sees only the
			// configured pairs plus any added CreatedAt pair.
			this.mapMethod = GetMapMethod(propertiesWithTypes);
			// When CreatedAt is mapped to another attribute, decCreationTime is still read; it is
			// appended at the end, where it shifts no index used by mapMethod.
			if (!fields.Contains("decCreationTime"))
				fields = fields.Append("decCreationTime").ToArray();
			creationTimeIndex = Array.IndexOf(fields, "decCreationTime");

			this.fixedValues = configuration.FixedValues;
		}

		/// <summary>
		/// Lazy: the search runs only when enumeration starts, and the finally block runs when
		/// enumeration ends or the enumerator is disposed.
		/// </summary>
		public IEnumerable<RechnungCollectorResult> GetRechnungen(IWMSession session, DateTime lastDate)
		{
			WMSearch search = session.CreateWMSearch(WMEntity.WMEntityDocument);

			search.AddSearchTerm("dwObjectTypeID", documentTypeId, WMSearchOperator.WMSearchOperatorEqual, WMSearchRelation.WMSearchRelationUndefined);
			// Greater or equal, so a document created in the same moment as the last one sent is
			// still returned; one already sent is refused by the server as existing.
			search.AddSearchTerm("decCreationTime", lastDate, WMSearchOperator.WMSearchOperatorGreaterEqual, WMSearchRelation.WMSearchRelationAnd);
			// Each fixed value narrows the search with an equality term joined by AND.
			if (fixedValues != null)
				foreach (var prop in fixedValues)
					search.AddSearchTerm(prop.Key, prop.Value, WMSearchOperator.WMSearchOperatorEqual, WMSearchRelation.WMSearchRelationAnd);

			search.AddOrderByItem2("decCreationTime", true);

			WMObjects results = search.Execute();
			try
			{
				for (int i = 0; i < results.Count; i++)
				{
					WMObject document = results.Item(i);
					// Values come back in the order of fields, matching the indices compiled into
					// mapMethod.
					object[] rawValues = (object[])document.GetValues(fields);

					var creationTime = (DateTime)rawValues[this.creationTimeIndex];

					RechnungDto rechnung;

					try
					{
						rechnung = mapMethod(rawValues);
						rechnung.ArchiveData = new WindreamArchiveData()
						{
							FileName = System.IO.Path.GetFileName(document.aName),
							Path = document.aPath,
						};
					}
					catch (Exception e)
					{
						// Any mapping failure is rethrown with the document path, so the document
						// that failed can be found.
						throw new ArgumentException(string.Join(string.Empty, "Beim Ermitteln der Daten für das Dokument '", document.aPath, "' kam es zu einem Fehler."), e);
					}

					yield return new RechnungCollectorResult(rechnung, creationTime);
				}
			}
			finally
			{
				(results as IWMObjects4)?.Clear();
			}
		}

		/// <summary>
		/// Compiles an object initializer for RechnungDto. Each entry names a property and the CLR
		/// type of its source value. A key's position in the key list is its index in the raw value
		/// array.
		/// </summary>
		private static Func<object[], RechnungDto> GetMapMethod(IDictionary<string, Type> properties)
		{
			var param = Expression.Parameter(typeof(object[]));
			var getMethod = typeof(object[]).GetMethod("Get");
			var intParseMethod = typeof(int).GetMethod("Parse", new[] { typeof(string) });

			var keyList = properties.Keys.ToList();

			// Keys without a matching RechnungDto property get no binding, but their values stay
			// in the array and other bindings can still read them by index.
			var memberAssignments = properties
				.Select(p => new
				{
					Property = typeof(RechnungDto).GetProperty(p.Key),
					SourceType = p.Value
				})
				.Where(p => p.Property != null)
				.Select((p, i) =>
				{
					var sourceType = p.SourceType;
					// Value types are widened to Nullable so that an empty attribute unboxes as
					// null instead of failing.
					if (sourceType.IsValueType)
						sourceType = typeof(Nullable<>).MakeGenericType(sourceType);

					Expression expression = Expression.Convert(
						Expression.Call(param, getMethod, Expression.Constant(keyList.IndexOf(p.Property.Name))),
						sourceType);

					var propertyType = Nullable.GetUnderlyingType(p.Property.PropertyType) ?? p.Property.PropertyType;
					if (p.Property.Name == nameof(RechnungDto.Betrag))
					{
						expression = Convert(expression, p.Property.PropertyType);

						// The amount is negated when one of these two keys is mapped and its value
						// calls for it; for example, an amount of 100 with the 0094F132 value true
						// becomes -100.
						if (properties.Keys.Contains("0094F132") || properties.Keys.Contains("7EC49B25"))
						{
							var betragHasValue = Expression.Property(Convert(expression, typeof(decimal?)), nameof(Nullable<bool>.HasValue));

							var negatedBetrag = Expression.Convert(
								Expression.Multiply(Expression.Property(Convert(expression, typeof(decimal?)), nameof(Nullable<decimal>.Value)), Expression.Constant(decimal.MinusOne)),
								p.Property.PropertyType);

							// If both keys are mapped, only 0094F132 is checked.
							if (properties.Keys.Contains("0094F132"))
							{
								var flagIsTrue = Expression.Equal(Expression.Convert(Expression.Call(param, getMethod, Expression.Constant(keyList.IndexOf("0094F132"))), typeof(bool?)), Expression.Constant(true, typeof(bool?)));

								expression = Expression.Condition(Expression.AndAlso(betragHasValue, flagIsTrue), negatedBetrag, expression);
							}
							else if (properties.Keys.Contains("7EC49B25"))
							{
								// The 7EC49B25 value negates the amount when it is not null and
								// starts with G.
								var code = Expression.Convert(Expression.Call(param, getMethod, Expression.Constant(keyList.IndexOf("7EC49B25"))), typeof(string));
								var mi = typeof(string).GetMethod(nameof(string.StartsWith), new[] { typeof(string) });
								Expression<Func<string>> e = () => "G";

								expression = Expression.Condition(Expression.AndAlso(betragHasValue, Expression.AndAlso(Expression.NotEqual(code, Expression.Constant(null, typeof(string))), Expression.Call(code, mi, e.Body))), negatedBetrag, expression);
							}
						}
					}
					else if (p.Property.Name == nameof(RechnungDto.Zahlungsart)
					  && propertyType == typeof(PaymentMethod))
					{
						// Only a bool source is accepted: true maps to ExternalProvider, false to Reimbursement.
						if (p.SourceType != typeof(bool))
							throw new ArgumentException("Bool wird als Quelltyp erwartet.", "SourceType");
						expression = Expression.Condition(Convert(expression, p.SourceType), Expression.Constant(PaymentMethod.ExternalProvider), Expression.Constant(PaymentMethod.Reimbursement));
					}
					else if (p.Property.Name == nameof(RechnungDto.IsNetto) && p.SourceType == typeof(string))
					{
						// Any string beginning with "n" or "N" counts as net; a null string
						// does not.
						var toUpperCaseMethod = typeof(string).GetMethod("ToUpper", new Type[] { });
						var stringStartMethod = typeof(string).GetMethod("StartsWith", new[] { typeof(string) });
						var test = Expression.Constant("N");

						expression = Expression.Call(
							Expression.Call(Expression.Coalesce(Expression.Convert(expression, typeof(string)), Expression.Constant(string.Empty)), toUpperCaseMethod),
							stringStartMethod,
							test
							);
					}
					else if (p.Property.Name == nameof(RechnungDto.IsNetto))
					{
						// if its not a string, it has to be a nullable boolean
						expression = Expression.Equal(Expression.Convert(expression, typeof(bool?)), Expression.Constant(true, typeof(bool?)));
					}
					else if (p.SourceType != null && p.SourceType == typeof(string) && propertyType == typeof(int))
					{
						// A null string yields 0 for an int property and null for an int?
						// property; otherwise the string is parsed, so "42" becomes 42.
						var notNull = Expression.NotEqual(expression, Expression.Constant(null, expression.Type));
						var validInt = Convert(Expression.Call(intParseMethod, Expression.Convert(expression, typeof(string))), p.Property.PropertyType);
						var defaultV = propertyType != p.Property.PropertyType ? Expression.Constant(null, typeof(int?)) : Expression.Constant(0);

						expression = Expression.Condition(notNull, validInt, defaultV);

					}
					else
					{
						expression = Convert(expression, p.Property.PropertyType);
					}

					return Expression.Bind(p.Property, expression);
				})
				.ToArray();

			// An amount mapped without a currency is bound to EUR.
			if (properties.Keys.Contains("Betrag") && !properties.Keys.Contains("Währung"))
			{
				var CurrencyProperty = typeof(RechnungDto).GetProperty("Währung");
				memberAssignments = memberAssignments.Append(Expression.Bind(CurrencyProperty, Expression.Constant("EUR"))).ToArray();
			}

			var memberInit = Expression.MemberInit(Expression.New(typeof(RechnungDto)), memberAssignments);

			return Expression.Lambda<Func<object[], RechnungDto>>(memberInit, param).Compile();
		}

		private static Expression Convert(Expression expression, Type type)
		{
			// Skips a redundant conversion node when the type already matches.
			if (expression.Type == type) return expression;
			return Expression.Convert(expression, type);
		}

		private static Type GetAttributeType(IWMSession2 session, string name)
		{
			// The creation time is a system attribute with a known type, so it is not looked up.
			if (name == "decCreationTime")
				return typeof(DateTime);

			WMObject wmDef;
			try
			{
				wmDef = session.GetWMObjectByName(WMEntity.WMEntityAttribute, name);
			}
			catch (COMException e)
			{
				// Rethrown with the attribute name so a misconfigured mapping can be identified.
				throw new Exception("Das Feld \"" + name + "\" konnte nicht von Windream abgerufen werden: " + e.Message, e);
			}

			object[] attrValues = wmDef.GetValues(new[] { "dwAttrType" });
			var originalType = (WMObjectVariableValueType)attrValues[0];

			// Maps the Windream attribute type to the CLR type used for unboxing; currency and
			// fixed point both become decimal, and the date, time and timestamp kinds all become
			// DateTime.
			switch (originalType)
			{
				case WMObjectVariableValueType.WMObjectVariableValueTypeBoolean:
					return typeof(bool);

				case WMObjectVariableValueType.WMObjectVariableValueTypeCurrency:
				case WMObjectVariableValueType.WMObjectVariableValueTypeFixedPoint:
					return typeof(decimal);

				case WMObjectVariableValueType.WMObjectVariableValueTypeFloat:
					return typeof(double);

				case WMObjectVariableValueType.WMObjectVariableValueTypeDate:
				case WMObjectVariableValueType.WMObjectVariableValueTypeTime:
				case WMObjectVariableValueType.WMObjectVariableValueTypeTimeStamp:
					return typeof(DateTime);

				case WMObjectVariableValueType.WMObjectVariableValueTypeInt64:
					return typeof(long);

				case WMObjectVariableValueType.WMObjectVariableValueTypeInteger:
					return typeof(int);

				case WMObjectVariableValueType.WMObjectVariableValueTypeString:
					return typeof(string);
			}

			// Any other attribute type yields null.
			return null;
		}
	}
}
