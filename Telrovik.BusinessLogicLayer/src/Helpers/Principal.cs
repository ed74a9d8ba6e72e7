using System;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using Telrovik.Repository;
using Telrovik.Shared;

namespace Telrovik.BusinessLogicLayer.Helpers
{
    /// <summary>
    /// This can be used to set the basic identity for the calling thread
    /// It also disposes the current repository context once the action has run
    /// </summary>
    class Principal : IPrincipal
    {
        public Principal(IIdentity identity)
        {
            Identity = identity;
        }

        public IIdentity Identity { get; }

        /// <summary>
        /// Role checks always fail for this principal.
        /// </summary>
        public bool IsInRole(string role)
        {
            return false;
        }

        /// <summary>
        /// Captures the caller's identity before the task starts, because the pool thread does not
        /// carry the caller's principal.
        /// </summary>
        public static Task RunTaskAsCurrentPrincipal(Action action)
        {
            IIdentity identity = UserContextProvider.Instance.Current.Identity;
            return Task.Run(() =>
            {
                // Sets the principal on the worker thread so code inside the action sees the
                // caller's identity.
                Thread.CurrentPrincipal = new Principal(identity);
                try
                {
                    action();
                }
                finally
                {
                    // Runs even when the action throws, so the context created on this thread is
                    // always disposed.
                    RepositoryHelper.DisposeCurrentContext();
                }
            });
        }
    }
}
