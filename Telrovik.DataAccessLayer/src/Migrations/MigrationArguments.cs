namespace Telrovik.DataAccessLayer.Migrations
{
    /// <summary>
    /// Anonymous argument of CreateIndex: the columns ExtendedSqlServerMigrationSqlGenerator
    /// writes into the index's INCLUDE clause.
    /// </summary>
    internal sealed class IndexColumnsAnnotation<T>
    {
        public IndexColumnsAnnotation(T include)
        {
            Include = include;
        }

        public T Include { get; }
    }

    /// <summary>
    /// Anonymous argument of AddColumn: the SQL expression ExtendedSqlServerMigrationSqlGenerator
    /// writes as the column's computed value.
    /// </summary>
    internal sealed class SqlDefaultValue<T>
    {
        public SqlDefaultValue(T computed)
        {
            Computed = computed;
        }

        public T Computed { get; }
    }
}
