/*
 * Sends invoice rows from the archive database to a remote agents service, one row at a time.
 * Transfer picks a query by date or by document id. For each row, RechnungReader builds a
 * RechnungDto, CreateRechnung sends it over a new channel, and the row's insertion date becomes
 * the new maxCreationDate. Listeners learn of each new date through MaxCreationDateChanged and of
 * partly completed creations through WarningOnCreation.
 */
using System;
using System.Data;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Telrovik.BusinessObjects;
using Telrovik.BusinessObjects.Archive;
using Telrovik.BusinessObjects.Errors;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.Utils.Database;

namespace Telrovik.Agents.D3RechnungAgent
{
	internal class RechnungCollector
	{
		private readonly IDbConnectionFactory dbConnectionFactory;
		private readonly ChannelFactory<ITelrovikAgentsService> channelFactory;
		private readonly D3RechnungConfigurationData rechnungConfiguration;
		private readonly RechnungReader rechnungReader;
		private readonly string maxDokuId;
		private DateTime maxCreationDate;
		public event EventHandler<DateTime> MaxCreationDateChanged;
		public event EventHandler<string> WarningOnCreation;

		public RechnungCollector(IDbConnectionFactory dbConnectionFactory, ChannelFactory<ITelrovikAgentsService> channelFactory, D3RechnungConfigurationData rechnungConfiguration, string maxDokuId, DateTime maxCreationDate)
		{
			this.dbConnectionFactory = dbConnectionFactory;
			this.channelFactory = channelFactory;
			this.rechnungConfiguration = rechnungConfiguration;
			rechnungReader = new RechnungReader(rechnungConfiguration.PropertyDictionary);
			this.maxDokuId = maxDokuId;
			this.maxCreationDate = maxCreationDate;
		}

		public void Transfer()
		{
			using (var connection = dbConnectionFactory.GetConnection())
			using (var command = connection.CreateCommand())
			{
				// A known date takes precedence; only the default value, as returned for an empty
				// archive, makes the query fall back to doku_id greater than maxDokuId.
				if (maxCreationDate != default(DateTime))
				{
					RechnungQueryGenerator.ApplyQuery(command, rechnungConfiguration, maxCreationDate);
				}
				else
				{
					RechnungQueryGenerator.ApplyQuery(command, rechnungConfiguration, maxDokuId);
				}
				using (var reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						try
						{
							// Because the date query uses >=, rows at the last recorded date are
							// read again; an already-existing fault is skipped so the loop goes
							// on, while any other exception ends Transfer.
							ReadAndCreateRechnung(reader);
						}
						catch (FaultException<EntityAlreadyExistsFault>)
						{
						}
					}
				}
			}
		}

		private void ReadAndCreateRechnung(IDataRecord dataRecord)
		{
			var rechnungDto = rechnungReader.ReadRechnung(dataRecord);
			
			try
			{
				CreateRechnung(rechnungDto);
			}
			catch (FaultException<OperationPartiallyCompletedFault> ex)
			{
				string warningMessage = $"{ex.Message} (Dokument {(string)dataRecord["doku_id"]})";
				WarningOnCreation?.Invoke(this, warningMessage);
			}

			// Reached only when creation succeeded or partly succeeded, so the raised date marks
			// the last row the service accepted.
			maxCreationDate = (DateTime) dataRecord["datum_einbring"];
			MaxCreationDateChanged?.Invoke(this, maxCreationDate);
		}

		private void CreateRechnung(RechnungDto rechnungDto)
		{
			// A fresh channel per invoice; it is closed after the call, aborted only when faulted
			// (under Mono an abort ends the factory too), before rethrowing.
			var channel = channelFactory.CreateChannel();
			var communicationObject = channel as IChannel;
			try
			{
				channel.CreateRechnung(rechnungDto);
				communicationObject?.Close();
			}
			catch
			{
				if (communicationObject?.State == CommunicationState.Faulted)
				{
					communicationObject.Abort();
				}
				else
				{
					communicationObject?.Close();
				}
				throw;
			}
		}
	}
}
