/*
 * Delivers change notifications for a type T to registered subscribers, and lets subscribers whose
 * criteria are equal share a single result fetch. Notify does not call subscribers directly: it
 * raises the static Refresh event, and each per-type singleton center reacts only when the
 * reported type is exactly its own T. For each group of equal subscribers, the center runs every
 * prepare action, awaits one get function, and hands the result or the exception to every member
 * of the group. After all groups are handled, it raises Refresh again for each base type of T, so
 * centers for those types notify their own subscribers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Telrovik.Client.Presentation;

namespace Telrovik.Client.Common.Changes
{
    /// <summary>
    /// Dient der Benachrichtigung DocumentViewModels, 
    /// wenn sie sich aktualisieren müssen. 
    /// </summary>
    internal class ChangeNotificationCenter<T> : ChangeNotificationCenter
        where T : class
    {
        /// <summary>
        /// The singleton is built on first access, and its constructor subscribes to the static
        /// event, so a center only reacts to refreshes once something has touched Instance.
        /// </summary>
        public static ChangeNotificationCenter<T> Instance => lazy.Value;

        /// <summary>
        /// Used only for grouping subscribers, so that view models asking for the same data are
        /// served by one fetch.
        /// </summary>
        private class SubscriberComparer : IEqualityComparer<object>
        {
            /// <summary>
            /// Dient dem Test auf Gleichheit von zwei Objekten.
            /// </summary>
            /// <param name="x">Das erste zu vergleichende Objekt.</param>
            /// <param name="y">Das zweite zu vergleichende Objekt.</param>
            /// <returns>true, wenn die angegebenen Objekte gleich sind, andernfalls false.</returns>
            public new bool Equals(object x, object y)
            {
                // Two distinct document view models count as equal when their criteria match,
                // which puts them in one group.
                if (x is DocumentViewModel dvmx && y is DocumentViewModel dvmy)
                    return dvmx.AreCriteriaEqual(dvmy);
                return object.Equals(x, y);
            }

            /// <summary>
            /// Liefert für alle Objekte denselben Hashcode, damit die Gleichheit allein über Equals entschieden wird.
            /// </summary>
            /// <param name="obj">Das Objekt, für das ein Hashcode erstellt werden soll.</param>
            /// <returns>Ein Hashcode für das angegebene Objekt.</returns>
            public int GetHashCode(object obj)
            {
                // A constant hash sends every comparison through Equals, so grouping compares each
                // subscriber against every existing group key.
                return 0;
            }
        }

        /// <summary>
        /// The handler is never removed, which keeps the singleton attached to the static event for
        /// the life of the process.
        /// </summary>
        private ChangeNotificationCenter() { RefreshNotificationCenter.Refresh += OnRefresh; }

        /// <summary>
        /// Yields the chain of base types from the direct base upward, stopping before object; for
        /// T : B : object this yields only B.
        /// </summary>
        private static IEnumerable<Type> GetParentTypes()
        {
            var type = typeof(T).BaseType;
            while (type != typeof(object))
            {
                yield return type;
                type = type.BaseType;
            }
        }

        /// <summary>
        /// Keyed by subscriber with default equality, so registering the same subscriber again
        /// replaces its earlier callbacks.
        /// </summary>
        private readonly IDictionary<object, (Action PrepareGetResultAction, GetResultDelegate GetResultFunc, 
            SetResultDelegate SetResultAction, Action<Exception> ExceptionAction)> subscribers = 
            new Dictionary<object, (Action, GetResultDelegate, SetResultDelegate, Action<Exception>)>();

        /// <summary>
        /// The type is matched exactly; refreshes for base types are handled by the centers of
        /// those types.
        /// </summary>
        private async void OnRefresh(object sender, object source, RefreshEventArgs e)
        {
            if (e.TypeChanged == typeof(T))
                await OnNotification(sender, source);
        }

        public override void Notify(object sender, object source)
        {
            RefreshNotificationCenter.OnRefresh(sender, source, typeof(T));
        }

        private async Task OnNotification(object sender, object source)
        {
            var groups = subscribers.GroupBy(s => s.Key, new SubscriberComparer());
            foreach (var group in groups)
            {
                foreach (var subscriber in group)
                    subscriber.Value.PrepareGetResultAction?.Invoke();

                try
                {
                    // Only the first subscriber's get function runs, and its result is shared by
                    // the whole group.
                    var result = await group.First().Value.GetResultFunc(sender, source);
                    foreach (var subscriber in group)
                        subscriber.Value.SetResultAction(sender, source, result);
                }
                catch(Exception x)
                {
                    // The exception handler is optional, so a subscriber without one ignores the
                    // failure.
                    foreach (var subscriber in group)
                        subscriber.Value.ExceptionAction?.Invoke(x);
                } 
            }

            // Propagation runs after every group has finished awaiting; the iterator walks the
            // base type chain anew on each enumeration.
            foreach (var parentType in parentTypes)
            {
                RefreshNotificationCenter.OnRefresh(sender, source, parentType);
            }
        }

        public void RegisterForChanges(
            object subscriber, 
            Action prepareGetResultAction,
            GetResultDelegate getResultFunc, SetResultDelegate setResultAction,
            Action<Exception> exceptionAction = null)
        {
            // The indexer overwrites an existing entry instead of throwing on a duplicate key.
            subscribers[subscriber] = (prepareGetResultAction, getResultFunc, setResultAction, exceptionAction);
        }

        public void UnregisterForChanges(object subscriber)
        {
            subscribers.Remove(subscriber);
        }

        private static readonly Lazy<ChangeNotificationCenter<T>> lazy = 
            new Lazy<ChangeNotificationCenter<T>>(() => new ChangeNotificationCenter<T>());

        private static readonly IEnumerable<Type> parentTypes = GetParentTypes();
    }

    internal abstract class ChangeNotificationCenter
    {
        public abstract void Notify(object sender, object source);

        public delegate Task<object> GetResultDelegate(object sender, object source);
        public delegate void SetResultDelegate(object sender, object source, object result);        
    }

    internal static class RefreshNotificationCenter
    {
        public delegate void RefreshEventHandler(object sender, object source, RefreshEventArgs e);
        public static event RefreshEventHandler Refresh;        

        /// <summary>
        /// Every subscribed center receives each raise and filters by the type carried in the event
        /// args.
        /// </summary>
        public static void OnRefresh(object sender, object source, Type type)
        {
            Refresh?.Invoke(sender, source, new RefreshEventArgs(type));
        }
    }
}
