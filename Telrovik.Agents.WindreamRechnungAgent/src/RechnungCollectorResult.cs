/*
 * Pairs a mapped invoice DTO, which must not be null, with the archive creation time of its source
 * document.
 */
using System;
using Telrovik.BusinessObjects.Rechnung;

namespace Telrovik.Agents.WindreamRechnungAgent
{
	class RechnungCollectorResult
	{
		public RechnungCollectorResult(RechnungDto rechnung, DateTime creationTime)
		{
			this.Rechnung = rechnung ?? throw new ArgumentNullException(nameof(rechnung));
			this.CreationTime = creationTime;
		}

		public RechnungDto Rechnung { get; }

		public DateTime CreationTime { get; }
	}
}
