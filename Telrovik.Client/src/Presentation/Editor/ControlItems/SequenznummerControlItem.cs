/*
 * Text box item for a booking's sequence number whose dropdown offers a search for related
 * bookings and, where licensed and permitted, opening the linked invoice. The constructor builds
 * both commands against the source object cast to IstbuchungDto and picks which ones appear in
 * Commands.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.Client.Business.Extensions;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.BuchungSuche;
using Telrovik.Client.Business.Rechnung;
using Telrovik.Client.Common;
using Telrovik.Client.Presentation.ObjectActions;
using Telrovik.Client.Presentation.WpfHelpers;
using Telrovik.Shared;

namespace Telrovik.Client.Presentation.Editor.ControlItems
{
	internal class SequenznummerControlItem : TextBoxItemWithDropdown
    {
		public SequenznummerControlItem(object sourceObject, string property, DisplayAttribute displayAttribute)
			: base(sourceObject, property, displayAttribute)
		{
			var buchung = (IstbuchungDto) sourceObject;
			// The lambdas capture the same booking object, so their enablement follows later
			// changes to RechnungId and Belegdatum.
			this.AllBuchungenCommand = new UICommand("Alle Buchungen", this.OnOpenSearch, _ => { return buchung.RechnungId != null || buchung.Belegdatum != null; });
			this.OpenRechnungCommand = new UICommand("Rechnung öffnen", _ => OpenRechnung(), _ => { return buchung.RechnungId != null; });

			this.Commands = new[]{AllBuchungenCommand};
			// The invoice command is added only when the Rechnung module is licensed and the
			// current person satisfies function 13u.
			if (IsRechnungseingangLicensed 
			    && GlobalResources.CurrentPerson.SatisfiesFunction(new Function(13u)))
			{
				this.Commands = Commands.Append(OpenRechnungCommand);
			}
		}

		private bool IsRechnungseingangLicensed { get; } = GlobalResources.LicensedModules.HasFlag(LicenseModule.Rechnung);

		public UICommand AllBuchungenCommand { get; }

		/// <summary>
		/// Belegdatum wins over RechnungId; the command can be enabled by RechnungId alone yet do
		/// nothing when the module is unlicensed and no date is set.
		/// </summary>
		private async void OnOpenSearch(object parameter)
		{
			var buchung = (IstbuchungDto)this.SourceObject;
			Expression<Func<BuchungDto, bool>> clause;
			if (buchung.Belegdatum != null)
			{
				// Matches bookings with the same document number whose document date falls in the
				// same year. This reads Belegdatum.Value, so this branch needs a date.
				clause = b => (b is IstbuchungDto) && 
				              ((IstbuchungDto)b).Belegnummer == buchung.Belegnummer && 
				              ((IstbuchungDto)b).Belegdatum.HasValue && 
				              ((IstbuchungDto)b).Belegdatum.Value.Year == buchung.Belegdatum.Value.Year;
			}
			else if (IsRechnungseingangLicensed && buchung.RechnungId != null)
			{
				clause = b => (b is IstbuchungDto) && ((IstbuchungDto)b).RechnungId == buchung.RechnungId.Value;
			}
			else
			{
				return;
			}

			// The filter and the booking's Belegnummer go to a search view opened in the docking
			// manager.
			var buchungSucheViewModel = new BuchungSucheViewModel(clause, buchung.Belegnummer, "Zugehörige Buchungen");
			await DockingManagerViewModel.Instance.OpenExistingDocument(buchungSucheViewModel);
		}

		public UICommand OpenRechnungCommand { get; }

		private void OpenRechnung()
		{
			// Reads RechnungId.Value, so it relies on the command's check that an invoice id is
			// set; only the Id is filled in the DTO.
			ObjectActionProvider.Reveal(new RechnungDto {Id = ((IstbuchungDto) SourceObject).RechnungId.Value});
		}
    }
}
