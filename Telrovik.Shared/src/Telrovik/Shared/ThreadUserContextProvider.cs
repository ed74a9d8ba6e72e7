namespace Telrovik.Shared
{
    using System.Collections.Concurrent;
    using System.ComponentModel.Composition;
    using System.Security.Principal;
    using System.Threading;

    /// <summary>
    /// The user of the current thread's principal: the caller that the service host has set, or
    /// the logged-in user of a desktop program. Redirections are kept per real user name.
    /// </summary>
    [Export(typeof(IUserContextProvider))]
    public class ThreadUserContextProvider : IUserContextProvider
    {
        private readonly ConcurrentDictionary<string, string> redirections = new ConcurrentDictionary<string, string>();

        public IIdentity Identity => Thread.CurrentPrincipal?.Identity;

        public string RealUserName => Identity?.Name;

        public string CurrentUserName => redirections.TryGetValue(RealUserName ?? string.Empty, out string to) ? to : RealUserName;

        public bool IsRedirected => redirections.ContainsKey(RealUserName ?? string.Empty);

        public bool IsActive => Identity?.IsAuthenticated == true;

        public void AddRedirection(string from, string to) => redirections[from] = to;

        public void AddRedirection(string to) => AddRedirection(RealUserName, to);

        public bool RemoveRedirection(string from) => redirections.TryRemove(from, out _);

        public bool RemoveRedirection() => RemoveRedirection(RealUserName);
    }
}
