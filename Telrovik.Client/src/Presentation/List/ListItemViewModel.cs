using Telrovik.BusinessObjects.Common;

namespace Telrovik.Client.Presentation.List
{
	/// <summary>
	/// Row of a flat list showing one DTO.
	/// </summary>
	public class ListItemViewModel<TDto> : ViewModel, IListItemViewModel<TDto>
		where TDto : MinimalDto
	{
		public ListItemViewModel(TDto dto)
		{
			Dto = dto;
		}

		public TDto Dto { get; }

		public override bool HasErrors => false;

		public override string ToString() => Dto?.ToString();
	}
}
