// Stand-in for Crystal Reports (CrystalDecisions.Shared): the enumerations the callers use.
using System;

namespace CrystalDecisions.Shared
{
	/// <summary>
	/// Only InUse is defined here, while the Crystal Reports flags enum has more members.
	/// </summary>
	public enum ExportFormatType
	{
		NoFormat, CrystalReport, RichText, WordForWindows, Excel, PortableDocFormat, HTML32, HTML40,
		ExcelRecord, Text, CharacterSeparatedValues, TabSeperatedText, EditableRTF, Xml, RPTR, ExcelWorkbook
	}

	public enum ParameterValueKind
	{
		NumberParameter, CurrencyParameter, BooleanParameter, DateParameter, StringParameter, DateTimeParameter, TimeParameter
	}

	[Flags]
	public enum ParameterFieldUsage2
	{
		InUse = 1
	}

	public enum FieldValueType
	{
		NumberField = 6, CurrencyField = 7, BooleanField = 8, DateField = 9, TimeField = 10, StringField = 11, DateTimeField = 15
	}

	public enum DefaultValueDisplayType
	{
		Description, DescriptionAndValue
	}
}
