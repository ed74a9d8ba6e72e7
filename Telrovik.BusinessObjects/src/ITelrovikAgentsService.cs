/*
 * Declares the WCF contract used by the agents. ReadImport and WriteImport return nothing, so a
 * caller learns whether import work is still running only through IsParserActive, IsImportActive
 * and IsWriteActive. The remaining operations create invoices and read archive configuration and
 * notification data. ServiceKnownType makes WCF call ServiceKnownTypes.GetKnownTypes for the extra
 * types allowed in every operation.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Telrovik.BusinessObjects.Archive;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Errors;
using Telrovik.BusinessObjects.Import;
using Telrovik.BusinessObjects.Rechnung;

namespace Telrovik.BusinessObjects
{
    /// <summary>
    /// The contract of TelrovikAgentsService.svc, called by the agents (booking import, invoice
    /// transfer).
    /// </summary>
    [ServiceContract]
    [ServiceKnownType(nameof(ServiceKnownTypes.GetKnownTypes), typeof(ServiceKnownTypes))]
    public interface ITelrovikAgentsService
    {
        [OperationContract]
        ServerInfo GetServerInfo();

        [OperationContract]
        IEnumerable<ImportParserInfo> GetImportParserInfos();

        [OperationContract]
        bool IsImportActive();

        [OperationContract]
        void ReadImport(ImportUpload importData);

        [OperationContract]
        bool IsParserActive(int timeout);

        [OperationContract]
        bool AreAllImportbuchungenValid();

        [OperationContract]
        DateTime? GetLastImportDate();

        [OperationContract]
        void WriteImport();

        [OperationContract]
        bool IsWriteActive(int timeout);

        [OperationContract]
        void ClearImportList();

        /// <summary>
        /// CreateRechnung is the only operation here that declares faults, so a client can catch
        /// FaultException&lt;EntityAlreadyExistsFault&gt; and
        /// FaultException&lt;OperationPartiallyCompletedFault&gt; from it.
        /// </summary>
        [OperationContract, FaultContract(typeof(EntityAlreadyExistsFault)), FaultContract(typeof(OperationPartiallyCompletedFault))]
        int CreateRechnung(RechnungDto rechnungDto);

        [OperationContract]
        ArchiveRechnungConfigurationData GetArchiveRechnungConfiguration();

        [OperationContract]
        IEnumerable<RechnungWithNotificationReceivers> GetEskalierteRechnungenWithNotificationReceivers();

        [OperationContract]
        IEnumerable<RechnungEvents> GetImmediateNotificationEvents(DateTime since);

        [OperationContract]
        IEnumerable<RechnungEvents> GetDailyNotificationEvents(DateTime since);
    }
}
