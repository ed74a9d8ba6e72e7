// Stand-in for an Entity Framework 6 provider for PostgreSQL (in place of SQL Server's EntityFramework.SqlServer):
// the migration SQL generator used by code-first (automatic) migrations.
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Migrations.Model;
using System.Data.Entity.Migrations.Sql;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace EntityFramework6.PostgreSql
{
    public class PostgreSqlMigrationSqlGenerator : MigrationSqlGenerator
    {
        private List<MigrationStatement> statements;

        public override IEnumerable<MigrationStatement> Generate(IEnumerable<MigrationOperation> migrationOperations, string providerManifestToken)
        {
            // This stub ignores providerManifestToken and always builds a new
            // PostgreSqlProviderManifest, whereas SQL Server's generator uses the token to get its
            // provider manifest and pick the server version it writes SQL for. A null
            // migrationOperations also fails only when the foreach below runs, with a
            // NullReferenceException, where SQL Server's generator checks its arguments first and
            // throws ArgumentNullException.
            ProviderManifest = new PostgreSqlProviderManifest();
            statements = new List<MigrationStatement>();
            foreach (var operation in migrationOperations)
                Generate(operation);
            return statements;
        }

        private void Statement(string sql, bool suppressTransaction = false)
        {
            statements.Add(new MigrationStatement { Sql = sql, SuppressTransaction = suppressTransaction });
        }

        private void Generate(MigrationOperation operation)
        {
            switch (operation)
            {
                case CreateTableOperation createTable:
                    Statement("CREATE SCHEMA IF NOT EXISTS " + Quote(Schema(createTable.Name)));
                    var parts = createTable.Columns.Select(Column).ToList();
                    if (createTable.PrimaryKey != null)
                        parts.Add("CONSTRAINT " + Quote(Shorten(createTable.PrimaryKey.Name)) + " PRIMARY KEY (" + Columns(createTable.PrimaryKey.Columns) + ")");
                    Statement("CREATE TABLE " + Table(createTable.Name) + " (" + string.Join(", ", parts) + ")");
                    break;
                case AddColumnOperation addColumn:
                {
                    var column = addColumn.Column;
                    if (!column.IsNullable.GetValueOrDefault(true) && column.DefaultValue == null && string.IsNullOrWhiteSpace(column.DefaultValueSql)
                        && !column.IsIdentity && !column.IsTimestamp)
                        column.DefaultValue = column.ClrDefaultValue;
                    Statement("ALTER TABLE " + Table(addColumn.Table) + " ADD " + Column(column));
                    break;
                }
                case DropColumnOperation dropColumn:
                    Statement("ALTER TABLE " + Table(dropColumn.Table) + " DROP COLUMN " + Quote(dropColumn.Name));
                    break;
                case AlterColumnOperation alterColumn:
                {
                    var column = alterColumn.Column;
                    var prefix = "ALTER TABLE " + Table(alterColumn.Table) + " ALTER COLUMN " + Quote(column.Name);
                    var type = ColumnType(column);
                    Statement(prefix + " TYPE " + type + " USING " + Quote(column.Name) + "::" + type);
                    Statement(prefix + (column.IsNullable.GetValueOrDefault(true) ? " DROP NOT NULL" : " SET NOT NULL"));
                    var defaultValue = Default(column);
                    Statement(prefix + (defaultValue == null ? " DROP DEFAULT" : " SET DEFAULT " + defaultValue));
                    break;
                }
                case RenameColumnOperation renameColumn:
                    Statement("ALTER TABLE " + Table(renameColumn.Table) + " RENAME COLUMN " + Quote(renameColumn.Name) + " TO " + Quote(renameColumn.NewName));
                    break;
                case AddPrimaryKeyOperation addPrimaryKey:
                    Statement("ALTER TABLE " + Table(addPrimaryKey.Table) + " ADD CONSTRAINT " + Quote(Shorten(addPrimaryKey.Name)) + " PRIMARY KEY (" + Columns(addPrimaryKey.Columns) + ")");
                    break;
                case DropPrimaryKeyOperation dropPrimaryKey:
                    Statement("ALTER TABLE " + Table(dropPrimaryKey.Table) + " DROP CONSTRAINT " + Quote(Shorten(dropPrimaryKey.Name)));
                    break;
                case AddForeignKeyOperation addForeignKey:
                    Statement("ALTER TABLE " + Table(addForeignKey.DependentTable) + " ADD CONSTRAINT " + Quote(Shorten(addForeignKey.Name))
                              + " FOREIGN KEY (" + Columns(addForeignKey.DependentColumns) + ") REFERENCES " + Table(addForeignKey.PrincipalTable)
                              + " (" + Columns(addForeignKey.PrincipalColumns) + ")" + (addForeignKey.CascadeDelete ? " ON DELETE CASCADE" : ""));
                    break;
                case DropForeignKeyOperation dropForeignKey:
                    Statement("ALTER TABLE " + Table(dropForeignKey.DependentTable) + " DROP CONSTRAINT " + Quote(Shorten(dropForeignKey.Name)));
                    break;
                case CreateIndexOperation createIndex:
                    Statement("CREATE " + (createIndex.IsUnique ? "UNIQUE " : "") + "INDEX " + Quote(IndexName(createIndex.Table, createIndex.Name))
                              + " ON " + Table(createIndex.Table) + " (" + Columns(createIndex.Columns) + ")");
                    break;
                case DropIndexOperation dropIndex:
                    Statement("DROP INDEX " + Quote(Schema(dropIndex.Table)) + "." + Quote(IndexName(dropIndex.Table, dropIndex.Name)));
                    break;
                case RenameIndexOperation renameIndex:
                    Statement("ALTER INDEX " + Quote(Schema(renameIndex.Table)) + "." + Quote(IndexName(renameIndex.Table, renameIndex.Name))
                              + " RENAME TO " + Quote(IndexName(renameIndex.Table, renameIndex.NewName)));
                    break;
                case RenameTableOperation renameTable:
                {
                    var schema = Schema(renameTable.Name);
                    var oldKey = Shorten("PK_" + schema + "." + Name(renameTable.Name));
                    var newKey = Shorten("PK_" + schema + "." + renameTable.NewName);
                    Statement("ALTER TABLE " + Table(renameTable.Name) + " RENAME TO " + Quote(renameTable.NewName));
                    Statement("DO $$BEGIN IF EXISTS (SELECT 1 FROM pg_constraint WHERE conname = " + SqlGenerator.Literal(oldKey) + ") THEN ALTER TABLE "
                              + Quote(schema) + "." + Quote(renameTable.NewName) + " RENAME CONSTRAINT " + Quote(oldKey) + " TO " + Quote(newKey) + "; END IF; END$$");
                    break;
                }
                case MoveTableOperation moveTable:
                    Statement("CREATE SCHEMA IF NOT EXISTS " + Quote(moveTable.NewSchema));
                    Statement("ALTER TABLE " + Table(moveTable.Name) + " SET SCHEMA " + Quote(moveTable.NewSchema));
                    break;
                case DropTableOperation dropTable:
                    Statement("DROP TABLE " + Table(dropTable.Name));
                    break;
                case SqlOperation sqlOperation:
                    Statement(sqlOperation.Sql, sqlOperation.SuppressTransaction);
                    break;
                case HistoryOperation history:
                    foreach (var tree in history.CommandTrees)
                        Statement(new SqlGenerator(ProviderManifest, false).Generate(tree));
                    break;
                case UpdateDatabaseOperation updateDatabase:
                    foreach (var migration in updateDatabase.Migrations)
                        foreach (var inner in migration.Operations)
                            Generate(inner);
                    break;
                case AlterTableOperation _:
                    break;
                default:
                    throw new NotSupportedException("Migration operation " + operation.GetType().Name + " is not supported by the PostgreSQL provider.");
            }
        }

        private string Column(ColumnModel column)
        {
            var sql = new StringBuilder(Quote(column.Name)).Append(" ").Append(ColumnType(column));
            if (column.IsIdentity)
            {
                if (column.Type == PrimitiveTypeKind.Guid)
                    sql.Append(" DEFAULT gen_random_uuid()");
                else
                    sql.Append(" GENERATED BY DEFAULT AS IDENTITY");
            }
            else
            {
                var defaultValue = Default(column);
                if (defaultValue != null)
                    sql.Append(" DEFAULT ").Append(defaultValue);
            }
            if (!column.IsNullable.GetValueOrDefault(true))
                sql.Append(" NOT NULL");
            return sql.ToString();
        }

        private static string Default(ColumnModel column)
        {
            if (!string.IsNullOrWhiteSpace(column.DefaultValueSql))
                return column.DefaultValueSql;
            return column.DefaultValue == null ? null : SqlGenerator.Literal(column.DefaultValue);
        }

        private string ColumnType(ColumnModel column)
        {
            string name;
            if (!string.IsNullOrEmpty(column.StoreType))
            {
                var storeType = ProviderManifest.GetStoreTypes().FirstOrDefault(t => string.Equals(t.Name, column.StoreType, StringComparison.OrdinalIgnoreCase));
                name = storeType?.Name ?? column.StoreType;
            }
            else
            {
                name = ProviderManifest.GetStoreType(column.TypeUsage).EdmType.Name;
            }
            switch (name)
            {
                case "varchar":
                case "bpchar":
                    return column.MaxLength.HasValue ? name + "(" + column.MaxLength.Value.ToString(CultureInfo.InvariantCulture) + ")" : (name == "varchar" ? "text" : name);
                case "numeric":
                    return "numeric(" + (column.Precision ?? 18).ToString(CultureInfo.InvariantCulture) + ", " + (column.Scale ?? 2).ToString(CultureInfo.InvariantCulture) + ")";
                default:
                    return name;
            }
        }

        private static string Columns(IEnumerable<string> columns) => string.Join(", ", columns.Select(Quote));

        private static string Quote(string name) => SqlGenerator.Quote(name);

        private static string Schema(string qualifiedName)
        {
            var dot = qualifiedName.IndexOf('.');
            return dot < 0 ? "dbo" : qualifiedName.Substring(0, dot);
        }

        private static string Name(string qualifiedName)
        {
            var dot = qualifiedName.IndexOf('.');
            return dot < 0 ? qualifiedName : qualifiedName.Substring(dot + 1);
        }

        private static string Table(string qualifiedName) => Quote(Schema(qualifiedName)) + "." + Quote(Name(qualifiedName));

        /// <summary>Index names are per schema in PostgreSQL (per table in SQL Server), so the table name goes in front.</summary>
        private static string IndexName(string table, string index) => Shorten(Name(table) + "_" + index);

        /// <summary>PostgreSQL cuts names after 63 bytes; longer ones end in a hash so they stay distinct.</summary>
        private static string Shorten(string name)
        {
            if (Encoding.UTF8.GetByteCount(name) <= 63)
                return name;
            using (var md5 = MD5.Create())
            {
                var hash = string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(name)).Take(4).Select(b => b.ToString("x2")));
                var head = name.Substring(0, Math.Min(name.Length, 54));
                while (Encoding.UTF8.GetByteCount(head) > 54)
                    head = head.Substring(0, head.Length - 1);
                return head + "_" + hash;
            }
        }
    }
}
