/*
 * Backs the configurator window for the windream service: Load reads the settings from the newest
 * user.config of the service account, GetErrors validates the server URL and interval, and Save
 * writes all fields as lines with one-letter keys into a named memory-mapped file and restarts the
 * service. The keys u, i, t, d, s, n and p match the switch in
 * WindreamRechnungService.ApplyNewConfiguration.
 */
using System;
using System.Collections;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Input;
using Microsoft.WindowsAPICodePack.Dialogs;
using Telrovik.Agents.WindreamRechnungAgent.Configurator.Wpf;

namespace Telrovik.Agents.WindreamRechnungAgent.Configurator
{
    /// <summary>
    /// Shows the service's settings from its user.config and hands changed ones to the service
    /// through the shared memory it reads at its start (Telrovik.Agents.Utils.ConfigurationUtils),
    /// then restarts it.
    /// </summary>
    internal class MainWindowViewModel : ViewModel
    {
        private const string AgentName = "Telrovik.Agents.WindreamRechnungAgent";
        private const string ServiceName = "WindreamRechnungService";
        /// <summary>
        /// Must equal WindreamRechnungService.ConfigurationMapName.
        /// </summary>
        private const string ConfigurationMapName = @"Global\Telrovik.Agents.WindreamRechnungAgent";

        public MainWindowViewModel()
        {
            // Save is offered only while no property has an error.
            this.SaveCommand = new RelayCommand(_ => this.Save(), _ => !this.HasErrors);
        }

        /// <summary>
        /// Backing fields so the two validated properties raise PropertyChanged on each change.
        /// </summary>
        private string serverUrl;
        private int intervalInSeconds;

        public string ServerUrl
        {
            get => this.serverUrl;
            set
            {
                this.serverUrl = value;
                this.OnPropertyChanged();
            }
        }

        public int IntervalInSeconds
        {
            get => this.intervalInSeconds;
            set
            {
                this.intervalInSeconds = value;
                this.OnPropertyChanged();
            }
        }

        public string Token { get; set; }

        public string Domain { get; set; }

        public string ServerName { get; set; }

        public string User { get; set; }

        public string Password { get; set; }

        public ICommand SaveCommand { get; }

        /// <summary>
        /// True when the parameterless GetErrors of ViewModel yields any entry.
        /// </summary>
        public override bool HasErrors => this.GetErrors().Cast<object>().Any();

        public override IEnumerable GetErrors(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(this.ServerUrl) when !Uri.IsWellFormedUriString(this.ServerUrl, UriKind.Absolute):
                    return new[] { "Die Server-URL ist keine gültige Adresse." };
                case nameof(this.IntervalInSeconds) when this.IntervalInSeconds <= 0:
                    return new[] { "Das Intervall muss größer als 0 sein." };
                default:
                    return Enumerable.Empty<string>();
            }
        }

        public void Load()
        {
            var configuration = ConfigurationLoader.LoadConfiguration(GetConfigurationFilePath());
            this.ServerUrl = configuration.ServerUrl;
            this.IntervalInSeconds = configuration.IntervalInSeconds;
            this.Domain = configuration.Domain;
            this.ServerName = configuration.ServerName;
            this.User = configuration.User;
            // Domain, ServerName and User raise no events themselves, so the empty name refreshes
            // all bindings; Token and Password are never loaded.
            this.OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// The newest user.config of the service account, else the defaults beside this program.
        /// </summary>
        private static string GetConfigurationFilePath()
        {
            // The settings are sought in the LocalService profile's local application data.
            var root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), @"ServiceProfiles\LocalService\AppData\Local");
            // Searches each company folder for folders of this program, AgentName.exe_ with any
            // suffix, then every user.config below them, the newest by last write time first; a
            // missing root gives null.
            var userConfig = !Directory.Exists(root) ? null :
                (from company in Directory.EnumerateDirectories(root)
                 from application in Directory.EnumerateDirectories(company, AgentName + ".exe_*")
                 from file in Directory.EnumerateFiles(application, "user.config", SearchOption.AllDirectories)
                 orderby File.GetLastWriteTime(file) descending
                 select file).FirstOrDefault();
            // Falls back to AgentName.exe.config in this program's folder.
            return userConfig ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AgentName + ".exe.config");
        }

        private void Save()
        {
            try
            {
                using (new WaitCursor())
                {
                    // The map is readable and writable by the LocalService account, which the ACL
                    // grants explicitly.
                    var security = new MemoryMappedFileSecurity();
                    security.AddAccessRule(new AccessRule<MemoryMappedFileRights>(new SecurityIdentifier(WellKnownSidType.LocalServiceSid, null), MemoryMappedFileRights.ReadWrite, AccessControlType.Allow));
                    // CreateNew throws if a map of this name is already open; the 4096 bytes must
                    // hold all lines, or writing them throws. The restart runs while the map is
                    // still open, since a named map exists only as long as a handle to it does.
                    using (var mmf = MemoryMappedFile.CreateNew(ConfigurationMapName, 4096, MemoryMappedFileAccess.ReadWrite, MemoryMappedFileOptions.None, security, HandleInheritability.None))
                    {
                        // Disposing the writer flushes the text into the map before the service is
                        // restarted.
                        using (var writer = new StreamWriter(mmf.CreateViewStream()))
                        {
                            writer.WriteLine("u:" + this.ServerUrl);
                            writer.WriteLine("i:" + this.IntervalInSeconds);
                            // Token and Password are written only when entered, so an empty field
                            // leaves the service's stored secret alone; the other fields are
                            // always written, even empty.
                            if (!string.IsNullOrEmpty(this.Token))
                                writer.WriteLine("t:" + this.Token);
                            writer.WriteLine("d:" + this.Domain);
                            writer.WriteLine("s:" + this.ServerName);
                            writer.WriteLine("n:" + this.User);
                            if (!string.IsNullOrEmpty(this.Password))
                                writer.WriteLine("p:" + this.Password);
                        }

                        // The service reads the settings while it starts.
                        ServiceRestarter.RestartService(ServiceName);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, from creating the map to restarting the service, ends in this
                // dialog with the exception's message.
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
