/*
 * Runs WindreamRechnungService as a Windows service; ServiceBase.Run blocks until the service
 * stops.
 */
using System.Runtime.CompilerServices;
using System.ServiceProcess;

[assembly: InternalsVisibleTo("Telrovik.Tests")]

namespace Telrovik.Agents.WindreamRechnungAgent
{
	internal static class Program
	{
		private static void Main()
		{
			ServiceBase.Run(new WindreamRechnungService());
		}
	}
}
