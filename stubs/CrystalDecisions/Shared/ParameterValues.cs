// Stand-in for Crystal Reports (CrystalDecisions.Shared): parameter values.
using System.Collections.Generic;

namespace CrystalDecisions.Shared
{
	public abstract class ParameterValue
	{
		public string Description { get; set; }
	}

	public class ParameterDiscreteValue : ParameterValue
	{
		public object Value { get; set; }
	}

	public class ParameterValues : List<ParameterValue>
	{
		/// <summary>True marks the parameter as set to null.</summary>
		public bool IsNoValue { get; set; }
	}
}
