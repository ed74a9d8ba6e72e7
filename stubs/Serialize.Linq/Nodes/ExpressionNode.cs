// Stand-in for Serialize.Linq's ExpressionNode: the serializable form of a LINQ expression, sent
// to the service as a filter.
using System.Runtime.Serialization;

namespace Serialize.Linq.Nodes
{
    [DataContract]
    public abstract class ExpressionNode
    {
    }
}
