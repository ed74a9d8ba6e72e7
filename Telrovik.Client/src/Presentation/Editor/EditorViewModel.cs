using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Media;
using Telrovik.BusinessObjects.Attributes;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Staff;
using Telrovik.Client.Business.Rechnung;
using Telrovik.Client.Common;
using Telrovik.Client.Extensions;
using Telrovik.Client.Presentation.WpfHelpers;
using Telrovik.Shared;
using UICommand = Telrovik.Client.Presentation.WpfHelpers.UICommand;

namespace Telrovik.Client.Presentation.Editor
{
	/// <summary>
	/// Base for editors that track unsaved changes and show an icon and title taken from an entity
	/// display attribute.
	/// </summary>
	internal abstract class EditorViewModel : DocumentViewModel, IChangeTracking
	{
		protected bool isChanged;

		/// <inheritdoc />
		public bool IsChanged
		{
			get => this.isChanged;
			protected set
			{
				// Returning early on an unchanged value keeps the title, subtitle and save command
				// from refreshing needlessly.
				if (this.isChanged == value)
				{
					return;
				}

				this.isChanged = value;
				this.OnPropertyChanged(nameof(this.IsChanged));
				// Title and Subtitle are notified too, since they may change with the unsaved
				// state.
				this.OnPropertyChanged(nameof(this.Title));
				this.OnPropertyChanged(nameof(this.Subtitle));
				this.OnPropertyChanged(nameof(CanSave));
				// The save command is requeried so its enabled state follows the new value at
				// once.
				this.SaveCommand.Requery();
			}
		}

		private EntityDisplayAttribute entityDisplay;

		/// <summary>
		/// Displayed entity display.
		/// </summary>
		public EntityDisplayAttribute EntityDisplay
		{
			get => this.entityDisplay ;
			protected set
			{
				if (this.entityDisplay == value)
				{
					return;
				}

				this.entityDisplay = value;
				// The brush, subtitle and header title all derive from this value, so each gets
				// its own notification.
				this.OnPropertyChanged(nameof(this.EntityBrush));
				this.OnPropertyChanged(nameof(this.Subtitle));
				this.OnPropertyChanged(nameof(this.HeaderTitle));
				this.OnPropertyChanged(nameof(this.EntityDisplay));
			}
		}

		/// <summary>
		/// Brush for icon. Automatically updates on changes to <see cref="EntityDisplay"/>.
		/// </summary>
		public Brush EntityBrush => this.EntityDisplay?.GetIconBrush();

		/// <inheritdoc />
		public override string Subtitle => this.EntityDisplay?.Name;

		/// <summary>
		/// Null when no entity display is set; the result is the entity name in upper case.
		/// </summary>
		public virtual string HeaderTitle => this.EntityDisplay?.Name.ToUpper();


		/// <summary>
		/// Async void, so an exception from opening the editor is not returned to the caller; the
		/// wait cursor is disposed once the open has finished.
		/// </summary>
		protected async void OpenEditor<T1, T2>(Func<EditorViewModel<T1, T2>> getEditor) where T1 : Dto where T2 : EditorDto<T1>
		{
			using (new WpfHelpers.WaitCursor())
			{
				await getEditor().Open();
			}
		}
		
		/// <inheritdoc />
		public virtual void Duplicate()
		{
			// A duplicate has not been saved yet, so it counts as changed at once.
			this.IsChanged = true;
		}

		/// <inheritdoc />
		public abstract void AcceptChanges();

		/// <summary>
		/// Pairs a group item entity with its item type.
		/// </summary>
		internal class GroupWithItem
		{
			/// <summary>
			/// Initializes a new instance of the <see cref="GroupWithItem"/> class.
			/// </summary>
			/// <param name="groupItemType">Type of the group item.</param>
			/// <param name="data">The group item entity.</param>
			public GroupWithItem(Type groupItemType, object data)
			{
				this.GroupItemType = groupItemType;
				this.Data = data;
			}

			/// <summary>
			/// Gets the group item type.
			/// </summary>
			/// <value>The type of the group item.</value>
			public Type GroupItemType { get; }

			/// <summary>
			/// Gets the group item entity.
			/// </summary>
			/// <value>The group item entity.</value>
			public object Data { get; }
		}
	}
}
