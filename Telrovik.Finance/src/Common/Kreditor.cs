/*
 * Creditor record whose fields match the KreditorSearchField flags used by FindKreditors.
 */
namespace Telrovik.Finance.Common
{
	public class Kreditor
	{
		public int IdentNr { get; set; }

		public string Name { get; set; }

		public string Straße { get; set; }

		public string PLZ { get; set; }

		public string Ort { get; set; }

		public string Land { get; set; }
	}
}
