using System;

namespace Telrovik.Client.Presentation.Windows
{
	/// <summary>
	/// Names the help wiki page of a view or view model.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	sealed class HelpPageAttribute : HelpUrlAttribute
	{
		public HelpPageAttribute(string page) : base(WikiPageAttribute.WikiUrl + page)
		{
			Page = page;
		}

		public string Page { get; }
	}
}
