using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.BuchungSuche;

namespace Telrovik.Client.Presentation.ObjectActions
{
    /// <summary>
    /// Shows an object of the type <typeparamref name="T"/>: opens the document that presents it.
    /// </summary>
    abstract class ObjectRevealer<T> : IObjectRevealer
    {
        public Type ObjectType => typeof(T);

        public abstract DocumentViewModel GetDocument(T obj);

        public Task Reveal(object obj) => GetDocument((T)obj).Open();
    }

    /// <summary>
    /// Shows a booking in the search of bookings that finds it.
    /// </summary>
    abstract class BuchungRevealer<T> : ObjectRevealer<T>
        where T : BuchungDto
    {
        protected abstract Expression<Func<BuchungDto, bool>> GetSearchExpression(int buchungId);

        public override DocumentViewModel GetDocument(T obj) => new BuchungSucheViewModel(GetSearchExpression(obj.Id), obj.ToString(), "Buchung");
    }

    interface IObjectRevealer
    {
        Type ObjectType { get; }

        Task Reveal(object obj);
    }

    /// <summary>
    /// Finds the revealer of an object among the revealers of this assembly.
    /// </summary>
    static class ObjectActionProvider
    {
        private static readonly Lazy<IObjectRevealer[]> revealers = new Lazy<IObjectRevealer[]>(() =>
            typeof(ObjectActionProvider).Assembly.GetTypes()
                .Where(t => !t.IsAbstract && typeof(IObjectRevealer).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
                .Select(t => (IObjectRevealer)Activator.CreateInstance(t))
                .ToArray());

        public static bool CanReveal(Type type) => type != null && GetRevealer(type) != null;

        /// <summary>
        /// Opens the document of the object; objects no revealer knows are ignored.
        /// </summary>
        public static async void Reveal(object obj)
        {
            IObjectRevealer revealer = obj == null ? null : GetRevealer(obj.GetType());
            if (revealer != null)
                await SafeExecutorReveal(revealer, obj);
        }

        private static Task<bool> SafeExecutorReveal(IObjectRevealer revealer, object obj) =>
            Common.SafeExecutor.ExecuteAsync(() => revealer.Reveal(obj));

        private static IObjectRevealer GetRevealer(Type type) =>
            revealers.Value.Where(r => r.ObjectType.IsAssignableFrom(type))
                .OrderBy(r => Depth(type, r.ObjectType))
                .FirstOrDefault();

        private static int Depth(Type type, Type baseType)
        {
            int depth = 0;
            for (Type t = type; t != null && t != baseType; t = t.BaseType)
                depth++;
            return depth;
        }
    }
}
