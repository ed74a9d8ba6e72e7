using System;
using System.Collections.Generic;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.BusinessObjects.Controlling.Umlagen;
using Telrovik.ServiceLayer;
using Xunit;

namespace Telrovik.Tests
{
	/// <summary>
	/// The server operations behind the client's booking lists and Umlagen list: editing a booking,
	/// its Storno, the Übernahme into the other basis, copying Umlagen and checking their Verteilung.
	/// They need the module Controlling; without a licence file TelrovikService refuses each.
	/// </summary>
	public class BuchungEditingTests
	{
		[Fact]
		public void BookingAndUmlageOperations_RefusedWithoutLicence()
		{
			var service = new TelrovikService();
			var basis = new BasisDto(BasisDto.BasisType.Plan, 2024);
			var operations = new Dictionary<string, Action>
			{
				["SavePlanbuchung"] = () => service.SavePlanbuchung(new PlanbuchungDto()),
				["SaveForecast"] = () => service.SaveForecast(new ForecastbuchungDto()),
				["SaveIstbuchung"] = () => service.SaveIstbuchung(new IstbuchungDto()),
				["DeletePlanbuchung"] = () => service.DeletePlanbuchung(5, "Irrtum"),
				["DeleteForecastbuchung"] = () => service.DeleteForecastbuchung(5, "Irrtum"),
				["ApplyBuchungen"] = () => service.ApplyBuchungen(false, true, new[] { 5 }, 4000, null, null, null, new DateTime(2024, 1, 1), new DateTime(2024, 12, 1)),
				["GetUmlage"] = () => service.GetUmlage(new UmlagePreviewDto { Id = 1, Art = UmlagePreviewDto.UmlageArt.KoppelumlageResUmlageMat, Basis = basis }),
				["SaveUmlage"] = () => service.SaveUmlage(new VariableKStKStUmlageDto { Basis = basis }),
				["GetNichtUmverteilteKostenstellen"] = () => service.GetNichtUmverteilteKostenstellen(basis),
			};

			foreach (var operation in operations)
			{
				var exception = Record.Exception(operation.Value);
				Assert.True(exception?.Message.Contains("\"Controlling\" ist nicht lizensiert") == true, $"{operation.Key}: {exception?.Message ?? "kein Fehler"}");
			}
		}
	}
}
