using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.ServiceModel;
using Telrovik.BusinessLogicLayer.Archive;
using Telrovik.BusinessLogicLayer.Buchungen.Import;
using Telrovik.BusinessLogicLayer.License;
using Telrovik.BusinessLogicLayer.Rechnung;
using Telrovik.BusinessObjects;
using Telrovik.BusinessObjects.Archive;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Import;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.DataModels.Controlling;

namespace Telrovik.ServiceLayer
{
    /// <summary>
    /// TelrovikAgentsService.svc: the operations of the agents (booking import, invoice transfer,
    /// notifications), each a call into the business layer's managers.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall, IncludeExceptionDetailInFaults = true)]
    [TelrovikServiceBehavior]
    public class TelrovikAgentsService : ITelrovikAgentsService
    {
        public ServerInfo GetServerInfo() => CreateServerInfo();

        public IEnumerable<ImportParserInfo> GetImportParserInfos() => CreateImportParserInfos();

        public bool IsImportActive() => IstbuchungImportManager.Instance.IsImportActive;

        public void ReadImport(ImportUpload importData) => IstbuchungImportManager.Instance.ReadImport(importData.ParserName, importData.Data);

        public bool IsParserActive(int timeout) => IstbuchungImportManager.Instance.IsParserActive(timeout);

        public bool AreAllImportbuchungenValid() => IstbuchungImportManager.Instance.AreAllImportbuchungenValid;

        public DateTime? GetLastImportDate() => IstbuchungImportManager.Instance.GetLastImportDate();

        /// <summary>
        /// Starts writing and returns at once; the agent polls <see cref="IsWriteActive"/>.
        /// </summary>
        public void WriteImport() => IstbuchungImportManager.Instance.WriteImportAsync();

        public bool IsWriteActive(int timeout) => IstbuchungImportManager.Instance.IsWriteActive(timeout);

        public void ClearImportList() => IstbuchungImportManager.Instance.ClearImportList();

        public int CreateRechnung(RechnungDto rechnungDto) => RechnungCreatorManager.Instance.CreateRechnung(rechnungDto);

        public ArchiveRechnungConfigurationData GetArchiveRechnungConfiguration() => ArchiveManager.Instance.GetRechnungConfiguration();

        public IEnumerable<RechnungWithNotificationReceivers> GetEskalierteRechnungenWithNotificationReceivers() => RechnungManager.Instance.GetEskalierteRechnungenWithNotificationReceivers().ToList();

        public IEnumerable<RechnungEvents> GetImmediateNotificationEvents(DateTime since) => NotificationManager.Instance.GetImmediateEvents(since).ToList();

        public IEnumerable<RechnungEvents> GetDailyNotificationEvents(DateTime since) => NotificationManager.Instance.GetDailyEvents(since).ToList();

        /// <summary>
        /// The server's machine name, the file version of the service layer, which the import tool
        /// compares with its own, and the licensed modules, which the client shows.
        /// </summary>
        internal static ServerInfo CreateServerInfo() => new ServerInfo
        {
            Name = Environment.MachineName,
            VFileVersion = new Version(FileVersionInfo.GetVersionInfo(typeof(TelrovikAgentsService).Assembly.Location).FileVersion),
            LicensedModules = LicenseManager.GetLicensedModules()
        };

        /// <summary>
        /// The import parsers of Istbuchungen; the one the system setting ImportType names is the
        /// default.
        /// </summary>
        internal static IEnumerable<ImportParserInfo> CreateImportParserInfos() => IstbuchungImportManager.GetImportParserInfos()
            .Select(p => new ImportParserInfo { Name = p.Name, FileExtensions = p.FileExtensions, IsDefault = p.Name == Settings.Default.ImportType })
            .ToList();
    }
}
