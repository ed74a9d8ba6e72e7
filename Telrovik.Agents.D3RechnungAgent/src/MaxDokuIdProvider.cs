/*
 * Looks up the largest doku_id in firmen_spezifisch for one document-type code, using a fresh
 * connection per call and returning it as text.
 */
using Telrovik.Utils.Database;
using System;
using System.Data;
using System.Linq;
using System.Text;

namespace Telrovik.Agents.D3RechnungAgent
{
    internal static class MaxDokuIdProvider
    {
        public static string GetInitialMaxDokuId(IDbConnectionFactory dbConnectionFactory, string kennungEingangsrechnung)
        {
            // A null or empty code fails before any connection opens.
            if (string.IsNullOrEmpty(kennungEingangsrechnung)) throw new ArgumentNullException(nameof(kennungEingangsrechnung), "Es ist kein Kürzel für die Dokumentart für Rechnungen in der telroVik-Archivkonfiguration hinterlegt.");

            using(var conn = dbConnectionFactory.GetConnection())
            using (var cmd = conn.CreateCommand())
            {
                cmd.CommandText = string.Concat(
                    "SELECT TOP 1 doku_id ",
                    "FROM firmen_spezifisch f ",
                    "WHERE f.kue_dokuart = @KennungEingangsrechnung ",
                    "ORDER BY f.doku_id DESC");
                // The code is bound as a parameter, not concatenated into the SQL.
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@KennungEingangsrechnung", kennungEingangsrechnung));

                using (var reader = cmd.ExecuteReader())
                {
                    // With no matching row, the caller gets an empty string, never null.
                    return reader.Read() ? reader.GetString(0) : string.Empty;
                }

            }
        }
    }
}
