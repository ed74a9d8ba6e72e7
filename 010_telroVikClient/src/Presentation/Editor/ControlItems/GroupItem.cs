using System.Collections.Generic;

namespace Telrovik.Client.Presentation.Editor.ControlItems
{
	/// <summary>
	/// A titled container of fields of an editor or preview.
	/// </summary>
	internal abstract class ContainerItem : ViewModel
	{
		private string header;

		public string Header
		{
			get => header;
			set
			{
				if (header == value)
					return;
				header = value;
				OnPropertyChanged(nameof(Header));
			}
		}

		public IList<ControlItem> Items { get; set; } = new List<ControlItem>();

		public override bool HasErrors => false;

		public override string ToString() => Header;
	}

	/// <summary>
	/// A titled group of fields of an editor or preview.
	/// </summary>
	internal class GroupItem : ContainerItem
	{
		private bool isReadOnly;
		private string message;

		public bool IsReadOnly
		{
			get => isReadOnly;
			set
			{
				if (isReadOnly == value)
					return;
				isReadOnly = value;
				OnPropertyChanged(nameof(IsReadOnly));
			}
		}

		/// <summary>
		/// A note shown with the group, e.g. why it is read-only.
		/// </summary>
		public string ReadOnlyMessage
		{
			get => message;
			set
			{
				if (message == value)
					return;
				message = value;
				OnPropertyChanged(nameof(ReadOnlyMessage));
			}
		}
	}
}
