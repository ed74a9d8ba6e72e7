/*
 * Ways to express a delta; Absolute is the default zero value.
 */
using System.ComponentModel.DataAnnotations;

namespace Telrovik.Client.Common
{
    public enum DeltaType
    {
        Absolute,

        Percentage,

        Average
    }
}
