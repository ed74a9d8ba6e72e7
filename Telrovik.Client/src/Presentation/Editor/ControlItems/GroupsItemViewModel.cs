/*
 * Wraps one permission group with the assigned groups it is reached through; an empty Through
 * marks a direct assignment.
 */
#nullable enable

using System.Collections.Generic;
using System.Linq;
using Telrovik.BusinessObjects.Permissions;

namespace Telrovik.Client.Presentation.Editor.ControlItems
{
	public class GroupsItemViewModel : ViewModel
	{
		public GroupPermissionListDto Group { get; }
		public IEnumerable<GroupPermissionListDto> Through { get; }

		public bool IsExplicitlyAuthorized => !Through.Any();

		public GroupsItemViewModel(GroupPermissionListDto group, IEnumerable<GroupPermissionListDto>? through = null)
		{
			this.Group = group;
			this.Through = through ?? new GroupPermissionListDto[0];
		}

		public override string ToString()
		{
			if (Through.Any())
			{
				var through = string.Join(", ", Through.Select(g => g.Name).OrderBy(name => name));
				// Example: group P reached through B and A shows as "P (durch A, B)", names
				// sorted.
				return $"{Group.Name} (durch {through})";
			}

			return Group.Name;
		}
	}
}
#nullable disable
