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
	/// The server operations behind the client's booking lists and Umlagen list go through
	/// BuchungManager and UmlagenManager, which need the module Controlling; without a licence file
	/// TelrovikService refuses them (one operation a manager: each refuses alike).
	/// </summary>
	public class BuchungEditingTests
	{
		[Fact]
		public void BookingAndUmlageOperations_RefusedWithoutLicence()
		{
			var service = new TelrovikService();
			var operations = new Dictionary<string, Action>
			{
				["SavePlanbuchung"] = () => service.SavePlanbuchung(new PlanbuchungDto()),
				["SaveUmlage"] = () => service.SaveUmlage(new VariableKStKStUmlageDto { Basis = new BasisDto(BasisDto.BasisType.Plan, 2024) }),
			};

			foreach (var operation in operations)
			{
				var exception = Record.Exception(operation.Value);
				Assert.True(exception?.Message.Contains("\"Controlling\" ist nicht lizensiert") == true, $"{operation.Key}: {exception?.Message ?? "kein Fehler"}");
			}
		}
	}
}
