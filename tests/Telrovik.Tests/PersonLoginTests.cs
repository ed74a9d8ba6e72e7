using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.ServiceModel;
using Telrovik.BusinessObjects;
using Telrovik.BusinessObjects.Staff;
using Telrovik.DataAccessLayer;
using Telrovik.DataModels.Staff;
using Telrovik.Repository;
using Telrovik.Shared;
using Telrovik.Utils;
using Xunit;

namespace Telrovik.Tests
{
	public static class PersonLoginTests
	{
		/// <summary>
		/// The person editor's login job through TelrovikService, by a person who may manage logins
		/// and permissions: a new person saved with a domain login is the person the server finds
		/// for that Windows user; the login changed to a user name with a password replaces the
		/// domain login and keeps the password's hash, which a later save without a password leaves
		/// as it is. One without Anmeldedaten verwalten (the admin person of CoreContextTests, with
		/// Personalverwaltung alone) saves the person but not its logins. The person's group comes
		/// with the ids of its parent groups, through which the editor shows the groups the person
		/// is in besides. Run by CoreContextTests on its fresh database.
		/// </summary>
		internal static void TelrovikService_SavesPersonLoginForTheLoginCheck(string admin)
		{
			var personal = new Person { Vorname = "Paula", Nachname = "Personal", PN = "4" };
			personal.LoginInformations = new List<LoginInformation> { new LoginInformation { Username = "personal", Person = personal } };
			personal.AddAllowedFunction(Functions.Personalverwaltung);
			personal.AddAllowedFunction(Functions.PersonalverwaltungFunctions.AnmeldedatenVerwalten);
			personal.AddAllowedFunction(Functions.PersonalverwaltungFunctions.BerechtigungenVerwalten);
			new PermissiveRepository<Person> { WriteChangeData = false }.Save(personal);
			var user = "personal";

			var group = new GroupDto { Name = "Team", Children = new GroupListDto[0], Persons = new PersonListDto[0], FunctionAllocations = new FunctionAllocationDto[0] };
			group.Id = Call(user, s => s.SaveGroup(group));
			var parent = new GroupDto { Name = "Leitung", Children = new GroupListDto[] { group }, Persons = new PersonListDto[0], FunctionAllocations = new FunctionAllocationDto[0] };
			parent.Id = Call(user, s => s.SaveGroup(parent));

			var person = Call(user, s => s.GetPerson(0)).Dto;
			(person.Vorname, person.Nachname, person.PN) = ("Lena", "Login", "3");
			person.Groups = new[] { new Telrovik.BusinessObjects.Permissions.GroupPermissionListDto { Id = group.Id, Name = group.Name } };
			person.LoginInformations = new[] { new LoginInformationDto { Username = @"DOMAIN\lena", IsDomainUser = true } };
			int id = Call(user, s => s.SavePerson(person));

			var saved = Call(user, s => s.GetPerson(id)).Dto;
			Assert.Equal(new[] { parent.Id }, saved.Groups.Single().AllParentIds);
			var login = saved.LoginInformations.Single();
			Assert.Equal((@"DOMAIN\lena", true), (login.Username, login.IsDomainUser));
			Assert.Equal(id, Call(@"domain\LENA", s => s.GetCurrentPerson()).Id);

			var read = Call(user, s => s.GetPerson(id)).Dto;
			read.LoginInformations = new[] { new LoginInformationDto { Id = login.Id, Username = "lena", Password = "Geheim-1" } };
			Call(user, s => s.SavePerson(read));

			Assert.Equal(id, Call("lena", s => s.GetCurrentPerson()).Id);
			Assert.ThrowsAny<FaultException>(() => Call(@"DOMAIN\lena", s => s.GetCurrentPerson()));
			var hash = CryptoUtils.GenerateHash(ToSecureString("Geheim-1"));
			Assert.Equal(hash, StoredPasswordHash("lena"));

			var again = Call(user, s => s.GetPerson(id)).Dto;
			Assert.False(again.LoginInformations.Single().IsDomainUser);
			again.Nachname = "Login-Neu";
			Call(user, s => s.SavePerson(again));
			Assert.Equal(hash, StoredPasswordHash("lena"));

			var byAdmin = Call(admin, s => s.GetPerson(id)).Dto;
			byAdmin.Nachname = "Login";
			byAdmin.LoginInformations = new[] { new LoginInformationDto { Username = @"DOMAIN\lena", IsDomainUser = true } };
			Call(admin, s => s.SavePerson(byAdmin));
			var kept = Call(admin, s => s.GetPerson(id)).Dto;
			Assert.Equal(("Login", "lena"), (kept.Nachname, kept.LoginInformations.Single().Username));
		}

		private static byte[] StoredPasswordHash(string username)
		{
			using (var context = new CoreContext())
				return context.Set<LoginAndPasswordInformation>().Single(l => l.Username == username).PasswordHash;
		}

		private static SecureString ToSecureString(string text)
		{
			var secure = new SecureString();
			foreach (char c in text)
				secure.AppendChar(c);
			return secure;
		}

		/// <summary>
		/// One call to the server, as IIS would run it for the Windows user named.
		/// </summary>
		private static T Call<T>(string user, Func<ITelrovikService, T> call)
		{
			var result = default(T);
			ServerTests.OnTelrovikService(user, channel => result = call(channel));
			return result;
		}
	}
}
