/*
 * Builds the SQL that selects invoice documents from firmen_spezifisch joined with phys_datei,
 * limited to the configured document type, a resume condition and optional field filters. The two
 * public overloads differ only in condition and sort column: doku_id after a given id, or
 * datum_einbring from a given date. Both pass their parameter to the private overload, which
 * writes the command text and all parameters into the given command.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using Telrovik.BusinessObjects.Archive;
using Telrovik.BusinessObjects.Rechnung;

namespace Telrovik.Agents.D3RechnungAgent
{
	internal static class RechnungQueryGenerator
	{
		public static void ApplyQuery(DbCommand command, D3RechnungConfigurationData configuration, string maxDokuId)
		{
			ApplyQuery(command, configuration, "f.doku_id > @MaxDokuId", "f.doku_id",
				new SqlParameter("@MaxDokuId", maxDokuId));
		}

		public static void ApplyQuery(DbCommand command, D3RechnungConfigurationData configuration, DateTime maxCreationDate)
		{
			ApplyQuery(command, configuration, "d.datum_einbring >= @MaxCreationDate", "d.datum_einbring",
				new SqlParameter("@MaxCreationDate", maxCreationDate));
		}

		private static void ApplyQuery(DbCommand command, D3RechnungConfigurationData configuration, string where, string orderByField, params SqlParameter[] sqlParams)
		{
			if (configuration.DocTypeShort == null)
			{
				throw new ArgumentNullException("DocTypeShort", "Es ist kein Kürzel für die Dokumentart für Rechnungen in der telroVik-Archivkonfiguration hinterlegt.");
			}

			if (string.IsNullOrWhiteSpace(where))
			{
				throw new ArgumentException("\"where\" darf nicht NULL oder ein Leerraumzeichen sein.", nameof(where));
			}

			// Example: a dictionary {X: 3, Y: 1} gives "SELECT f.doku_id, d.datum_einbring,
			// f.dok_dat_feld_1, f.dok_dat_feld_3 FROM ...", since field columns are ordered by
			// number.
			string commandText = "SELECT " + string.Join(", ", GetColumnNames(configuration.PropertyDictionary))
				+ " FROM firmen_spezifisch f"
				+ " INNER JOIN phys_datei d ON f.doku_id = d.doku_id"
				+ " WHERE f.kue_dokuart = @KennungEingangsrechnung"
				+ " AND " + where;

			if (configuration.Filters != null)
			{
				foreach (var filter in configuration.Filters)
				{
					// Each filter key names a field column and its own parameter, e.g. key 5 adds
					// "AND f.dok_dat_feld_5 = @FilterValue5"; the second loop below binds the
					// value under the same name.
					commandText += $" AND f.dok_dat_feld_{filter.Key} = @FilterValue{filter.Key}";
				}
			}
			
			// Ascending order lets RechnungCollector take each row's datum_einbring as the new
			// resume point in sequence.
			commandText += " ORDER BY " + orderByField + " ASC";

			command.CommandText = commandText;

			command.Parameters.Add(new SqlParameter("@KennungEingangsrechnung", configuration.DocTypeShort));
			command.Parameters.AddRange(sqlParams);

			if (configuration.Filters != null)
			{
				foreach (var filter in configuration.Filters)
				{
					command.Parameters.Add(new SqlParameter($"@FilterValue{filter.Key}", filter.Value));
				}
			}
		}

		private static IEnumerable<string> GetColumnNames(Dictionary<string, int> propertyDictionary)
		{
			yield return "f.doku_id";
			yield return "d.datum_einbring";
			foreach (string columnName in GetRechnungColumnNames(propertyDictionary))
			{
				yield return columnName;
			}
		}

		private static IEnumerable<string> GetRechnungColumnNames(Dictionary<string, int> propertyDictionary)
		{
			return propertyDictionary.OrderBy(kvp => kvp.Value).Select(keyValuePair => $"f.dok_dat_feld_{keyValuePair.Value}");
		}
	}
}
