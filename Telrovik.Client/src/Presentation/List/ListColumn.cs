using System;

namespace Telrovik.Client.Presentation.List
{
	/// <summary>
	/// One column of a list: its header, the path of the value it shows in a row and the format of
	/// the value.
	/// </summary>
	internal class ListColumn
	{
		public ListColumn(string header, string path, string stringFormat, Type valueType)
		{
			Header = header;
			Path = path;
			StringFormat = stringFormat;
			ValueType = valueType;
		}

		public string Header { get; }

		public string Path { get; }

		public string StringFormat { get; }

		public Type ValueType { get; }
	}
}
