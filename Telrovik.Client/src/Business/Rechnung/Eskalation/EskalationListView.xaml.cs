/*
 * A WPF list screen for escalations. The control only loads its XAML, and the view model is linked
 * to it by attribute. The view model loads all escalations together with groups and active people,
 * and asks which concrete escalation subtype to create. Deletes and saves go straight to the
 * service client. Groups and people are kept on a private list DTO so the Groups and Persons
 * editors can take their choices from it.
 */
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.List;
using Telrovik.Client.ServiceClient;
using Telrovik.Client.ToolWindows.TreeMenu;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Staff;
using Telrovik.BusinessObjects.Rechnung.Eskalation;
using Microsoft.WindowsAPICodePack.Dialogs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Shared;
using Telrovik.BusinessObjects.Extensions;
using Telrovik.BusinessObjects.Attributes;

namespace Telrovik.Client.Business.Rechnung.Eskalation {
	/// <summary>
	/// Interaction logic for EskalationListView.xaml
	/// </summary>
	public partial class EskalationList : UserControl {
		public EskalationList()
		{
			InitializeComponent();
		}
	}

	[CorrespondingView(typeof(EskalationList))]
    [HelpPage("Eskalation")]
	[TreeMenuItemAttribute("Eskalationen", "Rechnungseingang", Order=3, RequiredFunction = FunctionConstants.RechnungseingangFunctions.WorkflowBearbeiten)]
	[RequiredModule(Shared.LicenseModule.Rechnung)]
    class EskalationListViewModel : EditableListViewModel<EskalationWithNotificationsDto> {
		/// <summary>
		/// Adds lookup lists to the loaded list, and sets CanCreate so creating new items is
		/// offered.
		/// </summary>
		private class InternalListDto : ListDto<EskalationWithNotificationsDto> {
			public InternalListDto() {
				CanCreate = true;
			}

			public IEnumerable<GroupListDto> Groups { get; set; }
			public IEnumerable<PersonListDto> People { get; set; }
		}

		public EskalationListViewModel() : base() {
			// The choices come from ListDto cast to InternalListDto, so this relies on GetListDto
			// having produced that type. The field is hidden while Id is 0, before the item's
			// first save.
			HasProperty(p => p.Groups)
				.WithItemsSource(() => ((InternalListDto)ListDto).Groups)
				.HiddenWhen(e => e.Id == 0);
				
			HasProperty(p => p.Persons)
				.WithItemsSource(() => ((InternalListDto)ListDto).People)
				.HiddenWhen(e => e.Id == 0);
		}

		/// <summary>
		/// The LINQ query is deferred, so the reflection filter runs again on each enumeration. It
		/// yields every public, non-abstract class in the DTO's assembly that derives from
		/// EskalationWithNotificationsDto.
		/// </summary>
		private static readonly IEnumerable<Type> eskalationstypes = Assembly.GetAssembly(typeof(EskalationWithNotificationsDto))
				.GetTypes()
				.Where(e => e.IsClass
					 && !e.IsAbstract
					 && e.IsPublic
					 && e.IsSubclassOf(typeof(EskalationWithNotificationsDto)));

		protected override void OpenCreateEditor() {

			// This is set only by a link's click handler, which also closes the dialog with Ok.
			// Cancel never reaches the create step.
			Type selectedType = null;

			var taskDialog = new TaskDialog {
				Caption = "Neue Eskalation",
				InstructionText = "Eskalationstyp auswählen",
				Text = "Wählen Sie einen Eskalationstyp aus:",
				StandardButtons = TaskDialogStandardButtons.Cancel
			};

			foreach (var type in eskalationstypes) {
				// A missing attribute leaves the link's label or description null.
				string dispName = type.GetAttribute<EntityDisplayAttribute>()?.Name;
				string description = type.GetCustomAttribute<System.ComponentModel.DescriptionAttribute>()?.Description;

				var link = new TaskDialogCommandLink(type.Name, 
					dispName,
					description);

				// Since C# 5, each foreach iteration has its own type variable, so each link
				// records its own subtype.
				link.Click += (sender, _) => {
					selectedType = type;
					((TaskDialog)((TaskDialogButtonBase)sender).HostingDialog).Close(TaskDialogResult.Ok);
				};

				taskDialog.Controls.Add(link);
			}


			if (ShowDialog(taskDialog) == TaskDialogResult.Ok) {
				// This needs a public parameterless constructor on the chosen subtype, otherwise
				// CreateInstance throws.
				var dto = (EskalationWithNotificationsDto)Activator.CreateInstance(selectedType);
				OpenCreateEditor(dto);
			}
		}
		/// <summary>
		/// The three service calls are awaited one after another, and any of them can cancel the
		/// load.
		/// </summary>
		public async override Task<ListDto> GetListDto(CancellationToken cancellationToken) {
			return new InternalListDto {
				List = (await Service.Instance.Client.GetAllEskalationsAsync(cancellationToken)).ToList<MinimalDto>(),
				Groups = await Service.Instance.Client.GetAllGroupsAsync(cancellationToken),
				People = await Service.Instance.Client.GetAllActivePeopleAsync(cancellationToken),
			};
		}

		protected override void DeleteItem(int id) {
			Service.Instance.Client.DeleteEskalation(id);
		}

		protected override int InternalSave(EskalationWithNotificationsDto sourceObject) {
			return Service.Instance.Client.SaveEskalation(sourceObject);
		}
	}
}
