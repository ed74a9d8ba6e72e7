/*
 * Builds document links for the older Helic endpoint, which works without a login. It supports
 * only GetData; every other operation throws.
 */
using System.Collections.Generic;
using Telrovik.Archives.Common;
using Telrovik.BusinessObjects.Archive;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Rechnung;

namespace Telrovik.Archives.Helic
{
	class LegacyHelicArchive : HelicArchive
	{
		public LegacyHelicArchive(HelicArchiveConfiguration configuration) : base(configuration)
		{
		}

		public override ArchiveData GetData(Istbuchung buchung)
		{
			// The query names the voucher number and the fiscal year taken from the posting's
			// period.
			var input = $"INTBELEGNR={buchung.Belegnummer}" +
						$"&WIRTSCHAFTSJAHR={buchung.Periode.Year}";
			var base64 = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(input));
			// Base64 output can hold "+", "/" and "=", so it is escaped before being put in the
			// URL; "=" becomes "%3D".
			return new PathArchiveData { Path = Configuration.BaseUrl + "?GET=" + System.Uri.EscapeDataString(base64) };
		}

		public override void SetData(Rechnung rechnung)
		{
			throw new System.NotImplementedException();
		}

		public override void ImportRechnungslauf(Rechnung rechnung, string path)
		{
			throw new System.NotImplementedException();
		}

		public override ArchiveData Deserialize(object value)
		{
			throw new System.NotSupportedException();
		}

		public override void Freeze(ArchiveData data, string comment)
		{
			throw new System.NotSupportedException();
		}

		public override IEnumerable<ImportRechnung> GetRechnungen(System.DateTime since)
		{
			throw new System.NotSupportedException();
		}
	}
}
