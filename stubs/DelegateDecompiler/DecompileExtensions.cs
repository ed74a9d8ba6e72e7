// Stand-in for DelegateDecompiler's DecompileExtensions: replaces the [Computed] members a query
// uses by the expressions decompiled from their IL. The query keeps its own provider, so operators
// added after Decompile() are not decompiled again.
using System.Linq;

namespace DelegateDecompiler
{
    public static class DecompileExtensions
    {
        public static IQueryable<T> Decompile<T>(this IQueryable<T> self)
        {
            return self.Provider.CreateQuery<T>(new DecompileExpressionVisitor().Visit(self.Expression));
        }
    }
}
