using System.Windows;

namespace Telrovik.Agents.AutoImport {
	/// <summary>
	/// Started by Program when no /import is given.
	/// </summary>
	public partial class App : Application {
	}
}
