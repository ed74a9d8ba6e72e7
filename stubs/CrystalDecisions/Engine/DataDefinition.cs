// Stand-in for Crystal Reports (CrystalDecisions.CrystalReports.Engine): parameter definitions of a report.
using System.Collections.Generic;
using CrystalDecisions.Shared;

namespace CrystalDecisions.CrystalReports.Engine
{
	public class DataDefinition
	{
		public ParameterFieldDefinitions ParameterFields { get; } = new ParameterFieldDefinitions();
	}

	/// <summary>
	/// Because this is a plain List, it can only be indexed by position. Crystal Reports'
	/// ParameterFieldDefinitions can also be indexed by parameter name.
	/// </summary>
	public class ParameterFieldDefinitions : List<ParameterFieldDefinition>
	{
	}

	/// <summary>The design-time view of a <see cref="ParameterField"/> of the loaded report.</summary>
	public class ParameterFieldDefinition
	{
		private readonly ParameterField parameterField;

		internal ParameterFieldDefinition(ParameterField parameterField) { this.parameterField = parameterField; }

		public string Name => parameterField.Name;
		public string ReportName => parameterField.ReportName;
		public string PromptText => parameterField.PromptText;
		public bool IsOptionalPrompt => parameterField.IsOptionalPrompt;
		public bool EnableAllowEditingDefaultValue => parameterField.EnableAllowEditingDefaultValue;
		public DefaultValueDisplayType DefaultValueDisplayType => parameterField.DefaultValueDisplayType;
		public ParameterFieldUsage2 ParameterFieldUsage2 => parameterField.ParameterFieldUsage2;
		public ParameterValues DefaultValues => parameterField.DefaultValues;

		public FieldValueType ValueType
		{
			get
			{
				switch (parameterField.ParameterValueType)
				{
					case ParameterValueKind.CurrencyParameter: return FieldValueType.CurrencyField;
					case ParameterValueKind.BooleanParameter: return FieldValueType.BooleanField;
					case ParameterValueKind.DateParameter: return FieldValueType.DateField;
					case ParameterValueKind.StringParameter: return FieldValueType.StringField;
					case ParameterValueKind.DateTimeParameter: return FieldValueType.DateTimeField;
					case ParameterValueKind.TimeParameter: return FieldValueType.TimeField;
					default: return FieldValueType.NumberField;
				}
			}
		}
	}
}
