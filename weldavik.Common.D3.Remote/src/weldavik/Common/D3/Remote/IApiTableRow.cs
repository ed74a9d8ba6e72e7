/*
 * One table row, exposing its field descriptions and each field's value by name.
 */
using System.Collections.Generic;

namespace weldavik.Common.D3.Remote {
    public interface IApiTableRow {
        IEnumerable<TableFieldInformation> Fields { get; }
        string this[string field] { get; }
    }
}
