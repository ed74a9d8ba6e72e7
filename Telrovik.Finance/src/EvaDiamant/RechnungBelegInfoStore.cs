using System.IO;

namespace Telrovik.Finance.EvaDiamant
{
	/// <summary>
	/// The technical voucher keys per invoice ID, read from a file of "invoice ID;key" lines.
	/// </summary>
	internal class RechnungBelegInfoStore
	{
		private readonly string path;

		public RechnungBelegInfoStore(string path)
		{
			this.path = path;
		}

		public bool TryGetValue(int rechnungId, out string technischerSchlüssel)
		{
			if (File.Exists(path))
			{
				foreach (var line in File.ReadAllLines(path))
				{
					var parts = line.Split(new[] { ';' }, 2);
					if (parts.Length == 2 && parts[0] == rechnungId.ToString())
					{
						technischerSchlüssel = parts[1];
						return true;
					}
				}
			}

			technischerSchlüssel = null;
			return false;
		}
	}
}
