// Stand-in for Crystal Reports (CrystalDecisions.CrystalReports.Engine): the report's sections.
using System.Collections.Generic;

namespace CrystalDecisions.CrystalReports.Engine
{
	public class ReportDefinition
	{
		public Sections Sections { get; } = new Sections();
	}

	public class Sections : List<Section>
	{
	}

	public class Section
	{
		public string Name { get; internal set; }
	}
}
