namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.ImportRules {
	using System.Collections.Generic;
	using System.Linq;
	using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;

	/// <summary>
	/// Placeholders a value set by an import rule action may contain; each stands for a text
	/// property of the imported booking, e.g. "&lt;Belegnummer&gt;".
	/// </summary>
	internal static class ImportRuleActionPlaceholder {
		public static IEnumerable<string> GetValidPlaceholders() =>
			typeof(IstImportbuchungDto).GetProperties()
				.Where(p => p.PropertyType == typeof(string) && p.CanRead)
				.Select(p => $"<{p.Name}>")
				.OrderBy(p => p)
				.ToArray();
	}
}
