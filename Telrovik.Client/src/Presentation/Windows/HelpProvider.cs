using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace Telrovik.Client.Presentation.Windows
{
	/// <summary>
	/// Opens the help page of a view in the browser: the page of the online wiki or, when the client
	/// was started with /localhelp, its copy in the folder Help beside the program.
	/// </summary>
	internal static class HelpProvider
	{
		public const string LocalHelpDirectory = "Help";

		public static Task OpenHelp(HelpUrlAttribute attribute) =>
			Task.Run(() => Process.Start(new ProcessStartInfo(GetUrl(attribute, global::telroVik.App.UseLocalHelp, AppDomain.CurrentDomain.BaseDirectory)) { UseShellExecute = true }));

		/// <summary>
		/// The help page's address: online the attribute's, locally the wiki page's file
		/// (<c>Help\Kostenarten.html#abschnitt</c>) below the program folder.
		/// </summary>
		public static string GetUrl(HelpUrlAttribute attribute, bool useLocalHelp, string programDirectory)
		{
			if (!useLocalHelp || !attribute.Url.StartsWith(WikiPageAttribute.WikiUrl, StringComparison.Ordinal))
				return attribute.Url;
			string[] pageAndSection = attribute.Url.Substring(WikiPageAttribute.WikiUrl.Length).Split(new[] { '#' }, 2);
			string url = new Uri(Path.Combine(programDirectory, LocalHelpDirectory, pageAndSection[0] + ".html")).AbsoluteUri;
			return pageAndSection.Length > 1 ? url + "#" + pageAndSection[1] : url;
		}

		/// <summary>
		/// The help page named on the first of the screens (view models or views) that names one.
		/// </summary>
		public static HelpUrlAttribute GetHelpAttribute(params object[] screens) =>
			screens.Where(s => s != null).Select(s => s.GetType().GetCustomAttributes<HelpUrlAttribute>().FirstOrDefault()).FirstOrDefault(a => a != null);
	}
}
