/*
 * Loads a DataSet from an XML schema file and splits its tables into base tables, which supply
 * report rows, and parameter-source tables, which carry the DataSourceParameter annotation, then
 * builds a TableMetadata for each. The constructor reads the schema, copies the dataset's extended
 * properties into Metadata, selects the base tables, then the parameter-source tables, and builds
 * TablesMetadata from both. The two filtered metadata views build a new dictionary from
 * TablesMetadata on every access. Disposing releases the DataSet this reader owns.
 */
using Telrovik.DataModels.Base;
using Telrovik.Utils;
using FastMember;
using Fasterflect;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Telrovik.ReportingDataSource
{
    internal class DataSourceReader : IDisposable
    {
        private bool disposedValue = false;

        public DataSet DataSet { get; } = new DataSet();

        public IDictionary<object, object> Metadata { get; }
        /// <summary>
        /// Base tables come first, then parameter-source tables; both are deferred queries over
        /// DataSet.Tables, so they are evaluated again on each enumeration.
        /// </summary>
        public IEnumerable<DataTable> Tables => BaseTables.Concat(ParamSourceTables);
        public IDictionary<string, TableMetadata> TablesMetadata { get; }
        public IEnumerable<DataTable> BaseTables { get; }
        public IDictionary<string, TableMetadata> BaseTablesMetadata => TablesMetadata
            .Where(t => !t.Value.IsParamSourceTable)
            .ToDictionary(t => t.Key, t => t.Value);
        public IEnumerable<DataTable> ParamSourceTables { get; }
        public IDictionary<string, TableMetadata> ParamSourceTablesMetadata => TablesMetadata
            .Where(t => t.Value.IsParamSourceTable)
            .ToDictionary(t => t.Key, t => t.Value);

        public DataSourceReader(string path)
        {
            DataSet.ReadXmlSchema(path);
            Metadata = DataSet.ExtendedProperties.Cast<DictionaryEntry>().ToDictionary(i => i.Key, i => i.Value);
            // Must run after Metadata is set, because GetBaseTables falls back on the
            // dataset-level BaseTable and BaseType entries.
            BaseTables = GetBaseTables();
            ParamSourceTables = GetParamSourceTables();
            TablesMetadata = Tables.ToDictionary(t => t.TableName, t => new TableMetadata(t));
        }

        private IEnumerable<DataTable> GetBaseTables()
        {
            // Search for ExtendedProp Baseclass or Sql
            var extendedAnnotatedTables = DataSet.Tables.OfType<DataTable>().Where(t =>
                !t.ExtendedProperties.ContainsKey(TableMetadata.ParameterDataSourceKey) &&
                (t.ExtendedProperties.ContainsKey(TableMetadata.BaseTypeKey) ||
                    t.ExtendedProperties.ContainsKey(TableMetadata.SqlQueryKey) ||
                    (t.ExtendedProperties.ContainsKey("BaseTable") && bool.Parse(t.ExtendedProperties["BaseTable"].ToString()))));

            // Annotated tables win; a "BaseTable" table annotation must parse as a bool, or
            // bool.Parse throws. Only when no table is annotated does the dataset-level BaseTable
            // name decide, and the name indexer yields a null element if no table has that name.
            if (extendedAnnotatedTables.Any()) return extendedAnnotatedTables;

            // Searchfor set BaseTable in DataSetAnnotations
            if (Metadata.ContainsKey("BaseTable")) return new[] { DataSet.Tables[(string)Metadata["BaseTable"]] };

            // Search for BaseType in DataSetAnnotations
            if (Metadata.ContainsKey("BaseType"))
            {
                // The BaseType entry must equal a loaded EntityBase type's full name; no match
                // leaves baseType null and skips the loop, while two matches make SingleOrDefault
                // throw.
                Type baseType = AssemblyUtils.GetLoadedTypesDerived<EntityBase>().SingleOrDefault(t => t.FullName.Equals(Metadata["BaseType"]));

                // The search starts with the configured type itself and climbs toward EntityBase.
                while (baseType != null && baseType != typeof(EntityBase))
                {
                    // Tables are matched by simple class name, so the configured type's own table
                    // is preferred over its nearest ancestor's.
                    if (DataSet.Tables.Contains(baseType.Name))
                        return new[] { DataSet.Tables[baseType.Name] };
                    baseType = baseType.BaseType;
                }
            }

            // Otherwise search for 1. Table
            return DataSet.Tables.OfType<DataTable>().Where(t => !t.ExtendedProperties.ContainsKey(TableMetadata.ParameterDataSourceKey)).Take(1);
        }
        private IEnumerable<DataTable> GetParamSourceTables()
        {
            return DataSet.Tables.OfType<DataTable>().Where(t => t.ExtendedProperties.ContainsKey(TableMetadata.ParameterDataSourceKey));
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag turns every Dispose call after the first into a no-op.
            if (!disposedValue)
            {
                if (disposing)
                {
                    DataSet.Dispose();
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
