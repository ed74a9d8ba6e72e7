/*
 * Connects the finance layer to an external accounting system in two directions. Invoices are
 * serialized to XML and sent through a WCF import service. Suppliers, bank accounts, payment types
 * and cost-type flags are read with SQL against Oracle or SQL Server. Every read goes through
 * GetReader, which opens a fresh connection per query and returns a WrappedReader that owns the
 * command and connection and runs the query on first use. WriteRechnung first reads cost-type
 * flags and the supplier's town, then builds the invoice with VarialRechnungGenerator and imports
 * it. ReadOnly suppresses only the import; reads still run.
 */
using Telrovik.DataModels.Rechnung;
using Telrovik.Finance.Common;
using Telrovik.Finance.TransferObjects;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using System.Xml.Serialization;

namespace Telrovik.Finance.Varial
{
    [DisplayName("Varial")]
    public class VarialClient : FiBuClient<VarialConfiguration>
    {
        /// <summary>
        /// Built only by the public constructor; the internal constructor leaves it null and relies
        /// on the supplied import factory instead.
        /// </summary>
        private readonly ChannelFactory<IVarialImport> varialImportChannelFactory;

        /// <summary>
        /// Produces a new, unopened connection for every query; GetReader opens it and
        /// WrappedReader disposes it.
        /// </summary>
        private readonly Func<DbConnection> createDbConnectionFunc;
        /// <summary>
        /// Produces the import client for one ImportData call, which closes or aborts it afterwards
        /// when it is a WCF channel.
        /// </summary>
        private readonly Func<IVarialImport> createVarialImportFunc;

        /// <summary>
        /// Column names in the supplier table, shared by the SELECT list, the search clauses and
        /// the ident lookup.
        /// </summary>
        private const string FieldNameIdentNr = "VENDOR_NUM";
        private const string FieldNameName = "VENDOR_NAME";
        private const string FieldNameStraße = "VENDOR_STR";
        private const string FieldNamePLZ = "VENDOR_ZIP_CODE";
        private const string FieldNameOrt = "VENDOR_CITY";
        private const string FieldNameLand = "VENDOR_COUNTRY";

        /// <summary>
        /// Takes both factories as given and builds no channel factory, so queries and imports use
        /// whatever the caller supplies.
        /// </summary>
        internal VarialClient(VarialConfiguration configuration, Func<DbConnection> createDbConnectionFunc = null, Func<IVarialImport> createVarialImportFunc = null)
            : base(configuration)
        {
            this.createDbConnectionFunc = createDbConnectionFunc;
            this.createVarialImportFunc = createVarialImportFunc;
        }

        public VarialClient(VarialConfiguration configuration) : base(configuration)
        {
            varialImportChannelFactory = CreateVarialImportChannelFactory();
            // A non-empty SQL Server connection string takes precedence; only when it is null or
            // empty is the Oracle connection string used.
            createDbConnectionFunc = () =>
            {
                if (string.IsNullOrEmpty(Configuration.MsSqlConnectionString))
                {
                    return new Oracle.ManagedDataAccess.Client.OracleConnection(Configuration.OracleConnectionString);
                }

                return new SqlConnection(Configuration.MsSqlConnectionString);
            };

            // Each import opens a new channel from the one shared factory.
            createVarialImportFunc = () => varialImportChannelFactory.CreateChannel();
        }

        /// <summary>
        /// Both limits are handed to the generator in WriteRechnung through .Value, which relies on
        /// them being non-null.
        /// </summary>
        public override int? BuchungstextMaxLength => 80;

        public override int? RechnungsnummerMaxLength => 40;

        #region WebService

        /// <summary>
        /// Uses a BasicHttpBinding with default settings against the configured URL.
        /// </summary>
        private ChannelFactory<IVarialImport> CreateVarialImportChannelFactory()
        {
            var myBinding = new BasicHttpBinding();
            var myEndpoint = new EndpointAddress(Configuration.WebserviceURL);
            return new ChannelFactory<IVarialImport>(myBinding, myEndpoint);
        }

