/*
 * Marker subclass of UnionType that declares no members of its own.
 */
using Telrovik.DataModels.Base;

namespace Telrovik.ReportingDataSource
{
    public class SplitUnionType : UnionType
    {
    }
}
