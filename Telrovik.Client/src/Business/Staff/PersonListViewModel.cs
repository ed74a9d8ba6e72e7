/*
 * Person list with an attached editor. The constructor swaps in a create command with its own
 * icon, renders the Id column as a person image and formats the hours per week. GetListDto and
 * Delete go to the service client. GetDeleteDialogText builds a warning naming any selected
 * persons who are still responsible or a substitute somewhere.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Telrovik.BusinessObjects;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Staff;
using Telrovik.Client.Common;
using Telrovik.Client.Extensions;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Editor;
using Telrovik.Client.Presentation.List;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Client.Presentation.WpfHelpers;
using Telrovik.Client.ToolWindows.TreeMenu;

namespace Telrovik.Client.Business.Staff
{
    [TreeMenuItem("Personen", "Personalverwaltung", Order = 0, RequiredFunction = 12)]
    [HelpPage("Personenliste")]
    [CorrespondingView(typeof(PersonList))]
    sealed class PersonListViewModel :
       ListWithEditor<PersonPreviewDto, PersonDto, PersonEditorViewModel>
    {
        public PersonListViewModel()
        {
            // Keeps the default text and gesture but changes the icon. Creation is enabled only
            // when the loaded list reports CanCreate, and stays disabled while ListDto is null.
            CreateCommand = new UICommand(CreateCommand.Text, "AddUserIcon", CreateCommand.Gesture,
                    _ => Create(),
                    _ => ListDto?.CanCreate ?? false);

            this.HasProperty(p => p.Id).As<PersonImageItem>()
                .DisplayAs(new DisplayAttribute { Name = "Bild", GroupName = "^", Order = 1 });

            // Applies only to rows with a value: 38.5 shows as 38.50h, using the current culture's
            // decimal separator.
            this.HasColumn(c => c.HoursPerWeek).FormatAsWhen(new DisplayFormatAttribute { DataFormatString = "{0:F2}h" },
                e => e.HoursPerWeek != null);
        }

        public override async Task<ListDto> GetListDto(CancellationToken cancellationToken)
        {
            return await ServiceClient.Service.Instance.Client.GetPersonListAsync(ShowDeletedItems, cancellationToken);
        }

        protected override sealed Action<int> Delete => ServiceClient.Service.Instance.Client.DeletePerson;

        protected override string GetDeleteDialogText(IEnumerable<PersonPreviewDto> itemsToDelete)
        {
            var responsibleList = new List<string>();
            // Asks the service once per selected person, synchronously and under a wait cursor.
            SafeExecutor.Execute(() =>
            {
                using (new WaitCursor())
                {
                    foreach (var d in itemsToDelete)
                    {
                        if (ServiceClient.Service.Instance.Client.IsPersonResponsibleOrSubstitute(d.Id))
                        {
                            responsibleList.Add(d.ToString());
                        }
                    }
                }
            });

            if (responsibleList.Count == 1)
            {
                return $"{responsibleList[0]} ist bei mindestens einem Objekt als Verantwortlicher oder Stellvertreter eingetragen.";
            }

            if (responsibleList.Count > 1)
            {
                // The last comma becomes " und": names A, B, C join to "A, B, C" and end as "A, B
                // und C".
                var joined = string.Join(", ", responsibleList);
                var lastCommaIndex = joined.LastIndexOf(",");
                return $"{joined.Remove(lastCommaIndex, 1).Insert(lastCommaIndex, " und")} sind bei mindestens einem Objekt als Verantwortlicher oder Stellvertreter eingetragen.";
            }
            // With no responsible persons, the base class text is used.
            return base.GetDeleteDialogText(itemsToDelete);
        }

        public override object Icon => "AllPersons";
    }
}
