/*
 * Generic base for dialogs that create or edit an overview column of type T, centred on the column
 * header text. A scratch T, filled from the dialog state by ApplyColumnDefinition, yields both the
 * default header and the preview in FormattedHeader. Once the user types a header, it counts as
 * custom and is no longer replaced by the default. Delete and confirm both set DialogResult, so
 * callers tell them apart through WasColumnDefinitionDeleted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.Contracts;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Input;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Utils;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview
{
	internal abstract class ColumnSelector<T> : DialogViewModel where T : IOverviewColumn, new()
	{
		/// <summary>
		/// Static fields exist once per closed type T, so each column type reads its own attributes
		/// once; the value is null if T lacks the attribute.
		/// </summary>
		private static readonly IEnumerable<string> placeholders
			= typeof(T).GetCustomAttribute<AvailableHeaderPlaceholdersAttribute>()?.Placeholders;

		private static readonly string attributedDefaultHeader
			= typeof(T).GetCustomAttribute<DefaultHeaderAttribute>()?.DefaultHeader;

		private readonly string columnDisplayName
			= typeof(T).GetCustomAttribute<DisplayNameAttribute>()?.DisplayName
			  ?? typeof(T).Name;

		/// <summary>
		/// True once the header differs from the generated default; UpdateHeader then leaves it
		/// alone.
		/// </summary>
		protected bool isCustomHeader;
		protected readonly int systemYear;

		public IEnumerable<string> Placeholders { get; } = placeholders;

		protected ColumnSelector(int systemYear, bool editMode = false)
		{
			DeleteCommand = new RelayCommand(DeleteAction);
			InsertPlaceholderCommand = new RelayCommand(OnInsertPlaceholder);
			this.systemYear = systemYear;
			IsInEditMode = editMode;
		}

		protected ColumnSelector(int systemYear, T columnDefinition) : this(systemYear, editMode: true)
		{
			Header = columnDefinition.Header;
			// An existing header equal to the current default counts as generated, so later
			// setting changes may still replace it.
			isCustomHeader = Header != GetDefaultHeader();
			UpdateHeader();
		}

		public override void OnOpened()
		{
			if(!IsInEditMode && string.IsNullOrEmpty(Header))
			{
				SetDefaultHeader();
			}
		}

		public string Title => IsInEditMode ? $"{columnDisplayName} bearbeiten" : $"Neue {columnDisplayName}";

		public ICommand DeleteCommand { get; }

		private void DeleteAction(object parameter)
		{
			WasColumnDefinitionDeleted = true;
			DialogResult = true;
			CloseAction();
		}

		public bool IsInEditMode { get; }

		#region Header

		public bool WasColumnDefinitionDeleted
		{
			get => _wasColumnDefinitionDeleted;
			private set
			{
				if(_wasColumnDefinitionDeleted == value)
				{
					return;
				}

				_wasColumnDefinitionDeleted = value;
				OnPropertyChanged();
			}
		}

		public string Header
		{
			get => _header;
			set
			{
				if (string.Equals(_header, value, StringComparison.Ordinal))
				{
					return;
				}

				_header = value;
				OnHeaderChanged();
				OnPropertyChanged();
			}
		}

		public string FormattedHeader
		{
			get => _formattedHeader;
			set
			{
				if (string.Equals(_formattedHeader, value, StringComparison.Ordinal))
				{
					return;
				}

				_formattedHeader = value;
				OnPropertyChanged();
			}
		}

		public ICommand InsertPlaceholderCommand { get; }

		private void OnInsertPlaceholder(object parameter)
		{
			if (!(parameter is MenuItem menuItem))
			{
				return;
			}

			string placeholder = menuItem.Header as string;
			if (placeholder == null)
			{
				return;
			}

			TextBox textBox = menuItem.Tag as TextBox;
			if (textBox == null)
			{
				return;
			}

			// Pads the placeholder with spaces so it does not run into neighbouring words. For the
			// text "AB CD" with the caret at 2, the previous character is B, so " <Jahr>" is
			// inserted. The next character is a space, so no trailing space is added, and the
			// result is "AB <Jahr> CD".
			if (textBox.CaretIndex > 1 && textBox.Text[textBox.CaretIndex - 1] != ' ')
			{
				placeholder = " " + placeholder;
			}

			if (textBox.CaretIndex < textBox.Text.Length - 1 && textBox.Text[textBox.CaretIndex] != ' ')
			{
				placeholder += " ";
			}

			textBox.Text = textBox.Text.Insert(textBox.CaretIndex, placeholder);
		}

		private void OnHeaderChanged()
		{
			UpdateFormattedHeader();
			isCustomHeader = true;
		}

		protected void UpdateHeader()
		{
			if(isCustomHeader)
			{
				return;
			}

			// The preview is refreshed here as well, because the Header setter returns early when
			// the default text is unchanged, while settings such as the year can still change the
			// formatted result.
			SetDefaultHeader();
			UpdateFormattedHeader();
		}

		/// <summary>
		/// Assigning Header marks it custom through OnHeaderChanged, so the flag has to be reset
		/// afterwards; in the other order the default would stick as a custom header.
		/// </summary>
		private void SetDefaultHeader()
		{
			Header = GetDefaultHeader();
			isCustomHeader = false;
		}

		protected void UpdateFormattedHeader()
		{
			FormattedHeader = NewColumnDefinition.GetFormattedHeader(systemYear, AdditionalHeaderData);
		}

		protected virtual IDictionary<string, object> AdditionalHeaderData => null;

		protected string GetDefaultHeader()
		{
			var columnDefinition = NewColumnDefinition;
			return columnDefinition != null ? GetDefaultHeader(columnDefinition) : string.Empty;
		}

		protected string GetDefaultHeader(T columnDefinition) => (columnDefinition as IProvidesDefaultHeader)?.DefaultHeader ?? attributedDefaultHeader;

		public virtual void ApplyColumnDefinition(T columnDefinition)
		{
			columnDefinition.Header = Header;
		}

		/// <summary>
		/// A fresh T filled from the dialog state through the virtual ApplyColumnDefinition, so
		/// overrides that copy more settings make the default header and the preview follow them.
		/// </summary>
		private T NewColumnDefinition
		{
			get
			{
				var newSumColumnDefinition = new T();
				ApplyColumnDefinition(newSumColumnDefinition);
				return newSumColumnDefinition;
			}
		}

		#endregion

		protected override void DefaultAction(object parameter)
		{
			DialogResult = true;
			CloseAction();
		}

		private bool _wasColumnDefinitionDeleted;
		private string _header;
		private string _formattedHeader;
	}
}
