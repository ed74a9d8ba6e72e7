/*
 * Runs D3RechnungService as a Windows service and exposes internal types to the Telrovik.Tests
 * assembly.
 */
using System.Runtime.CompilerServices;
using System.ServiceProcess;

[assembly: InternalsVisibleTo("Telrovik.Tests")]

namespace Telrovik.Agents.D3RechnungAgent
{
	internal static class Program
	{
		private static void Main()
		{
			ServiceBase.Run(new D3RechnungService());
		}
	}
}
