using System;
using System.Collections.Generic;
using System.Linq;
using Telrovik.Client.Presentation.Windows;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Telrovik.Client.Presentation.Prompt
{
	/// <summary>
	/// Dialog asking for a few values: a text and input controls; the action button confirms it
	/// once every required control has a value.
	/// </summary>
	[CorrespondingView(typeof(PromptDialogWindow))]
	internal class PromptDialog : DialogViewModel
	{
		private IEnumerable<PromptDialogControl> controls = Enumerable.Empty<PromptDialogControl>();

		public string Caption { get; set; }

		public string InstructionText { get; set; }

		public string Text { get; set; }

		/// <summary>
		/// Text of the button confirming the dialog.
		/// </summary>
		public string ActionText { get; set; } = "OK";

		public IEnumerable<PromptDialogControl> Controls
		{
			get => controls;
			set
			{
				controls = value ?? Enumerable.Empty<PromptDialogControl>();
				OnPropertyChanged(nameof(Controls));
			}
		}

		public override bool HasErrors => Controls.Any(c => c.HasErrors);

		protected override void DefaultAction(object parameter)
		{
			var errors = Controls.SelectMany(c => c.GetErrors(PromptDialogControl.ValuePropertyName).Cast<string>()).ToArray();
			if (errors.Any())
			{
				ShowDialog(new TaskDialog
				{
					Caption = Caption,
					Icon = TaskDialogStandardIcon.Error,
					InstructionText = "Ungültige Eingaben",
					Text = string.Join(Environment.NewLine, errors.Select(e => "● " + e))
				});
				return;
			}
			base.DefaultAction(parameter);
		}
	}

	/// <summary>
	/// An input control of a <see cref="PromptDialog"/>.
	/// </summary>
	internal abstract class PromptDialogControl : ViewModel
	{
		public string Label { get; set; }

		public bool IsRequired { get; set; }

		/// <summary>
		/// The message shown when a required value is missing.
		/// </summary>
		public string RequiredError { get; set; } = "Es muss ein Wert angegeben werden.";

		/// <summary>
		/// Name of the property holding the control's value.
		/// </summary>
		public const string ValuePropertyName = "Value";

		protected abstract bool IsValueEmpty { get; }

		public override bool HasErrors => GetErrors(ValuePropertyName).Cast<object>().Any();

		public override System.Collections.IEnumerable GetErrors(string propertyName) =>
			propertyName == ValuePropertyName && IsRequired && IsValueEmpty ? new[] { RequiredError } : new string[0];
	}

	/// <summary>
	/// Text input of several lines.
	/// </summary>
	internal class PromptDialogMultiLineTextBox : PromptDialogControl
	{
		private string text;

		public string Placeholder { get; set; }

		public string Value
		{
			get => text;
			set
			{
				if (text == value)
					return;
				text = value;
				OnPropertyChanged(nameof(Value));
			}
		}

		protected override bool IsValueEmpty => string.IsNullOrWhiteSpace(Value);
	}

	/// <summary>
	/// Date input within an optional range.
	/// </summary>
	internal class PromptDialogDatePicker : PromptDialogControl
	{
		private DateTime? date;

		public DateTime? MinDate { get; set; }

		public DateTime? MaxDate { get; set; }

		public DateTime? Value
		{
			get => date;
			set
			{
				if (date == value)
					return;
				date = value;
				OnPropertyChanged(nameof(Value));
			}
		}

		protected override bool IsValueEmpty => date == null;

		public override System.Collections.IEnumerable GetErrors(string propertyName)
		{
			var errors = base.GetErrors(propertyName).Cast<string>().ToList();
			if (propertyName == ValuePropertyName && date.HasValue && (date < MinDate || date > MaxDate))
				errors.Add($"Das Datum muss zwischen {MinDate:d} und {MaxDate:d} liegen.");
			return errors;
		}
	}
}
