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

		private IList<ControlItem> items = new List<ControlItem>();
		private object sourceObject;

		public IList<ControlItem> Items
		{
			get => items;
			set
			{
				items = value;
				OnPropertyChanged(nameof(Items));
				OnItemsChanged();
			}
		}

		/// <summary>
		/// The object whose fields the container shows.
		/// </summary>
		public object SourceObject
		{
			get => sourceObject;
			set
			{
				sourceObject = value;
				OnPropertyChanged(nameof(SourceObject));
				OnSourceObjectChanged();
			}
		}

		protected virtual void OnItemsChanged()
		{
		}

		public virtual void OnSourceObjectChanged()
		{
		}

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
