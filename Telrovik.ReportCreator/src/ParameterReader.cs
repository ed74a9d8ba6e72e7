/*
 * Turns command-line name/value pairs into Crystal Reports parameter values and applies them to a
 * loaded report. ReadParameters must run first to fill the shared name-to-text dictionary.
 * ApplyParameters then walks the report's top-level parameter fields and converts each supplied
 * text with ParseParameterValue according to that field's value type. Fields with no supplied
 * value get a default when optional and in use, raise an error when required and in use, and are
 * skipped otherwise. GetParameterValue reads and converts any stored entry directly, whether or
 * not the report declares it.
 */
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Exception = System.Exception;

namespace Telrovik.ReportCreator
{
	/// <summary>
	/// Liest Kommandozeilenargumente vom Typ
	/// Name Wert
	/// und interpretiert diese als Parameter für Crystal-Reports.
	/// </summary>
	internal class ParameterReader
	{
		public bool ContainsParameter(string parameterName) { return parameters.ContainsKey(parameterName); }

		/// <summary>
		/// Throws KeyNotFoundException if the name was never read, so callers check
		/// ContainsParameter first.
		/// </summary>
		public object GetParameterValue(string parameterName, ParameterValueKind parameterType)
		{
			return ParseParameterValue(parameters[parameterName], parameterType);
		}

		/// <summary>
		/// Treats args from offset onward as consecutive name/value pairs; with offset 4 and args
		/// [.., "A", "1", "B", "x"] it stores A→"1" and B→"x". A trailing name without a value
		/// throws ArgumentException, and a repeated name also throws from Dictionary.Add.
		/// </summary>
		public void ReadParameters(string[] args, int offset)
		{
			int i = offset;
			// Advances the shared index past the value, so the loop's own i++ then lands on the
			// next name.
			string SafeGetNextArg()
			{
				// Index i+1 must exist; with 5 args and i = 4, 5 < 6, so the pair is incomplete.
				if (args.Length < i + 2) { throw new ArgumentException("Parameterdefinition ist unvollständig."); }
				return args[++i];
			}

			for (; i < args.Length; i++)
			{
				string name = args[i];
				string value = SafeGetNextArg();
				parameters.Add(name, value);
			}
		}

		public void ApplyParameters(ReportDocument document)
		{
			// Only fields with an empty ReportName are handled; any field naming another report is
			// left untouched.
			IEnumerable<ParameterField> parameterFields =
				document.ParameterFields.ToArray().OfType<ParameterField>().Where(f => string.IsNullOrEmpty(f.ReportName));

			foreach (ParameterField parameterField in parameterFields)
			{
				object parameterValue;
				if (parameters.ContainsKey(parameterField.Name))
				{
					// Rethrowing with the field name as ParamName identifies which parameter
					// failed. ArgumentOutOfRangeException from an unsupported type is caught here
					// too, since it derives from ArgumentException.
					try { parameterValue = ParseParameterValue(parameters[parameterField.Name], parameterField.ParameterValueType); }
					catch (ArgumentException e) { throw new ArgumentException(e.Message, parameterField.Name, e); }
				}
				else if (parameterField.IsOptionalPrompt && parameterField.ParameterFieldUsage2.HasFlag(ParameterFieldUsage2.InUse))
				{
					// Diese Routine nimmt an, dass nur int- und string-Werte geliefert werden.
					if (parameterField.DefaultValues.Count == 0)
					{
						// With no declared defaults, numbers fall back to 0 and strings to an
						// empty string; any other type aborts.
						switch (parameterField.ParameterValueType)
						{
							case ParameterValueKind.NumberParameter:
								parameterValue = 0;
								break;
							case ParameterValueKind.StringParameter:
								parameterValue = string.Empty;
								break;
							default:
								throw new InvalidOperationException($"Der Parameter \"{parameterField.Name}\" ist optional, definiert aber keinen Standardwert.");
						}
					}
					else
					{
						// Uses the first declared default value.
						parameterValue = parameterField.DefaultValues[0];
					}
				}
				else
				{
					if (parameterField.ParameterFieldUsage2.HasFlag(ParameterFieldUsage2.InUse))
					{
						throw new InvalidOperationException($"Der Parameter \"{parameterField.Name}\" ist erforderlich, sein Wert wurde jedoch nicht übergeben.");
					}
					// Unused fields absent from the arguments are skipped silently.
					continue;
				}

				// The "-null" argument yields null, which is applied by flagging the field as
				// having no value rather than through SetParameterValue.
				if (parameterValue == null)
				{
					document.ParameterFields[parameterField.Name].CurrentValues.IsNoValue = true;
				}
				else
				{
					document.SetParameterValue(parameterField.Name, parameterValue);
				}
			}
		}
		
		/// <summary>
		/// "-null" maps to null for every type. Booleans accept true/1/yes and false/0/no in any
		/// case, dates use DateTime.TryParse, and numbers try int before double, so "5" becomes an
		/// int while "5.5" becomes a double under a culture with '.' as decimal separator.
		/// Unparseable text falls through to the final ArgumentException.
		/// </summary>
		private static object ParseParameterValue(string value, ParameterValueKind parameterType)
		{
			if (value == "-null") { return null; }

			switch (parameterType)
			{
				case ParameterValueKind.BooleanParameter:
					value = value.ToLower();
					if (value == "true" || value == "1" || value == "yes") { return true; }
					if (value == "false" || value == "0" || value == "no") { return false; }
					break;

				case ParameterValueKind.DateParameter:
				case ParameterValueKind.DateTimeParameter:
					if (DateTime.TryParse(value, out var date)) { return date; }
					break;

				case ParameterValueKind.NumberParameter:
					if (int.TryParse(value, out var integer)) { return integer; }
					if (double.TryParse(value, out var real)) { return real; }
					break;

				case ParameterValueKind.StringParameter:
					return value;

				default:
					throw new ArgumentOutOfRangeException(string.Format("Der Parametertyp {0} wird nicht unterstützt.", parameterType));
			}
			throw new ArgumentException(string.Format("\"{0}\" ist kein gültiger Wert für ein {1}.", value, parameterType));
		}

		/// <summary>
		/// Raw argument text keyed by parameter name with case-sensitive lookup; only
		/// ReadParameters fills it.
		/// </summary>
		private readonly IDictionary<string, string> parameters = new Dictionary<string, string>();
	}
}
