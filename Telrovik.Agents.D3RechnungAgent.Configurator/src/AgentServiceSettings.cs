using System;
using System.Collections.Generic;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using Microsoft.WindowsAPICodePack.Dialogs;
using Telrovik.Agents.D3RechnungAgent.Configurator.Wpf;

namespace Telrovik.Agents.D3RechnungAgent.Configurator
{
    /// <summary>
    /// Where an agent's service keeps its settings, and how changed ones reach it: through the shared
    /// memory it reads at its start (Telrovik.Agents.Utils.ConfigurationUtils, one "k:value" line
    /// each), then a restart. Shared with the notification agent's configurator (Telrovik.Agents.NotificationAgent.Configurator).
    /// </summary>
    internal static class AgentServiceSettings
    {
        /// <summary>
        /// The newest user.config of the service account, else the defaults beside this program.
        /// </summary>
        public static string GetConfigurationFilePath(string agentName)
        {
            var root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), @"ServiceProfiles\LocalService\AppData\Local");
            var userConfig = !Directory.Exists(root) ? null :
                (from company in Directory.EnumerateDirectories(root)
                 from application in Directory.EnumerateDirectories(company, agentName + ".exe_*")
                 from file in Directory.EnumerateFiles(application, "user.config", SearchOption.AllDirectories)
                 orderby File.GetLastWriteTime(file) descending
                 select file).FirstOrDefault();
            return userConfig ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, agentName + ".exe.config");
        }

        /// <summary>
        /// Writes the lines (null ones are left out) and restarts the service; a failure is shown.
        /// </summary>
        public static void Apply(ViewModel viewModel, string configurationMapName, string serviceName, IEnumerable<string> lines)
        {
            try
            {
                using (new WaitCursor())
                {
                    var security = new MemoryMappedFileSecurity();
                    security.AddAccessRule(new AccessRule<MemoryMappedFileRights>(new SecurityIdentifier(WellKnownSidType.LocalServiceSid, null), MemoryMappedFileRights.ReadWrite, AccessControlType.Allow));
                    using (var mmf = MemoryMappedFile.CreateNew(configurationMapName, 4096, MemoryMappedFileAccess.ReadWrite, MemoryMappedFileOptions.None, security, HandleInheritability.None))
                    {
                        using (var writer = new StreamWriter(mmf.CreateViewStream()))
                        {
                            foreach (var line in lines.Where(l => l != null))
                                writer.WriteLine(line);
                        }

                        // The service reads the settings while it starts.
                        ServiceRestarter.RestartService(serviceName);
                    }
                }
            }
            catch (Exception ex)
            {
                viewModel.ShowDialog(new TaskDialog
                {
                    Caption = "telroVik",
                    InstructionText = "Die Einstellungen konnten nicht übernommen werden.",
                    Text = ex.Message,
                });
            }
        }
    }
}
