using System;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Input;
using Microsoft.WindowsAPICodePack.Dialogs;
using Telrovik.Agents.D3RechnungAgent.Configurator.Wpf;

namespace Telrovik.Agents.D3RechnungAgent.Configurator
{
    /// <summary>
    /// Shows the service's settings from its user.config and hands changed ones to the service
    /// through the shared memory it reads at its start (Telrovik.Agents.Utils.ConfigurationUtils),
    /// then restarts it.
    /// </summary>
    internal class MainWindowViewModel : ViewModel
    {
        private const string AgentName = "Telrovik.Agents.D3RechnungAgent";
        private const string ServiceName = "D3RechnungService";
        private const string ConfigurationMapName = @"Global\Telrovik.Agents.D3RechnungAgent";

        public MainWindowViewModel()
        {
            this.SaveCommand = new RelayCommand(_ => this.Save());
        }

        public string ServerUrl { get; set; }

        public int IntervalInSeconds { get; set; }

        public string Token { get; set; }

        public string ConnectionString { get; set; }

        public ICommand SaveCommand { get; }

        public void Load()
        {
            var configuration = ConfigurationLoader.LoadConfiguration(GetConfigurationFilePath());
            this.ServerUrl = configuration.ServerUrl;
            this.IntervalInSeconds = configuration.IntervalInSeconds;
            this.OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// The newest user.config of the service account, else the defaults beside this program.
        /// </summary>
        private static string GetConfigurationFilePath()
        {
            var root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), @"ServiceProfiles\LocalService\AppData\Local");
            var userConfig = !Directory.Exists(root) ? null :
                (from company in Directory.EnumerateDirectories(root)
                 from application in Directory.EnumerateDirectories(company, AgentName + ".exe_*")
                 from file in Directory.EnumerateFiles(application, "user.config", SearchOption.AllDirectories)
                 orderby File.GetLastWriteTime(file) descending
                 select file).FirstOrDefault();
            return userConfig ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AgentName + ".exe.config");
        }

        private void Save()
        {
            try
            {
                using (new WaitCursor())
                {
                    var security = new MemoryMappedFileSecurity();
                    security.AddAccessRule(new AccessRule<MemoryMappedFileRights>(new SecurityIdentifier(WellKnownSidType.LocalServiceSid, null), MemoryMappedFileRights.ReadWrite, AccessControlType.Allow));
                    using (var mmf = MemoryMappedFile.CreateNew(ConfigurationMapName, 4096, MemoryMappedFileAccess.ReadWrite, MemoryMappedFileOptions.None, security, HandleInheritability.None))
                    {
                        using (var writer = new StreamWriter(mmf.CreateViewStream()))
                        {
                            writer.WriteLine("u:" + this.ServerUrl);
                            writer.WriteLine("i:" + this.IntervalInSeconds);
                            if (!string.IsNullOrEmpty(this.Token))
                                writer.WriteLine("t:" + this.Token);
                            if (!string.IsNullOrEmpty(this.ConnectionString))
                                writer.WriteLine("c:" + this.ConnectionString);
                        }

                        // The service reads the settings while it starts.
                        ServiceRestarter.RestartService(ServiceName);
                    }
                }
            }
            catch (Exception ex)
            {
                this.ShowDialog(new TaskDialog
                {
                    Caption = "telroVik",
                    InstructionText = "Die Einstellungen konnten nicht übernommen werden.",
                    Text = ex.Message,
                });
            }
        }
    }
}
