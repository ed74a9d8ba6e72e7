/*
 * Builds a deferral annotation whose German message says when the invoice was deferred, by whom,
 * and until which deadline if one is set. It also carries a command, and whether that command can
 * run at construction decides if the revert control is shown.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.Client.Common;
using Telrovik.Client.Presentation.Converter;
using Telrovik.Client.Presentation.Editor;

namespace Telrovik.Client.Business.Rechnung;

internal class AnnotationZurückgestellt : Annotation
{
	/// <summary>
	/// A single static converter with ShowPrefix set, shared by every instance, formats the
	/// deferral date.
	/// </summary>
	private static readonly IValueConverter relativeDateTimeConverter = new RelativeDateConverter{ ShowPrefix = true };

	public AnnotationZurückgestellt(RückstellungInfo rückstellungInfo, ICommand command) : base(GetMessage(rückstellungInfo))
	{
		this.Command = command;
		// CanExecute is checked only once, so the visibility does not follow later changes in the
		// command's state.
		this.RevertVisibility = command.CanExecute(null) ? Visibility.Visible : Visibility.Collapsed;
	}

	public ICommand Command { get; }

	public Visibility RevertVisibility { get; }

	private static string GetMessage(RückstellungInfo rückstellungInfo)
	{
		// Ids are compared so that the current user is addressed as "Ihnen" instead of by name.
		var personName = GlobalResources.CurrentPerson.Id == rückstellungInfo.Person?.Id ? "Ihnen" : rückstellungInfo.Person?.ToString();
		// Without a deadline this clause is empty, so the sentence goes straight from the person
		// to "zurückgestellt".
		var fristString = rückstellungInfo.Frist == null ? string.Empty : $" bis zum {rückstellungInfo.Frist:d}";
		return $"Diese Rechnung wurde {relativeDateTimeConverter.Convert(rückstellungInfo.Datum, typeof (string), null, CultureInfo.CurrentUICulture)} von {personName}{fristString} zurückgestellt.";
	}
}
