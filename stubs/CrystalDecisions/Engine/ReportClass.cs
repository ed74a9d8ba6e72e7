// Stand-in for Crystal Reports (CrystalDecisions.CrystalReports.Engine): a typed report whose layout is embedded
// as a resource (in the stand-in's .rpt format, see ReportDocument) in the derived class's assembly.
using System.IO;
using System.Xml.Linq;

namespace CrystalDecisions.CrystalReports.Engine
{
	public class ReportClass : ReportDocument
	{
		public virtual string ResourceName { get; set; }
		public virtual bool NewGenerator { get; set; }
		public virtual string FullResourceName { get; set; }

		protected override void EnsureLoaded()
		{
			if (FileName != null) { return; }
			using (Stream stream = GetType().Assembly.GetManifestResourceStream(FullResourceName))
			{
				if (stream == null) { throw new FileNotFoundException($"Report resource {FullResourceName} not found."); }
				Read(XDocument.Load(stream), ResourceName);
			}
		}
	}
}
