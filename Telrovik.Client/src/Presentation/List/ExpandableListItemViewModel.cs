using Telrovik.BusinessObjects.Common;

namespace Telrovik.Client.Presentation.List
{
	/// <summary>
	/// Base of the generated row types of tree lists: a row wrapper holding its DTO, whose
	/// properties the generated type copies.
	/// </summary>
	public class ExpandableListItemViewModel<TDto> : ExpandableWrapper, IListItemViewModel<TDto>
		where TDto : MinimalDto
	{
		private TDto dto;

		protected ExpandableListItemViewModel()
		{
		}

		public TDto Dto
		{
			get => dto;
			set
			{
				dto = value;
				OnPropertyChanged(nameof(Dto));
			}
		}

		public override object Object => Dto;

		public override bool HasErrors => false;

		public override bool Equals(object obj) => obj is ExpandableListItemViewModel<TDto> other && other.GetType() == GetType();

		public override int GetHashCode() => GetType().GetHashCode();
	}
}
