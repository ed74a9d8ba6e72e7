/*
 * Binds a Crystal Reports document to the embedded RechnungslaufBericht.rpt resource and wraps it
 * in a component the report engine can cache. RechnungslaufBericht names that resource through its
 * overridden properties. It exposes each report section by a fixed index into
 * ReportDefinition.Sections, so every accessor depends on the section order stored in the .rpt.
 * CachedRechnungslaufBericht answers the caching questions with constant values and builds a new
 * RechnungslaufBericht on each CreateReport call, passing its own Site along.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Resources;
using CrystalDecisions.ReportSource;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;namespace Telrovik.Reporting.Reports.Rechnung{
/// <summary>
/// Gets its layout from the embedded resource named below; the constructor adds nothing beyond the
/// base setup.
/// </summary>
public class RechnungslaufBericht : ReportClass
{
	public RechnungslaufBericht() : base()
	{
	}


	public override string ResourceName
	{
		get
		{
			return "RechnungslaufBericht.rpt";
		}
		// Assignments are discarded, so the resource name cannot be changed at runtime; the same
		// holds for the other setters in this class.
		set
		{
			// Do nothing
		}
	}

	public override bool NewGenerator
	{
		get
		{
			return true;
		}
		set
		{
			// Do nothing
		}
	}

	public override string FullResourceName
	{
		get
		{
			// Namespace-qualified resource name; it has to match the manifest name of the embedded
			// .rpt for the report to be found.
			return "Telrovik.Reporting.Reports.Rechnung.RechnungslaufBericht.rpt";
		}
		set
		{
			// Do nothing
		}
	}


	/// <summary>
	/// Section accessors return sections purely by position, not by name. For example,
	/// DetailSection12 is index 7 while DetailSection6 is index 9, so adding, removing or
	/// reordering sections in the .rpt shifts what each property returns. The attributes keep these
	/// properties out of the property grid and out of designer serialization.
	/// </summary>
	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden )]
	public CrystalDecisions.CrystalReports.Engine.Section ReportHeaderSection1
	{
		get {return ReportDefinition.Sections[0]; }
	}

	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden )]
	public CrystalDecisions.CrystalReports.Engine.Section PageHeaderSection2
	{
		get {return ReportDefinition.Sections[1]; }
	}

	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden )]
	public CrystalDecisions.CrystalReports.Engine.Section Section2
	{
		get {return ReportDefinition.Sections[2]; }
	}

	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden )]
	public CrystalDecisions.CrystalReports.Engine.Section PageHeaderSection1
	{
		get {return ReportDefinition.Sections[3]; }
	}

	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden )]
	public CrystalDecisions.CrystalReports.Engine.Section Section3
	{
		get {return ReportDefinition.Sections[4]; }
	}

	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden )]
	public CrystalDecisions.CrystalReports.Engine.Section DetailSection1
	{
		get {return ReportDefinition.Sections[5]; }
	}

	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden )]
	public CrystalDecisions.CrystalReports.Engine.Section DetailSection2
	{
		get {return ReportDefinition.Sections[6]; }
	}

	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden )]
	public CrystalDecisions.CrystalReports.Engine.Section DetailSection12
	{
		get {return ReportDefinition.Sections[7]; }
	}

	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden )]
	public CrystalDecisions.CrystalReports.Engine.Section DetailSection13
	{
		get {return ReportDefinition.Sections[8]; }
	}

	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden )]
	public CrystalDecisions.CrystalReports.Engine.Section DetailSection6
	{
		get {return ReportDefinition.Sections[9]; }
	}

	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden )]
	public CrystalDecisions.CrystalReports.Engine.Section DetailSection5
	{
		get {return ReportDefinition.Sections[10]; }
	}

	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden )]
	public CrystalDecisions.CrystalReports.Engine.Section DetailSection7
	{
		get {return ReportDefinition.Sections[11]; }
	}

	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden )]
	public CrystalDecisions.CrystalReports.Engine.Section DetailSection8
	{
		get {return ReportDefinition.Sections[12]; }
	}

	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden )]
	public CrystalDecisions.CrystalReports.Engine.Section DetailSection4
	{
		get {return ReportDefinition.Sections[13]; }
	}

	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden )]
	public CrystalDecisions.CrystalReports.Engine.Section DetailSection9
	{
		get {return ReportDefinition.Sections[14]; }
	}

	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden )]
	public CrystalDecisions.CrystalReports.Engine.Section DetailSection10
	{
		get {return ReportDefinition.Sections[15]; }
	}

	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden )]
	public CrystalDecisions.CrystalReports.Engine.Section DetailSection11
	{
		get {return ReportDefinition.Sections[16]; }
	}

	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden )]
	public CrystalDecisions.CrystalReports.Engine.Section Section4
	{
		get {return ReportDefinition.Sections[17]; }
	}

	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden )]
	public CrystalDecisions.CrystalReports.Engine.Section Section5
	{
		// Index 18 is the highest one used, so the report must contain at least 19 sections for
		// every accessor to work.
		get {return ReportDefinition.Sections[18]; }
	}
}



/// <summary>
/// Implements ICachedReport with constant answers; every setter below ignores its value, so caching
/// behaviour can only be changed by editing the getters.
/// </summary>
[ToolboxBitmap(typeof(ExportOptions),"report.bmp")]
public class CachedRechnungslaufBericht : System.ComponentModel.Component, ICachedReport
{
	public CachedRechnungslaufBericht()
	{
	}

	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden )]
	public virtual bool IsCacheable
	{
		get
		{
			return true;
		}
		set
		{
		}
	}

	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden )]
	public virtual bool ShareDBLogonInfo
	{
		get
		{
			return false;
		}
		set
		{
		}
	}

	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden )]
	public virtual TimeSpan CacheTimeOut
	{
		get
		{
			// Uses the library's shared default timeout rather than a value specific to this
			// report.
			return CachedReportConstants.DEFAULT_TIMEOUT;
		}
		set
		{
		}
	}

	public virtual ReportDocument CreateReport()
	{
		// Each call returns a fresh report, so two callers never receive the same document from
		// this method.
		RechnungslaufBericht rpt = new RechnungslaufBericht();
		// Copies this component's Site so the report belongs to the same container, if there is
		// one.
		rpt.Site = Site;
		return rpt;
	}

	public virtual string GetCustomizedCacheKey( RequestContext request)
	{
		//null is returned to indicate that the default caching should be used.
		return null;
	}
}
}
