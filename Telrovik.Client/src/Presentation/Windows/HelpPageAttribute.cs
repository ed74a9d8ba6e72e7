using System;

namespace Telrovik.Client.Presentation.Windows
{
	/// <summary>
	/// Names the help wiki page of a view or view model.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	sealed class HelpPageAttribute : HelpUrlAttribute
	{
		public HelpPageAttribute(string page, string section = null)
			: base(WikiPageAttribute.WikiUrl + page + (string.IsNullOrEmpty(section) ? string.Empty : "#" + section))
		{
			Page = page;
			Section = section;
		}

		public string Page { get; }

		/// <summary>
		/// Anchor of the part of the page, if any.
		/// </summary>
		public string Section { get; }
	}
}
