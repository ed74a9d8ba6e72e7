using System;
using System.IO;
using System.Linq;
using System.Text;
using Telrovik.BusinessObjects.Attachments;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;
using Telrovik.Repository;
using Telrovik.ServiceLayer;
using Telrovik.Shared;
using Xunit;

namespace Telrovik.Tests
{
	public class AttachmentsTests
	{
		/// <summary>
		/// Files and tasks of a booking through the service's attachment operations (in process): a file and a task for
		/// the current person are attached to an Istbuchung; GetOwnTasks returns the task with the booking's DTO, which
		/// carries both, the file downloads from it, and the task set to Erledigt leaves the active tasks.
		/// Run by CoreContextTests on its fresh database, where the person "admin" exists.
		/// </summary>
		internal static void TelrovikService_GetOwnTasksReturnsTaskWithBuchung()
		{
			// The person administers (as the README's first person), so it may write the booking.
			var person = new PermissiveRepository<Person>().All().Single(p => p.PN == "1");
			new PermissiveRepository<PersonFunctionAllocation>().Save(new PersonFunctionAllocation { PrincipalId = person.Id, Permission = FunctionPermission.Allow, Number = (int)Functions.Administration.Value });
			PersonProvider.Reset();
			var buchung = new Istbuchung
			{
				Kostenart = new Kostenart { Nummer = "4000", Name = "Miete" },
				Kostenstelle = new Kostenstelle { Nummer = "100", Name = "Verwaltung", VerantwortlicherId = person.Id },
				Periode = new DateTime(2024, 1, 1), Buchungsdatum = new DateTime(2024, 1, 31), Betrag = 119.5m, Text = "Miete Januar",
			};
			new PermissiveRepository<Istbuchung>().Save(buchung);

			var service = new TelrovikService();
			var entityDto = new IstbuchungDto { Id = buchung.Id };
			int fileId = service.UploadFile(new AttachmentRemoteFileInfo { FileName = "beleg.txt", EntityDto = entityDto, FileByteStream = new MemoryStream(Encoding.UTF8.GetBytes("Rechnung 4711")) }).Id;
			var task = service.AddTask(new TaskDto { Beschreibung = "Beleg prüfen", Verantwortlicher = service.GetTask(0).People.Single(p => p.Id == person.Id) }, entityDto);

			var own = service.GetOwnTasks(false, false).Single();
			Assert.Equal(task.Id, own.Task.Id);
			Assert.Equal(TaskStatus.Neu, own.Task.LatestStatus.Status);
			var buchungDto = Assert.IsType<IstbuchungDto>(own.Object);
			Assert.Equal(buchung.Id, buchungDto.Id);
			Assert.Equal(new[] { fileId }, buchungDto.AttachedFiles.Select(f => f.Id));
			Assert.Equal(new[] { task.Id }, buchungDto.AttachedTasks.Select(t => t.Id));
			using (var reader = new StreamReader(service.DownloadFile(new AttachmentDownloadRequest { FileId = fileId, EntityDto = own.Object }).FileByteStream))
				Assert.Equal("Rechnung 4711", reader.ReadToEnd());

			var editor = service.GetTask(task.Id);
			Assert.Equal(buchung.Id, editor.AttachedObject.Id);
			service.EditTask(editor.Task, TaskStatus.Erledigt, "erledigt", editor.AttachedObject);
			Assert.Empty(service.GetOwnTasks(false, false));
			Assert.Equal(TaskStatus.Erledigt, service.GetOwnTasks(false, true).Single().Task.LatestStatus.Status);
		}
	}
}
