using System.Diagnostics;
using System.Threading.Tasks;

namespace Telrovik.Client.Presentation.Windows
{
	/// <summary>
	/// Opens the help page of a view in the browser.
	/// </summary>
	internal static class HelpProvider
	{
		public static Task OpenHelp(HelpUrlAttribute attribute) =>
			Task.Run(() => Process.Start(new ProcessStartInfo(attribute.Url) { UseShellExecute = true }));
	}
}