        /// <summary>
        /// Sets the login from the configuration before serializing, so the credentials travel
        /// inside the XML payload.
        /// </summary>
        private void ImportData(SingleTransactionType singleTransaction)
        {
            singleTransaction.Login = GetLogin();

            string data = Serialize(singleTransaction);
            ImportData(data);
        }

        private void ImportData(string data)
        {
            // In read-only mode the call returns before any client is created, so nothing is sent
            // and no channel is opened.
            if (Configuration.ReadOnly)
            {
                return;
            }

            var client = createVarialImportFunc.Invoke();

            // A client that is not a WCF channel skips Close and Abort.
            var channel = client as IChannel;

            try
            {
                client.ImportData(data);
                channel?.Close();
            }
            catch
            {
                // Abort is used instead of Close because Close on a faulted WCF channel throws and
                // would hide the original exception, which is rethrown unchanged.
                channel?.Abort();
                throw;
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Converts an object to a XML string.
        /// </summary>
        /// <param name="toSerialize">The object to serialize.</param>
        /// <returns>A XML string that represents the object.</returns>
        private static string Serialize(object toSerialize)
        {
            // The serializer is built for the runtime type, so the object serializes with its
            // actual members.
            var serializer = new XmlSerializer(toSerialize.GetType());
            using (var stringWriter = new UTF8StringWriter(Encoding.UTF8))
            {
                serializer.Serialize(stringWriter, toSerialize);
                return stringWriter.ToString();
            }
        }

        /// <summary>
        /// A plain StringWriter reports UTF-16, which XmlSerializer writes into the XML
        /// declaration; overriding Encoding makes the declaration say UTF-8 instead.
        /// </summary>
        private sealed class UTF8StringWriter : StringWriter
        {
            public UTF8StringWriter(Encoding encoding)
            {
                Encoding = encoding;
            }

            public override Encoding Encoding { get; }
        }

        /// <summary>
        /// The port is sent as text; a null port becomes an empty string, since a nullable int
        /// without a value returns empty from ToString.
        /// </summary>
        private LoginType GetLogin() => new LoginType
        {
            Hostname = Configuration.WebserviceHost,
            Port = Configuration.WebservicePort.ToString(),
            User = Configuration.WebserviceUser,
            Password = Configuration.WebservicePassword
        };

        #endregion

        #region Rechnungen

        /// <summary>
        /// Skips the generator and imports a prepared InvoiceDataType as the single item of a
        /// transaction.
        /// </summary>
        internal void ImportRechnung(InvoiceDataType rechnung)
        {
            var varialTransaction = new SingleTransactionType { Invoice = rechnung };
            ImportData(varialTransaction);
        }

        public override void WriteRechnung(Rechnung rechnung, decimal? exchangeRate)
        {
            // Without a namespace for the ledger tables, no cost types are excluded.
            var ignoredNumbers = Enumerable.Empty<string>();
            if (!string.IsNullOrEmpty(Configuration.VarialNamespace))
            {
                // Keeps the cost-type numbers whose flag is not 'T'. Numbers the query does not
                // find are absent from the dictionary and so are not ignored.
                ignoredNumbers = GetKArtKoReIndicator(rechnung.CurrentAufteilungen.Select(a => a.Kostenart.Nummer).ToArray())
                    .Where(e => !e.Value)
                    .Select(e => e.Key);
            }
            // The payee's town is the supplier's town in the supplier data; without an ident
            // number or the supplier namespace it is left out.
            var town = rechnung.IdentNr == null || string.IsNullOrEmpty(Configuration.BankNamespace) ? null : GetKreditor(rechnung.IdentNr.Value)?.Ort;
            var rechnungConverter = new VarialRechnungGenerator(rechnung,
                exchangeRate,
                Configuration,
                ignoredNumbers,
                RechnungsnummerMaxLength.Value,
                BuchungstextMaxLength.Value,
                town);
            var varialRechnung = rechnungConverter.GenerateRechnung();

            // Only communication failures are wrapped in PostFailedException; serialization errors
            // and other exceptions propagate unchanged.
            try
            {
                ImportRechnung(varialRechnung);
            }
            catch (CommunicationException e)
            {
                throw new PostFailedException(e);
            }
        }

        #endregion

        #region Konten

        /// <summary>
        /// This is an iterator, so the query runs only when the result is enumerated. The reader
        /// and its connection are disposed when enumeration ends or the enumerator is disposed.
        /// Rows are the bank entries of the company's top-level non-customer account with this
        /// code.
        /// </summary>
        public override IEnumerable<Konto> FindKontos(int identNr)
        {
            var query = $"SELECT b.OTHERREFERENCE, b.SWIFT, b.ISDEFAULT " +
                $"FROM {Configuration.VarialNamespace}.PERSACCBANKADR_T b " +
                $"JOIN {Configuration.VarialNamespace}.PERSONALACCOUNT_T a ON b.OIDPERSONALACC = a.OBJECTID " +
                $"JOIN {Configuration.VarialNamespace}.COMPANY_T c ON a.OIDCOMPANY = c.OBJECTID " +
                $"WHERE a.ISCUSTOMER = 'F' " +
                $"AND a.OIDPARENTACCOUNT IS NULL " +
                $"AND c.CODE = :companyId " +
                $"AND a.CODE = :identNr " +
                $"AND b.OTHERREFERENCE IS NOT NULL";
            // Keeps only rows whose validity window contains the current database time; a null
            // bound counts as open.
            if (Configuration.BankExcludeInvalidated)
            {
                query += $" AND (b.VALIDFROM is null OR b.VALIDFROM <= current_timestamp) " +
                    $"AND (b.VALIDUNTIL is null OR b.VALIDUNTIL >= current_timestamp)";
            }
            // Names match the ':' markers; GetReader turns them into '@' for SQL Server.
            var parameters = new (string, object)[] { ("companyId", Configuration.CompanyId), ("identNr", identNr) };
            using (var reader = GetReader(query, parameters))
            {
                while (reader.Read())
                {
                    // IBAN comes from OTHERREFERENCE and BIC from SWIFT; database nulls stay null.
                    var iban = reader.IsDBNull(0) ? null : reader.GetString(0);
                    var bic = reader.IsDBNull(1) ? null : reader.GetString(1);
                    // IsPreferred is true only for the text 'T'; any other value means false.
                    yield return new Konto
                    {
                        Ident = identNr,
                        IBAN = iban,
                        BIC = bic,
                        IsPreferred = reader.GetString(2) == "T"
                    };
                }
            }
        }

        /// <summary>
        /// Returns true only when exactly one account row exists and its payment type is known.
        /// Example: type 1 sets value true and returns true; type 2 or 9 sets false and returns
        /// true; type 5 returns false with value false; a second matching row returns false
        /// whatever the first held.
        /// </summary>
        public override bool TryGetInternalPaymentSetting(int identNr, out bool value)
        {
            var query = $"SELECT PAYMENTTYPE " +
                    $"FROM {Configuration.VarialNamespace}.PERSONALACCOUNT_T a " +
                    $"JOIN {Configuration.VarialNamespace}.COMPANY_T c ON a.OIDCOMPANY = c.OBJECTID " +
                    $"WHERE c.CODE = :companyId " +
                    $"AND a.CODE = :identnr " +
                    $"AND a.ISCUSTOMER='F' " +
                    $"AND a.OIDPARENTACCOUNT IS NULL";
            var parameters = new (string, object)[] { ("companyId", Configuration.CompanyId), ("identnr", identNr) };
            using (var reader = GetReader(query, parameters))
            {
                var foundValue = false;
                value = false;
                if (reader.Read())
                {
                    // PAYMENTTYPE is read as a decimal and truncated to int before the switch.
                    switch ((int)reader.GetDecimal(0))
                    {
                        case 1: // EFT
                            value = true;
                            foundValue = true;
                            break;

                        case 2: // Cheque
                        case 9: // ACH
                            value = false;
                            foundValue = true;
                            break;
                    }
                }

                // The second Read checks that the account is unique; short-circuit evaluation
                // means it runs only after a known type was found.
                return foundValue && !reader.Read();
            }
        }

        #endregion

        /// <summary>
        /// Maps each cost-type number to whether costing is enabled for it in the configured
        /// company. Example: ["4000", "4100"] gives parameters KArt0 and KArt1 and the clause
        /// IN(:KArt0,:KArt1); if only 4000 has a row, the result holds just 4000. Empty input
        /// returns an empty dictionary without touching the database, which also avoids an empty IN
        /// list.
        /// </summary>
        public Dictionary<string, bool> GetKArtKoReIndicator(string[] kArtNumbers)
        {
            var result = new Dictionary<string, bool>();
            if (kArtNumbers.Any())
            {
                var queryParameters = new List<(string key, object value)>();
                for (var i = 0; i < kArtNumbers.Count(); i++)
                {
                    // One named parameter per number keeps the values out of the SQL text.
                    queryParameters.Add(($"KArt{i}", kArtNumbers[i]));
                }
                var query = $"SELECT NOMLEDGERITEM_T.CODE, NLITEMCOMPANYSET_T.HASCOSTING " +
                    $"FROM { Configuration.VarialNamespace}.NOMLEDGERITEM_T " +
                    $"JOIN { Configuration.VarialNamespace}.NLITEMCOMPANYSET_T " +
                    $"ON { Configuration.VarialNamespace}.NOMLEDGERITEM_T.OBJECTID = { Configuration.VarialNamespace}.NLITEMCOMPANYSET_T.OIDNOMLEDGERITEM " +
                    $"JOIN { Configuration.VarialNamespace}.COMPANY_T " +
                    $"ON { Configuration.VarialNamespace}.COMPANY_T.OBJECTID = { Configuration.VarialNamespace}.NLITEMCOMPANYSET_T.OIDCOMPANY " +
                    $"WHERE NOMLEDGERITEM_T.CODE IN({string.Join(",", queryParameters.Select(p => $":{p.key}"))}) " +
                    $"AND COMPANY_T.CODE = :CompanyId";
                // Added after the IN list is built, so CompanyId does not appear inside it.
                queryParameters.Add(("CompanyId", Configuration.CompanyId));
                using (var reader = GetReader(query, queryParameters.ToArray()))
                {
                    while (reader.Read())
                    {
                        var kArtNumber = reader.GetString(0);
                        // 'T' marks costing as enabled; any other text counts as false.
                        var koReIndicator = reader.GetString(1) == "T";
                        result.Add(kArtNumber, koReIndicator);
                    }
                }
            }

            return result;
        }

        #region Kreditoren

        /// <summary>
        /// Each search term adds an AND group in which any chosen field may match, so every term
        /// must match somewhere. Example: terms ["mül", "12"] with Name and PLZ give AND
        /// (LOWER(VENDOR_NAME) LIKE LOWER(:searchTerm0) OR VENDOR_ZIP_CODE LIKE :searchTerm0) AND
        /// (… :searchTerm1), with values "%mül%" and "%12%". No terms or no fields leave only the
        /// company filter.
        /// </summary>
        public override IEnumerable<Kreditor> FindKreditors(IEnumerable<string> searchTerms, KreditorSearchField searchFields)
        {
            var builder = new StringBuilder(KreditorBaseQuery);

            if (searchTerms.Any() && !searchFields.Equals(KreditorSearchField.None))
            {
                // Yields column names in a fixed order, one per selected flag.
                IEnumerable<string> GetSearchFields()
                {
                    if (searchFields.HasFlag(KreditorSearchField.IdentNr)) yield return FieldNameIdentNr;
                    if (searchFields.HasFlag(KreditorSearchField.Name)) yield return FieldNameName;
                    if (searchFields.HasFlag(KreditorSearchField.Straße)) yield return FieldNameStraße;
                    if (searchFields.HasFlag(KreditorSearchField.PLZ)) yield return FieldNamePLZ;
                    if (searchFields.HasFlag(KreditorSearchField.Ort)) yield return FieldNameOrt;
                    if (searchFields.HasFlag(KreditorSearchField.Land)) yield return FieldNameLand;
                }

                for (var i = 0; i < searchTerms.Count(); i++)
                {
                    builder.Append(" AND (");
                    builder.Append(string.Join(" OR ", GetSearchFields().Select(ConvertToSearchClause)));
                    builder.Append(")");

                    // Ident and postcode are matched exactly as typed; the other fields are
                    // lowered on both sides for case-insensitive matching. The local function
                    // captures the current i, and string.Join consumes it within the same
                    // iteration.
                    string ConvertToSearchClause(string c) => c == FieldNameIdentNr || c == FieldNamePLZ ? $"{c} LIKE :searchTerm{i}" : $"LOWER({c}) LIKE LOWER(:searchTerm{i})";
                }
            }

            // Terms are wrapped in '%' for substring matching. The index matches the parameter
            // names built in the loop above.
            var wildcardSearchTerms = searchTerms.Select((t, i) => ($"searchTerm{i}", (object)$"%{t}%"));
            var parameters = wildcardSearchTerms.Append(("companyId", Configuration.CompanyId));

            using (var reader = GetReader(builder.ToString(), parameters.ToArray()))
            {
                while (reader.Read())
                {
                    yield return ReadKreditor(reader);
                }
            }
        }

        /// <summary>
        /// Returns the first matching row, or null when no supplier has this ident in the company.
        /// </summary>
        public override Kreditor GetKreditor(int identNr)
        {
            var query = $"{KreditorBaseQuery} AND {FieldNameIdentNr} = :identNr";
            var args = new (string, object)[] { ("companyId", Configuration.CompanyId), ("identNr", identNr) };
            using (var reader = GetReader(query, args))
            {
                return reader.Read() ? ReadKreditor(reader) : null;
            }
        }

        /// <summary>
        /// Ends with the company filter, so callers append further conditions with AND. The column
        /// order here fixes the indexes ReadKreditor reads.
        /// </summary>
        private string KreditorBaseQuery => $"SELECT {FieldNameIdentNr}, {FieldNameName}, {FieldNameStraße}, {FieldNamePLZ}, {FieldNameOrt}, {FieldNameLand} " +
            $"FROM {Configuration.BankNamespace}.CC_VENDORS " +
            $"WHERE COMPANY_NUM = :companyId";

        private static Kreditor ReadKreditor(IDataRecord dataRecord)
        {
            // Null columns become empty strings, so every text property is non-null.
            string GetColumn(int column) => dataRecord.IsDBNull(column) ? string.Empty : dataRecord.GetString(column);
            // A non-numeric ident yields 0; leading zeros parse, so "00001234" becomes 1234.
            if (!int.TryParse(GetColumn(0), out var identNr))
            {
                identNr = 0;
            }

            return new Kreditor
            {
                IdentNr = identNr,
                Name = GetColumn(1),
                Straße = GetColumn(2),
                PLZ = GetColumn(3),
                Ort = GetColumn(4),
                Land = GetColumn(5),
            };
        }

        #endregion

        #region DB Access

        /// <summary>
        /// Opens a new connection per call and hands ownership of it and the command to the
        /// returned reader. Callers must dispose the reader to close the connection. The query
        /// itself runs only on first use of the reader.
        /// </summary>
        private WrappedReader GetReader(string commandText, params (string name, object value)[] parameters)
        {
            var connection = createDbConnectionFunc.Invoke();
            connection.Open();

            var command = connection.CreateCommand();
            command.CommandText = commandText;
            // Queries are written with ':' markers; SQL Server needs '@', so every ':' in the text
            // is replaced.
            if (command is SqlCommand)
            {
                command.CommandText = command.CommandText.Replace(':', '@');
            }
            foreach (var (name, value) in parameters)
            {
                var parameter = command.CreateParameter();
                parameter.ParameterName = name;
                parameter.Value = value;
                command.Parameters.Add(parameter);
            }

            return new WrappedReader(command);
        }

        /// <summary>
        /// Delegates every member to an inner reader that it creates on first access. On disposal
        /// it also disposes the command and its connection.
        /// </summary>
        private class WrappedReader : DbDataReader
        {
            private readonly DbCommand command;
            private DbDataReader reader;

            public WrappedReader(DbCommand command)
            {
                this.command = command ?? throw new ArgumentNullException(nameof(command));
                // ODP.NET binds parameters by position unless BindByName is set. Some queries
                // reuse a name several times or add parameters in another order than the text,
                // such as companyId coming last in FindKreditors.
                if (command is Oracle.ManagedDataAccess.Client.OracleCommand oracleCommand)
                {
                    oracleCommand.BindByName = true;
                }
            }

            /// <summary>
            /// Executes the command on first access and caches the reader, so the query runs on the
            /// first Read or property call.
            /// </summary>
            private DbDataReader Reader => reader ?? (reader = command.ExecuteReader());

            public override int Depth => Reader.Depth;

            public override int FieldCount => Reader.FieldCount;

            public override bool HasRows => Reader.HasRows;

            public override bool IsClosed => Reader.IsClosed;

            public override int RecordsAffected => Reader.RecordsAffected;

            public override object this[string name] => Reader[name];

            public override object this[int ordinal] => Reader[ordinal];

            public override string GetDataTypeName(int ordinal) => Reader.GetDataTypeName(ordinal);

            public override System.Collections.IEnumerator GetEnumerator() => Reader.GetEnumerator();

            public override Type GetFieldType(int ordinal) => Reader.GetFieldType(ordinal);

            public override string GetName(int ordinal) => Reader.GetName(ordinal);

            public override int GetOrdinal(string name) => Reader.GetOrdinal(name);

            public override bool GetBoolean(int ordinal) => Reader.GetBoolean(ordinal);

            public override byte GetByte(int ordinal) => Reader.GetByte(ordinal);

            public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => Reader.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);

            public override char GetChar(int ordinal) => Reader.GetChar(ordinal);

            public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => Reader.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);

            public override DateTime GetDateTime(int ordinal) => Reader.GetDateTime(ordinal);

            public override decimal GetDecimal(int ordinal) => Reader.GetDecimal(ordinal);

            public override double GetDouble(int ordinal) => Reader.GetDouble(ordinal);

            public override float GetFloat(int ordinal) => Reader.GetFloat(ordinal);

            public override Guid GetGuid(int ordinal) => Reader.GetGuid(ordinal);

            public override short GetInt16(int ordinal) => Reader.GetInt16(ordinal);

            public override int GetInt32(int ordinal) => Reader.GetInt32(ordinal);

            public override long GetInt64(int ordinal) => Reader.GetInt64(ordinal);

            public override string GetString(int ordinal) => Reader.GetString(ordinal);

            public override object GetValue(int ordinal) => Reader.GetValue(ordinal);

            public override int GetValues(object[] values) => Reader.GetValues(values);

            public override bool IsDBNull(int ordinal) => Reader.IsDBNull(ordinal);

            public override bool NextResult() => Reader.NextResult();

            public override bool Read() => Reader.Read();

            #region IDisposable Support

            private bool disposedValue = false;

            /// <summary>
            /// Disposes the inner reader only if the query ran, then the command and the connection
            /// taken from it. The flag makes repeated calls do nothing.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                base.Dispose(disposing);
                if (!disposedValue)
                {
                    if (disposing)
                    {
                        if (reader != null)
                        {
                            reader.Dispose();
                        }
                        // The connection is taken from the command before the command is disposed.
                        var connection = command.Connection;
                        command.Dispose();
                        connection.Dispose();
                    }

                    disposedValue = true;
                }
            }
            #endregion
        }

