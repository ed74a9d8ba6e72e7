/*
 * Holds one fixed name and value pair for display; neither can change after construction.
 */
using Telrovik.Client.Presentation;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling
{
	public class KostenartInformationItem : ViewModel
	{
		public KostenartInformationItem(string name, string value)
		{
			Name = name;
			Value = value;
		}

		public string Name { get; }
		public string Value { get; }
	}
}
