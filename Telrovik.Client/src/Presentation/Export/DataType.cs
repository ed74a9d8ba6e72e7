/*
 * Export cell data kinds; None is the default zero value.
 */
using System.ComponentModel.DataAnnotations;

namespace Telrovik.Client.Presentation.Export
{
    public enum DataType
    {
        None,
        Text,
        Number,
        Percentage,
        Currency
    }
}
