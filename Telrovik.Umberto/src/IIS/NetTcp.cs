using System;
using System.ComponentModel;
using System.Linq;
using Microsoft.Web.Administration;
using Telrovik.Umberto.Common;

namespace Telrovik.Umberto.IIS
{
    /// <summary>
    /// Whether the instance's web application is also reached over net.tcp (the protocols enabled
    /// for it in IIS).
    /// </summary>
    [DisplayName("net.tcp")]
    internal class NetTcp : RootNode
    {
        private const string Protocol = "net.tcp";
        private readonly AppInstance instance;
        private bool isEnabled;
        private bool originalIsEnabled;

        private NetTcp(AppInstance instance, bool isEnabled)
        {
            this.instance = instance;
            this.isEnabled = originalIsEnabled = isEnabled;
        }

        /// <summary>
        /// Null for an instance outside IIS or when the IIS configuration cannot be read.
        /// </summary>
        public static NetTcp CreateInstanceExistingConfig(AppInstance instance)
        {
            if (string.IsNullOrEmpty(instance?.Site))
                return null;
            try
            {
                using (var manager = new ServerManager())
                {
                    return new NetTcp(instance, GetProtocols(GetApplication(manager, instance)).Contains(Protocol));
                }
            }
            catch
            {
                return null;
            }
        }

        public bool IsEnabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value)
                    return;
                isEnabled = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsChanged));
            }
        }

        public override bool IsChanged => isEnabled != originalIsEnabled;

        public override void AcceptChanges()
        {
            using (var manager = new ServerManager())
            {
                var application = GetApplication(manager, instance);
                var protocols = GetProtocols(application).Where(p => p != Protocol);
                application.EnabledProtocols = string.Join(",", IsEnabled ? protocols.Append(Protocol) : protocols);
                manager.CommitChanges();
            }
            originalIsEnabled = isEnabled;
            OnPropertyChanged(nameof(IsChanged));
        }

        private static Application GetApplication(ServerManager manager, AppInstance instance) =>
            manager.Sites[instance.Site]?.Applications[instance.Path] ?? throw new InvalidOperationException($"Die Anwendung {instance.Site}{instance.Path} ist im IIS nicht vorhanden.");

        private static string[] GetProtocols(Application application) =>
            application.EnabledProtocols.Split(',').Select(p => p.Trim()).Where(p => p.Length > 0).ToArray();
    }
}
