/*
 * Editable list of plan states, shown in the tree menu under Finanzcontrolling and gated by a
 * required function and the controlling licence module. Loading and saving go directly to the
 * service client. Entries can be edited, but never deleted.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.Client.Presentation.List;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Client.ServiceClient;
using Telrovik.Client.ToolWindows.TreeMenu;
using Telrovik.Shared;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling
{
	[TreeMenuItem("Planstandsliste", "Finanzcontrolling", Order  = int.MaxValue, RequiredFunction = 131588u)]
	[HelpPage("Planstand")]
	[RequiredModule(Shared.LicenseModule.Controlling)]
	internal class PlanstandList : EditableListViewModel<PlanstandDto>
	{
		public override async Task<ListDto> GetListDto(CancellationToken cancellationToken)
		{
			return await Service.Instance.Client.GetPlanstandListAsync(cancellationToken);
		}

		protected override void DeleteItem(int id)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Delete is reported as unavailable for every item; DeleteItem throws if it is called
		/// anyway.
		/// </summary>
		protected override bool CanDelete(object param) => false;

		protected override int InternalSave(PlanstandDto sourceObject)
		{
			return Service.Instance.Client.SavePlanstand(sourceObject);
		}

		/// <summary>
		/// The edit button appears only outside edit mode and only while an item is selected.
		/// </summary>
		public override bool IsEditBtnVisible => !EditMode && SelectedItem != null;

		public override object Icon => "Calendar";
	}
}
