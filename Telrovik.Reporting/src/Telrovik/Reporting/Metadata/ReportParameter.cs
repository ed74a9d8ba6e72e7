using System;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System.Collections.Generic;

namespace Telrovik.Reporting.Metadata {
  /// <summary>A report parameter.</summary>
  public abstract class ReportParameter {
    /// <summary>Factory.</summary>
    /// <exception cref="ArgumentOutOfRangeException">Thrown when one or more arguments are outside the required range.</exception>
    /// <param name="definition">A <see cref="ParameterFieldDefinition"/>.</param>
    /// <returns>A <see cref="ReportParameter"/>.</returns>
    internal static ReportParameter Factory(ParameterFieldDefinition definition) {
      // Only these four value types are supported. Every NumberField becomes an integer parameter,
      // and any other type, such as currency, throws.
      switch (definition.ValueType) {
        case FieldValueType.BooleanField:
          return new ReportBoolParameter(definition);
        case FieldValueType.StringField:
          return new ReportStringParameter(definition);
        case FieldValueType.DateField:
          return new ReportDateParameter(definition);
        case FieldValueType.NumberField:
          return new ReportIntegerParameter(definition);
        default:
          throw new ArgumentOutOfRangeException(nameof(definition), "Value type is unknown");
      }
    }

    /// <summary>Factory.</summary>
    /// <exception cref="ArgumentOutOfRangeException">Thrown when one or more arguments are outside the required range.</exception>
    /// <param name="definitions">The definitions.</param>
    /// <returns>An enumerator that allows foreach to be used to process factory in this collection.</returns>
    internal static IEnumerable<ReportParameter> Factory(ParameterFieldDefinitions definitions) {
      return Factory(definitions as IEnumerable<ParameterFieldDefinition>);
    }

    /// <summary>Factory.</summary>
    /// <exception cref="ArgumentOutOfRangeException">Thrown when one or more arguments are outside the required range.</exception>
    /// <param name="definitions">The definitions.</param>
    /// <returns>An enumerator that allows foreach to be used to process factory in this collection.</returns>
    internal static IEnumerable<ReportParameter> Factory(IEnumerable<ParameterFieldDefinition> definitions) {
      // Runs lazily, so an unsupported value type throws only when the sequence is enumerated, not
      // when Factory is called.
      foreach (var definition in definitions)
        yield return Factory(definition);
    }

    /// <summary>
    /// Initializes a new instance of <see cref="T:Telrovik.Reporting.Metadata.ReportParameter" />.
    /// </summary>
    /// <param name="definition">A <see cref="ParameterFieldDefinition"/>.</param>
    internal ReportParameter(ParameterFieldDefinition definition) {
      Name = definition.Name;
      Prompt = definition.PromptText;
      // True only for DescriptionAndValue; every other display type counts as false.
      ShowValue = definition.DefaultValueDisplayType == DefaultValueDisplayType.DescriptionAndValue;
      // Linked means the parameter is flagged as in use in the report.
      IsLinked = definition.ParameterFieldUsage2.HasFlag(ParameterFieldUsage2.InUse);
      IsOtherValueAllowed = definition.EnableAllowEditingDefaultValue;
      IsOptional = definition.IsOptionalPrompt;
    }

    /// <summary>Gets the name.</summary>
    /// <value>The name.</value>
    public String Name { get; }

    /// <summary>Gets the prompt.</summary>
    /// <value>The prompt.</value>
    public String Prompt { get; }

    /// <summary>Gets a value indicating whether the show value.</summary>
    /// <value>True if show value, false if not.</value>
    public Boolean ShowValue { get; }

    /// <summary>Gets a value indicating whether this object is linked.</summary>
    /// <value>True if this object is linked, false if not.</value>
    public Boolean IsLinked { get; }

    /// <summary>Gets a value indicating whether this object is other value allowed.</summary>
    /// <value>True if this object is other value allowed, false if not.</value>
    public Boolean IsOtherValueAllowed { get; }

    /// <summary>Gets a value indicating whether this object is optional.</summary>
    /// <value>True if this object is optional, false if not.</value>
    public Boolean IsOptional { get; }
  }


  /// <summary>Report parameter with type of T.</summary>
  public abstract class ReportParameter<T> : ReportParameter {
    /// <summary>Creates a new instance of <see cref="T:Telrovik.Reporting.Metadata.ReportParameter`1" />.</summary>
    /// <param name="definition">A <see cref="ParameterFieldDefinition" />.</param>
    internal ReportParameter(ParameterFieldDefinition definition)
      : base(definition) {
      Values = new Dictionary<T, String>();
      // The first stored default becomes DefaultValue. With no defaults it is default(T): null for
      // string, false, 0, or DateTime.MinValue.
      DefaultValue = definition.DefaultValues.Count == 0 ? default : Unbox(((ParameterDiscreteValue)definition.DefaultValues[0])?.Value);

      // Every default must be a discrete value; a range value makes this cast throw
      // InvalidCastException. Keys are compared after Unbox, so duplicates throw ArgumentException
      // from Add. For integers, 1.2 and 1.7 both become 1 and collide.
      foreach (ParameterDiscreteValue value in definition.DefaultValues)
        Values.Add(Unbox(value.Value), value.Description);
    }

    /// <summary>Gets the default value.</summary>
    /// <value>The default value.</value>
    public T DefaultValue { get; }

    /// <summary>
    /// Allowed values mapped to their display descriptions, in the order the report stores them.
    /// </summary>
    public IDictionary<T, String> Values { get; }


    /// <summary>Convert the object value to T.</summary>
    /// <exception cref="InvalidCastException">Thrown when an Invalid Cast Error condition occurs.</exception>
    /// <param name="value">value.</param>
    /// <returns>T.</returns>
    protected virtual T Unbox(Object value) {
      // A plain unboxing cast that throws InvalidCastException unless the value is exactly T;
      // subclasses override it to convert other types.
      return (T)value;
    }
  }
}
