// Stand-in for Crystal Reports (CrystalDecisions.Shared): export settings; callers only name the type.
namespace CrystalDecisions.Shared
{
	public class ExportOptions
	{
	}
}
