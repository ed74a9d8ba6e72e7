/*
 * Chooses a Helic archive implementation from the configuration and forwards every archive call to
 * it. An empty user selects the URL-based legacy client, and any other user selects the REST
 * client, which also receives the document store.
 */
using System;
using System.Collections.Generic;
using Telrovik.Archives.Common;
using Telrovik.Archives.Store;
using Telrovik.BusinessObjects.Archive;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Rechnung;

namespace Telrovik.Archives.Helic
{
	public class HelicArchive : ArchiveClient<HelicArchiveConfiguration>
	{
		// Class that implements the actual archive
		private readonly ArchiveClient<HelicArchiveConfiguration> instance;

		public HelicArchive(HelicArchiveConfiguration configuration, DocumentStore documentStore) : base(configuration)
		{
			// A null or empty User selects the legacy client, and documentStore is then not used.
			if (string.IsNullOrEmpty(configuration.User))
			{
				instance = new LegacyHelicArchive(configuration);
				return;
			}
			instance = new RestHelicArchive(configuration, documentStore);
		}

		/// <summary>
		/// Leaves instance null; it exists so LegacyHelicArchive can chain here without running the
		/// public constructor again, which would otherwise create another legacy archive without
		/// end. LegacyHelicArchive overrides all six forwarding methods, so the null is never read
		/// through it.
		/// </summary>
		protected HelicArchive(HelicArchiveConfiguration configuration) : base(configuration)
		{
		}

		public override ArchiveData Deserialize(object value)
		{
			return instance.Deserialize(value);
		}

		public override void Freeze(ArchiveData data, string comment)
		{
			instance.Freeze(data, comment);
		}

		public override ArchiveData GetData(Istbuchung buchung)
		{
			return instance.GetData(buchung);
		}

		public override IEnumerable<ImportRechnung> GetRechnungen(DateTime since)
		{
			return instance.GetRechnungen(since);
		}

		public override void ImportRechnungslauf(Rechnung rechnung, string path)
		{
			instance.ImportRechnungslauf(rechnung, path);
		}

		public override void SetData(Rechnung rechnung)
		{
			instance.SetData(rechnung);
		}

	}
}
