namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Import
{
    /// <summary>
    /// A file type offered for import; files of a type with a parser name are read on the server.
    /// </summary>
    internal class ImportFileFilter
    {
        public ImportFileFilter(string description, string extensions, string parserName = null)
        {
            Description = description;
            Extensions = extensions;
            ParserName = parserName;
        }

        public string Description { get; }

        /// <summary>
        /// Patterns separated by semicolons, e.g. "*.xlsx;*.xml".
        /// </summary>
        public string Extensions { get; }

        public string ParserName { get; }

        public string Filter => $"{Description} ({Extensions})|{Extensions}";
    }
}
