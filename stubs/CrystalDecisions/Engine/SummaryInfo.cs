// Stand-in for Crystal Reports (CrystalDecisions.CrystalReports.Engine): the report's summary fields.
namespace CrystalDecisions.CrystalReports.Engine
{
	public class SummaryInfo
	{
		public string ReportTitle { get; set; }
		public string ReportSubject { get; set; }
		public string ReportComments { get; set; }
		public string KeywordsInReport { get; set; }
	}
}
