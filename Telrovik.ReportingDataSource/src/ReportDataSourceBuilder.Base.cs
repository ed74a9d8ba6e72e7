/*
 * Static entry points that read a data source definition file with DataSourceReader and turn its
 * tables into queries, parameter data sources or a filled DataSet. Tables are normally built by
 * the private BuildQuery dispatcher. It runs a table's raw SQL when the metadata has one;
 * otherwise it closes the generic BuildQuery<T> over the table's base type by reflection and
 * delegates to ReportDataSourceBuilder<T>. Within one call, the tables share one
 * RepositoryProvider and one report item dictionary. BuildDataSet is the exception: it makes a
 * fresh provider for each table but still shares the report items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using Telrovik.ReportingDataSource.Helpers;
using Telrovik.Repository;
using Telrovik.Utils;
using Telrovik.Utils.AnonymousTypes;
using Telrovik.DataAccessLayer;
using Telrovik.DataAccessLayer.Helpers;

namespace Telrovik.ReportingDataSource
{
	public abstract partial class ReportDataSourceBuilder
	{
		internal const string TypeNameKey = "__TypeName"; 
		
		public abstract IQueryable BuildQuery(bool splitUnion = false);

		/// <summary>
		/// Iterator method: the file check, the reader and the shared provider only run once
		/// enumeration starts, so a missing file throws on the first MoveNext, not at the call, and
		/// each table's query is built lazily in turn.
		/// </summary>
		public static IEnumerable<IQueryable> BuildQueries(string xsdPath, IDictionary<string, object> parameters = null)
		{
			if (!File.Exists(xsdPath)) throw new FileNotFoundException("Die Datenquellendefinitionsdatei wurde nicht gefunden.", xsdPath);
			if (parameters == null) parameters = new Dictionary<string, object>();

			var reader = new DataSourceReader(xsdPath);
			var repositoryProvider = new RepositoryProvider();
			var reportItems = new Dictionary<string, object>();
			foreach (DataTable table in reader.BaseTables)
			{
				yield return BuildQuery(reader, table.TableName, parameters, repositoryProvider, reportItems);
			}
		}

		public static IQueryable BuildQuery<T>(string xsdPath, RepositoryProvider repositoryProvider, IDictionary<string, object> parameters = null)
		{
			if (!File.Exists(xsdPath)) throw new FileNotFoundException("Die Datenquellendefinitionsdatei wurde nicht gefunden.", xsdPath);
			if (parameters == null) parameters = new Dictionary<string, object>();

			var reader = new DataSourceReader(xsdPath);
			// Single: the definition must contain exactly one base table.
			var table = reader.BaseTables.Single();
			// Closes the private generic BuildQuery<T> over T and goes straight to
			// ReportDataSourceBuilder<T>, bypassing the SQL branch; MakeGenericMethod rejects a T
			// not derived from EntityBase, and a fresh report item dictionary is used.
			return AssemblyUtils.GetGenericMethod(() => BuildQuery<Telrovik.DataModels.Base.EntityBase>(null, null, null, null, null)).MakeGenericMethod(typeof(T)).Invoke(null, new object[] { reader, table.TableName, parameters, repositoryProvider, new Dictionary<string, object>() }) as IQueryable;
		}

		/// <summary>
		/// Lazy like BuildQueries; each parameter source table's query is built without report
		/// parameters.
		/// </summary>
		public static IEnumerable<ParameterDataSource> GetParameterDataSources(string xsdPath)
		{
			if (!File.Exists(xsdPath)) throw new FileNotFoundException("Die Datenquellendefinitionsdatei wurde nicht gefunden.", xsdPath);

			var reader = new DataSourceReader(xsdPath);
			var repositoryProvider = new RepositoryProvider();
			var reportItems = new Dictionary<string, object>();
			foreach (DataTable table in reader.ParamSourceTables)
			{
				TableMetadata metadata = reader.TablesMetadata[table.TableName];
				var keyType = metadata.ParameterSourceKeyColumn.Type;
				var query = BuildQuery(reader, table.TableName, null, repositoryProvider, reportItems);

				// Only int, string and DateTime keys are handled; any other key type throws when
				// that table is reached, after earlier tables were already yielded.
				if (keyType == typeof(int))
				{
					yield return
							new ParameterDataSource<int>(
									metadata.Parameters, query, metadata.ParameterSourceKeyColumn.Name,
									metadata.ParameterSourceDescriptionColumn?.Name);
				}
				else if (keyType == typeof(string))
				{
					yield return
							new ParameterDataSource<string>(
									metadata.Parameters, query, metadata.ParameterSourceKeyColumn.Name,
									metadata.ParameterSourceDescriptionColumn?.Name);
				}
				else if (keyType == typeof(DateTime))
				{
					yield return
							new ParameterDataSource<DateTime>(
									metadata.Parameters, query, metadata.ParameterSourceKeyColumn.Name,
									metadata.ParameterSourceDescriptionColumn?.Name);
				}
				else
				{
					throw new ArgumentOutOfRangeException("keyType", $"Für den Typ '{keyType.Name}' können keine Parameterdatenquellen erzeugt werden.");
				}
			}
		}

		public static DataSet BuildDataSet(string xsdPath, IDictionary<string, object> parameters = null)
		{
			if (!File.Exists(xsdPath)) throw new FileNotFoundException("Die Datenquellendefinitionsdatei wurde nicht gefunden.", xsdPath);
			if (parameters == null) parameters = new Dictionary<string, object>();

			var reportItems = new Dictionary<string, object>();
			var reader = new DataSourceReader(xsdPath);
			foreach (DataTable table in reader.BaseTables)
			{
				TableMetadata metadata = reader.BaseTablesMetadata[table.TableName];
				// A new provider for each table, while reportItems is shared across all tables of
				// the file.
				var repositoryProvider = new RepositoryProvider();
				// Tables marked NoUnion are built by a SplittedUnionDataSourceBuilder closed over
				// the base type, created through its single constructor with the reader and table
				// name and used through its non-generic base class.
				if (table.ExtendedProperties.ContainsKey("NoUnion"))
				{
					var baseType = metadata.BaseType;
					var constructorInfo =
							typeof(SplittedUnionDataSourceBuilder<>).MakeGenericType(baseType)
							.GetConstructors()
							.Single();
					var splittedUnionDatasourceBuilder = (SplittedUnionDataSourceBuilder)constructorInfo.Invoke(new object[]
					{ 
						reader,
						table.TableName
					});
					new ObjectPropertyAdapter(metadata, splittedUnionDatasourceBuilder.BuildQuery(parameters, repositoryProvider, reportItems)).Fill(reader.DataSet);
				}
				else
				{
					var query = BuildQuery(reader, table.TableName, parameters, repositoryProvider, reportItems);
					new ObjectPropertyAdapter(metadata, query).Fill(reader.DataSet);
				}

				// The transformer runs only after Fill and receives the table together with the
				// same parameters.
				if (metadata.Transformer != null)
				{
					metadata.Transformer.Transform(table, parameters);;
				}
			}

			// The reader's own DataSet is returned, holding the tables filled above.
			return reader.DataSet;
		}

		private static IQueryable BuildQuery(DataSourceReader reader, string tableName, IDictionary<string, object> parameters,
		RepositoryProvider repositoryProvider, IDictionary<string, object> reportItems)
		{
			// A table with an SQL query runs as raw SQL; the provider and reportItems are not used
			// on that path.
			if (reader.TablesMetadata[tableName].HasSqlQuery)
			{
				return BuildSqlQuery(reader, tableName, parameters);
			}

			return BuildQuery(reader, reader.TablesMetadata[tableName].BaseType, tableName, parameters,
					repositoryProvider, reportItems);
		}

		/// <summary>
		/// Runs the table's SQL query with the report parameters as SQL parameters of the same
		/// names, made by the database connection's provider. Each row becomes an object with one
		/// property per column of the table.
		/// </summary>
		private static IQueryable BuildSqlQuery(DataSourceReader reader, string tableName, IDictionary<string, object> parameters)
		{
			var metadata = reader.TablesMetadata[tableName];
			// Columns without a Type get no property, and the row type is created with a default
			// constructor.
			var rowType = AnonymousTypeUtils.CreateType(metadata.Columns.Where(c => c.Type != null).ToPropertyDefinitions(c => c.Name, c => c.Type), withDefaultConstructor: true);
			object[] sqlParameters;
			// The context is used only to create provider-specific parameter objects and is
			// disposed before the SQL runs.
			using (var context = new CoreContext())
				sqlParameters = (parameters ?? new Dictionary<string, object>()).Select(p => (object)context.CreateParameter(p.Key, p.Value)).ToArray();
			// Closes RepositoryHelper.ExecuteSql over the generated row type and invokes it with
			// the SQL text and the parameter array.
			var rows = (IEnumerable)AssemblyUtils.GetGenericMethod(() => RepositoryHelper.ExecuteSql<object>(null), rowType).Invoke(null, new object[] { metadata.SqlQuery, sqlParameters });
			// Further query operators on this queryable run in memory over the returned rows, not
			// in the database.
			return rows.AsQueryable();
		}

		private static IQueryable BuildQuery(DataSourceReader reader, Type baseType, string tableName,
		IDictionary<string, object> parameters, RepositoryProvider repositoryProvider,
		IDictionary<string, object> reportItems)
		{
			// baseType comes from the table metadata at runtime and must derive from EntityBase,
			// or MakeGenericMethod throws.
			return
					AssemblyUtils.GetGenericMethod(
							() => BuildQuery<Telrovik.DataModels.Base.EntityBase>(reader, tableName, parameters, repositoryProvider, reportItems), baseType).Invoke(null,
							new object[]
							{
								reader,
								tableName,
								parameters,
								repositoryProvider,
								reportItems
							}) as IQueryable;
		}

		private static IQueryable BuildQuery<T>(DataSourceReader reader, string tableName,
		IDictionary<string, object> parameters, RepositoryProvider repositoryProvider,
		IDictionary<string, object> reportItems) where T : Telrovik.DataModels.Base.EntityBase
		{
			return new ReportDataSourceBuilder<T>(reader, tableName, parameters, reportItems, null, null, repositoryProvider).BuildQuery(false);
		}
	}
}
