// Stand-in for Crystal Reports (CrystalDecisions.Shared): base component of a report.
using System.ComponentModel;

namespace CrystalDecisions.Shared
{
	public abstract class ReportComponentBase : Component
	{
	}
}
