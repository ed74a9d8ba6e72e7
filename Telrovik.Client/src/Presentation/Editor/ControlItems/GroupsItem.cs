/*
 * Shows a group-permission collection as two kinds of rows: groups assigned directly in Value, and
 * parent groups reached only through them, each a GroupsItemViewModel. Edits through UpdateValue,
 * AddToCollection and OnRemove write back only directly assigned DTOs, and the last two then call
 * InitializeFromValue.
 */
using System.Collections.Generic;
using System.Linq;
using Telrovik.BusinessObjects.Permissions;

namespace Telrovik.Client.Presentation.Editor.ControlItems
{
	internal class GroupsItem : CollectionItem
	{
		public GroupsItem(object sourceObject, string property, ControlItemConfiguration configuration, ItemsSource itemsSource) 
			: base(sourceObject, property, configuration, itemsSource)
		{
		}

		protected override IEnumerable<object> CollectionValues
		{
			get
			{
				// Value holds only the directly assigned groups; parent DTOs are looked up by Id
				// in AllItems.
				var groups = ((IEnumerable<GroupPermissionListDto>)this.Value);
				
				var allGroups = AllItems.OfType<GroupPermissionListDto>().ToDictionary(g => g.Id);

				// Example: A (parent P) and B (parents P, Q) give P through A and B, and Q through
				// B; a parent that is itself assigned is skipped.
				var through = groups
						.SelectMany(g => g.AllParentIds.Select(i => new {Id = i, Through = g}))
						.Where(e => !groups.Any(g => g.Id == e.Id))
						.GroupBy(e => e.Id)
						.Select(g => new GroupsItemViewModel(allGroups[g.Key], g.Select(e => e.Through)));

				var all = groups.Select(g => new GroupsItemViewModel(g)).Concat(through);

				return all.OrderBy(v => v.Group.Name);
			}
		}

		protected override void UpdateValue(System.Collections.IList obj)
		{
			// Inherited rows are dropped, so only explicit groups and raw DTOs from the list reach
			// Value; Union removes duplicates by the DTO's own equality.
			this.Value = obj
			             .OfType<GroupsItemViewModel>()
			             .Where(vm => vm.IsExplicitlyAuthorized)
			             .Select(vm => vm.Group)
			             .Union(obj.OfType<GroupPermissionListDto>()).ToList();
		}

		protected override void AddToCollection(IEnumerable<object> newItems)
		{
			this.Value = ((IEnumerable<GroupPermissionListDto>) this.Value)
				.Union(newItems.OfType<GroupPermissionListDto>()).ToList();
			InitializeFromValue();
		}

		protected override void OnRemove(IEnumerable<object> itemsToRemove)
		{
			// Only explicit groups are in Value, so only those rows change it.
			var idsToRemove = itemsToRemove.OfType<GroupsItemViewModel>().Select(vm => vm.Group.Id);

			this.Value = ((IEnumerable<GroupPermissionListDto>) this.Value)
				.Where(g => !idsToRemove.Contains(g.Id)).ToList();

			InitializeFromValue();
		}

		protected override System.Collections.IEnumerable ItemsSource
		{
			get
			{
				// Inherited groups are not in ids, so they can still be picked and assigned
				// directly.
				var ids = ((IEnumerable<GroupPermissionListDto>)this.Value).Select(g => g.Id).ToArray();
				return AllItems
				       .OfType<GroupPermissionListDto>()
				       .Where(g => !ids.Contains(g.Id))
				       .OrderBy(g => g.Name);
			}
		}

		protected override bool CanRemove(IEnumerable<object> items)
		{
			// Rows with a non-empty Through cannot be removed.
			return base.CanRemove(items) && items.OfType<GroupsItemViewModel>().All(vm => vm.IsExplicitlyAuthorized);
		}

		protected override IEnumerable<object> GetRemovedObjects(IEnumerable<object> originalCollection)
		{
			// Removed DTOs are wrapped without Through, so they count as explicitly authorized.
			return base.GetRemovedObjects(originalCollection).OfType<GroupPermissionListDto>().Select(g => new GroupsItemViewModel(g));
		}
	}
}
