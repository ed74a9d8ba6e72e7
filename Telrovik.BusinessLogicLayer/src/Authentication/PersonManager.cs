/*
 * Builds the signed-in person's profile, lets an authorised user act as another person (a
 * redirection), changes passwords and looks up users by login name. All identity state comes from
 * the static PersonProvider: CurrentPerson is the effective person, RealPerson is checked for
 * rights, and IsRedirected tells whether a redirection is active. Redirection and user listing are
 * judged by RealPerson's functions, so an active redirection does not change what the real user
 * may do. Login information records decide whether a user signs in through Windows, which blocks
 * password changes through the membership provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Web.Security;
using Telrovik.BusinessLogicLayer.Permissions;
using RequiredFunctionAttribute = Telrovik.BusinessLogicLayer.Permissions.RequiredFunctionAttribute;
using Telrovik.DataModels.Permission;
using Telrovik.Repository;
using Telrovik.Shared;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Staff;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.DataModels;
using Telrovik.DataModels.Staff;

namespace Telrovik.BusinessLogicLayer.Authentication
{
	public class PersonManager : Manager<PersonManager>
	{
		private readonly PermissiveRepository<LoginInformation> permissiveLoginInformationRepository;
		private readonly PermissiveRepository<Person> permissivePersonRepository;

		public PersonManager(PermissiveRepository<LoginInformation> permissiveLoginInformationRepository, PermissiveRepository<Person> permissivePersonRepository)
		{
			this.permissiveLoginInformationRepository = permissiveLoginInformationRepository;
			this.permissivePersonRepository = permissivePersonRepository;
		}
		/// <summary>
		/// Ruft die aktuell angemeldete Person auf.
		/// </summary>
		/// <returns>Person</returns>
		public LoginPersonDto GetCurrentPerson()
		{
			// A username without a person fails with a SecurityException instead of returning
			// null.
			if (PersonProvider.CurrentPerson == null)
				throw new SecurityException("Die Benutzerkennung " + PersonProvider.CurrentUserName + " ist keiner Person in telroVik zugeordnet. " +
					"Möglicherweise wurde der Benutzer gelöscht oder das Befristet-Bis-Datum ist überschritten.");

			var person = Mapper.Map<LoginPersonDto>(PersonProvider.CurrentPerson);

			// The department is loaded by a second query on the person's id. Filtering out a null
			// Abteilung makes SingleOrDefault yield null rather than an empty DTO.
			person.Abteilung = permissivePersonRepository.All()
				.WithId(person.Id)
				.Select(p => p.Abteilung)
				.Where(a => a != null)
				.ToList<Telrovik.BusinessObjects.Business.Kostenstelle.KostenstelleListDto>()
				.SingleOrDefault();

			// BasePerson is filled only while redirected, so callers can show who is acting as
			// whom.
			if (PersonProvider.IsRedirected)
			{
				person.BasePerson = Mapper.Map<PersonListDto>(PersonProvider.RealPerson);
			}

			person.IsWindowsUser = IsWindowsUser();

			person.UserName = PersonProvider.CurrentUserName;

			return person;
		}

		public PersonListDto GetCurrentRedirection()
		{
			// While redirected, CurrentPerson is the redirection target. Otherwise there is no
			// redirection to report.
			if (PersonProvider.IsRedirected)
			{
				return Mapper.Map<PersonListDto>(PersonProvider.CurrentPerson);
			}
			return null;
		}

		public void CreateRedirection(PersonListDto to)
		{
			CheckRealUserIsAllowed();
			// Deleted persons are loaded deliberately, so a deleted target gets the specific
			// "deleted" error rather than a not-found error.
			var toPerson = permissivePersonRepository.Get(to.Id, DeletedScope.Include);
			if (toPerson == null)
			{
				throw new EntityNotFoundException(typeof(PersonListDto), to.Id);
			}
			if (toPerson.DeletedAt.HasValue) {
				throw new SecurityException("Der Benutzer ist gelöscht.");
			}
			PersonProvider.AddRedirection(toPerson);
		}

		public void RemoveRedirection()
		{
			// No rights check here, since removing a redirection only returns to the real person.
			PersonProvider.RemoveRedirection();
		}

		public IEnumerable<PersonListDto> GetUsersWithLogin()
		{
			CheckRealUserIsAllowed();

			// Keeps persons with at least one login who are not deleted and whose BefristetBis is
			// empty or not yet past. For example, a BefristetBis of today is kept and one of
			// yesterday is dropped.
			return permissivePersonRepository.All()
			                                 .Where(p => p.LoginInformations.Any() && p.DeletedAt == null && (p.BefristetBis == null || p.BefristetBis >= DateTime.Today))
			                                 .ToList<PersonListDto>()
			                                 .ToArray();
		}

		private static void CheckRealUserIsAllowed()
		{
			// Either function is enough; the real person must lack both for the call to fail.
			if (!PersonProvider.RealPerson.SatisfiesFunction(Functions.Administration)
				&& !PersonProvider.RealPerson.SatisfiesFunction(Functions.PersonalverwaltungFunctions.AnmeldedatenVerwalten))
			{
				throw new RequiredFunctionNotSatisfiedException();
			}
		}

		public bool ChangePassword(string oldPassword, string newPassword)
		{
			// Refused while redirected, so nobody changes the password of the person they are
			// acting as.
			if (PersonProvider.IsRedirected)
			{
				throw new InvalidOperationException("Das Passwort kann nicht geändert werden, wenn die Person durch einen anderen Nutzer angemeldet ist");
			}

			var username = PersonProvider.CurrentUserName;
			if (IsWindowsUser(username))
			{
				throw new InvalidOperationException("Um das Passwort eines Windows-Benutzers zu ändern, muss die Windows-eigene Passwortänderung genutzt werden");
			}

			// Only password logins reach here, and the provider's boolean result is returned
			// unchanged.
			return Membership.Provider.ChangePassword(username, oldPassword, newPassword);
		}

		/// <summary>
		/// What the membership provider that changes passwords demands of a new one.
		/// </summary>
		public Telrovik.BusinessObjects.Authentication.PasswordRequirement GetPasswordRequirements()
		{
			return new Telrovik.BusinessObjects.Authentication.PasswordRequirement
			{
				MinRequiredPasswordLength = Membership.Provider.MinRequiredPasswordLength,
				MinRequiredNonAlphanumericCharacters = Membership.Provider.MinRequiredNonAlphanumericCharacters
			};
		}

		internal bool IsWindowsUser(string username = null)
		{
			// True when any login record with this name is not a LoginAndPasswordInformation. A
			// user with only password logins, or with no logins at all, gives false.
			username ??= PersonProvider.CurrentUserName;

			return permissiveLoginInformationRepository.All()
			                                           .Any(i => i.Username == username
			                                                     && !(i is LoginAndPasswordInformation));
		}

		[RequiredFunction(FunctionConstants.Personalverwaltung)]
		public PersonListDto UserExists(string username)
		{
			new RequiredFunctionAttribute(FunctionConstants.Personalverwaltung).OnMethodEntry();

			// Lowercasing both sides makes the match case-insensitive. Two matching login records,
			// such as "Admin" and "admin", make SingleOrDefault throw, and no match returns null.
			var needle = username.ToLower();

			return permissiveLoginInformationRepository
			       .All()
			       .Where(i => i.Username.ToLower() == needle)
			       .Select(i => i.Person)
			       .ToList<PersonListDto>()
			       .SingleOrDefault();
		}
	}
}
