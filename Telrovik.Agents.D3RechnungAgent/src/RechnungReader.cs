/*
 * Turns one database row into a RechnungDto, using the property dictionary that maps each DTO
 * property name to a dok_dat_feld column number. Most entries are converted to the property's type
 * and set by name through a FastMember accessor. Two marker keys only decide whether Betrag is
 * negated, and IsNetto is taken from the first letter of the text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Telrovik.BusinessObjects.Archive;
using Telrovik.BusinessObjects.Rechnung;
using FastMember;

namespace Telrovik.Agents.D3RechnungAgent
{
	internal class RechnungReader
	{
		private readonly Dictionary<string, int> propertyDictionary;
		private readonly TypeAccessor rechnungDtoTypeAccessor;
		private readonly Dictionary<string, Type> propertyTypeMapping;

		public RechnungReader(Dictionary<string, int> propertyDictionary)
		{
			this.propertyDictionary = propertyDictionary;
			rechnungDtoTypeAccessor = TypeAccessor.Create(typeof(RechnungDto));
			propertyTypeMapping = typeof(RechnungDto).GetProperties().ToDictionary(p => p.Name, p => p.PropertyType);
		}

		public RechnungDto ReadRechnung(IDataRecord dataRecord)
		{
			// Applied once when either marker matched: a Betrag of 100 becomes -100, even when
			// both matched, since negate is only a flag.
			int faktorSign = -1;
			bool negate = false;
			
			var result = new RechnungDto();
			string docId = (string) dataRecord["doku_id"];
			result.ArchiveData = new D3ArchiveData { DocumentIds = new[] {docId} };
			
			foreach (KeyValuePair<string, int> entry in propertyDictionary)
			{
				string key = entry.Key;
				// Columns are looked up without the "f." alias, as the result set names them.
				object dataValue = dataRecord[$"dok_dat_feld_{entry.Value}"];
				if (key == "E028453E")
				{
					if (dataValue.ToString().ToUpper().StartsWith("J"))
					{
						negate = true;
					}
				}
				else if (key == "81A3B9E3")
				{
					if (dataValue.ToString().ToUpper().StartsWith("G"))
					{
						negate = true;
					}
				}
				else if (key == "IsNetto")
				{
					rechnungDtoTypeAccessor[result, key] = dataValue.ToString().ToUpper().StartsWith("N");
				}
				else
				{
					// Any other key must be a RechnungDto property name, otherwise this lookup
					// throws KeyNotFoundException.
					Type type = propertyTypeMapping[key];
					rechnungDtoTypeAccessor[result, key] = ConvertValue(dataValue, type);
				}
			}

			if (negate)
			{
				result.Betrag *= faktorSign;
			}

			// Without a configured CreatedAt field, the archive's insertion date is used.
			if (!propertyDictionary.Keys.Contains("CreatedAt"))
			{
				result.CreatedAt = (DateTime) dataRecord["datum_einbring"];
			}

			return result;
		}

		private static object ConvertValue(object value, Type type)
		{
			// For a property such as int?, the target becomes int, because Convert.ChangeType does
			// not accept Nullable types.
			var conversionType = Nullable.GetUnderlyingType(type) ?? type;
			// Checked before the DBNull test, so NULL maps to Unbestimmt and only a value starting
			// with "j" maps to ExternalProvider.
			if (type == typeof(PaymentMethod))
			{
				string paymentMethodString = value as string;
				if (paymentMethodString != null && paymentMethodString.ToLower().StartsWith("j"))
					return PaymentMethod.ExternalProvider;
				return PaymentMethod.Unbestimmt;
			}
			if (value is DBNull)
			{
				return null;
			}
			if (value.GetType() == type)
			{
				return value;
			}
			return Convert.ChangeType(value, conversionType);
		}
	}
}
