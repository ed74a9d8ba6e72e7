namespace Telrovik.DataMigrationLayer
{
    /// <summary>
    /// One finding of a readiness check of the telroVik 3 database.
    /// </summary>
    public class CheckError
    {
        public CheckError(string message, object id = null)
        {
            Message = message;
            Id = id;
        }

        /// <summary>
        /// Key of the legacy row the finding is about; null for findings about a whole table.
        /// </summary>
        public object Id { get; }

        public string Message { get; }

        public override string ToString() => Id == null ? Message : $"[{Id}] {Message}";
    }
}
