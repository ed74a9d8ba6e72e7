/*
 * Hands out one CoreContext per unit of work. Inside a web request the context is stored in
 * HttpContext.Items under a key built from the thread id and the request. Outside a request it is
 * cached per managed thread id. DisposeContext must be called at the end of each unit to dispose
 * and forget the context; otherwise the dictionary keeps contexts alive, and a thread with the
 * same id later gets the old context back.
 */
using System.Collections.Concurrent;
using System.Threading;
using System.Web;
using Telrovik.DataAccessLayer;

namespace Telrovik.Repository
{
    internal static class ContextFactory
    {
        private static readonly ConcurrentDictionary<int, CoreContext> NonHttpContextDictionary = new ConcurrentDictionary<int, CoreContext>();

        public static CoreContext GetContext()
        {
            if (HttpContext.Current != null)
            {
                CoreContext context;
                string key = GetKey(HttpContext.Current);
                if (HttpContext.Current.Items.Contains(key))
                {
                    context = HttpContext.Current.Items[key] as CoreContext;
                } else
                {
                    context = new CoreContext
                    {
                        ContextKey = key
                    };
                    HttpContext.Current.Items.Add(key, context);
                }
                return context;
            } 
            return NonHttpContextDictionary.GetOrAdd(Thread.CurrentThread.ManagedThreadId, _ => new CoreContext());

        }

        public static void DisposeContext()
        {
            if (HttpContext.Current != null)
            {
                string key = GetKey(HttpContext.Current);
                if (HttpContext.Current.Items.Contains(key))
                {
                    CoreContext context = HttpContext.Current.Items[key] as CoreContext;
                    context?.Dispose();

                    HttpContext.Current.Items.Remove(key);
                }
            } else
            {
                if (NonHttpContextDictionary.TryRemove(Thread.CurrentThread.ManagedThreadId, out CoreContext context))
                {
                    context.Dispose();
                }
            }
        }

        private static string GetKey(HttpContext httpContext)
        {
            // Thread 10 with request hash 255 gives "a_ff"; because the thread id is part of the
            // key, a request that continues on another thread gets a separate context.
            return $"{Thread.CurrentThread.ManagedThreadId:x}_{httpContext.GetHashCode():x}";
        }
    }
}
