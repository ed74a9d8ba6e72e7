/*
 * A virtual factory for RepositoryTransaction; the default transaction writes change data on
 * Commit.
 */
namespace Telrovik.Repository
{
    public class RepositoryTransactionFactory
    {
        public virtual RepositoryTransaction CreateRepositoryTransaction() => new RepositoryTransaction();
    }
}
