/*
 * Reads the latest datum_einbring in phys_datei, the point from which RechnungCollector's date
 * query can continue.
 */
using System;
using System.Data.Common;
using Telrovik.Utils.Database;

namespace Telrovik.Agents.D3RechnungAgent
{
	internal static class DatabaseUtils
	{
		public static DateTime GetMaxCreationDate(IDbConnectionFactory dbConnectionFactory)
		{
			using (var connection = dbConnectionFactory.GetConnection())
			using (var command = connection.CreateCommand())
			{
				command.CommandText = "SELECT MAX(datum_einbring) FROM phys_datei";
				using (var reader = command.ExecuteReader())
				{
					// An empty table or a NULL maximum yields default(DateTime), which
					// RechnungCollector treats as no known date and answers with its doku_id
					// query.
					return reader.Read() && !reader.IsDBNull(0) ? reader.GetDateTime(0) : default(DateTime);
				}
			}
		}
	}
}
