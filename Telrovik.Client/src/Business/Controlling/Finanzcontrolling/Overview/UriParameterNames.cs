/*
 * Holds the query keys for overview URIs; code that writes a parameter and code that reads it must
 * use the same constant, so changing a value renames the key for both.
 */
namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview
{
    internal static class UriParameterNames
    {
        public const string Id = "id";
        public const string Type = "type";
        public const string Year = "year";
        public const string FromMonth = "fromMonth";
        public const string UntilMonth = "untilMonth";
        public const string PlanstandId = "planstandId";
        public const string Unit = "unit";
    }
}