        #endregion
    }

    /// <summary>
    /// Equality and hashing use the properties declared in this class.
    /// </summary>
    public class VarialConfiguration : FiBuConfiguration
    {
        /// <summary>
        /// When non-empty, SQL Server is used and OracleConnectionString is ignored.
        /// </summary>
        public string MsSqlConnectionString { get; set; }
        public string OracleConnectionString { get; set; }
        public string WebserviceURL { get; set; }
        public string WebserviceHost { get; set; }
        public string WebserviceUser { get; set; }
        public string WebservicePassword { get; set; }
        public int? WebservicePort { get; set; }
        public string CompanyId { get; set; }
        public string DocumentType { get; set; }
        public string GutschriftDocumentType { get; set; }
        /// <summary>
        /// Schema of the supplier table; WriteRechnung skips the town lookup when it is empty.
        /// </summary>
        public string BankNamespace { get; set; }
        public bool BankExcludeInvalidated { get; set; }
        /// <summary>
        /// Schema of the ledger, bank and company tables; WriteRechnung queries cost-type flags
        /// only when it is set.
        /// </summary>
        public string VarialNamespace { get; set; }
        /// <summary>
        /// Blocks only the web-service import; database reads still run.
        /// </summary>
        public bool ReadOnly { get; set; }

        public List<int> OutputTaxCodes { get; set; }

        /// <summary>
        /// OutputTaxCodes is compared by reference, since List&lt;int&gt; has no value equality, so
        /// separate lists with equal contents make configurations unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is VarialConfiguration configuration &&
                   MsSqlConnectionString == configuration.MsSqlConnectionString &&
                   OracleConnectionString == configuration.OracleConnectionString &&
                   WebserviceURL == configuration.WebserviceURL &&
                   WebserviceHost == configuration.WebserviceHost &&
                   WebserviceUser == configuration.WebserviceUser &&
                   WebservicePassword == configuration.WebservicePassword &&
                   WebservicePort == configuration.WebservicePort &&
                   CompanyId == configuration.CompanyId &&
                   DocumentType == configuration.DocumentType &&
                   GutschriftDocumentType == configuration.GutschriftDocumentType &&
                   BankNamespace == configuration.BankNamespace &&
                   BankExcludeInvalidated == configuration.BankExcludeInvalidated &&
                   VarialNamespace == configuration.VarialNamespace &&
                   ReadOnly == configuration.ReadOnly &&
                   EqualityComparer<List<int>>.Default.Equals(OutputTaxCodes, configuration.OutputTaxCodes);
        }

        public override int GetHashCode()
        {
            // Combines the same properties in the same order as Equals, so equal configurations
            // get equal hashes.
            var hashCode = 1806156127;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(MsSqlConnectionString);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(OracleConnectionString);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(WebserviceURL);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(WebserviceHost);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(WebserviceUser);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(WebservicePassword);
            hashCode = hashCode * -1521134295 + WebservicePort.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(CompanyId);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(DocumentType);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(GutschriftDocumentType);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(BankNamespace);
            hashCode = hashCode * -1521134295 + BankExcludeInvalidated.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(VarialNamespace);
            hashCode = hashCode * -1521134295 + ReadOnly.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<List<int>>.Default.GetHashCode(OutputTaxCodes);
            return hashCode;
        }
    }
}
