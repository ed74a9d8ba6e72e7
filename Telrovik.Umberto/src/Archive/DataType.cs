/*
 * Names the two kinds a filter value's text can be read as.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Telrovik.Umberto.Archive
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    enum DataType
    {
        String,
        Integer
    }
}
