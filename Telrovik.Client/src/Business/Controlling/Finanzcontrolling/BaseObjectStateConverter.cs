/*
 * Turns a list row or DTO into a state marker for WPF bindings. The marker is either an icon
 * resource or a German tooltip text, and the binding's converter parameter picks which. Convert
 * unwraps a Row to its object, then tests the states in a fixed order and returns the first match,
 * so a deleted object shows the delete icon even if it is also locked. When no state matches it
 * returns null. As a MarkupExtension it can be used inline in XAML, where it provides itself.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using Telrovik.BusinessObjects.Attributes;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Business.Projekt;
using Telrovik.BusinessObjects.Extensions;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.Rows;
using Telrovik.Client.Business.Extensions;
using Telrovik.Client.Common;
using Telrovik.Client.Extensions;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.WpfHelpers;
using static Telrovik.Shared.Functions;
using telroVik;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling
{
	internal class BaseObjectStateConverter : MarkupExtension, IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var valueObject = GetValueObject(value);

			// Falls back to "Das Objekt" when the value is null or its type has no
			// EntityDisplayAttribute, so the texts still read e.g. "Das Objekt ist gelöscht".
			var name = valueObject?.GetType().GetAttribute<EntityDisplayAttribute>()?.NameWithArticle.FirstLetterToUpper() ?? "Das Objekt";

			if (valueObject is BusinessBaseObjectListDto { IsDeleted: true })
				return GetResult(parameter, "DeleteIcon", $"{name} ist gelöscht");

			// Summary rows get only a folder icon; in text mode the result is null, so they get no
			// tooltip.
			if (valueObject is IBusinessBaseSummeDto)
				return GetResult(parameter, "Folder", null);

			if (valueObject is ProjektListDto { Abgeschlossen: true })
				return GetResult(parameter, "CirculedCheck", $"{name} ist abgeschlossen");

			// Either lock flag is enough to return a lock marker; with neither set the check falls
			// through, which keeps GetLockText away from its exception for both flags false.
			if (valueObject is KostenstelleListDto { Buchungssperre: var b1, Planungssperre: var p1 } kostenstelle)
				if (b1 || p1)
					return GetResult(parameter, "LockLG", GetLockText(name, b1, p1));

			if (valueObject is KostenträgerListDto { Buchungssperre: var b2, Planungssperre: var p2 } kostenträger)
				if (b2 || p2)
					return GetResult(parameter, "LockLG", GetLockText(name, b2, p2));

			if (valueObject is KostenartListDto { ZentralePlanung: true })
			{
				// The text is the same either way; only the icon colour shows whether the current
				// person holds the central planning function.
				return CanDoZentralePlanung
					? GetResult(parameter, "TargetGray", "zentral beplant")
					: GetResult(parameter, "TargetRed", "zentral beplant");
			}

			if (valueObject is KostenartListDto { Artikelplanung: true })
				return GetResult(parameter, "EditTag", "Planung über Artikel");

			return null;
		}

		private static object GetValueObject(object value)
		{
			if (value is Row row)
				return row.RowObject;

			return value;
		}

		private static bool CanDoZentralePlanung => Telrovik.Client.Common.GlobalResources.CurrentPerson?.SatisfiesFunction(ControllingFunctions.ZentralePlanung) == true;

		/// <summary>
		/// A parameter whose ToString is "IconViewbox" selects the icon from the application
		/// resources; any other parameter, including null, yields the text.
		/// </summary>
		private static object GetResult(object parameter, string resource, string text)
		{
			return parameter?.ToString() == "IconViewbox" ? (IconViewbox)App.Current.FindResource(resource) : text;
		}

		/// <summary>
		/// Example: only planungssperre set gives "… ist für die Planung gesperrt"; both set gives
		/// "… ist für die Buchung und Planung gesperrt".
		/// </summary>
		private static string GetLockText(string prefix, bool buchungssperre, bool planungssperre)
		{
			string action;
			if (buchungssperre == false && planungssperre == false)
				throw new ArgumentOutOfRangeException();

			if (buchungssperre && planungssperre)
				action = "die Buchung und Planung";
			else if (buchungssperre)
				action = "die Buchung";
			else
				action = "die Planung";

			return $"{prefix} ist für {action} gesperrt";
		}

		public override object ProvideValue(IServiceProvider serviceProvider) => this;

		/// <summary>
		/// Conversion is one-way; a binding that writes back gets a NotSupportedException.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
