/*
 * Reports the run-time assembly version of the Crystal Reports library that defines
 * ReportComponentBase.
 */
using CrystalDecisions.Shared;
using System;
using System.Reflection;

namespace Telrovik.ReportCreator
{
	public static class Info
	{
		public static Version CrystalReportsVersion
		{
			get {
				return typeof(ReportComponentBase).Assembly.GetName().Version;
			}
		}
	}
}
