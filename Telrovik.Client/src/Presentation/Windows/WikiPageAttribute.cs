/*
 * Help link attribute that points a class at a wiki page, whose URL is the wiki base URL followed
 * by the title exactly as given.
 */
using System;

namespace Telrovik.Client.Presentation.Windows
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	sealed class WikiPageAttribute : HelpUrlAttribute
	{
		public string Title { get; }

		public WikiPageAttribute(string title) : base(WikiUrl + title)
		{
			Title = title;
		}

		public const string WikiHost = "telrovik.example";
		public const string WikiUrl = "https://" + WikiHost + "/wiki/";
	}
}
