/*
 * Resolves the current and real person of the active user context, where "current" differs from
 * "real" while a redirection to another user is active. An identity implementing IPersonIdentity
 * supplies its Person directly. Otherwise the person is loaded by user name from LoginInformation,
 * with groups and function allocations, and kept in a static cache until Reset clears it and
 * raises Resetted. Redirections are added and removed for the real user name.
 */
using Telrovik.DataAccessLayer.Helpers;
using Telrovik.DataModels.Staff;
using Telrovik.Shared;
using System;
using System.Collections.Concurrent;
using System.Data.Entity;
using System.Linq;

namespace Telrovik.Repository
{
	public static class PersonProvider
	{
		#region Context

		/// <summary>
		/// Resolved on every access, so each call sees the user context that is current at that
		/// moment.
		/// </summary>
		private static IUserContextProvider Context => UserContextProvider.Instance.Current;

		#endregion

		#region IContextInfo

		public static Person CurrentPerson => GetCurrentPerson();

		public static string CurrentUserName => Context.CurrentUserName;

		public static Person RealPerson => GetCurrentPerson(true);

		public static bool IsRedirected => Context.IsRedirected;

		/// <summary>
		/// An identity that already carries a Person is the real person and, while no redirection
		/// is active, also the current one; only otherwise is the user name looked up.
		/// </summary>
		private static Person GetCurrentPerson(bool real = false)
		{
			if ((real || !Context.IsRedirected) && Context.Identity is IPersonIdentity user) return user.Person;

			// The cache key is the exact user-name string while the lookup ignores case, so
			// differently cased names get separate entries holding the same person.
			return GetCachedPerson(real ? Context.RealUserName : Context.CurrentUserName);
		}

		#endregion

		#region Person Cache

		private static readonly ConcurrentDictionary<string, Person> personCache = new ConcurrentDictionary<string, Person>();

		/// <summary>
		/// A user name with no matching login of a non-deleted person is cached as null until
		/// Reset.
		/// </summary>
		private static Person GetCachedPerson(string userName) => personCache.GetOrAdd(userName, LoadPerson);

		/// <summary>
		/// The Include calls fill groups, their function allocations and those of all parent groups
		/// on the untracked result. SingleOrDefault throws if several non-deleted persons match the
		/// name.
		/// </summary>
		private static Person LoadPerson(string userName) => ContextFactory.GetContext().Set<LoginInformation>()
				.AsNoTracking()
				.Where(e => e.Username.ToLower() == userName.ToLower() && !e.Person.DeletedAt.HasValue)
				.Select(e => e.Person)
				.Include(p => p.Groups)
				.Include(p => p.FunctionAllocations)
				.Include(p => p.Groups.Select(g => g.FunctionAllocations))
				.Include(p => p.Groups.Select(g => g.AllParents.Select(g2 => g2.FunctionAllocations)))
				.SingleOrDefault();

		public static void Reset()
		{
			personCache.Clear();
			Resetted?.Invoke(null, new System.EventArgs());
		}

		public static event EventHandler Resetted;

		#endregion

		#region Redirection

		public static void AddRedirection(Person to)
		{
			if (!to.LoginInformations.Any())
				throw new InvalidOperationException("Die Person hat keine Anmeldeinformationen.");

			// The person's first login name becomes the redirection target for the real user.
			Context.AddRedirection(Context.RealUserName, to.LoginInformations.First().Username);
		}

		public static bool RemoveRedirection() => Context.RemoveRedirection(Context.RealUserName);

		#endregion
	}
}
