// Stand-in for Crystal Reports (CrystalDecisions.Shared): a report parameter and its values.
using System;
using System.Collections.Generic;

namespace CrystalDecisions.Shared
{
	public class ParameterField
	{
		public string Name { get; set; }
		/// <summary>Name of the subreport the field belongs to; empty for the main report.</summary>
		public string ReportName { get; set; } = string.Empty;
		public string PromptText { get; set; }
		public ParameterValueKind ParameterValueType { get; set; }
		public bool IsOptionalPrompt { get; set; }
		public bool EnableAllowEditingDefaultValue { get; set; }
		public DefaultValueDisplayType DefaultValueDisplayType { get; set; }
		public ParameterFieldUsage2 ParameterFieldUsage2 { get; set; }
		public ParameterValues DefaultValues { get; } = new ParameterValues();
		public ParameterValues CurrentValues { get; } = new ParameterValues();
	}

	public class ParameterFields : List<ParameterField>
	{
		/// <summary>The main report's field of that name.</summary>
		public ParameterField this[string fieldName] =>
			Find(f => f.Name == fieldName && string.IsNullOrEmpty(f.ReportName))
			?? throw new ArgumentException($"Invalid parameter field name: {fieldName}", nameof(fieldName));
	}
}
