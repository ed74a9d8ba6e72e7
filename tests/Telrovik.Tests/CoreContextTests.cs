using System;
using System.Data.Entity.Infrastructure;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using System.Xml;
using Telrovik.BusinessLogicLayer.Controlling.Kapazitäten;
using Telrovik.BusinessLogicLayer.License;
using Telrovik.BusinessObjects.Controlling.IBL;
using Telrovik.DataAccessLayer;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling;
using Telrovik.DataModels.Controlling.IBL;
using Telrovik.DataModels.Controlling.Kapazitäten;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;
using Telrovik.Repository;
using Telrovik.Repository.Events;
using Telrovik.Shared;
using Xunit;

namespace Telrovik.Tests
{
	public class CoreContextTests
	{
		[Fact]
		public void Model_BuildsWithoutDatabase()
		{
			var edmx = new StringWriter();

			using (var context = new CoreContext())
			using (var writer = XmlWriter.Create(edmx))
			{
				EdmxWriter.WriteEdmx(context, writer);
			}

			Assert.Contains("EntityType Name=\"Rechnung\"", edmx.ToString());
			Assert.Contains("EntityType Name=\"Istbuchung\"", edmx.ToString());
		}

		/// <summary>
		/// Needs the PostgreSQL server of App.config (.ci/run starts it).
		/// </summary>
		[Fact]
		public void Repository_SavesAndQueriesOnFreshSchema()
		{
			// On a thread of its own: under Mono an earlier test's thread can keep a finished
			// ambient transaction scope, which EF then refuses to save in.
			Exception failure = null;
			var thread = new Thread(() => { try { SavesAndQueries(); } catch (Exception e) { failure = e; } });
			thread.Start();
			thread.Join();
			if (failure != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(failure).Throw();
		}

		private static void SavesAndQueries()
		{
			Thread.CurrentPrincipal = new GenericPrincipal(new GenericIdentity("admin"), new string[0]);
			using (var context = new CoreContext()) { context.Database.Delete(); }
			CoreContext.EnableAutomaticMigrations();
			using (var context = new CoreContext()) { context.Database.Initialize(true); }

			var admin = new Person { Vorname = "Ada", Nachname = "Admin", PN = "1" };
			admin.LoginInformations = new List<LoginInformation> { new LoginInformation { Username = "admin", Person = admin } };
			admin.AddAllowedFunction(Telrovik.Shared.Functions.Personalverwaltung);
			new PermissiveRepository<Person> { WriteChangeData = false }.Save(admin);
			new PermissiveRepository<KostenstelleBase>().Save(new Kostenstelle { Nummer = "100", Name = "Abteilung 100", Verantwortlicher = admin });

			var repository = new PermissiveRepository<Tag>();
			repository.Save(new Tag { Name = "Büro", Scope = TagScope.Rechnung }, new Tag { Name = "Bau", Scope = TagScope.Buchung }, new Tag { Name = "Reise", Scope = TagScope.Rechnung });

			var names = repository.All().Where(t => t.Name.StartsWith("B")).OrderBy(t => t.Name).Select(t => new { t.Name, t.Scope }).ToList();
			Assert.Equal(new[] { "Bau", "Büro" }, names.Select(n => n.Name));
			Assert.Equal(TagScope.Buchung, names[0].Scope);

			var suffix = " 2";
			Assert.Equal(2, repository.Insert(repository.All().Where(t => t.Scope == TagScope.Rechnung), t => new Tag { Name = t.Name + suffix, Scope = TagScope.Buchung, IsDeleted = false }));
			Assert.Equal(1, repository.UpdateJoin(repository.All().Where(t => t.Name == "Bau").Select(t => new { t.Id, Name = t.Name + suffix }), s => new Tag { Name = s.Name }, s => new Tag { Id = s.Id }, t => t.Scope == TagScope.Buchung && t.Name != suffix));
			using (var context = new CoreContext())
				Assert.Equal(new[] { "Bau 2", "Büro 2", "Reise 2" }, context.Set<Tag>().Where(t => t.Scope == TagScope.Buchung).OrderBy(t => t.Name).Select(t => t.Name).ToList());

			var groups = new PermissiveRepository<Group>();
			var group = new Group { Name = "Vertrieb" };
			groups.Save(new Group { Name = "Einkauf" });
			groups.Save(group);
			Assert.Equal(1, groups.InsertRelation(new PermissiveRepository<Person>().All().Where(p => p.PN == "1"), g => g.Persons, p => new Group { Id = group.Id }, p => new Person { Id = p.Id }));
			using (var context = new CoreContext())
				Assert.Equal(new[] { "Vertrieb" }, context.Set<Person>().Where(p => p.PN == "1").SelectMany(p => p.Groups).Select(g => g.Name).ToList());

			ServerTests.TelrovikService_SavesAndReadsTags(Thread.CurrentPrincipal.Identity.Name);
			ServerTests.TelrovikService_SavesPersonWithTeilzeitblock(Thread.CurrentPrincipal.Identity.Name);
			ServerTests.TelrovikService_RefusesGroupWithoutName(Thread.CurrentPrincipal.Identity.Name);
			PersonLoginTests.TelrovikService_SavesPersonLoginForTheLoginCheck(Thread.CurrentPrincipal.Identity.Name);
			ReportingTests.ReportManager_ListsAndRunsReportWithSqlTable();
			BuchungenTests.TelrovikService_SumsByFinanzpositionOnAxisA();
			AttachmentsTests.TelrovikService_GetOwnTasksReturnsTaskWithBuchung();
			Repository_SavedStillReachesTheRemainingHandler();
			KapazitätMover_DuplicateGivesEachCopiedShareItsOwnDistributions();
			KapazitätMover_MergeKeepsTheDistributionWhole();
			KapazitätMover_ReassignLeavesAShareThatNoBlockTakes();
			Auftragswesen_ContractorSavesRemarkAndOpensOnlyOrdersOfTheirType();
		}

		private static Teilzeitblock Block(BasisType basisType, DateTime beginn, decimal teilzeit, params Kostenstellenkapazität[] kapazitäten) => new Teilzeitblock
		{
			BasisType = basisType, Beginn = beginn, Teilzeit = teilzeit, Kapazitäten = kapazitäten.ToList(),
			Kategorie = new PermissiveRepository<Personalkategorie>().All().First(),
			Abteilung = new PermissiveRepository<KostenstelleBase>().All().OfType<Kostenstelle>().First(k => k.Nummer == "100"),
		};

		/// <summary>
		/// A share of 2024 in the Kostenstelle "100", given away in full to one distribution with the comment.
		/// </summary>
		private static Kostenstellenkapazität Kapazität(byte? quartal, Fraction anteil, string kommentar) => new Kostenstellenkapazität
		{
			Year = 2024, Quartal = quartal, Anteil = anteil,
			Kostenstelle = new PermissiveRepository<KostenstelleBase>().All().OfType<Kostenstelle>().First(k => k.Nummer == "100"),
			Verteilungen = new List<Kapazitätsverteilung> { new Kapazitätsverteilung { Anteil = new Fraction(1, 1), Kommentar = kommentar } },
		};

		/// <summary>
		/// A block's yearly and first-quarter share of one Kostenstelle, copied to a block beginning in February: each
		/// copy gets the distribution of its own source share, once.
		/// </summary>
		private static void KapazitätMover_DuplicateGivesEachCopiedShareItsOwnDistributions()
		{
			var source = Block(BasisType.Ist, new DateTime(2024, 1, 1), 1m, Kapazität(null, new Fraction(1, 2), "Jahr"), Kapazität(1, new Fraction(1, 2), "Q1"));
			var target = Block(BasisType.Ist, new DateTime(2024, 2, 1), 1m);
			new PermissiveRepository<Person> { WriteChangeData = false }.Save(new Person { Vorname = "Kai", Nachname = "Kopie", PN = "K1", Zeiträume = new List<TeilzeitblockBase> { source, target } });

			new KapazitätMover().DuplicateKapazitäten(source, target);

			using (var context = new CoreContext())
				Assert.Equal(new[] { " Jahr", "1 Q1" }, context.Set<Kapazitätsverteilung>().Where(v => v.Kostenstellenverteilung.TeilzeitblockId == target.Id)
					.Select(v => new { v.Kostenstellenverteilung.Quartal, v.Kommentar }).ToList().OrderBy(v => v.Kommentar).Select(v => $"{v.Quartal} {v.Kommentar}"));
		}

		/// <summary>
		/// A full-time half year and a half-time half year, each giving its share in full to the same distribution, merged:
		/// the merged share still gives all of it to that distribution.
		/// </summary>
		private static void KapazitätMover_MergeKeepsTheDistributionWhole()
		{
			var first = Block(BasisType.Ist, new DateTime(2024, 1, 1), 1m, Kapazität(null, new Fraction(1, 1), "Lehre"));
			var second = Block(BasisType.Ist, new DateTime(2024, 7, 1), 0.5m, Kapazität(null, new Fraction(1, 1), "Lehre"));
			new PermissiveRepository<Person> { WriteChangeData = false }.Save(new Person { Vorname = "Mia", Nachname = "Merge", PN = "K2", Zeiträume = new List<TeilzeitblockBase> { first, second } });

			new KapazitätMover().MergeKapazitäten(first, first, second);

			using (var context = new CoreContext())
				Assert.Equal(1m, (decimal)context.Set<Kapazitätsverteilung>().Single(v => v.Kostenstellenverteilung.TeilzeitblockId == first.Id).Anteil);
		}

		/// <summary>
		/// The shares of a left-out Ist block and a left-out Plan block reassigned: the Ist share moves to the later Ist
		/// block, the Plan share, with no other Plan block to take it, stays where it is.
		/// </summary>
		private static void KapazitätMover_ReassignLeavesAShareThatNoBlockTakes()
		{
			var ist = Block(BasisType.Ist, new DateTime(2024, 1, 1), 1m, Kapazität(null, new Fraction(1, 1), "Ist"));
			var later = Block(BasisType.Ist, new DateTime(2024, 4, 1), 1m);
			var plan = Block(BasisType.Plan, new DateTime(2024, 1, 1), 1m, Kapazität(null, new Fraction(1, 1), "Plan"));
			var person = new Person { Vorname = "Rea", Nachname = "Reassign", PN = "K3", Zeiträume = new List<TeilzeitblockBase> { ist, later, plan } };
			new PermissiveRepository<Person> { WriteChangeData = false }.Save(person);

			new KapazitätMover().ReassignKapazitäten(person.Id, new[] { ist.Id, plan.Id });

			using (var context = new CoreContext())
				Assert.Equal(new[] { later.Id, plan.Id }, context.Set<Kostenstellenkapazität>().Where(k => k.TeilzeitblockPersonId == person.Id)
					.OrderBy(k => k.Teilzeitblock.BasisType).Select(k => k.TeilzeitblockId).ToList());
		}

		/// <summary>
		/// Paula (no admin), whose department is Ada's Kostenstelle 100, the one of the order type Werkstatt, and who
		/// has Vollzugriff on its Kostenart, is its contractor: her remark and working time on Nora's open order are
		/// saved. An order of the type Fuhrpark, on Nora's Kostenstelle, stays closed to her even when she names
		/// Werkstatt.
		/// </summary>
		private static void Auftragswesen_ContractorSavesRemarkAndOpensOnlyOrdersOfTheirType()
		{
			var paula = new PermissiveRepository<Person>().All().Single(p => p.PN == "4");
			var nora = new PermissiveRepository<Person>().All().Single(p => p.PN == "2");
			var kostenstellen = new PermissiveRepository<KostenstelleBase>();
			var kst100 = kostenstellen.All().OfType<Kostenstelle>().Single(k => k.Name == "Abteilung 100");
			var kst200 = new Kostenstelle { Nummer = "200", Name = "Fuhrpark", Verantwortlicher = nora };
			kostenstellen.Save(kst200);
			new PermissiveRepository<TeilzeitblockBase>().Save(new Teilzeitblock { Person = paula, BasisType = BasisType.Ist, Beginn = new DateTime(2024, 1, 1), Teilzeit = 1m, Abteilung = kst100, Kategorie = new PermissiveRepository<Personalkategorie>().All().First() });
			var kostenart = new Kostenart { Nummer = "4800", Name = "Instandhaltung", AccessControlList = new AccessControlList() };
			new PermissiveRepository<KostenartBase>().Save(kostenart);
			// Written by hand: saving an access list's persons rebuilds its intermediates with a batch delete that
			// PostgreSQL refuses.
			using (var context = new CoreContext())
				context.Database.ExecuteSqlCommand("INSERT INTO dbo.\"AccessListPersons\" (\"AccessControlListId\", \"PrincipalId\", \"Permission\", \"ExtendedPermissions\", \"DeniedExtendedPermissions\") VALUES ({0}, {1}, 0, {2}, 0)",
					kostenart.AccessControlList.Id, paula.Id, (int)ExtendedPermission.Vollzugriff);
			var werkstatt = new Auftragsart { Name = "Werkstatt", Kostenart = kostenart, Kostenstelle = kst100 };
			var fuhrpark = new Auftragsart { Name = "Fuhrpark", Kostenart = kostenart, Kostenstelle = kst200 };
			new PermissiveRepository<Auftragsart>().Save(werkstatt, fuhrpark);
			var regal = new Auftrag { Auftragsart = werkstatt, Bezeichnung = "Regal", Auftraggeber = nora, Kostenstelle = kst100 };
			var reifen = new Auftrag { Auftragsart = fuhrpark, Bezeichnung = "Reifen", Auftraggeber = nora, Kostenstelle = kst200 };
			new PermissiveRepository<Auftrag>().Save(regal, reifen);

			LicenseManager.ManipulateLicensedModules(LicenseModule.Controlling);
			try
			{
				ServerTests.OnTelrovikService("personal", channel =>
				{
					var dto = channel.GetAuftrag(regal.Id, null).Dto;
					(dto.Bemerkung, dto.Arbeitszeit) = ("Regal steht", 90m);
					channel.SaveAuftrag(dto);
					using (var context = new CoreContext())
						Assert.Equal(("Regal steht", 90m), context.Set<Auftrag>().Where(a => a.Id == regal.Id).AsEnumerable().Select(a => (a.Bemerkung, a.Arbeitszeit)).Single());

					var fault = Assert.ThrowsAny<System.ServiceModel.FaultException>(() => channel.GetAuftrag(reifen.Id, new AuftragsartListDto { Id = werkstatt.Id }));
					Assert.Contains("nicht berechtigt diesen Auftrag zu öffnen", fault.Message);
				});
			}
			finally
			{
				LicenseManager.CheckLicense();
			}
		}

		/// <summary>
		/// Two handlers listen to Saved of one type and one of them leaves: the other still hears of a save.
		/// </summary>
		private static void Repository_SavedStillReachesTheRemainingHandler()
		{
			var saved = new List<string>();
			EventHandler<EntitySavedEventArgs<Tag>> staying = (sender, e) => saved.AddRange(e.Entities.Select(c => c.Entity.Name));
			EventHandler<EntitySavedEventArgs<Tag>> leaving = (sender, e) => { };
			PermissiveRepository<Tag>.Saved += staying;
			PermissiveRepository<Tag>.Saved += leaving;
			PermissiveRepository<Tag>.Saved -= leaving;
			try
			{
				new PermissiveRepository<Tag>().Save(new Tag { Name = "Lager", Scope = TagScope.Rechnung });
			}
			finally
			{
				PermissiveRepository<Tag>.Saved -= staying;
			}

			Assert.Equal(new[] { "Lager" }, saved);
		}
	}
}
