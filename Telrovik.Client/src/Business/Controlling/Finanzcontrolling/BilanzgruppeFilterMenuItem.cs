/*
 * Wraps one balance-group filter value as a checkable menu entry. Its label is either passed in or
 * taken from the value's display name. IsChecked raises a change notification only when the value
 * actually changes, so redundant sets do not refresh bindings. The filter value and the label are
 * fixed once the item is constructed.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.Client.Extensions;
using Telrovik.Client.Presentation;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling
{
	internal class BilanzgruppeFilterMenuItem : ViewModel
	{
		private bool _isChecked;

		public BilanzgruppeFilterMenuItem(BusinessBaseControllingBilanzgruppeFilter bilanzgruppeFilter)
			: this(bilanzgruppeFilter, bilanzgruppeFilter.GetDisplayName(typeof(BusinessBaseControllingBilanzgruppeFilter)))
		{
		}

		public BilanzgruppeFilterMenuItem(BusinessBaseControllingBilanzgruppeFilter bilanzgruppeFilter, string displayName)
		{
			BilanzgruppeFilter = bilanzgruppeFilter;
			DisplayName = displayName;
		}

		public bool IsChecked
		{
			get => _isChecked;
			set
			{
				if (_isChecked == value)
					return;

				_isChecked = value;
				OnPropertyChanged();
			}
		}

		public BusinessBaseControllingBilanzgruppeFilter BilanzgruppeFilter { get; }
		public string DisplayName { get; }

		/// <summary>
		/// Returns the label wherever the item is rendered as plain text.
		/// </summary>
		public override string ToString()
		{
			return DisplayName;
		}
	}
}
