using System;

namespace Telrovik.Client.Presentation.Windows
{
	/// <summary>
	/// Address of the help shown for a view or view model.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	class HelpUrlAttribute : Attribute
	{
		public HelpUrlAttribute(string url)
		{
			Url = url;
		}

		public string Url { get; }

		public Uri Uri => new Uri(Url);
	}
}
