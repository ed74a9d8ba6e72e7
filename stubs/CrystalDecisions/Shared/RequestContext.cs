// Stand-in for Crystal Reports (CrystalDecisions.Shared): the request handed to a cached report.
namespace CrystalDecisions.Shared
{
	public class RequestContext
	{
	}
}
