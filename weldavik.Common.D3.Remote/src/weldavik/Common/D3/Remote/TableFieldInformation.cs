/*
 * Describes one table column: its name, width, position in row arrays and byte offset within a
 * row.
 */
namespace weldavik.Common.D3.Remote {
    public class TableFieldInformation {
        public string Name { get; set; }
        internal int Length;
        internal int Index;
        /// <summary>
        /// Stays -1 until Load sets it from the header.
        /// </summary>
        internal int Offset = -1;
    }
}
